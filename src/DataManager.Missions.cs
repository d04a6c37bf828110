/*
 * Daily missions, achievements, liveness, online rewards, daily sign-in and seven-day login are
 * kept in `catsavedata`, with the fixed tables read from `catdata`. Lookups search the config
 * table or save list in a straight loop by id. They return a new default object, not null, when
 * the id is missing. Every method that changes state ends by calling `WriteSave` with the name of
 * the one `CatSaveData` field it touched, so that field's whole row is rewritten in the save
 * database.
 */
using UnityEngine;
using System.Collections.Generic;

/// 每日任务、成就、活跃度、在线奖励、签到
public partial class DataManager
{
    //每日任务
    public DailyMission GetDailyMission(int id)
    {
        // Linear search of the config table; an unknown id gives a fresh default `DailyMission`
        // instead of null.
        foreach (DailyMission d in catdata.dailymissons)
        {
            if (d.id == id)
            {
                return d;
            }
        }
        return new DailyMission();
    }

    public DailyBagSave GetDailySave(int id)
    {
        foreach (DailyBagSave s in catsavedata.dailybagssave)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        // For an id with no saved record, a new record carrying only that id is returned, and it
        // is not added to `dailybagssave`.
        DailyBagSave none = new DailyBagSave();
        none.id = id;
        return none;
    }

    public void DailyCount(int id)
    {
        DailyCount(id, 1);
    }

    public void DailyCount(int id, int add)
    {
        // The count is added to whatever record `GetDailySave` returns, then the whole
        // `dailybagssave` list is written back as one row.
        GetDailySave(id).currentcount += add;
        WriteSave("dailybagssave");
    }

    public void DailyBagTaken(int id)
    {
        GetDailySave(id).taken = 1;
        WriteSave("dailybagssave");
    }

    public void AddDailyBag(int id, int current, int taken)
    {
        DailyBagSave s = new DailyBagSave();
        s.id = id;
        s.currentcount = current;
        s.taken = taken;
        // There is no duplicate check here: if the id is already present, `GetDailySave` keeps
        // returning the earlier record, since it stops at the first match.
        catsavedata.dailybagssave.Add(s);
        WriteSave("dailybagssave");
    }

    public void DeleteDailyBag()
    {
        catsavedata.dailybagssave.Clear();
        WriteSave("dailybagssave");
    }

    //成就
    public Achievement GetAchieve(int id)
    {
        foreach (Achievement a in catdata.achievements)
        {
            if (a.id == id)
            {
                return a;
            }
        }
        return new Achievement();
    }

    public AchieveBagSave GetAchieveSave(int id)
    {
        foreach (AchieveBagSave s in catsavedata.achievebagssave)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        AchieveBagSave none = new AchieveBagSave();
        none.id = id;
        return none;
    }

    public void AchieveBagTaken(int id)
    {
        AchieveBagSave save = GetAchieveSave(id);
        // `GetAchieveSave` hands back a new, unlisted object for an unseen id, so it is added
        // first; otherwise the `taken` flag would never reach the save.
        if (!catsavedata.achievebagssave.Contains(save))
        {
            catsavedata.achievebagssave.Add(save);
        }
        save.taken = 1;
        WriteSave("achievebagssave");
    }

    //活跃度
    public LiveNess GetLiveness(int id)
    {
        foreach (LiveNess l in catdata.liveness)
        {
            if (l.id == id)
            {
                return l;
            }
        }
        return new LiveNess();
    }

    public void TakeLiveNess(int id)
    {
        List<int> taken = catsavedata.account.LivenessTaken;
        // The id is 1-based and must be at least 1. The list is padded with zeros until slot id-1
        // exists: with Count 2 and id 4, two zeros are added and index 3 is set to 1.
        while (taken.Count < id)
        {
            taken.Add(0);
        }
        taken[id - 1] = 1;
        WriteSave("account");
    }

    public void RefreshLiveNess()
    {
        catsavedata.account.LivenessTaken.Clear();
        // Resets to one zero per liveness table entry, so every slot reads as not taken again.
        for (int i = 0; i < catdata.liveness.Count; i++)
        {
            catsavedata.account.LivenessTaken.Add(0);
        }
        WriteSave("account");
    }

    //在线奖励：needtime 是累计在线秒数，领取时在线时间 +1 越过本档
    public OnlineRewardInfo getCurrentOnlineReward()
    {
        foreach (OnlineRewardInfo info in getonlineRewardList())
        {
            // Returns the first tier in list order whose `needtime` is not below the online time.
            // With tiers 60 and 300 and `onlinetime` 61, the 300 tier is chosen; past every tier,
            // an empty `OnlineRewardInfo` comes back.
            if (info.needtime >= catsavedata.account.onlinetime)
            {
                return info;
            }
        }
        return new OnlineRewardInfo();
    }

    public List<OnlineRewardInfo> getonlineRewardList()
    {
        List<OnlineRewardInfo> list = new List<OnlineRewardInfo>();
        // Only the first five table entries, in table order, take part in online rewards.
        for (int i = 0; i < catdata.onlinerewards.Count && i < 5; i++)
        {
            list.Add(catdata.onlinerewards[i]);
        }
        return list;
    }

    public void addOnlineTime(int sec, bool take)
    {
        catsavedata.account.onlinetime += sec;
        WriteSave("account");
    }

    public void addOnlineRewardCount()
    {
        catsavedata.account.onlinerewardtakecount++;
        WriteSave("account");
    }

    public void ClearOnlineReward()
    {
        catsavedata.account.onlinetime = 0;
        catsavedata.account.onlinerewardtakecount = 0;
        WriteSave("account");
    }

    //签到
    public DailyRewardInfo getDailyRewardInfo(int day)
    {
        foreach (DailyRewardInfo info in catdata.dailyrewards)
        {
            if (info.id == day)
            {
                return info;
            }
        }
        return new DailyRewardInfo();
    }

    /// 新的一天清除已签到时，签到进入下一天（7 天一轮）
    public void SetTakeDailyReward(bool take)
    {
        // The day moves on only when the flag goes from taken to not taken, so a second call with
        // false does not advance it again. Day 6 wraps to 0.
        if (!take && catsavedata.account.takedailyreward)
        {
            catsavedata.account.dailyrewardday = (catsavedata.account.dailyrewardday + 1) % 7;
        }
        catsavedata.account.takedailyreward = take;
        WriteSave("account");
    }

    //七天登录
    public void updataSevenDayLogin(int day, string time)
    {
        catsavedata.account.sevenDayIndex = day;
        catsavedata.account.sevenDayTime = time;
        WriteSave("account");
    }
}
