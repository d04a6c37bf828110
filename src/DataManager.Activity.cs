/*
 * Keeps recharge-activity progress in the account save and caches activity tiers in a local SQLite
 * table. Progress is kept as comma lists, one entry per tier or product. A getter falls back to
 * ZeroList(15) or ZeroList(16) when the saved string is empty, and every setter writes the account
 * save at once. InsertLocalActivityTable stores one row per tier. TryLoadLocalActivityTable reads
 * the rows back in insertion order and folds rows of the same activity into one ActivityList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// 充值活动：单笔充值、累计充值，本地活动表 LocalActivity
public partial class DataManager
{
    //累计充值（金鱼干计）
    public int GetTotalGoldFishAct()
    {
        return catsavedata.account.totalgoldfishact;
    }

    public void SetTotalGoldFishAct(int count)
    {
        // Adds count to the stored total rather than replacing it: 100 and then 50 leaves 150.
        catsavedata.account.totalgoldfishact += count;
        WriteSave("account");
    }

    public void SetTotalGoldFishActZero()
    {
        catsavedata.account.totalgoldfishact = 0;
        WriteSave("account");
    }

    //累计充值各档领取："0"/"1"，第 id 档在 id-1 位
    public string GetTakeTotalGoldFishGift()
    {
        if (string.IsNullOrEmpty(catsavedata.account.taketotalgoldfishgift))
        {
            return ZeroList(15);
        }
        return catsavedata.account.taketotalgoldfishgift;
    }

    public void BuyTakeTotalGoldFishGift(int id)
    {
        string[] take = GetTakeTotalGoldFishGift().Split(',');
        // id is 1-based, so tier 3 sets index 2. An id past the list length throws.
        take[id - 1] = "1";
        catsavedata.account.taketotalgoldfishgift = string.Join(",", take);
        WriteSave("account");
    }

    public void SetActGiftBuy(string str)
    {
        // Replaces the whole flag string as given, with no length check.
        catsavedata.account.taketotalgoldfishgift = str;
        WriteSave("account");
    }

    //单笔充值：每个商品（slot = 商品号 - 2）可领次数与已领次数
    public string GetCanTakeSingleGoldFish()
    {
        if (string.IsNullOrEmpty(catsavedata.account.cantakesinglegoldfish))
        {
            return ZeroList(16);
        }
        return catsavedata.account.cantakesinglegoldfish;
    }

    public void BuyCanTakeSingleGoldFish(int slot)
    {
        // slot is 1-based. AddAt raises that slot's count by one.
        catsavedata.account.cantakesinglegoldfish = AddAt(GetCanTakeSingleGoldFish(), slot);
        WriteSave("account");
    }

    public void SetCanTakeSingleGoldFish()
    {
        catsavedata.account.cantakesinglegoldfish = ZeroList(16);
        WriteSave("account");
    }

    public string GetTakeSingleGoldFishGift()
    {
        if (string.IsNullOrEmpty(catsavedata.account.takesinglegoldfishgift))
        {
            return ZeroList(16);
        }
        return catsavedata.account.takesinglegoldfishgift;
    }

    public void BuyTakeSingleGoldFishGift(int slot)
    {
        catsavedata.account.takesinglegoldfishgift = AddAt(GetTakeSingleGoldFishGift(), slot);
        WriteSave("account");
    }

    public void SetTakeSingleGoldFishGift()
    {
        catsavedata.account.takesinglegoldfishgift = ZeroList(16);
        WriteSave("account");
    }

    static string AddAt(string csv, int slot)
    {
        string[] counts = csv.Split(',');
        // For example, "0,2,0" with slot 2 becomes "0,3,0". A non-numeric entry makes int.Parse
        // throw.
        counts[slot - 1] = (int.Parse(counts[slot - 1]) + 1).ToString();
        return string.Join(",", counts);
    }

    //"单笔活动id,累计活动id"
    public string GetLastActivityId()
    {
        if (string.IsNullOrEmpty(catsavedata.account.lastactivityid))
        {
            // Both ids are 0 when nothing is saved.
            return "0,0";
        }
        return catsavedata.account.lastactivityid;
    }

    public void SetLastActivityId(string ids)
    {
        catsavedata.account.lastactivityid = ids;
        WriteSave("account");
    }

    //本地活动表：每档一行，奖励为 "类型,目标,数量;..."
    public void CreatLocalActivityTable()
    {
        // IF NOT EXISTS lets InsertLocalActivityTable call this before every insert.
        SQLiteQuery q = new SQLiteQuery(savedb, "CREATE TABLE IF NOT EXISTS LocalActivity (ID INTEGER, Name TEXT, Type INTEGER, Status INTEGER, Condition INTEGER, Reward TEXT, StartTime TEXT, EndTime TEXT)");
        q.Step();
        q.Release();
    }

    public void InsertLocalActivityTable(ActivityList act)
    {
        CreatLocalActivityTable();
        // One row per tier: conditions[i] with rewardList[i] joined as type,target,count and
        // separated by semicolons. Two rewards give, for example, "1,5,100;2,0,3".
        for (int i = 0; i < act.conditions.Count; i++)
        {
            List<string> rewards = new List<string>();
            foreach (rewardInfo r in act.rewardList[i])
            {
                rewards.Add((int)r.type + "," + r.targetid + "," + r.count);
            }
            SQLiteQuery q = new SQLiteQuery(savedb, "INSERT INTO LocalActivity (ID, Name, Type, Status, Condition, Reward, StartTime, EndTime) VALUES (?, ?, ?, ?, ?, ?, ?, ?)");
            q.Bind(act.id);
            q.Bind(act.name);
            q.Bind(act.type);
            q.Bind(act.status);
            q.Bind(act.conditions[i]);
            q.Bind(string.Join(";", rewards.ToArray()));
            q.Bind(act.start_time);
            q.Bind(act.end_time);
            q.Step();
            q.Release();
        }
    }

    public void DeleteLocalActivityTable(int type)
    {
        // Removes every tier row of one activity type.
        SQLiteQuery q = new SQLiteQuery(savedb, "DELETE FROM LocalActivity WHERE Type = ?");
        q.Bind(type);
        q.Step();
        q.Release();
    }

    /// 读回各档并按 LocalActivityData 的规则合并成活动；无记录时返回 false
    public bool TryLoadLocalActivityTable(Dictionary<int, ActivityList> lists)
    {
        // rowid order returns the tiers in the order they were inserted.
        SQLiteQuery q = new SQLiteQuery(savedb, "SELECT * FROM LocalActivity ORDER BY rowid");
        while (q.Step())
        {
            ActivityList one = new ActivityList();
            one.id = q.GetInteger("ID");
            one.name = q.GetString("Name");
            one.type = q.GetInteger("Type");
            one.status = q.GetInteger("Status");
            one.start_time = q.GetString("StartTime");
            one.end_time = q.GetString("EndTime");
            one.conditions = new List<int>();
            one.conditions.Add(q.GetInteger("Condition"));
            List<rewardInfo> rewards = new List<rewardInfo>();
            string reward = q.GetString("Reward");
            // An empty Reward string gives that tier no rewards.
            if (!string.IsNullOrEmpty(reward))
            {
                foreach (string info in reward.Split(';'))
                {
                    string[] parm = info.Split(',');
                    rewardInfo r = new rewardInfo();
                    r.type = (RewardType)int.Parse(parm[0]);
                    r.targetid = int.Parse(parm[1]);
                    r.count = int.Parse(parm[2]);
                    rewards.Add(r);
                }
            }
            one.rewardList = new List<List<rewardInfo>>();
            one.rewardList.Add(rewards);

            bool added = false;
            foreach (ActivityList result in lists.Values)
            {
                // With && binding tighter than ||, types other than 1 merge by type alone. Type-1
                // rows merge only with a type-1 entry of the same name.
                if (one.type != 1 && result.type == one.type || (one.type == 1 && result.type == 1 && one.name == result.name))
                {
                    // The merged activity keeps the largest id among its rows.
                    if (one.id > result.id)
                        result.id = one.id;
                    result.conditions.Add(one.conditions[0]);
                    result.rewardList.Add(one.rewardList[0]);
                    added = true;
                    break;
                }
            }
            if (!added)
            {
                // A new activity gets the next key, lists.Count.
                lists.Add(lists.Count, one);
            }
        }
        q.Release();
        // Also true when lists already held entries before the call.
        return lists.Count > 0;
    }
}
