/*
 * Runs the seven-day sign-in panel. Init must run first: it hooks up the button and fills itemList
 * with one Dailyrewardicon per day, and Refresh and Refresh7dayIcon both index that list. Refresh
 * reads the account's zero-based dailyrewardday and its takedailyreward flag to mark each slot as
 * taken, current or pending, and to set the button text. OnClick sets the claimed flag, redraws
 * the panel, grants today's reward through DataManager and lists it in NoticeRewardPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ActivityDailyRewardPanel : PanelBase
{
    /// <summary>
    /// Holds the seven day slots in day order, with index 0 for day one; only Init fills it.
    /// </summary>
    List<Dailyrewardicon> itemList = new List<Dailyrewardicon>();
    UILabel OkbtnLabel;
    private static ActivityDailyRewardPanel _instance = new ActivityDailyRewardPanel();

    public ActivityDailyRewardPanel()
    {
    }

    public static ActivityDailyRewardPanel GetInstance()
    {
        return _instance;
    }

    public void Init()
    {
        OkbtnLabel = transform.FindChild("OkBtn").FindChild("label").GetComponent<UILabel>();
        transform.FindChild("OkBtn").GetComponent<UIEventListener>().onClick += OnClick;

        // Child names are built as "item0" plus the one-based day, so i = 0 finds item01 and i = 6
        // finds item07.
        for (var i = 0; i < 7; ++i)
        {
            Dailyrewardicon di = new Dailyrewardicon();
            di.Init(transform.FindChild("Items").FindChild("item0" + (i+1)));
            // Days one to six show the configured icon and a "nameXcount" label. Config ids are
            // one-based, hence i + 1. The seventh slot shows the name of the account's
            // current7daycat instead.
            if (i != 6)
            {
                var info = DataManager.GetInstance().getDailyRewardInfo(i + 1);
                di.Refresh(GameManager.GetRewardTypeSprite(info.rewardtype,info.targetid), GameManager.GetRewardTypeName(info.rewardtype,info.targetid)+ "X" + info.count);
            }
            else
            {
                int catid = DataManager.GetInstance().catsavedata.account.current7daycat;
                di.icon.transform.parent.FindChild("catname").GetComponent<UILabel>().text = DataManager.GetInstance().GetCat(catid).catname;
            }
            itemList.Add(di);
        }
    }

    public void Refresh7dayIcon()
    {
        if(transform == null)
        {
            return;
        }

        int catid = DataManager.GetInstance().catsavedata.account.current7daycat;
        // Assumes Init has already filled all seven slots; index 6 is the seventh day.
        itemList[6].icon.transform.parent.FindChild("catname").GetComponent<UILabel>().text = DataManager.GetInstance().GetCat(catid).catname;
    }

    public void Refresh()
    {
        if(transform == null)
        {
            return;
        }

        // Slots before dailyrewardday are claimed. The slot at dailyrewardday is current until
        // takedailyreward is set, and then it shows as claimed. Later slots are neither. Example:
        // dailyrewardday 2 with the flag unset marks slots 0 and 1 as taken and slot 2 as current.
        for(var i = 0; i < itemList.Count; ++i)
        {
            if( i < DataManager.GetInstance().catsavedata.account.dailyrewardday )
            {
                itemList[i].SetTaken(true);
                itemList[i].SetCurrent(false);
            }
            else if ( i == DataManager.GetInstance().catsavedata.account.dailyrewardday )
            {
                if (DataManager.GetInstance().catsavedata.account.takedailyreward )
                {
                    itemList[i].SetTaken(true);
                    itemList[i].SetCurrent(false);
                }
                else
                {
                    itemList[i].SetTaken(false);
                    itemList[i].SetCurrent(true);
                }
            }
            else
            {
                itemList[i].SetTaken(false);
                itemList[i].SetCurrent(false);
            }
        }

        // The same flag switches the button between the claimed text and the sign-in text.
        if( DataManager.GetInstance().catsavedata.account.takedailyreward)
        {
            OkbtnLabel.text = "今日已签到";
        }
        else
        {
            OkbtnLabel.text = "签到";
        }

    }

    void OnClick(GameObject obj) {
        if (obj.name == "OkBtn")
        {
            if (!DataManager.GetInstance().catsavedata.account.takedailyreward)
            {
                // The flag is set and the panel redrawn before any reward is granted, so the
                // current slot turns to taken at once.
                DataManager.GetInstance().SetTakeDailyReward(true);
                Refresh();
                var noticelist = new List<rewardInfo>();

                // Index 6 is the seventh day. It skips the config table and grants a fixed bundle
                // of goldfish, rope and nut, each passed to GetReward and added to the notice
                // list.
                if (DataManager.GetInstance().catsavedata.account.dailyrewardday  == 6)
                {
                    var reward = new rewardInfo();
                    reward.type = RewardType.GOLDFISH;
                    reward.count = 20;
                    noticelist.Add(reward);
                    DataManager.GetInstance().GetReward(reward.type, reward.targetid, reward.count);

                    reward.type = RewardType.ROPE;
                    reward.count = 2;
                    noticelist.Add(reward);
                    DataManager.GetInstance().GetReward(reward.type, reward.targetid, reward.count);

                    reward.type = RewardType.NUT;
                    reward.targetid = 1;
                    reward.count = 10;
                    noticelist.Add(reward);
                    NoticeRewardPanel.GetInstance().refresh(noticelist);
                    DataManager.GetInstance().GetReward(reward.type, reward.targetid, reward.count);
                }
                else
                {
                    var info = DataManager.GetInstance().getDailyRewardInfo(DataManager.GetInstance().catsavedata.account.dailyrewardday + 1);
                    var vip = DataManager.GetInstance().catsavedata.account.vip;
                    var day = DataManager.GetInstance().catsavedata.account.dailyrewardday;
                    // VIP accounts get double on indices 1, 3 and 4, which are days two, four and
                    // five. Example: index 3, config count 5 and vip 1 give 10.
                    bool multi = (day == 1 || day == 3 || day == 4) && vip > 0;
                    DataManager.GetInstance().GetReward(info.rewardtype, info.targetid, info.count * (multi ? 2 : 1));
                    var reward = new rewardInfo();
                    reward.type = info.rewardtype;
                    reward.targetid = info.targetid;
                    reward.count = info.count * (multi ? 2 : 1);
                    noticelist.Add(reward);
                    NoticeRewardPanel.GetInstance().refresh(noticelist);
                }

            }
            else
            {
                // A tap after claiming only shows a notice; nothing is granted.
                NoticePanel.GetInstance().Notice01("今日已领取~");
            }
        }
    }
}
