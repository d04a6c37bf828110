/*
 * Shows a reward panel with three rows: a rank reward looked up from the player's rank position, a
 * reward for reaching 3 challenges and a reward for reaching 10 wins. The shared instance builds
 * its widgets once in Init, which Show triggers. Rows 2 and 3 take their icons from TopPanel's
 * myReward2 and myReward3 tables, while RefreshRankAward fills row 1. RefreshAwardBtn reads
 * DataManager's account counters and FightTakeReward flags to set each button's state sprite and
 * progress text. OnClik grants a row's rewards through DataManager, sets its flag to 1 and
 * switches the button to its claimed sprite; Rewarditem draws one icon slot from a reward type,
 * target id and count.
 */
using System.Collections.Generic;
using UnityEngine;


public class TopRewardPanel : PanelBase
{
    /// <summary>
    /// One shared instance is created eagerly; its transform must already point at the panel root
    /// before Init runs, since every lookup starts from it.
    /// </summary>
    private static TopRewardPanel _instance = new TopRewardPanel();

    public static TopRewardPanel GetInstance() {
        return _instance;
    }

    /// <summary>
    /// Set by the first Init; the refresh methods return early while it is false, because the
    /// widget fields below are still null until then.
    /// </summary>
    public bool hasInit;


    GameObject RewardList_1;
    GameObject RewardList_2;
    GameObject RewardList_3;

    GameObject AwardBtn_1;
    GameObject AwardBtn_2;
    GameObject AwardBtn_3;

    UILabel RewardDesLabel_1;
    UILabel RewardDesLabel_2;
    UILabel RewardDesLabel_3;

    /// <summary>
    /// Rank reward tier for the current rank position, replaced on each RefreshRankAward; an id of
    /// 0 or less hides row 1's icons and makes AwardBtn_1 do nothing when unclaimed.
    /// </summary>
    RankReward myRankReward = new RankReward();

    /// <summary>
    /// Icon slot wrappers, three per row, one for each jianglicon1 to jianglicon3 child found in
    /// Init.
    /// </summary>
    Rewarditem[] Rewarditem1 = new Rewarditem[3];
    Rewarditem[] Rewarditem2 = new Rewarditem[3];
    Rewarditem[] Rewarditem3 = new Rewarditem[3];

    /// <summary>
    /// Whether any of the three rewards can be claimed right now, as last computed by RefHasReward.
    /// </summary>
    public bool hasReward = false;

    /// <summary>
    /// Guarded to run once: a second pass would add the click handlers again, and each click would
    /// then reach OnClik several times.
    /// </summary>
    public void Init() {
        Debug.Log("TopRewardPanel ~~~~~~~~~~~~~ init");
        if (!hasInit) {
            hasInit = true;
        }
        else {
            return;
        }

        // 关闭
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClik;

        RewardList_1 = transform.FindChild("RewardList_1").gameObject;
        RewardList_2 = transform.FindChild("RewardList_2").gameObject;
        RewardList_3 = transform.FindChild("RewardList_3").gameObject;

        AwardBtn_1 = RewardList_1.transform.FindChild("AwardBtn_1").gameObject;
        AwardBtn_2 = RewardList_2.transform.FindChild("AwardBtn_2").gameObject;
        AwardBtn_3 = RewardList_3.transform.FindChild("AwardBtn_3").gameObject;

        // The close button and all three claim buttons share OnClik, which tells them apart only
        // by GameObject name, so these child names must stay as they are.
        AwardBtn_1.GetComponent<UIEventListener>().onClick += OnClik;
        AwardBtn_2.GetComponent<UIEventListener>().onClick += OnClik;
        AwardBtn_3.GetComponent<UIEventListener>().onClick += OnClik;

        // Each row's Label_2 holds its description: the rank text for row 1 and the progress text
        // for rows 2 and 3.
        RewardDesLabel_1 = RewardList_1.transform.FindChild("Label_2").GetComponent<UILabel>();
        RewardDesLabel_2 = RewardList_2.transform.FindChild("Label_2").GetComponent<UILabel>();
        RewardDesLabel_3 = RewardList_3.transform.FindChild("Label_2").GetComponent<UILabel>();

        // Only rows 2 and 3 are filled here because their rewards come from fixed tables; row 1's
        // slots are created now but filled by RefreshRankAward once the rank is known.
        for (int i = 0; i < 3; i++) {
            GameObject item1 = RewardList_1.transform.FindChild("jianglicon" + (i + 1)).gameObject;
            GameObject item2 = RewardList_2.transform.FindChild("jianglicon" + (i + 1)).gameObject;
            GameObject item3 = RewardList_3.transform.FindChild("jianglicon" + (i + 1)).gameObject;

            Rewarditem rew1 = new Rewarditem(item1);
            Rewarditem rew2 = new Rewarditem(item2);
            Rewarditem rew3 = new Rewarditem(item3);

            Rewarditem1[i] = rew1;
            Rewarditem2[i] = rew2;
            Rewarditem3[i] = rew3;

            // Each table row is read as type, target id and count; slots past the table's row
            // count are hidden, so a two-row table shows jianglicon1 and jianglicon2 and hides
            // jianglicon3.
            if (i < TopPanel.GetInstance().myReward2.GetLength(0)) {
                Rewarditem2[i].rest((RewardType)TopPanel.GetInstance().myReward2[i][0], TopPanel.GetInstance().myReward2[i][1], TopPanel.GetInstance().myReward2[i][2]);
                item2.SetActive(true);
            }
            else {
                item2.SetActive(false);
            }
            if (i < TopPanel.GetInstance().myReward3.GetLength(0)) {
                Rewarditem3[i].rest((RewardType)TopPanel.GetInstance().myReward3[i][0], TopPanel.GetInstance().myReward3[i][1], TopPanel.GetInstance().myReward3[i][2]);
                item3.SetActive(true);
            } else {
                item3.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds the panel on the first Show call, whether showing or hiding, before PanelBase handles
    /// visibility.
    /// </summary>
    public override void Show(bool b) {
        if (!hasInit)
            Init();
        base.Show(b);
    }

    // 刷新是否可领取
    public void RefHasReward() {
        // Needs no widgets, only saved account data: a flag of 0 means unclaimed, and rows 2 and 3
        // also need at least 3 challenges or 10 wins. For example, flags 1, 0, 0 with 2 challenges
        // and 12 wins give true through row 3 alone.
        bool re = false;
        hasReward = false;
        if (DataManager.GetInstance().catsavedata.account.FightTakeReward01 == 0) {
            re = true;
        }
        int pp = DataManager.GetInstance().catsavedata.account.FightPeopleCount;
        if (DataManager.GetInstance().catsavedata.account.FightTakeReward02 == 0 && pp >= 3) {
            re = true;
        }
        int fp = DataManager.GetInstance().catsavedata.account.FightPeopleWinCount;
        if (DataManager.GetInstance().catsavedata.account.FightTakeReward03 == 0 && fp >= 10) {
            re = true;
		}
        hasReward = re;

    }

    // 刷新奖励领取按钮红点
    public void RefreshAwardBtn() {
        // Runs before the hasInit check so the red dot outside this panel is refreshed even if the
        // panel was never opened.
        JiangliPanel.GetInstance().RefTopRed();

        if (!hasInit) {
            return;
        }

        // All state sprites are hidden first so only the chosen one shows: Sprite_1 when
        // claimable, Sprite_3 when the goal is not reached, Sprite_4 when claimed. Sprite_2 is
        // only ever switched off in this file. Row 1 has no not-reached state; any flag other than
        // 0 shows Sprite_4.
        AwardBtn_1.transform.FindChild("Sprite_1").gameObject.SetActive(false);
        AwardBtn_1.transform.FindChild("Sprite_2").gameObject.SetActive(false);
        AwardBtn_1.transform.FindChild("Sprite_3").gameObject.SetActive(false);
        AwardBtn_1.transform.FindChild("Sprite_4").gameObject.SetActive(false);

        // 排名奖励
        if (DataManager.GetInstance().catsavedata.account.FightTakeReward01 == 0)
        {
            AwardBtn_1.transform.FindChild("Sprite_1").gameObject.SetActive(true);
        }
        else {
            AwardBtn_1.transform.FindChild("Sprite_4").gameObject.SetActive(true);
        }

        int pp = DataManager.GetInstance().catsavedata.account.FightPeopleCount;
        // Progress text is capped at the goal, so 5 challenges read 3/3 and 2 challenges read 2/3.
        if (pp > 3) {
            RewardDesLabel_2.text = "挑战3/3次";
        } else {
            RewardDesLabel_2.text = "挑战" + pp + "/3次";
        }

        int fp = DataManager.GetInstance().catsavedata.account.FightPeopleWinCount;
        if (fp > 10)
        {
            // Same cap for wins at 10; the [F4F4F4FF] tag is an NGUI colour code for the text
            // after it.
            RewardDesLabel_3.text = "胜利10[F4F4F4FF]/10次";
        }
        else {
            RewardDesLabel_3.text = "胜利"+fp+"[F4F4F4FF]/10次";
		}
        // 挑战3次奖励
        AwardBtn_2.transform.FindChild("Sprite_1").gameObject.SetActive(false);
        AwardBtn_2.transform.FindChild("Sprite_2").gameObject.SetActive(false);
        AwardBtn_2.transform.FindChild("Sprite_3").gameObject.SetActive(false);
        AwardBtn_2.transform.FindChild("Sprite_4").gameObject.SetActive(false);
        // A flag of 1 shows the claimed sprite; with 0 the button is claimable once 3 challenges
        // are reached. Any other flag value leaves all four sprites hidden.
        if (DataManager.GetInstance().catsavedata.account.FightTakeReward02 == 1) {
            AwardBtn_2.transform.FindChild("Sprite_4").gameObject.SetActive(true);
        }
        else if (DataManager.GetInstance().catsavedata.account.FightTakeReward02 == 0)
        {
            if (pp >= 3)
            {
                AwardBtn_2.transform.FindChild("Sprite_1").gameObject.SetActive(true);
            }
            else {
                AwardBtn_2.transform.FindChild("Sprite_3").gameObject.SetActive(true);
            }
        }

        // 累积胜利

        AwardBtn_3.transform.FindChild("Sprite_1").gameObject.SetActive(false);
        AwardBtn_3.transform.FindChild("Sprite_2").gameObject.SetActive(false);
        AwardBtn_3.transform.FindChild("Sprite_3").gameObject.SetActive(false);
        AwardBtn_3.transform.FindChild("Sprite_4").gameObject.SetActive(false);
        // Same rule as row 2 with the 10-win goal: for example, 7 wins and a flag of 0 show
        // Sprite_3.
        if (DataManager.GetInstance().catsavedata.account.FightTakeReward03 == 1) {
            AwardBtn_3.transform.FindChild("Sprite_4").gameObject.SetActive(true);
        }
        else if (DataManager.GetInstance().catsavedata.account.FightTakeReward03 == 0){
            if (fp >= 10)
            {
                AwardBtn_3.transform.FindChild("Sprite_1").gameObject.SetActive(true);
            }
            else {
                AwardBtn_3.transform.FindChild("Sprite_3").gameObject.SetActive(true);
            }
        }
        // Row 1 depends on the rank rather than on these counters, so it is redrawn on every
        // button refresh.
        RefreshRankAward();
    }

    public void RefreshRankAward() {
        if (!hasInit) {
            return;
        }
        // On the internal network platform the rank position comes from local save data; otherwise
        // it is read from RequestForPHP's MyRankPosition.
        int rankPos;
        if (GameManager.IsInternalNetworkPlatform) {
            rankPos = DataManager.GetInstance().catsavedata.account.LocalRankPos;
        } else {
            rankPos = RequestForPHP.GetInstance().MyRankPosition;
        }
        // DataManager maps the position to a reward tier, and the label shows the position inside
        // its rank text.
        myRankReward = DataManager.GetInstance().GetMyRankReward(rankPos);

        RewardDesLabel_1.text = "第"+rankPos+"名";
     
        for (int i = 0; i < 3; i++)
        {
            GameObject item1 = RewardList_1.transform.FindChild("jianglicon" + (i + 1)).gameObject;

            // A slot shows only when a tier exists, the tier has an entry at this index and that
            // entry's type is not negative; a tier with two entries hides jianglicon3.
            if (myRankReward.id > 0 && i < myRankReward.RewardType.Count && myRankReward.RewardType[i] >= 0) {
                int reWardType = myRankReward.RewardType[i];
                int reWardTargetID = myRankReward.TargetID[i];
                int reWardCount = myRankReward.Count[i];
                Rewarditem1[i].rest((RewardType)reWardType, reWardTargetID, reWardCount);

                item1.SetActive(true);
            } else {
                item1.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name; every branch returns, and a name that matches no
    /// branch does nothing.
    /// </summary>
    private void OnClik(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            transform.gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
            return;
        }
        else if (obj.name == "AwardBtn_1")
        {
            // A flag of 1 only shows a notice. With any other flag the reward is granted if a tier
            // exists, and nothing happens when the rank has no tier.
            if (DataManager.GetInstance().catsavedata.account.FightTakeReward01 == 1)
            {
                NoticePanel.GetInstance().Notice01("奖励已领取");
            }
            else if (myRankReward.id > 0)
            {
                // Each tier entry is granted at once through DataManager and also collected, so
                // NoticeRewardPanel can list everything received in one popup.
                List<rewardInfo> tmpList = new List<rewardInfo>();
                for (int i = 0; i < myRankReward.RewardType.Count; i++)
                {
                    int reWardType = myRankReward.RewardType[i];
                    int reWardTargetID = myRankReward.TargetID[i];
                    int reWardCount = myRankReward.Count[i];
                    DataManager.GetInstance().GetReward((RewardType)reWardType, reWardTargetID, reWardCount);
                    rewardInfo ri = new rewardInfo();
                    ri.type = (RewardType)reWardType;
                    ri.count = reWardCount;
                    ri.targetid = reWardTargetID;
                    tmpList.Add(ri);
                }
                NoticeRewardPanel.GetInstance().refresh(tmpList, "获得排名奖励:");

                // The flag is set after granting, so a second click takes the already-claimed
                // branch; the red dot and the button sprites are then updated directly, without a
                // full RefreshAwardBtn.
                DataManager.GetInstance().SetFightTakeReward01 (1);
                //刷新红点
                JiangliPanel.GetInstance().RefTopRed();

                AwardBtn_1.transform.FindChild("Sprite_1").gameObject.SetActive(false);
                AwardBtn_1.transform.FindChild("Sprite_2").gameObject.SetActive(false);
                AwardBtn_1.transform.FindChild("Sprite_3").gameObject.SetActive(false);
                AwardBtn_1.transform.FindChild("Sprite_4").gameObject.SetActive(true);
            }
            return;
        }
        else if (obj.name == "AwardBtn_2")
        {
            // The 3-challenge goal is checked again here because the button can be clicked while
            // it shows the not-reached state; that case only shows a notice.
            int pp = DataManager.GetInstance().catsavedata.account.FightPeopleCount;
            if (DataManager.GetInstance().catsavedata.account.FightTakeReward02 == 1)
            {
                NoticePanel.GetInstance().Notice01("奖励已领取");
            }
            else if(DataManager.GetInstance().catsavedata.account.FightTakeReward02 == 0)
            {
                if (pp >= 3)
                {
                    // Rewards come from TopPanel's myReward2 table, the same one Init used for
                    // this row's icons.
                    List<rewardInfo> tmpList = new List<rewardInfo>();
                    for (int i = 0; i < TopPanel.GetInstance().myReward2.GetLength(0); i++)
                    {
                        int reWardType = TopPanel.GetInstance().myReward2[i][0];
                        int reWardTargetID = TopPanel.GetInstance().myReward2[i][1];
                        int reWardCount = TopPanel.GetInstance().myReward2[i][2];
                        DataManager.GetInstance().GetReward((RewardType)reWardType, reWardTargetID, reWardCount);
                        rewardInfo ri = new rewardInfo();
                        ri.type = (RewardType)reWardType;
                        ri.count = reWardCount;
                        ri.targetid = reWardTargetID;
                        tmpList.Add(ri);
                        NoticeRewardPanel.GetInstance().refresh(tmpList, "获得挑战次数奖励:");

                        DataManager.GetInstance().SetFightTakeReward02 (1);
                        //刷新红点
                        JiangliPanel.GetInstance().RefTopRed();

                        AwardBtn_2.transform.FindChild("Sprite_1").gameObject.SetActive(false);
                        AwardBtn_2.transform.FindChild("Sprite_2").gameObject.SetActive(false);
                        AwardBtn_2.transform.FindChild("Sprite_3").gameObject.SetActive(false);
                        AwardBtn_2.transform.FindChild("Sprite_4").gameObject.SetActive(true);
                    }
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("未达成条件");
                }
            }
            return;
        }
        else if (obj.name == "AwardBtn_3")
        {
            // Row 3 follows the row 2 flow, using the win counter with a goal of 10 and the
            // myReward3 table.
            int fp = DataManager.GetInstance().catsavedata.account.FightPeopleWinCount;
            if (DataManager.GetInstance().catsavedata.account.FightTakeReward03 == 1)
            {
                NoticePanel.GetInstance().Notice01("奖励已领取");
            }
            else if(DataManager.GetInstance().catsavedata.account.FightTakeReward03 == 0)
            {
                if (fp >= 10)
                {
                    List<rewardInfo> tmpList = new List<rewardInfo>();
                    for (int i = 0; i < TopPanel.GetInstance().myReward3.GetLength(0); i++)
                    {
                        int reWardType = TopPanel.GetInstance().myReward3[i][0];
                        int reWardTargetID = TopPanel.GetInstance().myReward3[i][1];
                        int reWardCount = TopPanel.GetInstance().myReward3[i][2];
                        DataManager.GetInstance().GetReward((RewardType)reWardType, reWardTargetID, reWardCount);
                        rewardInfo ri = new rewardInfo();
                        ri.type = (RewardType)reWardType;
                        ri.count = reWardCount;
                        ri.targetid = reWardTargetID;
                        tmpList.Add(ri);
                        NoticeRewardPanel.GetInstance().refresh(tmpList, "获得胜利次数奖励:");
                        DataManager.GetInstance().SetFightTakeReward03 (1);
                        //刷新红点
                        JiangliPanel.GetInstance().RefTopRed();

                        AwardBtn_3.transform.FindChild("Sprite_1").gameObject.SetActive(false);
                        AwardBtn_3.transform.FindChild("Sprite_2").gameObject.SetActive(false);
                        AwardBtn_3.transform.FindChild("Sprite_3").gameObject.SetActive(false);
                        AwardBtn_3.transform.FindChild("Sprite_4").gameObject.SetActive(true);
                    }
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("未达成条件");
                }
            }
            return;
        }
    }
}
/// <summary>
/// Wraps one reward icon slot: the constructor caches its child widgets once, and rest redraws them
/// for any reward, so the same slot can be reused across rewards.
/// </summary>
public class Rewarditem {
    private GameObject item;
    private Transform itemTransform;
    private RewardType rewardtype;
    private int rewardid;
    private int rewardcount;
    private UISprite jianglibg;
    private UISprite jiangliicon;
    private UILabel jianglicount;
    private UILabel propname;
    private UISprite quality;
    private GameObject arrow;

	public Rewarditem(){}

	/// <summary>
	/// The given object needs Sprite_bg, SpriteIcon, jianglicount, name, quality and arrow
	/// children; if one is missing, construction fails here instead of inside rest.
	/// </summary>
	public Rewarditem(GameObject item_m){
		item = item_m;
		itemTransform = item.transform;
		
		jianglibg = itemTransform.FindChild("Sprite_bg").GetComponent<UISprite>();
		jiangliicon = itemTransform.FindChild("SpriteIcon").GetComponent<UISprite>();
		jianglicount = itemTransform.FindChild("jianglicount").GetComponent<UILabel>();
		propname = itemTransform.FindChild("name").GetComponent<UILabel>();
		quality = itemTransform.FindChild("quality").GetComponent<UISprite>();
		arrow = itemTransform.FindChild("arrow").gameObject;
	}

    /// <summary>
    /// Restores the default layout first because the cat branch moves the labels, shrinks the icon
    /// and shows the arrow. Without this reset, a slot that last showed a cat would keep that
    /// layout for the next reward.
    /// </summary>
    public void rest(RewardType type,int id,int count){
        this.rewardtype = type;
		this.rewardid = id;
		this.rewardcount = count;

        arrow.SetActive(false);
        quality.gameObject.SetActive(false);
        propname.transform.localPosition = new Vector3(-2.000f, -50.580f);
        jianglicount.transform.localPosition = new Vector3(25.000f, -19.000f); 
        jianglicount.pivot = UIWidget.Pivot.Right;
        jiangliicon.transform.GetComponent<UISprite>().width = 64;
        jiangliicon.transform.GetComponent<UISprite>().height = 64;
        // The name and count set here stand for every type and are replaced below only for a cat
        // already at max level.
        propname.text = GameManager.GetRewardTypeName(rewardtype,rewardid);
        jianglicount.text = "" + rewardcount;

        nguisprite sp = new nguisprite();
        // Coins are drawn with the GOLDFISH sprite rather than a sprite of their own.
        if (rewardtype == RewardType.COIN)
        {
            sp = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
        }
        else if (rewardtype == RewardType.NUT)
        {
            // Nuts also show a quality badge named level plus the lower-case quality name;
            // MakePixelPerfect sets its native size before it is scaled to 0.6.
            sp = GameManager.GetRewardTypeSprite(rewardtype, rewardid);
            Nut nut = DataManager.GetInstance().getNutInfo(rewardid);
            quality.gameObject.SetActive(true);
            quality.spriteName = "level" + nut.quality.ToString().ToLower();
            quality.MakePixelPerfect();
            quality.transform.localScale = new Vector3(0.600f, 0.600f, 1.000f);
        }
        else if (rewardtype == RewardType.CAT)
        {
            CatSave cs = DataManager.GetInstance().GetCatSave(rewardid);
            CatInfo info = DataManager.GetInstance().GetCat(rewardid);
            // A cat below the max level is shown as itself, with the arrow, a 58-pixel icon and a
            // centred count. A cat at max level is shown as the goldfish amount returned for its
            // quality.
            if (cs.lv < GameManager.catmaxlevel)
            {
                jianglicount.pivot = UIWidget.Pivot.Center;
                jianglicount.transform.localPosition = new Vector3(10.000f, -61.400f);
                propname.transform.localPosition = new Vector3(0.000f, -43.000f);
                arrow.SetActive(true);
                sp = GameManager.GetRewardTypeSprite(rewardtype, rewardid);
                jianglicount.text = "" + rewardcount;
                jiangliicon.gameObject.SetActive(true);
                jiangliicon.transform.GetComponent<UISprite>().width = 58;
                jiangliicon.transform.GetComponent<UISprite>().height = 58;
                quality.gameObject.SetActive(true);
                quality.spriteName = "level" + info.quality.ToString().ToLower();
                quality.MakePixelPerfect();
                quality.transform.localScale = new Vector3(0.600f, 0.600f, 1.000f);
            }
            else {
                sp = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
                jianglicount.text = "" + GameManager.getreturnGoldFishByQuality(info.quality);
                propname.text = "金鱼干";
            }
        } else {
            // Other types look up their sprite with id 0, so the sprite depends only on the type.
            sp = GameManager.GetRewardTypeSprite(rewardtype, 0);
        }

        // Every branch supplies the atlas, icon, background sprite and name colour through one
        // nguisprite, which is applied here.
        jiangliicon.atlas = GameManager.getAtlasByName(sp.atlasname);
        jiangliicon.spriteName = sp.spritename;
        jianglibg.spriteName = sp.dispritename;
        propname.color = sp.fontColor;
    }
}
