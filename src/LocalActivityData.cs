/*
 * Builds and keeps the in-memory list of recharge reward activities, which holds two kinds, type 2
 * and type 3, each grouping several paid-amount tiers with their rewards. GetLocalActivity is the
 * entry point. On its first run it loads the saved table through DataManager, or rebuilds
 * everything from activityData when loading fails. On every run it regenerates any kind whose end
 * time has passed. Regeneration parses the rows into ActivityList entries dated to the current
 * Monday–Sunday week (or, for type 3 on one channel, the calendar month), saves each row, merges
 * tiers of a kind into one entry, sorts them by amount and resets that kind's saved progress.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using System;
using GSDKUnityLib;


public class LocalActivityData
{
    /// <summary>
    /// Keyed by position 0..Count-1; the index loops below read ActivityLists[i] directly, so a gap
    /// in the keys makes those reads throw.
    /// </summary>
    public Dictionary<int, ActivityList> ActivityLists = new Dictionary<int, ActivityList>();

    /// <summary>
    /// Each row is name, type, id, threshold amount, then rewards as semicolon-separated groups of
    /// reward type, target id and count; e.g. "11,0,30;15,0,3" yields type 11 target 0 count 30,
    /// and type 15 target 0 count 3.
    /// </summary>
    public string[][] activityData = new string[][]
    {
        //单笔充值
        new string[]{"单笔充值", "2", "1", "6",  "11,0,30;15,0,3" },
        new string[]{"单笔充值", "2", "2", "10",  "12,0,50;2,0,3;10,0,3" },
        new string[]{"单笔充值", "2", "3", "15",  "3,1,35;3,19,35;11,0,50" },
        new string[]{"单笔充值", "2", "4", "20",  "3,1,50;3,22,50;12,0,100" },

        //累计充值
        new string[]{"累计充值", "3", "5", "20",  "0,0,50;12,0,50;2,0,3" },
        new string[]{"累计充值", "3", "6", "50",  "0,0,100;11,0,50;15,0,5" },
        new string[]{"累计充值", "3", "7", "100",  "0,0,200;4,0,1;3,22,70" },
        new string[]{"累计充值", "3", "8", "200",  "0,0,300;4,0,1;3,1,150" },

       
    };
    


    public LocalActivityData()
    { }

    /// <summary>
    /// Returned by GetInstance; the public constructor still allows other instances, and all of
    /// them share the static hasGetData flag.
    /// </summary>
    private static LocalActivityData _instance = new LocalActivityData();

    /// <summary>
    /// Set after the first full load; later calls to GetLocalActivity then only check for expired
    /// kinds.
    /// </summary>
    private static bool hasGetData = false;
    public static LocalActivityData GetInstance()
    {
        return _instance;
    }

    public void GetLocalActivity()
    {
        
        // The panel is initialized first if needed, since every branch below calls its refresh
        // methods.
        if (!ActivityPanel.GetInstance().hasInit)
        {
            ActivityPanel.GetInstance().Init();
            ActivityPanel.GetInstance().AfterInit();
        }

        if (!hasGetData)
        {

            bool havetable = DataManager.GetInstance().isHaveTableInTheSaveData("LocalActivity");
            if (!havetable)
            {
                DataManager.GetInstance().CreatLocalActivityTable();
            }
            // A successful load fills ActivityLists from save data; each expired kind is then
            // regenerated and its part of the panel refreshed.
            if (DataManager.GetInstance().TryLoadLocalActivityTable(this.ActivityLists))
            {
                bool actRefreshed = false;

                if (ActivityHasEnd(2))
                {
                    Debug.Log("单笔充值活动结束");
                    UpdateOneActivityInfo(2);
                    ActivityPanel.GetInstance().refreshActivityItems();
                    ActivityPanel.GetInstance().RefOnceRewardFromData();
                    actRefreshed = true;
                }

                if (ActivityHasEnd(3))
                {
                    Debug.Log("累计充值活动结束");
                    UpdateOneActivityInfo(3);
                    ActivityPanel.GetInstance().refreshActivityItems();
                    ActivityPanel.GetInstance().RefActGiftFromdata();
                    actRefreshed = true;
                }
                // Regeneration sorts as it adds rows, so an explicit sort is only needed when
                // nothing was regenerated.
                if (!actRefreshed)
                {
                    sortActivityLists();
                }
            }
            else
            {
                // A failed load discards the saved table and rebuilds both kinds from
                // activityData, which also resets their saved progress.
                DataManager.GetInstance().DeleteTableInTheSaveData("LocalActivity");
                CreateNewActivityInfo();
            }
            // Marked before refreshing, so later calls take the expiry-only branch below; the
            // panel gets a full refresh here whichever path was taken.
            hasGetData = true;
            ActivityPanel.GetInstance().GetLocalActivityInfo();
            ActivityPanel.GetInstance().refreshActivityItems();
            ActivityPanel.GetInstance().RefOnceRewardFromData();
            ActivityPanel.GetInstance().RefActGiftFromdata();

        }
        else
        {
            if (ActivityHasEnd(2))
            {
                Debug.Log("单笔充值活动结束");


                UpdateOneActivityInfo(2);
                ActivityPanel.GetInstance().refreshActivityItems();
                ActivityPanel.GetInstance().RefOnceRewardFromData();
            }

            if (ActivityHasEnd(3))
            {
                Debug.Log("累计充值活动结束");
                UpdateOneActivityInfo(3);
                ActivityPanel.GetInstance().refreshActivityItems();
                ActivityPanel.GetInstance().RefActGiftFromdata();
            }
        }
    }

    /// <summary>
    /// Returns true when the list is empty, or when any entry of the given type ends before the
    /// server's current time; with no entry of that type it returns false. Times are compared as
    /// integers from ConvertDateTimeInt, and end_time is parsed back from DateTime.ToString text,
    /// so both sides rely on the current culture's date format.
    /// </summary>
    bool ActivityHasEnd(int Type)
    {
        if (ActivityLists.Count == 0)
            return true;
        int today = GetSeverTime.ConvertDateTimeInt(GetSeverTime.GetInstance().GetTime());

        for (int i = 0; i < ActivityLists.Count; i++)
        {
            if (ActivityLists[i].type == Type)
            {
                DateTime starttime = System.DateTime.Parse(ActivityLists[i].start_time);
                DateTime endtime = System.DateTime.Parse(ActivityLists[i].end_time);

                int endNum = GetSeverTime.ConvertDateTimeInt(endtime);

                if (today > endNum)
                {
                    return true;
                }
            }
        }
        return false;

    }

    /// <summary>
    /// Drops every entry of the given type from memory and save data, re-keys the rest, then adds
    /// fresh tiers of that type from activityData with new dates.
    /// </summary>
    void UpdateOneActivityInfo(int ActivityType)
    {
        if (ActivityLists.Count == 0)
            return;
        // delete the old activity info
        for (int i = 0; i < ActivityLists.Count; i++)
        {
            if (ActivityLists[i].type == ActivityType)
            {
                // Removing inside the index loop can leave gaps in the keys; the rebuild below
                // renumbers the survivors from 0.
                ActivityLists.Remove(i);
                DataManager.GetInstance().DeleteLocalActivityTable(ActivityType);
            }

        }

        // Keeps only entries with a positive type, keyed 0, 1, 2… in enumeration order.
        Dictionary<int, ActivityList> temp_ActivityLists = new Dictionary<int, ActivityList>();
        foreach (ActivityList param in ActivityLists.Values)
        {
            if (param.type > 0)
            {
                temp_ActivityLists.Add(temp_ActivityLists.Count, param);
            }
        }
        ActivityLists = temp_ActivityLists;

        // Default period is Monday 00:00:00 to Sunday 23:59:59 of the current week; on tjltINTV,
        // type 3 uses the current calendar month instead.
        System.DateTime start_time = GetWeekFirstDayMon(GetSeverTime.GetInstance().GetTime());
        System.DateTime end_time = GetWeekLastDaySun(GetSeverTime.GetInstance().GetTime());
        if (GSDK.Instance.GSDKChannelName == "tjltINTV" && ActivityType == 3)
        {
            start_time = FirstDayOfMonth(GetSeverTime.GetInstance().GetTime());
            end_time = LastDayOfMonth(GetSeverTime.GetInstance().GetTime());
        }
        for (int i = 0; i < this.activityData.GetLength(0); i++)
        {

            ActivityList onedata = new ActivityList();
            string[] parm = this.activityData[i];
            onedata.name = parm[0];
            onedata.type = int.Parse(parm[1]);
            onedata.id = int.Parse(parm[2]);
            onedata.status = 1;
            onedata.conditions = new List<int>();
            onedata.rewardList = new List<List<rewardInfo>>();
            onedata.conditions.Add(int.Parse(parm[3]));
            if (onedata.type != ActivityType)
                continue;
            // Single-purchase tiers are skipped when GSDKpay reports no shop item for that amount,
            // so the tier count follows the shop list.
            if (onedata.type == 2 && GSDKpay.GetInstance().GetIdInMyShopList(onedata.conditions[0]) == 0)
            {
                continue;
            }
            // On tjltINTV, cumulative tiers above 300 are dropped; no row in activityData
            // currently exceeds 300.
            if (onedata.type == 3 && GSDK.Instance.GSDKChannelName == "tjltINTV" && onedata.conditions[0] > 300)
            {
                continue;
            }
            List<rewardInfo> rewards = new List<rewardInfo>();
            string settingStr = parm[4];
            string[] rewards_infos = settingStr.Split(';');
            foreach (string info in rewards_infos)
            {
                string[] rewards_parms = info.Split(',');
                // Groups that do not split into exactly three fields are ignored.
                if (rewards_parms.Length == 3)
                {
                    rewardInfo Instatnce = new rewardInfo();
                    Instatnce.type = (RewardType)Int32.Parse(rewards_parms[0]);
                    int reward_target = Int32.Parse(rewards_parms[1]);
                    // A CAT reward with target 0 means a random cat: type 3 at 100 picks an
                    // A-quality cat, at 200 an S-quality cat, and type 2 at 328 keeps target 0.
                    // Any other case logs and skips only this reward group.
                    if (Instatnce.type == RewardType.CAT && reward_target == 0)
                    {
                        // random cat
                        if (onedata.type == 2 && onedata.conditions[0] == 328)
                        {
                        }
                        else if (onedata.type == 3 && onedata.conditions[0] == 100)
                        {
                            reward_target = DataManager.GetInstance().randomCatByQuality(CatQuality.A, false, true);
                        }
                        else if (onedata.type == 3 && onedata.conditions[0] == 200)
                        {
                            reward_target = DataManager.GetInstance().randomCatByQuality(CatQuality.S, false, true);
                        }
                        else
                        {
                            Debug.Log("猫咪奖励未设置id！！！！！！！ ");
                            continue;
                        }

                        Instatnce.targetid = reward_target;
                    }
                    else
                    {
                        Instatnce.targetid = reward_target;
                    }

                    Instatnce.count = Int32.Parse(rewards_parms[2]);
                    // Every CAT reward's count is multiplied by that cat's favor, e.g. count 3
                    // with favor 2 becomes 6. The result of GetCat is dereferenced, so a cat must
                    // exist for the target id.
                    if (Instatnce.type == RewardType.CAT)
                    {
                        CatInfo my_cat = DataManager.GetInstance().GetCat(Instatnce.targetid);
                        Instatnce.count = Instatnce.count * my_cat.favor;
                    }
                    rewards.Add(Instatnce);
                }

            }

            onedata.rewardList.Add(rewards);
            // Dates are stored as ToString text and read back with DateTime.Parse in
            // ActivityHasEnd.
            onedata.start_time = start_time.ToString();
            onedata.end_time = end_time.ToString();
            // Each tier is saved as its own row before being merged in memory.
            DataManager.GetInstance().InsertLocalActivityTable(onedata);
            if (ActivityLists.Count == 0)
            {
                ActivityLists.Add(0, onedata);
            }
            else
            {
                bool added = false;
                // Types other than 1 merge into the first entry of the same type; type 1 merges
                // only when names also match. Merging keeps the higher id and appends the
                // threshold and reward list at matching positions, e.g. rows 5 then 6 give id 6
                // with conditions [20, 50].
                for (int j = 0; j < ActivityLists.Count; j++)
                {
                    if (onedata.type != 1 && ActivityLists[j].type == onedata.type || (onedata.type == 1 && ActivityLists[j].type == 1 && onedata.name == ActivityLists[j].name))
                    {
                        ActivityList result = new ActivityList();
                        if (ActivityLists.TryGetValue(j, out result))
                        {
                            if (onedata.id > result.id)
                                result.id = onedata.id;
                            result.conditions.Add(onedata.conditions[0]);
                            result.rewardList.Add(onedata.rewardList[0]);
                            // Written back under the same key j, so keys stay contiguous.
                            ActivityLists.Remove(j);
                            ActivityLists.Add(j, result);
                        }
                        added = true;
                        break;

                    }
                }
                if (!added)
                {
                    // With no match, the entry takes the next free key, which equals Count.
                    ActivityLists.Add(ActivityLists.Count, onedata);
                }
            }
            // Both calls sit inside the row loop, so they run once for every kept tier of this
            // type.
            sortActivityLists();
            deleteRecordByType(ActivityType);

        }
        
    }
    /// <summary>
    /// Rebuilds both kinds from scratch. Unlike UpdateOneActivityInfo, it keeps rows of every type,
    /// dates each row separately, and sorts and resets progress once after the loop.
    /// </summary>
    void CreateNewActivityInfo()
    {
        ActivityLists.Clear();

        System.DateTime start_time = GetWeekFirstDayMon(GetSeverTime.GetInstance().GetTime());
        System.DateTime end_time = GetWeekLastDaySun(GetSeverTime.GetInstance().GetTime());
        Debug.Log("start_time!!!!!!!" + start_time);
        Debug.Log("end_time!!!!!!!" + end_time);
        for (int i = 0; i < this.activityData.GetLength(0); i++)
        {

            ActivityList onedata = new ActivityList();
            string[] parm = this.activityData[i];
            onedata.name = parm[0];
            onedata.type = int.Parse(parm[1]);
            onedata.id = int.Parse(parm[2]);
            onedata.status = 1;
            onedata.conditions = new List<int>();
            onedata.rewardList = new List<List<rewardInfo>>();
            onedata.conditions.Add(int.Parse(parm[3]));
            if (onedata.type == 2 && GSDKpay.GetInstance().GetIdInMyShopList(onedata.conditions[0]) == 0)
            {
                continue;
            }
            if (onedata.type == 3 && GSDK.Instance.GSDKChannelName == "tjltINTV" && onedata.conditions[0] > 300)
            {
                continue;
            }
            List<rewardInfo> rewards = new List<rewardInfo>();
            string settingStr = parm[4];
            string[] rewards_infos = settingStr.Split(';');
            foreach (string info in rewards_infos)
            {
                string[] rewards_parms = info.Split(',');
                if (rewards_parms.Length == 3)
                {
                    rewardInfo Instatnce = new rewardInfo();
                    Instatnce.type = (RewardType)Int32.Parse(rewards_parms[0]);
                    int reward_target = Int32.Parse(rewards_parms[1]);
                    if (Instatnce.type == RewardType.CAT && reward_target == 0)
                    {
                        // random cat
                        if (onedata.type == 2 && onedata.conditions[0] == 328)
                        {
                        }
                        else if (onedata.type == 3 && onedata.conditions[0] == 100)
                        {
                            reward_target = DataManager.GetInstance().randomCatByQuality(CatQuality.A, false, true);
                        }
                        else if (onedata.type == 3 && onedata.conditions[0] == 200)
                        {
                            reward_target = DataManager.GetInstance().randomCatByQuality(CatQuality.S, false, true);
                        }
                        else
                        {
                            Debug.Log("猫咪奖励未设置id！！！！！！！ ");
                            continue;
                        }

                        Instatnce.targetid = reward_target;
                    }
                    else
                    {
                        Instatnce.targetid = reward_target;
                    }

                    Instatnce.count = Int32.Parse(rewards_parms[2]);
                    if (Instatnce.type == RewardType.CAT)
                    {
                        CatInfo my_cat = DataManager.GetInstance().GetCat(Instatnce.targetid);
                        Instatnce.count = Instatnce.count * my_cat.favor;
                    }
                    rewards.Add(Instatnce);
                }

            }

            onedata.rewardList.Add(rewards);

            // Type 3 on tjltINTV gets the calendar month; every other row gets the week computed
            // above.
            if (GSDK.Instance.GSDKChannelName == "tjltINTV" && onedata.type == 3)
            {
                onedata.start_time = FirstDayOfMonth(GetSeverTime.GetInstance().GetTime()).ToString();
                onedata.end_time = LastDayOfMonth(GetSeverTime.GetInstance().GetTime()).ToString();
            }
            else
            {
                onedata.start_time = start_time.ToString();
                onedata.end_time = end_time.ToString();
            }
            DataManager.GetInstance().InsertLocalActivityTable(onedata);
            if (ActivityLists.Count == 0)
            {
                ActivityLists.Add(0, onedata);
            }
            else
            {
                bool added = false;
                for (int j = 0; j < ActivityLists.Count; j++)
                {
                    if (onedata.type != 1 && ActivityLists[j].type == onedata.type || (onedata.type == 1 && ActivityLists[j].type == 1 && onedata.name == ActivityLists[j].name))
                    {
                        ActivityList result = new ActivityList();
                        if (ActivityLists.TryGetValue(j, out result))
                        {
                            if (onedata.id > result.id)
                                result.id = onedata.id;
                            result.conditions.Add(onedata.conditions[0]);
                            result.rewardList.Add(onedata.rewardList[0]);
                            ActivityLists.Remove(j);
                            ActivityLists.Add(j, result);
                        }
                        added = true;
                        break;

                    }
                }
                if (!added)
                {
                    ActivityLists.Add(ActivityLists.Count, onedata);
                }
            }
        }
        sortActivityLists();
        deleteRecordByType(2);
        deleteRecordByType(3);

    }

    /// <summary>
    /// Resets a kind's saved progress through DataManager: type 2 calls the two single-purchase
    /// setters, type 3 zeros the cumulative total and the gift purchase record; other types change
    /// nothing.
    /// </summary>
    void deleteRecordByType(int ActivityType)
    {
        if (ActivityType == 2)
        {
            DataManager.GetInstance().SetCanTakeSingleGoldFish();
            DataManager.GetInstance().SetTakeSingleGoldFishGift();
        }
        else if (ActivityType == 3)
        {
            DataManager.GetInstance().SetTotalGoldFishActZero();
            string act_num = string.Empty;
            // Builds fifteen comma-separated zeros: the first pass writes "0", the other fourteen
            // each append ",0".
            for (int i = 0; i < 15; i++)
            {
                if (i == 0)
                {
                    act_num += "0";
                }
                else
                {
                    act_num += ",0";
                }
            }
            DataManager.GetInstance().SetActGiftBuy(act_num);
        }

    }
    /// <summary>
    /// Logs each entry, then for types 2 and 3 bubble-sorts tiers by threshold ascending.
    /// rewardList is swapped alongside conditions so rewards stay paired with their amount, e.g.
    /// [50, 20] with [R50, R20] becomes [20, 50] with [R20, R50].
    /// </summary>
    void sortActivityLists()
    {
        for (int i = 0; i < ActivityLists.Count; i++)
        {
            WriteDebugLog.debuglog("活动 " + i + " name=  " + ActivityLists[i].name + "  id =   " + ActivityLists[i].id + " type =  " + ActivityLists[i].type);
            WriteDebugLog.debuglog("活动项目数 = " + ActivityLists[i].conditions.Count);
            WriteDebugLog.debuglog("活动时间 =  " + ActivityLists[i].start_time + "         " + ActivityLists[i].end_time);
            if (ActivityLists[i].type == 2 || ActivityLists[i].type == 3)
            {
                if (ActivityLists[i].conditions.Count > 1)
                {
                    for (int right = 0; right < ActivityLists[i].conditions.Count - 1; right++)
                    {
                        for (int left = 0; left < ActivityLists[i].conditions.Count - 1 - right; left++)
                        {
                            if (ActivityLists[i].conditions[left] > ActivityLists[i].conditions[left + 1])
                            {
                                int swap = ActivityLists[i].conditions[left + 1];
                                ActivityLists[i].conditions[left + 1] = ActivityLists[i].conditions[left];
                                ActivityLists[i].conditions[left] = swap;
                                List<rewardInfo> swapReward = ActivityLists[i].rewardList[left + 1];
                                ActivityLists[i].rewardList[left + 1] = ActivityLists[i].rewardList[left];
                                ActivityLists[i].rewardList[left] = swapReward;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns Monday 00:00:00 of the week containing datetime: Wednesday (DayOfWeek 3) steps back
    /// 2 days, Sunday (0) steps back 6. Rebuilding from a yyyy-MM-dd string drops the time of day.
    /// </summary>
    public System.DateTime GetWeekFirstDayMon(System.DateTime datetime)
    {
        //星期天为[0]，星期六为[6]
        int weeknow = Convert.ToInt32(datetime.DayOfWeek);

        //因为是以星期一为开始，但是按中国的习惯星期天才是第一天，所以要数特殊处理。即如果今天是
        //星期天，则认为是离上个星期一有6天，其他时候则减一天即可
        weeknow = (weeknow == 0 ? (7 - 1) : (weeknow - 1));
        //往前算
        int daydiff = (-1) * weeknow;

        //本周开始日期
        string FirstDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
        FirstDay += " 00:00:00";
        return System.Convert.ToDateTime(FirstDay);
    }

    //获取本周末日期

    public System.DateTime GetWeekLastDaySun(System.DateTime datetime)
    {
        //星期天为[0]，星期六为[6]
        int weeknow = Convert.ToInt32(datetime.DayOfWeek);

        // Sunday becomes 7 so it is the week's end: Wednesday (3) adds 4 days, Sunday adds 0,
        // giving Sunday 23:59:59.
        weeknow = (weeknow == 0 ? 7 : weeknow);
        //周日
        int daydiff = (7 - weeknow);

        //本周星期天日期
        string LastDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
        LastDay += " 23:59:59";

        return System.Convert.ToDateTime(LastDay);
    }

    private System.DateTime FirstDayOfMonth(System.DateTime datetime)
    {

        // Steps back Day−1 days to the 1st, e.g. the 17th goes back 16 days, then sets midnight.
        string firstday = datetime.AddDays(1 - datetime.Day).ToString("yyyy-MM-dd");
        firstday += " 00:00:00";
        return System.Convert.ToDateTime(firstday);
    }

    private System.DateTime LastDayOfMonth(System.DateTime datetime)
    {

        // Goes to the 1st, adds a month, then steps back one day, so any date in February of a
        // non-leap year gives 28 February 23:59:59. This works for months of any length and across
        // the December–January rollover.
        string lastdaystr = datetime.AddDays(1 - datetime.Day).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");
        lastdaystr += " 23:59:59";
        return System.Convert.ToDateTime(lastdaystr);
    }


}
