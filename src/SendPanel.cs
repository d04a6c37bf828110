/*
 * Runs a cat dispatch screen where the player sends a team of up to five cats on one of three
 * timed missions, watches a live score, and collects graded rewards. Show calls Init once to cache
 * widgets and route every NGUI click to OnClick, which branches on the clicked object's name.
 * Picking a mission sets currentmission, clears the five-slot team, spawns cat models through
 * RefreshTeamCat and draws the detail view. Once a second, Update regenerates missions if none are
 * saved and, while the detail view is open, RefreshDetail rebuilds the score from elapsed time,
 * skill times and the team's summed moe using getTotalDamage. OverBtn recomputes the score per
 * cat, grades it by mission level, grants the matching reward list and replaces the finished
 * mission with a new one of the same type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// 送猫派遣界面
/// </summary>
public class SendPanel : PanelBase
{

    /// <summary>
    /// Created eagerly when the type loads; every GetInstance caller, including the calls back into
    /// GetInstance() inside tvonclick, shares this one object.
    /// </summary>
    private static SendPanel _instance = new SendPanel();
    /// <summary>
    /// Reward cells for the Items01, Items02 and Items03 groups, eight each, filled in that order
    /// by Init; RefreshReward decides which reward list each group shows.
    /// </summary>
    private List<itemRewardPanel> itemListA = new List<itemRewardPanel>();
    private List<itemRewardPanel> itemListB = new List<itemRewardPanel>();
    private List<itemRewardPanel> itemListC = new List<itemRewardPanel>();
    //猫咪坐标
    private Vector3[] pos = new Vector3[5];
    //暂时字符串提示
    private string str = string.Empty;

    /// <summary>
    /// Returns the shared instance created by the _instance initializer.
    /// </summary>
    public static SendPanel GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// One sendcatIcon per saved cat, built by InitCats in catssave order; refreshCats later
    /// rebinds these icons to a sorted, filtered list.
    /// </summary>
    public List<sendcatIcon> caticonlist = new List<sendcatIcon>();

    /// <summary>
    /// 当前选择出征猫咪
    /// </summary>
    public List<int> currentchoosecat = new List<int>();

    /// <summary>
    /// 当前选择的出征任务类型
    /// </summary>
    private int currentmission;

    /// <summary>
    /// 当前挑战的猫咪
    /// </summary>
    public List<CatSave> currentbattlecat = new List<CatSave>();

    /// <summary>
    /// Seconds accumulated since the last once-per-second check in Update.
    /// </summary>
    private float timecounting = 0;

    /// <summary>
    /// Slot i shows the saved mission whose type is i + 1, as bound by refreshmissionUI.
    /// </summary>
    private sendmissionUI[] missionui = new sendmissionUI[3];

    /// <summary>
    /// Set by Show after the first Init so widget lookups and listener hookups happen once.
    /// </summary>
    private bool isinit = false;

    /// <summary>
    /// Component added in Init that forwards its update to Update and hosts the score animation
    /// coroutines.
    /// </summary>
    private MonoComponent mono;

    private UILabel timeLabel;
    private UILabel describeLabel;
    //队伍总评分
    private UILabel totalMoeLabel;
    //总伤害
    private UILabel totaldamageLabel;
    private UISprite teamok;//队伍是否符合队伍要求
    private UISprite teamok2;//队伍3只猫咪是否符合队伍要求

    /// <summary>
    /// Pooled cat transforms spawned per team slot; playAnimation and hitBoss place score popups
    /// above cats[j].localPosition.
    /// </summary>
    Transform[] cats = new Transform[5];

    private UISprite[] membericonSprite = new UISprite[5];//队伍猫咪图片
    private UISprite[] membericonBGSprite = new UISprite[5];//队伍猫咪背景
    private UILabel[] memberlvLabel = new UILabel[5];//队伍猫咪等级

    /// <summary>
    /// One boss per mission page, indexed by currentmission; its current animation name decides
    /// which idle or hurt animation is played next.
    /// </summary>
    private SkeletonAnimation[] boss = new SkeletonAnimation[3];//BOSS动画

    private UISprite[] mission1weapon = new UISprite[5];//寻宝大作战武器动画
    private UISprite[] mission3weapon = new UISprite[5];//寻宝大作战泳圈

    /// <summary>
    /// Score shown on screen; -1 marks that RefreshDetail should take the computed total as is
    /// instead of animating up to it.
    /// </summary>
    int showvalue=0;//当前显示伤害
    /// <summary>
    /// Last computed total that started a playAnimation run, so the same total does not start a
    /// second run.
    /// </summary>
    int lastdamage=-1;//最近伤害值

    /// <summary>
    /// Cached so RefreshDetail can toggle them by mission state without repeated lookups.
    /// </summary>
    GameObject teambtn, rewardbtn, startbtn, overbtn;

    /// <summary>
    /// Must run before any other member touches widgets; Show guarantees this with isinit.
    /// </summary>
    public void Init()
    {
        // The added component supplies the per-frame callback, since this panel is not itself a
        // MonoBehaviour-driven update.
        mono = transform.gameObject.AddComponent<MonoComponent>();
        mono.OnUpdate = Update;

        // Hooks the three mission buttons mission01..mission03 and gives each its sendmissionUI
        // wrapper.
        for (int i = 0; i < 3; i++)
        {
            sendmissionUI missio = new sendmissionUI();
            Transform trans = transform.FindChild("mission0" + (i + 1));
            trans.GetComponent<UIEventListener>().onClick += this.OnClick;
            missio.Init(trans);
            missionui[i] = missio;
        }

        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += this.OnClick;

        // The detail view starts hidden and is opened only when a mission is picked in OnClick.
        Transform detailtrans = transform.FindChild("SendDetail");
        detailtrans.gameObject.SetActive(false);
        detailtrans.FindChild("CloseBtn2").GetComponent<UIEventListener>().onClick += this.OnClick;

        //队伍人员信息
        Transform teamtrans = detailtrans.FindChild("TeamPanel");
        // The team picker object shares this subtree, so it is given the TeamPanel transform
        // before its own Init.
        SendTeamPanel.GetInstance().transform = teamtrans;
        SendTeamPanel.GetInstance().Init();
        teamtrans.gameObject.SetActive(false);

        TeamMember = teamtrans.FindChild("TeamMember").gameObject;
        upTeam = TeamMember.transform.FindChild("upTeam").gameObject;
        upTeam.transform.FindChild("CloseBtnupTeam").GetComponent<UIEventListener>().onClick += this.OnClick;
        teamtrans.FindChild("CloseBtn3").GetComponent<UIEventListener>().onClick += this.OnClick;
        describeLabel = teamtrans.FindChild("RefreshObject/describe").GetComponent<UILabel>();
        teamok = teamtrans.FindChild("RefreshObject/teamok").GetComponent<UISprite>();
        teamok2 = teamtrans.FindChild("RefreshObject/teamok2").GetComponent<UISprite>();
        teamtrans.FindChild("RefreshObject/RefreshBtn").GetComponent<UIEventListener>().onClick += this.OnClick;
        // Registers the ticket label with AccountPanel's refreshticket list so it is updated along
        // with the other ticket counters.
        AccountPanel.GetInstance().refreshticket.Add
            (
            teamtrans.FindChild("RefreshObject/refreshticket")
            .FindChild("Label").GetComponent<UILabel>());

        //奖励信息
        Transform detailrewardtrans = transform.FindChild("SendDetail");
        detailrewardtrans.FindChild("RewardPanel/CloseBtn4").GetComponent<UIEventListener>().onClick += this.OnClick;
        detailrewardtrans.FindChild("RewardPanel2/CloseBtn5").GetComponent<UIEventListener>().onClick += this.OnClick;

        //信息
        skill = detailtrans.FindChild("skill").gameObject;
        skill1btn = skill.transform.FindChild("skill1Btn").gameObject;
        skill2btn = skill.transform.FindChild("skill2Btn").gameObject;
        skill1btn.GetComponent<UIEventListener>().onClick += this.OnClick;
        skill2btn.GetComponent<UIEventListener>().onClick += this.OnClick;
        totaldamageLabel = detailtrans.FindChild("totalDamage").GetComponent<UILabel>();
        teambtn = detailtrans.FindChild("TeamBtn").gameObject;
        detailtrans.FindChild("TeamBtn").GetComponent<UIEventListener>().onClick += this.OnClick;
        rewardbtn = detailtrans.FindChild("RewardBtn").gameObject;
        detailtrans.FindChild("RewardBtn").GetComponent<UIEventListener>().onClick += this.OnClick;
        startbtn = detailtrans.FindChild("StartBtn").gameObject;
        detailtrans.FindChild("StartBtn").GetComponent<UIEventListener>().onClick += this.OnClick;
        overbtn = detailtrans.FindChild("OverBtn").gameObject;
        detailtrans.FindChild("OverBtn").GetComponent<UIEventListener>().onClick += this.OnClick;
        quitbtn = detailtrans.FindChild("QuitBtn").gameObject;
        // Assigned with = rather than +=, so this handler replaces any listener already set on the
        // quit button.
        quitbtn.GetComponent<UIEventListener>().onClick = this.OnClick;

        timeLabel = detailtrans.FindChild("time").GetComponent<UILabel>();

        // Builds the selectable cat icons before the team slots below are cached.
        InitCats();

        //猫咪位置
        for (int i = 1; i <= 5; i++)
        {
            pos[i - 1] = detailtrans.FindChild("teamPos/pos" + i).position;
        }

        //队伍猫咪
        for (int i = 1; i <= membericonSprite.Length; i++)
        {
            Transform cat = TeamMember.transform.FindChild("catitems").FindChild("Cat0" + i);
            membericonBGSprite[i - 1] = cat.GetComponent<UISprite>();
            membericonSprite[i - 1] = cat.FindChild("icon").GetComponent<UISprite>();
            memberlvLabel[i - 1] = cat.FindChild("lvLabel").GetComponent<UILabel>();
        }
        totalMoeLabel = TeamMember.transform.FindChild("totalMoeLabel").GetComponent<UILabel>();

        detailtrans.FindChild("Notice/YesBtn").GetComponent<UIEventListener>().onClick += this.OnClick;
        detailtrans.FindChild("Notice/NoBtn").GetComponent<UIEventListener>().onClick += this.OnClick;

        //奖励物品
        for (int j = 0; j < 3; j++)
        {
            Transform items;
            if (j == 0)
            {
                items = detailtrans.FindChild("RewardPanel/Items0" + (j + 1));
            }
            else if (j == 1)
            {
                items = detailtrans.FindChild("RewardPanel/Items0" + (j + 1));
            }
            else
            {
                items = detailtrans.FindChild("RewardPanel/Items0" + (j + 1));
            }
            for (int i = 0; i < 8; i++)
            {
                itemRewardPanel item = new itemRewardPanel();
                item.Init(items.FindChild("item0" + (i + 1)));
                if (j == 0)
                {
                    itemListA.Add(item);
                }
                else if (j == 1)
                {
                    itemListB.Add(item);
                }
                else
                {
                    itemListC.Add(item);
                }
            }
        }

        // Starts with five empty slots so slot indexes 1..5 are valid for setCat.
        currentchoosecat.Clear();
        for (int j = 0; j < 5; j++)
        {
            currentchoosecat.Add(0);
        }


        //初始化动画
        for (int i = 0; i < 3; i++)
        {
            Transform mission = detailtrans.FindChild("mission" + (i + 1));
            boss[i] = mission.FindChild("boss").GetComponent<SkeletonAnimation>();

            //初始化武器位置
            if (i + 1 == 1)
            {
                Transform up = mission.FindChild("up");
                for (int j = 1; j <= 5; j++)
                {
                    mission1weapon[j - 1] = up.FindChild("pos" + j).GetComponent<UISprite>();
                }
            }
            else if (i + 1 == 2)
            {

            }
            else
            {
                for (int j = 1; j <= 5; j++)
                {
                    mission3weapon[j - 1] = mission.FindChild(j + "/" + "pos" + j).GetComponent<UISprite>();
                }
            }

        }
    }

    /// <summary>
    /// Builds one icon and one TVBtn for every saved cat and hands the buttons to the scroll view's
    /// navigation table.
    /// </summary>
    private void InitCats()
    {
        Transform grid = transform.FindChild("SendDetail/TeamPanel/Scroll View/UIGrid");

        teamScrollControlUITV = transform.FindChild("SendDetail/TeamPanel/Scroll View").GetComponent<ControlUITV>();

        int j = 0;

        // Sized to the number of saved cats; j below fills it in catssave order.
        TVBtn[] btns = new TVBtn[DataManager.GetInstance().catsavedata.catssave.Count];
        caticonlist.Clear();
        foreach (CatSave save in DataManager.GetInstance().catsavedata.catssave)
        {

            // Grid children are named Cat0 followed by the id, so id 12 looks up Cat012.
            GameObject go = grid.FindChild("Cat0" + save.id).gameObject;
            go.transform.localScale = Vector3.one;

            // Lays icons out four per row: j = 5 gives column 1, row 1, so x = -166.5 + 105 =
            // -61.5 and y = 176.6 - 113 = 63.6.
            go.transform.localPosition = new Vector3(-166.5f + 105 * (j % 4), 176.6f - 113 * (j / 4), 0);


            sendcatIcon catIcon = new sendcatIcon();
            catIcon.transform = go.transform;
            catIcon.Init();

            catIcon.Reset(save);
            // Adds a TVBtn only when the icon has none, so repeated builds reuse the existing
            // component.
            if (!catIcon.transform.GetComponent<TVBtn>())
            {
                catIcon.transform.gameObject.AddComponent<TVBtn>();
            }
           
            TVBtn btn = catIcon.transform.GetComponent<TVBtn>();//初始化猫咪选择按钮

            btn.chooseScale = 1.0f;
            btn.canEndToEnd = false;
            btn.isScrollViewBTN = true;
            // Routes focus and click on the button to the icon's handlers rather than to this
            // panel.
            btn.tvonchoose = catIcon.tvonchoose;
            btn.tvonclick = catIcon.tvonclick;
            btn.touchToOnClick = false;
            btns[j] = btn;

            caticonlist.Add(catIcon);

            j++;
        }

        // Passes 4 as the column count, matching the four-per-row layout above.
        teamScrollControlUITV.refreshButtonsTable(btns, btns.Length, 4, 0, 0, 0);

    }

    /// <summary>
    /// Rebinds the icons to the cats that are unlocked and above level 0, in the order
    /// GameManager.SortCatSend gives.
    /// </summary>
    private void refreshCats()
    {
        List<CatSave> list = new List<CatSave>();
        foreach (CatSave save in DataManager.GetInstance().catsavedata.catssave)
        {
            CatInfo info = DataManager.GetInstance().GetCat(save.id);

            // Only cats whose info is open and whose level is above zero are offered for dispatch.
            if (info.open == true && save.lv > 0)
            {
                list.Add(save);
            }
        }

        GameManager.SortCatSend(list);

        // Icons beyond the filtered count are hidden; for example 12 icons and 9 eligible cats
        // leaves the last 3 inactive.
        for (int i=0;i<caticonlist.Count;i++)
        {
            if (i<list.Count)
            {
                caticonlist[i].Reset(list[i]);
            }
            else
            {
                caticonlist[i].transform.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Asks each existing icon to redraw its own state, used after the team changes.
    /// </summary>
    public void refreshcaticonlist()
    {
        foreach (sendcatIcon item in caticonlist)
        {
            if (item != null)
            {
                item.refresh();
            }
        }
    }

    /// <summary>
    /// The cat last focused in the picker, set by tvonchoose and compared in tvonclick.
    /// </summary>
    private CatSave nowCatSave = null;
    private CatInfo nowCatInfo = null;
    private GameObject nowCat = null;

    /// <summary>
    /// Records the focused cat and shows its details in the team panel.
    /// </summary>
    public void tvonchoose(CatSave cs, CatInfo ci, GameObject cat)
    {
        nowCatSave = cs;
        nowCatInfo = ci;
        nowCat = cat;

        SendTeamPanel.GetInstance().RefreshCatDetail(ci, cs);
    }


    /// <summary>
    /// 猫咪选择到镜头中的回掉事件
    /// </summary>
    public void tvonclick(CatSave cs, CatInfo ci, GameObject cat)
    {
        // A click on a cat other than the focused one only moves focus to it; the team changes
        // only when the focused cat is clicked again.
        if (nowCat == null || nowCat != cat)//第一次点击猫咪后回掉到这个方法，因为是滑动到猫咪才调用的
        {
            teamScrollControlUITV.ChangeChooseBtn(cat.GetComponent<TVBtn>());
        }
        else if (nowCat != null)
        {
            // A cat already on another mission or in the battle team is refused with a notice and
            // the team stays unchanged.
            if (DataManager.GetInstance().isSendingCat(ci.id))
            {
                NoticePanel.GetInstance().Notice01("猫咪已经在做其他任务了");
                return;
            }
            if (DataManager.GetInstance().isOnBattle(ci.id))
            {
                NoticePanel.GetInstance().Notice01("猫咪在比赛队伍中，无法进行挑战");
                return;
            }
            // Clicking a cat already in the team removes it and redraws the team and icons.
            foreach (int item in GetInstance().currentchoosecat)
            {
                if (item == cs.id)
                {
                    GetInstance().setCat(cs.id, 0);
                    GetInstance().RefreshTeam();
                    refreshcaticonlist();
                    return;
                }
            }

            // Picks the first empty slot as a 1-based index: [5,0,0,0,0] gives 2; a full team has
            // no zero, so it falls back to slot 1.
            int index = 0;
            for (int i = 0; i < currentchoosecat.Count; i++)
            {
                if (currentchoosecat[i] == 0)
                {
                    index = i + 1;
                    break;
                }
            }

            if (index==0)
            {
                index = 1;
            }

            SendTeamPanel.GetInstance().openupbattle(index);
        }
    }

    /// <summary>
    /// Regenerates missions only when the saved list is completely empty, one of each type 1..3,
    /// then rebinds the three mission slots.
    /// </summary>
    private void checkMision()
    {
        //派遣任务刷新
        if (DataManager.GetInstance().catsavedata.sendList.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                SendInfo send = DataManager.GetInstance().randSend(i + 1);
                DataManager.GetInstance().InsertSend(send);
            }
        }
        refreshmissionUI();
    }

    /// <summary>
    /// The parameter is not read; elapsed time comes from Time.deltaTime.
    /// </summary>
    private void Update(float timesincestartup)
    {
        //检测寻宝任务是否完成
        timecounting += Time.deltaTime;
        // After more than a second, the counter is reset to 0 rather than reduced by 1, so any
        // extra fraction of a second is dropped.
        if (timecounting > 1)//每秒处理判定是否有任务完成
        {
            checkMision();
            timecounting = 0;

            // The score and timer are rebuilt only while the detail view is visible.
            if (transform.FindChild("SendDetail").gameObject.activeSelf)
            {
                RefreshDetail();
            }
        }
    }



    /// <summary>
    /// For each type 1..3, binds the first saved mission of that type; a type with no saved mission
    /// gets Refresh(null, null).
    /// </summary>
    private void refreshmissionUI()
    {
        for (int i = 0; i < 3; i++)
        {
            bool isfind = false;
            foreach (SendSave save in DataManager.GetInstance().catsavedata.sendList)
            {
                SendInfo info = DataManager.GetInstance().getSendInfo(save.id);

                if (info.missiontype == i + 1)
                {
                    missionui[i].Refresh(info, save);
                    isfind = true;
                    break;
                }
            }
            if (!isfind)
            {
                missionui[i].Refresh(null, null);
            }
        }
    }

    /// <summary>
    /// 设置当前出征队伍人员列表
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool setCat(int id, int index)
    {
        if (DataManager.GetInstance().isSendingCat(id))
        {
            NoticePanel.GetInstance().Notice01("猫咪已经在做其他任务了");
            return false;
        }

        str = string.Empty;

        if (index == 0)
        {
            for (int i = 0; i < currentchoosecat.Count; i++)
            {
                if (currentchoosecat[i] == id)
                {
                    currentchoosecat[i] = 0;
                    return true;
                }
            }
            return false;
        }
        else if (index > 0)
        {
            bool canset = false;
            for (int i = 0; i < currentchoosecat.Count; i++)
            {
                if (currentchoosecat[i] == id)
                {
                    currentchoosecat[i] = 0;
                }

                if (i + 1 == index)
                {
                    currentchoosecat[i] = id;
                    canset = true;
                }

            }
            // True only when index matched a slot, so index 6 or more clears the cat from its old
            // slot but returns false.
            return canset;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断选中阵容符合条件
    /// </summary>
    /// <returns></returns>
    public bool isMemberOK(bool both)//是否判断必须三只猫咪都必须
    {
        int count = 0;
        List<CatSave> saves = new List<CatSave>();
        foreach (int id in currentchoosecat)
        {
            // Empty slots are looked up too; the id check below keeps them out of count.
            CatSave save = DataManager.GetInstance().GetCatSave(id);
            saves.Add(save);
            if (save.id != 0)
            {
                count++;
            }
        }

        // The three-cat minimum applies only when both is true, as for StartBtn and StartYes.
        if (both && count < 3)
        {
            str = "至少上阵三只猫咪";
            return false;
        }

        // Requirements come from the mission shown in the current slot, so currentmission must
        // already be set.
        SendInfo info = missionui[currentmission].sendinfo;

        //如果有品质要求
        if (info.needqualitycount > 0)
        {
            int qualitycount = 0;
            List<CatInfo> cilist = new List<CatInfo>();
            foreach (CatSave item in saves)
            {
                CatInfo info2 = DataManager.GetInstance().GetCat(item.id);
                if (info2.id != 0)
                {
                    if (info2.quality == info.needquality)
                    {
                        cilist.Add(info2);
                        qualitycount++;
                    }
                }
            }

            if (qualitycount < info.needqualitycount)
            {
                str = "指定品质不够";
                return false;
            }

            if (info.needpersonalitycount>0)
            {
                int needcount = 0;
                foreach (CatInfo item in cilist)
                {
                    foreach (Personality item2 in item.personalityList)
                    {
                        // This loop has no break, so one cat listing the needed personality twice
                        // counts twice here, unlike the personality-only branch below.
                        if (item2 == info.needpersonality)
                        {
                            needcount++;
                        }
                    }
                }
                if(needcount<info.needpersonalitycount)
                {
                    return false;
                }
            }
        }
        //如果有性格要求
        else if (info.needpersonalitycount > 0)
        {
            int personcount = 0;
            foreach (CatSave item in saves)
            {
                CatInfo info2 = DataManager.GetInstance().GetCat(item.id);

                if (info2.id != 0)
                {
                    foreach (Personality per in info2.personalityList)
                    {
                        if (per == info.needpersonality)
                        {
                            personcount++;
                            break;
                        }
                    }
                }
             }

             if (personcount < info.needpersonalitycount)
             {
                str = "指定性格不够";
                return false;
             }
        }
        // needlvCount counts cats at or above the level, and lvok is set when any chosen cat is
        // below it.
        if (info.needlv>0)
        {
            int needlvCount = 0;
            bool lvok = false;
            List<CatInfo> ci = new List<CatInfo>();
            foreach (CatSave item in saves)
            {
                if (item.id != 0&&item.lv>=info.needlv)
                {
                    needlvCount++;
                    ci.Add( DataManager.GetInstance().GetCat(item.id));
                } 

                if (item.id != 0 && item.lv < info.needlv)
                {
                    lvok = true;
                }
            }

            // At least one chosen cat must reach the level.
            if (needlvCount==0)
            {
                return false;
            }

            // Personality and quality needs are checked again, this time counting only the cats
            // that reach the level.
            if (info.needpersonalitycount>0)
            {
                if (needlvCount<info.needpersonalitycount)
                {
                    return false;
                }
                int needpcount = 0;
                foreach (CatInfo item in ci)
                {
                    foreach (Personality p in item.personalityList)
                    {
                        if (p==info.needpersonality)
	                    {
                           needpcount++     ;
	                    }
                    }
                }
                if (needpcount<info.needpersonalitycount)
                {
                    return false;
                }
            }

            if (info.needqualitycount>0)
            {
                if (needlvCount<info.needqualitycount)
                {
                    return false;
                }
                int needqcount = 0;
                foreach (CatInfo item in ci)
                {
                    if (item.quality==info.needquality)
                    {
                        needqcount++;
                    }
                }
                if (needqcount<info.needqualitycount)
                {
                    return false;
                }
            }

            // With no personality or quality need, every chosen cat must reach the level: a single
            // lower-level cat fails the check.
            if (info.needqualitycount == 0 && info.needpersonalitycount == 0 && lvok==true)
            {
                return false;
            }


        }

        return true;
    }

    /// <summary>
    /// Holds the five team member slots; upTeam is a child panel closed by CloseBtnupTeam.
    /// </summary>
    GameObject upTeam;

    GameObject TeamMember;

    //进行战斗动画
    IEnumerator playAnimation(SendSave save, bool skill1)
    {
        int missiontype = currentmission + 1;
        int j = 0;
        // j counts null slots as well, so cats[j] stays aligned with the battle slot.
        foreach (CatSave cs in currentbattlecat)
        {
            if (cs == null)
            {
                j++;
                continue;
            }

            // Mission 2 fires a bone projectile, type 2 when skill 1 is active and type 1
            // otherwise; the score is added on arrival by the hitBoss callback instead of here.
            if (missiontype == 2)
            {
                if (skill1)//超大鱼骨
                {
                    UIControl.GetInstance().InitBone(2, transform.FindChild("SendDetail/up"), cats[j].localPosition + Vector3.up * 40, boss[currentmission].transform.FindChild("hit").position, cs.id, skill1, hitBoss);
                }
                else
                {
                    UIControl.GetInstance().InitBone(1, transform.FindChild("SendDetail/up"), cats[j].localPosition + Vector3.up * 40, boss[currentmission].transform.FindChild("hit").position, cs.id, skill1, hitBoss);
                }

            }
            else
            {
                int moe = DataManager.GetInstance().getCatMoeTotal(cs);
                float mul = skill1 ? 1.5f : 1.0f;
                // Rounds up and never goes below 1: moe 2500 with skill 1 gives 2500 × 0.001 × 1.5
                // = 3.75, shown as 4.
                int damage = Mathf.CeilToInt(moe * 0.001f * mul);
                if (damage < 1)
                {
                    damage = 1;
                }
                showvalue += damage;
                UIControl.GetInstance().InitGetScoreSend(transform.FindChild("SendDetail/up"), cats[j].localPosition + Vector3.up * 40, damage, 0);
                totaldamageLabel.text = "得分:" + showvalue;
            }

            yield return new WaitForSeconds(0.3f);

            j++;
        }
    }

    /// <summary>
    /// 骨骼动画到达目标点触发
    /// </summary>
    /// <param name="catid"></param>
    private void hitBoss(int catid,bool skill1)
    {
        int j=0;
        CatSave cs = DataManager.GetInstance().GetCatSave(catid);
        // Finds the cat's slot by reference to the save object from GetCatSave, so the popup
        // appears above the right cat.
        foreach (CatSave cs2 in currentbattlecat)
        {
            if (cs2 == cs)
            {
                break;
            }
            j++;
        }

        int moe = DataManager.GetInstance().getCatMoeTotal(cs);
        float mul = skill1 ? 1.5f : 1.0f;
        // Truncates rather than rounding up as playAnimation does: moe 2500 with skill 1 gives
        // 3.75, shown as 3, then raised to the minimum of 1 if needed.
        int damage = (int)(moe * 0.001 * mul);
        if (damage < 1)
        {
            damage = 1;
        }
        showvalue += damage;

        UIControl.GetInstance().InitGetScoreSend(transform.FindChild("SendDetail/up"), cats[j].localPosition + Vector3.up * 40, damage, 0);
        totaldamageLabel.text = "得分:" + showvalue;

        // Skips the hurt reaction while already hurt or in idle3; otherwise plays hurt once and
        // queues the previous animation to loop again after 0.5 s.
        if (boss[currentmission].AnimationName != "hurt" && boss[currentmission].AnimationName != "idle3")
        {
            string oldanim = boss[currentmission].AnimationName;
            boss[currentmission].state.SetAnimation(0, "hurt", false);
            boss[currentmission].state.AddAnimation(0, oldanim, true, 0.5f);
        }
    }

    /// <summary>
    /// Redraws the detail page from the mission save: the not-started layout, a running countdown
    /// with live score, or the finished state with its final score.
    /// </summary>
    private void RefreshDetail()
    {
        SendInfo info = missionui[currentmission].sendinfo;
        SendSave save = missionui[currentmission].sendsave;

        ControlUITV detailTV = transform.FindChild("SendDetail").GetComponent<ControlUITV>();

        // Skills, finish and quit buttons start hidden and are turned back on below only in the
        // state that uses them.
        skill.SetActive(false);
        overbtn.SetActive(false);
        quitbtn.SetActive(false);

        // A starttime of "0" marks a mission that has not been started.
        if (save != null && save.starttime != "0")
        {
            boss[currentmission].gameObject.SetActive(true);
            startbtn.SetActive(false);
            teambtn.SetActive(false);
            rewardbtn.SetActive(false);
            DateTime starttime,skill1time,skill2time; DateTime.TryParse(save.starttime, out starttime);
            // Finish time is start plus needtime hours.
            DateTime endTime = starttime.AddHours(info.needtime);

            
            TimeSpan leftTime = endTime - DateTime.Now;

            // Uses the Hours component of the span, which runs 0 to 23, padded to two digits: 5 h
            // 3 m 9 s shows 05:03:09.
            string hour = (leftTime.Hours >= 10 ? string.Empty : "0") + leftTime.Hours;
            string minute = (leftTime.Minutes >= 10 ? string.Empty : "0") + leftTime.Minutes;
            string second = (leftTime.Seconds >= 10 ? string.Empty : "0") + leftTime.Seconds;


            TimeSpan passTime = DateTime.Now-starttime;

            // A skill counts as used when its saved value parses as a date; "0" does not parse, so
            // it reads as unused.
            bool skill1 = DateTime.TryParse(save.skill1,out skill1time);
            bool skill2 = DateTime.TryParse(save.skill2,out skill2time);


            // The live score uses the team's summed moe, not per-cat values.
            int totalmoe = DataManager.GetInstance().getMoeTotalByCatSave(currentbattlecat);

            int totalvalue = 0;

            // Once time has run out, the score covers the whole duration instead of the time until
            // now.
            if (leftTime.TotalSeconds < 0)
            {
                timeLabel.text = "挑战结束";
                overbtn.SetActive(true);

                passTime = endTime - starttime;

                totalvalue = getTotalDamage(skill1, skill2, skill1time, skill2time, passTime, totalmoe, starttime);

                totaldamageLabel.text = "得分:" + totalvalue;
                // Moves navigation focus only when the current button's IndexY differs, so it is
                // not reset on every tick.
                if (detailTV.nowBtn && detailTV.nowBtn.IndexY != 2)
                {
                    detailTV.ChangeChooseBtn(1, 3);
                }
            }
            else
            {
                skill.SetActive(true);
                if (detailTV.nowBtn && detailTV.nowBtn.IndexY != 0)
                {
                    detailTV.ChangeChooseBtn(1, 1);
                }
                // Each skill button shows its price while unused and an open marker once used.
                skill1btn.transform.FindChild("price").gameObject.SetActive(!skill1);
                skill1btn.transform.FindChild("open").gameObject.SetActive(skill1);

                skill2btn.transform.FindChild("price").gameObject.SetActive(!skill2);
                skill2btn.transform.FindChild("open").gameObject.SetActive(skill2);
                
                timeLabel.text = hour + ":" + minute + ":" + second;

                totalvalue = getTotalDamage(skill1, skill2, skill1time, skill2time, passTime, totalmoe, starttime);

                // On the first tick after a mission is opened, showvalue is -1 and takes the total
                // directly so no catch-up animation runs.
                if (showvalue ==-1)
                {
                    showvalue = totalvalue;
                }
                else if (totalvalue> showvalue&&totalvalue!=lastdamage)
                {
                    lastdamage = totalvalue;
                    mono.StartCoroutine(playAnimation(save, skill1));
                }
                totaldamageLabel.text = "得分:" + showvalue;

                quitbtn.SetActive(true);

                
            }

            // Grade thresholds depend on mission level: at level 1 a total of 600000 is at least
            // 540000 but below 720000, so it grades A. Any other level keeps C.
            CatQuality quality=CatQuality.C;

            switch (info.lv)
            {
                case 1:
                    if (totalvalue<540000)
                    {
                        quality = CatQuality.B;
                    }
                    else if (totalvalue < 720000)
                    {
                        quality = CatQuality.A;
                    }
                    else
                    {
                        quality = CatQuality.S;
                    }
                    break;
                case 2:
                    if (totalvalue < 1120000)
                    {
                        quality = CatQuality.B;
                    }
                    else if (totalvalue < 1400000)
                    {
                        quality = CatQuality.A;
                    }
                    else
                    {
                        quality = CatQuality.S;
                    }
                    break;
                case 3:
                    if (totalvalue < 2000000)
                    {
                        quality = CatQuality.B;
                    }
                    else if (totalvalue < 2500000)
                    {
                        quality = CatQuality.A;
                    }
                    else
                    {
                        quality = CatQuality.S;
                    }
                    break;
                default:

                    break;
            }

            // The boss idles by grade, idle1 for C and B, idle2 for A and idle3 for S, and never
            // cuts into a hurt animation already playing.
            if (boss[currentmission].state!=null)
            {
                if (quality==CatQuality.C||quality==CatQuality.B)
                {
                    if (boss[currentmission].AnimationName!= "idle1"&&boss[currentmission].AnimationName!="hurt")
                    {
                        boss[currentmission].state.SetAnimation(0, "idle1", true);
                    }
                }
                else if (quality==CatQuality.A)
                {

                    if (boss[currentmission].AnimationName != "idle2" && boss[currentmission].AnimationName != "hurt")
                    {
                        boss[currentmission].state.SetAnimation(0, "idle2", true);
                    }
                }
                else
                {
                    if (boss[currentmission].AnimationName != "idle3" && boss[currentmission].AnimationName != "hurt")
                    {
                        boss[currentmission].state.SetAnimation(0, "idle3", true);
                    }
                }
            }


        }
        else
        {
            boss[currentmission].gameObject.SetActive(false);
            totaldamageLabel.text = string.Empty;
            timeLabel.text = "未开始";
            startbtn.SetActive(true);
            teambtn.SetActive(true);
            rewardbtn.SetActive(true);

            if (detailTV.nowBtn && detailTV.nowBtn.IndexY != 1)
            {
                detailTV.ChangeChooseBtn(1, 2);
            }
        }
    }


    /// <summary>
    /// Sets the skill 1 button's name and icon for the mission type and shows the weapon sprites of
    /// mission 1 and mission 3 depending on whether skill 1 is used.
    /// </summary>
    private void refreshOnceSendDetail()
    {
        SendInfo info = missionui[currentmission].sendinfo;
        SendSave save = missionui[currentmission].sendsave;

        DateTime skill1time, skill2time;
        // Only skill 1 changes sprites here, so the skill 2 parse result is not kept.
        bool skill1fire = DateTime.TryParse(save.skill1, out skill1time);
        DateTime.TryParse(save.skill2, out skill2time);


        if (save != null && save.starttime != "0")
        {
            // The saved team is a comma-separated list of cat ids where "0" marks an empty slot;
            // this local str is separate from the field of that name.
            string[] str = save.cat.Split(',');

            switch (currentmission + 1)
            {
                case 1:
                    skill1btn.transform.FindChild("skill1Label").GetComponent<UILabel>().text = "黄金铲子";
                    skill1btn.GetComponent<UISprite>().spriteName = "huangjinchanzi_icon";
                    for (int i = 0; i < mission1weapon.Length; i++)
                    {
                        // Mission 1 shows a shovel only over occupied slots, with chanzi01 after
                        // skill 1 and chanzi02 before.
                        if (str[i] == "0")
                        {
                            mission1weapon[i].enabled = false;
                        }
                        else
                        {
                            mission1weapon[i].enabled = true;
                            if (skill1fire)
                            {
                                mission1weapon[i].spriteName = "chanzi01";
                            }
                            else
                            {
                                mission1weapon[i].spriteName = "chanzi02";

                            }
                        }
                    }
                    break;
                case 2:
                    skill1btn.transform.FindChild("skill1Label").GetComponent<UILabel>().text = "超大鱼骨";
                    skill1btn.GetComponent<UISprite>().spriteName = "chaodayugu_icon";
                    break;
                case 3:
                    skill1btn.transform.FindChild("skill1Label").GetComponent<UILabel>().text = "豪华泳圈";
                    skill1btn.GetComponent<UISprite>().spriteName = "yongquan1_icon";
                    // Mission 3 enables all five rings whether or not the slot is occupied.
                    for (int i = 0; i < mission3weapon.Length; i++)
                    {
                        mission3weapon[i].enabled=true;
                        if (skill1fire)
                        {
                            mission3weapon[i].spriteName = "yongquan1";
                        }
                        else
                        {
                            mission3weapon[i].spriteName = "yongquan2";
                        }
                    }
                    break;
                default:
                    break;
            }

            // Resizes the button to the size of its new sprite.
            skill1btn.GetComponent<UISprite>().MakePixelPerfect();
        }
        else
        {
            // Not started: same button text and icon, with mission 1 weapons hidden and mission 3
            // rings reset to the unused sprite.
            switch (currentmission + 1)
            {
                case 1:
                    skill1btn.transform.FindChild("skill1Label").GetComponent<UILabel>().text = "黄金铲子";
                    skill1btn.GetComponent<UISprite>().spriteName = "huangjinchanzi_icon";
                    for (int i = 0; i < mission1weapon.Length; i++)
                    {
                        mission1weapon[i].enabled=false;
                    }
                    break;
                case 2:
                    skill1btn.transform.FindChild("skill1Label").GetComponent<UILabel>().text = "超大鱼骨";
                    skill1btn.GetComponent<UISprite>().spriteName = "chaodayugu_icon";
                    break;
                case 3:
                    skill1btn.transform.FindChild("skill1Label").GetComponent<UILabel>().text = "豪华泳圈";
                    skill1btn.GetComponent<UISprite>().spriteName = "yongquan1_icon";
                    for (int i = 0; i < mission3weapon.Length; i++)
                    {
                        mission3weapon[i].spriteName = "yongquan2";
                    }
                    break;
                default:
                    break;
            }

            skill1btn.GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    /// <summary>
    /// 累加伤害，进入此方法前需按时间排序
    /// </summary>
    /// <param name="skill1"></param>
    /// <param name="skill2"></param>
    /// <param name="skill1time"></param>
    /// <param name="skill2time"></param>
    /// <param name="passtime"></param>
    /// <param name="moetotal"></param>
    /// <param name="starttime"></param>
    /// <returns></returns>
    int getTotalDamage(bool skill1, bool skill2, DateTime skill1time, DateTime skill2time, TimeSpan passtime, int moetotal, DateTime starttime)
    {
        long totalvalue = 0;
        if (skill1 && skill2)
        {
            // Skill 2 first: start to skill 2 at 10 s per tick, skill 2 to skill 1 at 6 s, the
            // rest at 6 s with 1.5×.
            if (skill1time > skill2time)
            {
                TimeSpan skillnouse1 = skill2time - starttime;

                TimeSpan skillnouse2 = skill1time - skill2time;

                TimeSpan skillnouse3 = passtime - skillnouse1 - skillnouse2;

                totalvalue += (int)((long)(skillnouse1.TotalSeconds / 10.0) * moetotal * 0.001);

                totalvalue += (int)((long)(skillnouse2.TotalSeconds / 6.0) * moetotal * 0.001);

                totalvalue += (int)((long)(skillnouse3.TotalSeconds / 6.0) * moetotal * 0.001 * 1.5);
            }
            else if (skill1time < skill2time)
            {
                TimeSpan skillnouse1 = skill1time - starttime;

                TimeSpan skillnouse2 = skill2time - skill1time;

                TimeSpan skillnouse3 = passtime - skillnouse1 - skillnouse2;

                totalvalue += (int)((long)(skillnouse1.TotalSeconds / 10.0) * moetotal * 0.001);

                totalvalue += (int)((long)(skillnouse2.TotalSeconds / 10.0) * moetotal * 0.001 * 1.5);

                totalvalue += (int)((long)(skillnouse3.TotalSeconds / 6.0) * moetotal * 0.001 * 1.5);
            }
            else
            {
                // Both at the same moment: 10 s ticks before it, 6 s ticks with 1.5× after.
                TimeSpan skillnouse1 = skill1time - starttime;

                TimeSpan skillnouse2 = passtime - skillnouse1;

                totalvalue += (int)((long)(skillnouse1.TotalSeconds / 10.0) * moetotal * 0.001);

                totalvalue += (int)((long)(skillnouse2.TotalSeconds / 6.0) * moetotal * 0.001 * 1.5);
            } 
        }
        else if (skill1)
        {
            TimeSpan skillnouse1 = skill1time - starttime;

            TimeSpan skillnouse2 = passtime - skillnouse1;

            totalvalue += (int)((long)(skillnouse1.TotalSeconds / 10.0) * moetotal * 0.001);

            totalvalue += (int)((long)(skillnouse2.TotalSeconds / 10.0) * moetotal * 0.001 * 1.5);
        }
        else if (skill2)
        {
            TimeSpan skillnouse1 = skill2time - starttime;

            TimeSpan skillnouse2 = passtime - skillnouse1;

            totalvalue += (int)((long)(skillnouse1.TotalSeconds / 10.0) * moetotal * 0.001);

            totalvalue += (int)((long)(skillnouse2.TotalSeconds / 6.0) * moetotal * 0.001);
        }
        else
        {
            // No skills: 3600 s and moe 50000 give 360 ticks × 50 = 18000.
            totalvalue = (int)((long)(passtime.TotalSeconds / 10.0) * moetotal * 0.001f);
        }

        return (int)totalvalue;
    }

    /// <summary>
    /// 刷新队伍人员和评分
    /// </summary>
    public void RefreshTeam()
    {

        // When neither need count reaches 3, the description adds the three-cat line in bracketed
        // NGUI colour tags, teamok2 is shown, and teamok moves to make room for it.
        if (missionui[currentmission].sendinfo.needpersonalitycount < 3 && missionui[currentmission].sendinfo.needqualitycount < 3)
        {
            describeLabel.text = missionui[currentmission].sendinfo.describe + "\n[2E2225FF]至少上阵[1BC8EAFF]3[2E2225FF]只以上猫咪";
            teamok2.enabled= true;
            teamok.transform.localPosition = new Vector3(436, 170);
        }
        else
        {
            describeLabel.text = missionui[currentmission].sendinfo.describe;
            teamok2.enabled = false;
            teamok.transform.localPosition = new Vector3(436, 154);
        }

        // teamok ignores the three-cat rule; teamok2 below checks it on its own.
        if (isMemberOK(false))
        {
            teamok.spriteName = "tiaojianmanzu";
        }
        else
        {
            teamok.spriteName = "tiaojianbumanzu";
        }

        int num = 0;
        foreach (int i in currentchoosecat)
        {
            if (i > 0)
            {
                num++;
            }
        }

        if (num >= 3)
        {
            teamok2.spriteName = "tiaojianmanzu";
        }
        else
        {
            teamok2.spriteName = "tiaojianbumanzu";
        }

        //队伍人员信息
        int total = 0;
        // Fills the slots holding a cat with icon, level and a background sprite named after the
        // quality value, and sums their moe for the total label.
        for (int i = 0; i < membericonBGSprite.Length; i++)
        {
            if (i < currentchoosecat.Count && currentchoosecat[i] > 0)
            {
                membericonSprite[i].transform.parent.gameObject.SetActive(true);
                CatInfo info = DataManager.GetInstance().GetCat(currentchoosecat[i]);
                CatSave save = DataManager.GetInstance().GetCatSave(currentchoosecat[i]);
                membericonSprite[i].spriteName = info.image;
                memberlvLabel[i].text = "等级" + save.lv;
                string quality=info.quality.ToString();
                membericonBGSprite[i].spriteName = quality;
                total += DataManager.GetInstance().getCatMoeTotal(save);
            }
            else
            {
                membericonSprite[i].transform.parent.gameObject.SetActive(false);
            }
        }
        totalMoeLabel.text = total + string.Empty;

        SendTeamPanel.GetInstance().RefreshBattleMember();
    }

    /// <summary>
    /// 刷新出征猫咪
    /// </summary>
    private void RefreshTeamCat()
    {
        foreach (Transform cat in cats)
        {
            if (cat != null && OutSide.GetInstance().pool.IsSpawned(cat))
            {
                OutSide.GetInstance().pool.Despawn(cat);
            }
        }

        // Before start the models follow currentchoosecat, so closing the team picker shows the
        // new choice.
        if (missionui[currentmission].sendsave.starttime == "0")
        {
            for (int i = 0; i < currentchoosecat.Count; i++)
            {
                if (currentchoosecat[i] == 0)
                {
                    continue;
                }

                Transform cat = OutSide.GetInstance().pool.Spawn("Cat0" + (currentchoosecat[i]));
                cat.gameObject.SetActive(true);
                cat.parent = transform.FindChild("SendDetail");
                cat.position = pos[i];

                CatInfo info = DataManager.GetInstance().GetCat(currentchoosecat[i]);
                SkeletonAnimation ani = cat.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
                // Later slots get higher sorting orders and draw on top of earlier ones.
                ani.GetComponent<MeshRenderer>().sortingOrder = 2 + i;
                // The mirrow flag keeps the positive scale; otherwise x is flipped so the cat
                // faces the other way.
                if (info.mirrow)
                {
                    cat.transform.localScale = Vector3.one * 70;
                }
                else
                {
                    cat.transform.localScale = new Vector3(-1, 1, 1) * 70;
                }

                // Cat id 26 loops happy03; every other cat loops the first entry of its
                // battleanims.
                if (info.id == 26)
                {
                    ani.state.SetAnimation(0, "happy03", true);
                }
                else
                {
                    ani.state.SetAnimation(0, info.battleanims[0], true);
                }

                cats[i] = cat;
            }
        }
        else
        {
            // After start the team comes from the saved list and also rebuilds currentbattlecat,
            // which the score code reads.
            currentbattlecat.Clear();
            string[] str = missionui[currentmission].sendsave.cat.Split(',');
            for (int i = 0; i < str.Length; i++)
            {
                // int.Parse throws on any non-numeric entry; OnClick refuses the "quit" value
                // before reaching here.
                int catid = int.Parse(str[i]);

                if (catid == 0)
                {
                    currentbattlecat.Add(null);
                    continue;
                }
                Transform cat = OutSide.GetInstance().pool.Spawn("Cat0" + (catid));
                cat.gameObject.SetActive(true);
                cat.parent = transform.FindChild("SendDetail");
                cat.position = pos[i];
                cat.localScale = Vector3.one * 70;

                CatInfo info = DataManager.GetInstance().GetCat(catid);
                CatSave save = DataManager.GetInstance().GetCatSave(catid);
                currentbattlecat.Add(save);

                SkeletonAnimation ani = cat.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
                ani.GetComponent<MeshRenderer>().sortingOrder = 2 + i;
                if (info.mirrow)
                {
                    cat.transform.localScale = Vector3.one * 70;
                }
                else
                {
                    cat.transform.localScale = new Vector3(-1, 1, 1) * 70;
                }

                if (info.id == 26)
                {
                    ani.state.SetAnimation(0, "happy03", true);
                }
                else
                {
                    ani.state.SetAnimation(0, info.battleanims[0], true);
                }
                cats[i] = cat;
            }
        }
    }

    private GameObject skill, skill1btn, skill2btn;
    private GameObject quitbtn;

    private ControlUITV teamScrollControlUITV;


    /// <summary>
    /// 刷新奖励
    /// </summary>
    private void RefreshReward()
    {
        List<rewardInfo> rl = missionui[currentmission].sendinfo.rewardListA;
        for (int i = 0; i < itemListC.Count; i++)
        {
            if (i < rl.Count)
            {
                nguisprite tl = GameManager.GetRewardTypeSprite(rl[i].type, rl[i].targetid);
                // Cat rewards pass true as the last argument to the cell.
                if (rl[i].type == RewardType.CAT)
                {
                    itemListC[i].RefreshByNoticeReward(tl, GameManager.GetRewardTypeName(rl[i].type, rl[i].targetid), rl[i].count, true);
                }
                else
                {
                    itemListC[i].RefreshByNoticeReward(tl, GameManager.GetRewardTypeName(rl[i].type, rl[i].targetid), rl[i].count, false);
                }
            }
            else
            {
                itemListC[i].Show(false);
            }
        }

        rl = missionui[currentmission].sendinfo.rewardListB;
        for (int i = 0; i < itemListB.Count; i++)
        {
            if (i < rl.Count)
            {
                nguisprite tl = GameManager.GetRewardTypeSprite(rl[i].type, rl[i].targetid);
                if (rl[i].type == RewardType.CAT)
                {
                    itemListB[i].RefreshByNoticeReward(tl, GameManager.GetRewardTypeName(rl[i].type, rl[i].targetid), rl[i].count, true);
                }
                else
                {
                    itemListB[i].RefreshByNoticeReward(tl, GameManager.GetRewardTypeName(rl[i].type, rl[i].targetid), rl[i].count, false);
                }
            }
            else
            {
                itemListB[i].Show(false);
            }
        }

        rl = missionui[currentmission].sendinfo.rewardListC;
        for (int i = 0; i < itemListA.Count; i++)
        {
            if (i < rl.Count)
            {
                nguisprite tl = GameManager.GetRewardTypeSprite(rl[i].type, rl[i].targetid);
                if (rl[i].type == RewardType.CAT)
                {
                    itemListA[i].RefreshByNoticeReward(tl, GameManager.GetRewardTypeName(rl[i].type, rl[i].targetid), rl[i].count, true);
                }
                else
                {
                    itemListA[i].RefreshByNoticeReward(tl, GameManager.GetRewardTypeName(rl[i].type, rl[i].targetid), rl[i].count, false);
                }
            }
            else
            {
                itemListA[i].Show(false);
            }
        }

        // Mission type 3 also marks its difficulty by showing only the level marker that matches
        // info.lv.
        if (missionui[currentmission].sendinfo.missiontype == 3)//如果是具体任务类型为3(难度A,B,C)的话会有评级
        {
            Transform reward = transform.FindChild("SendDetail/RewardPanel2");

            for (int i = 1; i <= 3; i++)
            {
                if (i == missionui[currentmission].sendinfo.lv)
                {
                    reward.FindChild("level" + i).gameObject.SetActive(true);
                }
                else
                {
                    reward.FindChild("level" + i).gameObject.SetActive(false);
                }

            }
        }
    }
    /// <summary>
    /// Every button hooked in Init lands here and is told apart by its GameObject name.
    /// </summary>
    private void OnClick(GameObject obj)
    {

        //选任务
        for (int i = 1; i <= 3; i++)
        {
            if (obj.name == "mission0" + i)
            {
                // A slot with no saved mission, or a save with id 0, ignores the click; a saved
                // team of "quit" means the slot is cooling down.
                if (missionui[i - 1].sendsave != null && missionui[i - 1].sendsave.id != 0)
                {
                    if (missionui[i - 1].sendsave.cat == "quit")
                    {
                        NoticePanel.GetInstance().Notice01("任务冷却中");
                        return;
                    }

                    // Stops animation coroutines still running for the previously opened mission.
                    mono.StopAllCoroutines();
                    currentmission = i - 1;

                    transform.FindChild("SendDetail").gameObject.SetActive(true);
                    UIControl.GetInstance().AddPanelUITV(transform.FindChild("SendDetail").gameObject);

                    // Both set to -1 so the first RefreshDetail shows the computed total without
                    // animating.
                    showvalue = lastdamage = -1;

                    currentchoosecat.Clear();
                    for (int j = 0; j < 5; j++)
                    {
                        currentchoosecat.Add(0);
                    }

                    // Must run before RefreshDetail, which reads currentbattlecat for the team's
                    // total moe.
                    RefreshTeamCat();

                    RefreshDetail();

                    refreshOnceSendDetail();

                    for (int j = 0; j < 3; j++)
                    {
                        if (j + 1 == i)
                        {
                            transform.FindChild("SendDetail/mission" + (j + 1)).gameObject.SetActive(true);
                        }
                        else
                        {
                            transform.FindChild("SendDetail/mission" + (j + 1)).gameObject.SetActive(false);
                        }
                    }


                    switch (i)
                    {
                        case 1:
                            transform.FindChild("SendDetail/title").GetComponent<UILabel>().text = "寻宝大作战";
                            break;
                        case 2:
                            transform.FindChild("SendDetail/title").GetComponent<UILabel>().text = "猫粮抢夺战";
                            break;
                        case 3:
                            transform.FindChild("SendDetail/title").GetComponent<UILabel>().text = "减肥大作战";
                            break;
                        default:
                            break;
                    }
                }
                break;
            }
        }





        // Handled outside the else-if chain below, so it is checked on every click.
        if (obj.name == "CloseBtnupTeam")
        {
            if (upTeam.activeSelf==true)
            {
                upTeam.SetActive(false);
                UIControl.GetInstance().ClosePanelUITV(upTeam);
            }
        }

            if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
        }
        else if (obj.name == "CloseBtn2")
        {
            // Stops score animations and despawns the popups left under SendDetail/up before
            // hiding the detail view.
            mono.StopAllCoroutines();
            transform.FindChild("SendDetail").gameObject.SetActive(false);
            
            foreach (Transform item in transform.FindChild("SendDetail/up"))
            {
                UIControl.GetInstance().Despawn(item);
            }
            UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail").gameObject);
        }
        else if (obj.name == "CloseBtn3")
        {
            transform.FindChild("SendDetail/TeamPanel").gameObject.SetActive(false);
            // Respawns the models so the team just picked appears in the detail view.
            RefreshTeamCat();
            UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail/TeamPanel").gameObject);
        }
        else if (obj.name == "CloseBtn4")
        {
            transform.FindChild("SendDetail/RewardPanel").gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail/RewardPanel").gameObject);
        }
        else if (obj.name == "CloseBtn5")
        {
            transform.FindChild("SendDetail/RewardPanel2").gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail/RewardPanel2").gameObject);

        }
        else if (obj.name == "CloseBtn6")
        {
            transform.FindChild("SendDetail/RewardPanel3").gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail/RewardPanel3").gameObject);
        }
        else if (obj.name == "TeamBtn")
        {
            transform.FindChild("SendDetail/TeamPanel").gameObject.SetActive(true);

            // Rebinds the picker icons and slot view before the picker gets focus.
            refreshCats();
            RefreshTeam();
            UIControl.GetInstance().AddPanelUITV(transform.FindChild("SendDetail/TeamPanel").gameObject);
            transform.FindChild("SendDetail/TeamPanel").GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1, 1);
        }
        else if (obj.name == "StartBtn")
        {
            // Checks once here for the notice and again inside StartYes.
            if (isMemberOK(true))
            {
                StartYes();
            }
            else
            {
                NoticePanel.GetInstance().Notice01("上阵猫咪未达到指定条件");
            }
        }
        else if (obj.name == "OverBtn")
        {
           

            // Keeps the finished mission's info and save in locals, since the saved mission is
            // replaced just below.
            SendInfo info = missionui[currentmission].sendinfo;
            SendSave save = missionui[currentmission].sendsave;

            //先删除之前的任务
            DataManager.GetInstance().DeleteSend(missionui[currentmission].sendsave.id);

            //随机重新生成一个任务
            SendInfo infonew = DataManager.GetInstance().randSend(info.missiontype);

            DataManager.GetInstance().InsertSend(infonew);

            if (transform.FindChild("SendDetail").gameObject.activeSelf)
            {
                transform.FindChild("SendDetail").gameObject.SetActive(false);
                UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail").gameObject);
            }

          

            #region 计算战斗，获取奖励 
         
            DateTime starttime; DateTime.TryParse(save.starttime, out starttime);

            DateTime endTime = starttime.AddHours(info.needtime);

            int totalmoe = DataManager.GetInstance().getMoeTotalByCatSave(currentbattlecat);

            // The payout always covers the full mission duration.
            TimeSpan passTime = endTime -starttime;

            DateTime skill1time,skill2time;
            bool skill1 = DateTime.TryParse(save.skill1,out skill1time);
            bool skill2 = DateTime.TryParse(save.skill2,out skill2time);

            int totalvalue = 0;


            // Orders the non-empty battle cats by moe, highest first, with a bubble sort that
            // compares neighbours.
            List<CatSave> orderBattleCat = new List<CatSave>();
            foreach (CatSave item in currentbattlecat)
            {
                if (item!=null&&item.id!=0)
                {
                    orderBattleCat.Add(item);
                }
            }
            for (int i = 0; i < orderBattleCat.Count; i++)
            {
                for (int j = 0; j < orderBattleCat.Count - 1 - i; j++)
                {
                    int moeorder1 = DataManager.GetInstance().getCatMoeTotal(orderBattleCat[j]);
                    int moeorder2 = DataManager.GetInstance().getCatMoeTotal(orderBattleCat[j + 1]);
                    if (moeorder1 < moeorder2)
                    {
                        CatSave temp = orderBattleCat[j];
                        orderBattleCat[j] = orderBattleCat[j + 1];
                        orderBattleCat[j + 1] = temp;
                    }
                }
            }

            List<int> damageList = new List<int>( );

            // Scores each cat with its own moe through getTotalDamage; damageList keeps the
            // per-cat values in the same order.
            for (int i = 0; i < orderBattleCat.Count; i++)
            {
                int catMoe = DataManager.GetInstance().getCatMoeTotal(orderBattleCat[i]);
                int cutDamage = getTotalDamage(skill1, skill2, skill1time, skill2time, passTime, catMoe, starttime);
                damageList.Add(cutDamage);
                totalvalue += cutDamage;
            }
            Debug.Log("当前对BOSS造成伤害:" + totalvalue+"领取奖励的ID"+info.id);           

            string str = string.Empty;

            CatQuality quality = CatQuality.C;

            // Uses the same level thresholds as RefreshDetail, applied to this per-cat sum.
            switch (info.lv)
            {
                case 1:
                    if (totalvalue < 540000)
                    {
                        quality = CatQuality.B;
                    }
                    else if (totalvalue < 720000)
                    {
                        quality = CatQuality.A;
                    }
                    else
                    {
                        quality = CatQuality.S;
                    }
                    break;
                case 2:
                    if (totalvalue < 1120000)
                    {
                        quality = CatQuality.B;
                    }
                    else if (totalvalue < 1400000)
                    {
                        quality = CatQuality.A;
                    }
                    else
                    {
                        quality = CatQuality.S;
                    }
                    break;
                case 3:
                    if (totalvalue < 2000000)
                    {
                        quality = CatQuality.B;
                    }
                    else if (totalvalue < 2500000)
                    {
                        quality = CatQuality.A;
                    }
                    else
                    {
                        quality = CatQuality.S;
                    }
                    break;
                default:

                    break;
            }

            Debug.Log("评级" + quality);

            List<rewardInfo> lrl = new List<rewardInfo>();
            // C and B pay rewardListA, A pays rewardListB and S pays rewardListC; str holds the
            // matching result text for the mission type.
            switch (quality)
            {
                case CatQuality.C:
                case CatQuality.B:
                    switch (currentmission + 1)
                    {
                        case 1:
                            str = "本次寻宝大作战收获一般,猫咪们从中带回了以下战利品";
                            break;
                        case 2:
                            str = "本次猫粮抢夺战收获一般,猫咪们从中带回了以下战利品";
                            break;
                        case 3:
                            str = "本次减肥大作战收获一般,猫咪们从中带回了以下战利品";
                            break;
                    }
                    lrl = info.rewardListA;
                    break;
                case CatQuality.A:
                    switch (currentmission + 1)
                    {
                        case 1:
                            str = "本次寻宝大作战成功,猫咪们从中带回了以下战利品";
                            break;
                        case 2:
                            str = "本次猫粮抢夺战成功,猫咪们从中带回了以下战利品";
                            break;
                        case 3:
                            str = "本次减肥大作战成功,猫咪们从中带回了以下战利品";
                            break;
                    }
                    lrl = info.rewardListB;
                    break;
                case CatQuality.S:
                    switch (currentmission + 1)
                    {
                        case 1:
                            str = "本次寻宝大作战十分成功,猫咪们从中带回了以下战利品";
                            break;
                        case 2:
                            str = "本次猫粮抢夺战十分成功,猫咪们从中带回了以下战利品";
                            break;
                        case 3:
                            str = "本次减肥大作战十分成功,猫咪们从中带回了以下战利品";
                            break;
                    }
                    lrl = info.rewardListC;
                    break;
            }

            //每只猫都给奖励
            if (currentmission + 1 == 3)//每只猫咪不同 
            {
                List<rewardInfo> rllist=new List<rewardInfo>();
                foreach (CatSave temp in currentbattlecat)
                {
                    if (temp == null)
                    {
                        continue;
                    }


                    List<rewardInfo> rl = new List<rewardInfo>();

                    // Random.Range with int bounds excludes the max, so each cat gets between 1
                    // and lrl.Count distinct entries, drawn without repeats by removing each
                    // picked index.
                    int randrewardcount = UnityEngine.Random.Range(0, lrl.Count) + 1;
                    List<int> list = new List<int>();
                    for (int j = 0; j < lrl.Count; j++)
                    {
                        list.Add(j);
                    }
                    for (int j = 0; j < randrewardcount; j++)
                    {
                        int randindex = UnityEngine.Random.Range(0, list.Count);
                        int id = list[randindex];
                        list.RemoveAt(randindex);
                        rl.Add(lrl[id]);
                    }

                    Debug.Log("随机到的属性" + rl.Count);



                    //性格界面提示
                    noticecatlist ncl = new noticecatlist();
                    ncl.c = DataManager.GetInstance().GetCat(temp.id);
                    List<Personality> pl = new List<Personality>();
                    List<int> plc = new List<int>();
                    // Adds an entry of type FEVERUP with count 0 per cat to the list passed to the
                    // result panel.
                    rewardInfo rwf = new rewardInfo();
                    rwf.type = RewardType.FEVERUP;
                    rwf.targetid = temp.id;
                    rwf.count = 0;
                    rllist.Add(rwf);

                    for (int j = 0; j < rl.Count; j++)
                    {
                        // The amount is chosen from count to count2, both included.
                        int countplus = UnityEngine.Random.Range(rl[j].count, rl[j].count2 + 1);
                        switch (rl[j].type)
                        {
                            case RewardType.BEAUTIFULUP:
                                // Each stat boost is granted only while that stat's add value is
                                // below GameManager.catmaxadd; a capped stat is skipped without
                                // notice.
                                if (temp.add[0] < GameManager.catmaxadd)
                                {
                                    pl.Add(Personality.BEAUTIFUL);
                                    plc.Add(countplus);
                                    DataManager.GetInstance().GetRewardGift(rl[j].type, temp.id, countplus);
                                }
                                break;
                            case RewardType.CLEVERUP:
                                if (temp.add[1] < GameManager.catmaxadd)
                                {
                                    pl.Add(Personality.CLEVER);
                                    plc.Add(countplus);
                                    DataManager.GetInstance().GetRewardGift(rl[j].type, temp.id, countplus);
                                }
                                break;
                            case RewardType.CUTEUP:
                                if (temp.add[2] < GameManager.catmaxadd)
                                {
                                    pl.Add(Personality.CUTE);
                                    plc.Add(countplus);
                                    DataManager.GetInstance().GetRewardGift(rl[j].type, temp.id, countplus);
                                }
                                break;
                            case RewardType.HANDSOMEUP:
                                if (temp.add[3] < GameManager.catmaxadd)
                                {
                                    pl.Add(Personality.HANDSOME);
                                    plc.Add(countplus);
                                    DataManager.GetInstance().GetRewardGift(rl[j].type, temp.id, countplus);
                                }
                                break;
                            case RewardType.MEEKUP:
                                if (temp.add[4] < GameManager.catmaxadd)
                                {
                                    pl.Add(Personality.MEEK);
                                    plc.Add(countplus);
                                    DataManager.GetInstance().GetRewardGift(rl[j].type, temp.id, countplus);
                                }
                                break;
                        }
                    }

                    // The first FEVERUP entry in the full list, not the drawn set, grants a level
                    // boost while the cat is below max level; the cat's notice is queued only when
                    // such an entry exists.
                    for (int j = 0; j < lrl.Count; j++)
                    {
                        if (lrl[j].type == RewardType.FEVERUP)
                        {
                            if (temp.lv < GameManager.catmaxlevel)
                            {
                                int countplus = UnityEngine.Random.Range(lrl[j].count, lrl[j].count2 + 1);
                                pl.Add(Personality.RANDOM);
                                plc.Add(countplus);
                                ncl.personcountlist = plc;
                                ncl.personlist = pl;
                                NoticePanel.GetInstance().noticeList.Add(ncl);
                                DataManager.GetInstance().GetRewardGift(lrl[j].type, temp.id, countplus);
                            }
                            else
                            {
                                ncl.personcountlist = plc;
                                ncl.personlist = pl;
                                NoticePanel.GetInstance().noticeList.Add(ncl);
                            }
                            break;
                        }
                    }
                }
                NoticeRewardPanel.GetInstance().refreshSend(rllist, quality, str, orderBattleCat, damageList,totalvalue);
            }
            else
            {
                // The other missions grant every entry once with its fixed count.
                foreach (rewardInfo item in lrl)
                {
                    DataManager.GetInstance().GetReward(item.type, item.targetid, item.count);
                }
                NoticeRewardPanel.GetInstance().refreshSend(lrl, quality, str, orderBattleCat, damageList ,totalvalue);
            }
            #endregion

            GameManager.application.refreshnextSendTime();
        }
        else if (obj.name == "RefreshBtn")
        {
            // Goes ahead only when GameManager.IsMoneyEnough approves one refresh ticket.
            if (GameManager.IsMoneyEnough(CostType.REFRESHTICKET, 1, true))
            {
                SendSave save = missionui[currentmission].sendsave;
                SendInfo info = missionui[currentmission].sendinfo;

                //先删除之前的任务
                DataManager.GetInstance().DeleteSend(save.id);

                //随机重新生成一个任务
                SendInfo infonew = DataManager.GetInstance().randSend(info.missiontype);

                DataManager.GetInstance().InsertSend(infonew);

                // The new mission has the same type, so refreshmissionUI binds it to the same slot
                // and RefreshTeam reads its requirements.
                refreshmissionUI();

                RefreshTeam();
            }
        }
        else if (obj.name == "RewardBtn")
        {
            RefreshReward();
            // Mission 3 uses RewardPanel2, which has the difficulty markers.
            if (currentmission+1==3)
            {
                transform.FindChild("SendDetail/RewardPanel2").gameObject.SetActive(true);
                UIControl.GetInstance().AddPanelUITV(transform.FindChild("SendDetail/RewardPanel2").gameObject);
            }
            else
            {
                transform.FindChild("SendDetail/RewardPanel").gameObject.SetActive(true);
                UIControl.GetInstance().AddPanelUITV(transform.FindChild("SendDetail/RewardPanel").gameObject);
            }



        }
        else if (obj.name == "skill1Btn")
        {
            // Skills can be bought only for a started mission whose skill is still "0"; PayYes
            // gets 1 or 2 as its argument.
            if (missionui[currentmission].sendsave != null && missionui[currentmission].sendsave.starttime != "0")
            {
                if (missionui[currentmission].sendsave.skill1=="0")
                {
                    NoticePanel.GetInstance().Notice04(PayYes, 1, null, "是否使用技能使猫咪得分大幅提升", CostType.GOLDFISH, 30);
                }
            }
        }
        else if (obj.name == "skill2Btn")
        {
            if (missionui[currentmission].sendsave != null && missionui[currentmission].sendsave.starttime != "0")
            {
                if (missionui[currentmission].sendsave.skill2 == "0")
                {
                    NoticePanel.GetInstance().Notice04(PayYes, 2, null, "是否使用技能使猫咪得分速度大幅提升", CostType.GOLDFISH, 30);
                }
            }
        }
        else if (obj.name == "YesBtn")
        {
            transform.FindChild("SendDetail/Notice").gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail/Notice").gameObject);
            QuitYes();
        }
        else if (obj.name == "NoBtn")
        {
            transform.FindChild("SendDetail/Notice").gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail/Notice").gameObject);
        }
        else if (obj.name == "QuitBtn")
        {
            transform.FindChild("SendDetail/Notice").gameObject.SetActive(true);
            UIControl.GetInstance().AddPanelUITV(transform.FindChild("SendDetail/Notice").gameObject);
        }

    }

    /// <summary>
    /// Abandons the current mission through DataManager, closes the detail view and rebinds the
    /// mission slots.
    /// </summary>
    public void QuitYes()
    {
        DataManager.GetInstance().QuitSend(missionui[currentmission].sendinfo);
        transform.FindChild("SendDetail").gameObject.SetActive(false);
        UIControl.GetInstance().ClosePanelUITV(transform.FindChild("SendDetail").gameObject);
        checkMision();
    }

    /// <summary>
    /// Checks the team again, starts the mission with the five-slot list, then respawns the models
    /// and updates the weapon sprites.
    /// </summary>
    public void StartYes()
    {
        if (isMemberOK(true))
        {
            DataManager.GetInstance().StartSend(currentchoosecat, missionui[currentmission].sendsave.id);
            RefreshTeamCat();
            GameManager.application.refreshnextSendTime();
            refreshOnceSendDetail();
        }
        else
        {
            NoticePanel.GetInstance().Notice01("上阵猫咪未达到指定条件");
        }


    }

    /// <summary>
    /// Charges 30 goldfish and marks the skill; only skill 1 changes sprites, so only it redraws
    /// the weapons.
    /// </summary>
    public void PayYes(int skill)
    {
        if (GameManager.IsMoneyEnough(CostType.GOLDFISH, 30, true))
        {
            if (skill==1)
            {
                DataManager.GetInstance().UseSkillSend(1, missionui[currentmission].sendsave.id);
                NoticePanel.GetInstance().Notice01("技能开启成功");
                refreshOnceSendDetail();
            }
            else
            {
                DataManager.GetInstance().UseSkillSend(2, missionui[currentmission].sendsave.id);
                NoticePanel.GetInstance().Notice01("技能开启成功");
            }
        }
    }

    /// <summary>
    /// On every show, the first call runs Init; later calls only refresh missions and restart the
    /// one-second counter.
    /// </summary>
    public override void Show(bool b)
    {
        base.Show(b);
        if (b)
        {
            if (!isinit)
            {
                Init();
                isinit = true;
            }
            checkMision();
            timecounting = 0;
        }
    }
}
