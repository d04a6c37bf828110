/*
 * Runs a seven-day check-in panel. Init runs once on the first Show(true) and builds seven
 * Dailyrewardicon items from the Items children. Days one to six show the reward from
 * getDailyRewardInfo, and day seven shows the name of the cat at current7daycat. Refresh opens the
 * panel and marks each day as taken, current or pending from dailyrewardday and takedailyreward.
 * OkBtn claims the day: it sets the taken flag, grants the reward through DataManager, lists it in
 * NoticeRewardPanel and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardPanel : PanelBase {

    private static DailyRewardPanel _instance = new DailyRewardPanel();

    public static DailyRewardPanel GetInstance() {
        return _instance;
    }

    public bool hasInit = false;

    private UILabel OkbtnLabel;
    private List<Dailyrewardicon> itemList = new List<Dailyrewardicon>();

    /// <summary>
    /// hasInit is set before the lookups, so a failure partway through is not retried on later
    /// calls.
    /// </summary>
    public void Init() {
        if (!hasInit){
            hasInit = true;
        } else {
            return;
        }

        OkbtnLabel = transform.FindChild("OkBtn").FindChild("label").GetComponent<UILabel>();

        // Both buttons share OnClick, which tells them apart by GameObject name.
        transform.FindChild("OkBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

        for (int i = 0; i < 7; i++) {
            Dailyrewardicon item = new Dailyrewardicon();
            // Items are found by the name "item0" followed by the 1-based day number.
            item.Init(transform.FindChild("Items").FindChild("item0" + (i + 1)));
            if (i != 6) {
                // getDailyRewardInfo takes a 1-based day, so item i reads day i + 1.
                DailyRewardInfo temp = DataManager.GetInstance().getDailyRewardInfo(i+1);
                item.Refresh(GameManager.GetRewardTypeSprite(temp.rewardtype, temp.targetid), GameManager.GetRewardTypeName(temp.rewardtype, temp.targetid) + "X" + temp.count);
            } else {
                // Index 6 is the seventh day. No reward info is looked up for it; its label shows
                // the name of the cat from GetCat(current7daycat).
                int index = DataManager.GetInstance().catsavedata.account.current7daycat;
                item.icon.transform.parent.FindChild("catname").GetComponent<UILabel>().text = DataManager.GetInstance().GetCat(index).catname;
            }
            itemList.Add(item);
        }
    }

    public override void Show(bool b) {
        if (b && !hasInit) {
            Init();
        }
        base.Show(b);
    }

    /// <summary>
    /// Runs Init if needed, then refreshes ActivityDailyRewardPanel's icon, then rewrites the
    /// seventh item's cat name so it follows any change to current7daycat made after Init.
    /// </summary>
    public void Refresh7dayIcon() {
        if (!hasInit){
            Init();
        }
        ActivityDailyRewardPanel.GetInstance().Refresh7dayIcon();
        int index = DataManager.GetInstance().catsavedata.account.current7daycat;
        Debug.Log(index);
        itemList[6].icon.transform.parent.FindChild("catname").GetComponent<UILabel>().text = DataManager.GetInstance().GetCat(index).catname;
    }

    public void Refresh() {
        // Refresh also opens the panel: Show(true) runs Init on first use, and the panel is then
        // registered with UIControl.
        Show(true);
        UIControl.GetInstance().AddPanelUITV(GetInstance().transform.gameObject, null);
        // With dailyrewardday 2 and the reward not yet taken, items 0 and 1 are marked taken, item
        // 2 is current and items 3–6 are plain. Once the reward is taken, item 2 turns taken as
        // well.
        for (int i = 0; i < itemList.Count; i++) {
            if (i < DataManager.GetInstance().catsavedata.account.dailyrewardday) {
                itemList[i].SetTaken(true);
                itemList[i].SetCurrent(false);
            } else if (i == DataManager.GetInstance().catsavedata.account.dailyrewardday) {
                if (DataManager.GetInstance().catsavedata.account.takedailyreward) {
                    itemList[i].SetTaken(true);
                    itemList[i].SetCurrent(false);
                } else {
                    itemList[i].SetTaken(false);
                    itemList[i].SetCurrent(true);
                }
            } else {
                itemList[i].SetTaken(false);
                itemList[i].SetCurrent(false);
            }
        }
        
        // The button label switches between the already-checked-in text and the check-in text.
        if (DataManager.GetInstance().catsavedata.account.takedailyreward) {
            OkbtnLabel.text = "今日已签到";
        } else {
            OkbtnLabel.text = "签到";
        }
    }

    private void OnClick(GameObject obj) {
        if (obj.name == "OkBtn"){
            // The taken flag is set and the items redrawn before any reward is granted, so a
            // second press takes the already-claimed branch.
            if (!DataManager.GetInstance().catsavedata.account.takedailyreward) {
                DataManager.GetInstance().SetTakeDailyReward(true);
                Refresh();
                #region reward
                List<rewardInfo> rewardList = new List<rewardInfo>();
                // dailyrewardday 6 is the seventh day. It grants a fixed bundle of 20 GOLDFISH, 2
                // ROPE and 10 NUT with targetid 1 instead of a looked-up reward.
                if (DataManager.GetInstance().catsavedata.account.dailyrewardday == 6) {
                    rewardInfo tempReward;
                    tempReward = new rewardInfo();
                    tempReward.type = RewardType.GOLDFISH;
                    tempReward.count = 20;
                    rewardList.Add(tempReward);
                    DataManager.GetInstance().GetReward(tempReward.type,tempReward.targetid, tempReward.count);
                     
                    tempReward.type = RewardType.ROPE;
                    tempReward.count = 2;
                    rewardList.Add(tempReward);
                    DataManager.GetInstance().GetReward(tempReward.type,tempReward.targetid, tempReward.count);
                     
                    tempReward.type = RewardType.NUT;
                    tempReward.targetid = 1;
                    tempReward.count = 10;
                    rewardList.Add(tempReward);
                    NoticeRewardPanel.GetInstance().refresh(rewardList);
                    DataManager.GetInstance().GetReward(tempReward.type,tempReward.targetid, tempReward.count);
                } else {
                    // Other days read the reward for dailyrewardday + 1, matching the 1-based
                    // lookup in Init.
                    DailyRewardInfo info = DataManager.GetInstance().getDailyRewardInfo(DataManager.GetInstance().catsavedata.account.dailyrewardday + 1);
                    int vip = DataManager.GetInstance().catsavedata.account.vip;
                    int jieduan = DataManager.GetInstance().catsavedata.account.dailyrewardday;
                    // Doubling applies only when dailyrewardday is 1, 3 or 4 and vip is above
                    // zero. For example, day 3 with vip 1 and a count of 5 grants 10, while day 2
                    // grants 5 whatever the vip value.
                    bool doubleReward = ((jieduan==1||jieduan==3||jieduan==4)&&vip>0);// 会员双倍钟点奖励
                    DataManager.GetInstance().GetReward(info.rewardtype, info.targetid, info.count*(doubleReward?2:1));
                    rewardInfo tempReward;
                    tempReward = new rewardInfo();
                    tempReward.type = info.rewardtype;
                    tempReward.targetid = info.targetid;
                    // The notice uses the same multiplied count that was granted, so the displayed
                    // amount matches the grant.
                    tempReward.count = info.count * (doubleReward?2:1);
                    rewardList.Add(tempReward);
                    NoticeRewardPanel.GetInstance().refresh(rewardList);
                }
                #endregion
                Show(false);
                UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
            } else {
                // Pressing OkBtn after claiming only shows a notice and leaves the panel open.
                NoticePanel.GetInstance().Notice01("今日已领取~");
            }
        }
        if (obj.name == "CloseBtn") {
            // CloseBtn refuses to close the panel until today's reward is claimed, showing a
            // notice instead, so check-in must happen before the panel can be dismissed.
            if (!DataManager.GetInstance().catsavedata.account.takedailyreward) {
                NoticePanel.GetInstance().Notice01("请先领取奖励");
            } else {
                Show(false);
                UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
            }
        }
    }
}
