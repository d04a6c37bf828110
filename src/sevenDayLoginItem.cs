/*
 * Manages one day's card in a seven-day login event: up to five reward icons, a title, and a state
 * that shows a claim button, a "not yet" marker or a "claimed" marker. The owner assigns
 * transform, then calls Init once to find the widgets, Reset to fill the card from a Day7Gift, and
 * refreshStat to set the state. Clicking the claim button in state 1 grants the stored rewards,
 * marks the card as claimed, saves the claim with the server time, and asks the activity and
 * reward panels to refresh.
 */
using UnityEngine;

public class sevenDayLoginItem
{
    /// <summary>
    /// Must be assigned before Init, because every widget lookup starts from it.
    /// </summary>
    public Transform transform;
    UILabel name;
    public UIButton btn;
    GameObject hadGet;
    GameObject cannt;
    UILabel btnstr;
    /// <summary>
    /// The state code last given to refreshStat: 1 is claimable, 2 is not reached yet, 3 is
    /// claimed. OnClick reads it to choose its response.
    /// </summary>
    int getstat;
    /// <summary>
    /// The 1-based day number from Reset; it is used as the key when the claim is saved.
    /// </summary>
    int day;
    /// <summary>
    /// Five slots per card, matching the jianglicon1..jianglicon5 children that Init looks up.
    /// </summary>
    UILabel[] jianglicount = new UILabel[5];
    System.Collections.Generic.List<rewardInfo> rewardList = new System.Collections.Generic.List<rewardInfo>();
    UISprite[] jiangliicon = new UISprite[5];
    UILabel[] propname = new UILabel[5];
    UISprite[] jianglibg=new UISprite[5];
    UISprite[] quality = new UISprite[5];
    public sevenDayLoginItem()
    {
       
    }

    /// <summary>
    /// Looks up each slot's icon, background, count label, name label and quality frame by child
    /// path, and registers OnClick on the button, so it should run only once per card.
    /// </summary>
    public void Init()
    {
        name = transform.FindChild("nameLabel").GetComponent<UILabel>();
        hadGet = transform.FindChild("hadGet").gameObject;
        cannt = transform.FindChild("cannt").gameObject;
        btn = transform.FindChild("btn").GetComponent<UIButton>();
        btn.transform.GetComponent<UIEventListener>().onClick += OnClick;
        btnstr = btn.transform.FindChild("Label").GetComponent<UILabel>();
        for (int i = 0; i < 5; i++)
        {
            jianglicount[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("jianglicount" + (i + 1)).GetComponent<UILabel>();
            jiangliicon[i] = transform.FindChild("jianglicon" + (i + 1)).GetComponent<UISprite>();
            jianglibg[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("Sprite").GetComponent<UISprite>();
            propname[i]=transform.FindChild("jianglicon" + (i + 1)).FindChild("name").GetComponent<UILabel>();
            quality[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("quality").GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// 状态由数据隔日判断刷新
    /// </summary>
    public void refreshStat(int stat)
    {
        // All three indicators are hidden first, so a state code other than 1–3 leaves the card
        // with none of them showing.
        getstat = stat;
        hadGet.SetActive(false);
        cannt.SetActive(false);
        btn.gameObject.SetActive(false);
        if (stat == 1)
        {
            btn.gameObject.SetActive(true);
        }
        else if(stat == 2){
            cannt.SetActive(true);
        }
        else if (stat == 3)
        {
            hadGet.SetActive(true);
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset(Day7Gift day7gift, int index)
    {
        // index is the 1-based day; it sets the title and is kept as day for the claim.
        name.text = "第" + index + "天福利";
        day = index;
        // The card keeps a reference to the gift's list, and Get later grants exactly these
        // entries.
        rewardList = day7gift.rewardList;
        for(int i = 0; i < 5;i++){
            jiangliicon[i].gameObject.SetActive(false);
        }
        // Only the first five rewards are drawn; slots without a reward stay hidden from the loop
        // above.
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i > 4)
                return;
            GameObject arrow = transform.FindChild("jianglicon" + (i + 1)+"/arrow").gameObject;
            arrow.SetActive(false);
            jiangliicon[i].gameObject.SetActive(true);
            int count = rewardList[i].count;
            RewardType type = rewardList[i].type;
            int targetid = rewardList[i].targetid;
            propname[i].text = GameManager.GetRewardTypeName(type, targetid);
            jiangliicon[i].gameObject.SetActive(true);
            jianglibg[i].gameObject.SetActive(true);
            jianglicount[i].text = "" + count;
            jiangliicon[i].gameObject.SetActive(true);
            jianglicount[i].gameObject.SetActive(true);
            // The positions, pivot and 64-pixel size are set again on every pass because the cat
            // branch changes them, so a slot reused for another reward type returns to the default
            // layout.
            propname[i].transform.localPosition = new Vector3(-2f, -50.58f);
            jianglicount[i].transform.localPosition = new Vector3(25f, -19f);
            jianglicount[i].pivot = UIWidget.Pivot.Right;
            jiangliicon[i].transform.GetComponent<UISprite>().width = 64;
            jiangliicon[i].transform.GetComponent<UISprite>().height = 64;
            quality[i].gameObject.SetActive(false);
            nguisprite nsp;
            nsp = new nguisprite();
            if (type == RewardType.GOLDFISH)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
            }
            else if (type == RewardType.SILVERFISH)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.SILVERFISH, 0);

            }
            else if (type == RewardType.CAN)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.CAN, 0);
            }
            else if (type == RewardType.NUT)
            {
                // Nuts and cats also show a quality frame whose sprite name is "level" plus the
                // lowercase quality, drawn at 60% scale.
                nsp = GameManager.GetRewardTypeSprite(RewardType.NUT, targetid);
                Nut nut = DataManager.GetInstance().getNutInfo(targetid);
                quality[i].gameObject.SetActive(true);
                quality[i].spriteName = "level" + nut.quality.ToString().ToLower();
                quality[i].MakePixelPerfect();
                quality[i].transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            }
            else if (type == RewardType.CAT)
            {
                CatSave cat = DataManager.GetInstance().GetCatSave(targetid);
                CatInfo catinfo = DataManager.GetInstance().GetCat(targetid);
                // A cat the player has not maxed out is drawn as the cat itself, with an arrow, a
                // 58-pixel icon and moved labels.
                if (cat.lv < GameManager.catmaxlevel)
                {
                    jianglicount[i].pivot = UIWidget.Pivot.Center;
                    jianglicount[i].transform.localPosition = new Vector3(10f, -63.4f);
                    propname[i].transform.localPosition = new Vector3(0f, -43f);
                    arrow.SetActive(true);
                    nsp = GameManager.GetRewardTypeSprite(RewardType.CAT, targetid);
                    jianglicount[i].text = "" + count;
                    jiangliicon[i].gameObject.SetActive(true);
                    jiangliicon[i].transform.GetComponent<UISprite>().width = 58;
                    jiangliicon[i].transform.GetComponent<UISprite>().height = 58;
                    quality[i].gameObject.SetActive(true);
                    quality[i].spriteName = "level" + catinfo.quality.ToString().ToLower();
                    quality[i].MakePixelPerfect();
                    quality[i].transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                }
                else
                {
                    // A cat already at max level is shown as gold fish instead: the count is the
                    // amount getreturnGoldFishByQuality gives for the cat's quality, and the name
                    // is replaced.
                    nsp = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
                    jianglicount[i].text = "" + GameManager.getreturnGoldFishByQuality(catinfo.quality);
                    propname[i].text = "金鱼干";
                }
            }
            else if (type == RewardType.ACCOUNTTOY01)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY01, targetid);
            }
            else if (type == RewardType.ACCOUNTTOY02)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY02, targetid);
            }
            else if (type == RewardType.ACCOUNTTOY03)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY03, targetid);
            }
            else if (type == RewardType.REFRESHTICKET)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.REFRESHTICKET, 0);
            }
            else if(type==RewardType.ROPE){
                nsp = GameManager.GetRewardTypeSprite(RewardType.ROPE, 0);
            }
            else if (type == RewardType.ACOUNTTOYGROUP)
            {
                nsp = GameManager.GetRewardTypeSprite(RewardType.ACOUNTTOYGROUP, 0);
            }
            else
            {
                nsp = GameManager.GetRewardTypeSprite(type, 0);
            }
            // Whatever the branch chose is applied once here: atlas, icon, background sprite and
            // name colour.
            jiangliicon[i].atlas = GameManager.getAtlasByName(nsp.atlasname);
            jiangliicon[i].spriteName = nsp.spritename;
            jianglibg[i].spriteName = nsp.dispritename;
            propname[i].color = nsp.fontColor;
        }
    }

    
    /// <summary>
    /// 领取界面通知改变
    /// </summary>
    private void OnClick(GameObject obj)
    {
        if (obj.name == "btn")
        {
            // The order matters: the rewards are granted, then the card is marked claimed so
            // another click gets the "claimed" notice, then the day is saved with the server time,
            // and only after that are the activity and red-dot displays refreshed to read the new
            // state.
            if (getstat == 1)
            {
                Debug.Log("领取~~~" + day + "   "+GetSeverTime.GetInstance().GetTime().ToString());
                Get();
                refreshStat(3);
                DataManager.GetInstance().updataSevenDayLogin(day, GetSeverTime.GetInstance().GetTime().ToString());
                sevenDayLoginActivity.GetInstance().refreshStat();
                JiangliPanel.GetInstance().RefRedInfo();
            }
            else if (getstat == 2)
            {
                // States 2 and 3 only show a notice and change nothing.
                NoticePanel.GetInstance().Notice01("未满足条件");
            }
            else if (getstat == 3)
            {
                NoticePanel.GetInstance().Notice01("已领取");
            }
        }
    }

    public void Get()
    {
        // Shows the reward popup for the whole list, then grants each entry through DataManager
        // one at a time.
        NoticeRewardPanel.GetInstance().refresh(rewardList);
        foreach (rewardInfo r in rewardList)
        {
            DataManager.GetInstance().GetReward(r.type, r.targetid, r.count);
        }
    }
}
