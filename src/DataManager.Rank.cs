/*
 * PK ranking state lives in two places. Counters, reward flags and times are plain `Account`
 * fields saved through `WriteSave("account")`. The local leaderboard is a separate SQLite table,
 * `LocalTopRank`, in the save database, read, pruned and filled by ID comparisons.
 * `GetLocalRankListInfo` builds the robot opponents for a range of places from a seeded generator,
 * so the same place gives the same team each time. `GetMyRankReward` maps a place to a reward tier
 * from `catdata.rankrewards`.
 */
using UnityEngine;
using System.Collections.Generic;

/// PK 排行：挑战次数、奖励、时间，以及本地排行榜(存档库里的 LocalTopRank 表和机器人)
public partial class DataManager
{
    /// 本地排行榜的机器人名次 1..LocalRankCount，LocalRankCount+1 为未上榜
    private const int LocalRankCount = 5000;

    public void SetFightTotalCount(int count)
    {
        catsavedata.account.FightTotalCount = count;
        WriteSave("account");
    }

    public void SetFightPeopleCount(int count)
    {
        catsavedata.account.FightPeopleCount = count;
        WriteSave("account");
    }

    public void SetFightPeopleWinCount(int count)
    {
        catsavedata.account.FightPeopleWinCount = count;
        WriteSave("account");
    }

    public void SetFightTakeReward01(int take)
    {
        catsavedata.account.FightTakeReward01 = take;
        WriteSave("account");
    }

    public void SetFightTakeReward02(int take)
    {
        catsavedata.account.FightTakeReward02 = take;
        WriteSave("account");
    }

    public void SetFightTakeReward03(int take)
    {
        catsavedata.account.FightTakeReward03 = take;
        WriteSave("account");
    }

    public void SetFight8pmTime(string time)
    {
        catsavedata.account.Fight8pmTime = time;
        WriteSave("account");
    }

    public void SetFightWeekTime(string time)
    {
        catsavedata.account.FightWeekTime = time;
        WriteSave("account");
    }

    public void SetTopOrder(int order)
    {
        catsavedata.account.TopOrder = order;
        WriteSave("account");
    }

    /// 名次所在档的奖励：第一个 TargetRank 不小于名次的档，比所有档都靠后时为最后一档；没有名次时 id 为 0
    public RankReward GetMyRankReward(int rank)
    {
        RankReward reward = new RankReward();
        // A place of 0 or below returns a default `RankReward`, whose id is 0.
        if (rank <= 0)
        {
            return reward;
        }
        // Each tier is kept as it is visited, so the loop ends on the matching tier or the last
        // one. With `TargetRank` 10, 100 and 1000, place 50 stops at 100 and place 5000 falls
        // through to 1000.
        foreach (RankReward r in catdata.rankrewards)
        {
            reward = r;
            if (rank <= r.TargetRank)
            {
                break;
            }
        }
        return reward;
    }

    public void SetLocalRankPos(int pos)
    {
        catsavedata.account.LocalRankPos = pos;
        WriteSave("account");
    }

    /// 调用者已改好 LocalTopTheme / LocalTopThemeTime
    public void SetLocalTopTheme()
    {
        WriteSave("account");
    }

    //LocalTopRank 表：ID 1-10 为前十名，11 起为挑战对手；RankPos 为机器人名次
    public void CreatLocalTopRankTable()
    {
        SQLiteQuery query = new SQLiteQuery(savedb, "CREATE TABLE IF NOT EXISTS LocalTopRank (ID INTEGER PRIMARY KEY, RankPos INTEGER, Name TEXT, Photo TEXT, TotalPower INTEGER)");
        query.Step();
        query.Release();
    }

    /// sqlop 为比较符("<=", ">")，与 index 比较 ID；按 ID 排序，键为 ID
    public Dictionary<int, LocalTopRankSave> LoadLocalTopRankSave(int index, string sqlop)
    {
        Dictionary<int, LocalTopRankSave> list = new Dictionary<int, LocalTopRankSave>();
        // `sqlop` is placed directly into the SQL text, while `index` is bound as a parameter.
        SQLiteQuery query = new SQLiteQuery(savedb, "SELECT * FROM LocalTopRank WHERE ID " + sqlop + " ? ORDER BY ID");
        query.Bind(index);
        while (query.Step())
        {
            LocalTopRankSave save = new LocalTopRankSave();
            // `RankPos` is stored as `rebotid`. `TotalPower` is in the table but is not read into
            // the result.
            save.rebotid = query.GetInteger("RankPos");
            save.name = query.GetString("Name");
            save.photo = query.GetString("Photo");
            // ID is the table's primary key, so the dictionary keys are unique.
            list.Add(query.GetInteger("ID"), save);
        }
        query.Release();
        return list;
    }

    public void DeleteLocalTopRankTable(int index, string sqlop)
    {
        SQLiteQuery query = new SQLiteQuery(savedb, "DELETE FROM LocalTopRank WHERE ID " + sqlop + " ?");
        query.Bind(index);
        query.Step();
        query.Release();
    }

    public void InsertLocalTopRankTable(int index, int rankpos, string name, string photo, int totalpower)
    {
        // An existing row with the same ID is replaced, so writing to a slot overwrites the
        // previous opponent there.
        SQLiteQuery query = new SQLiteQuery(savedb, "INSERT OR REPLACE INTO LocalTopRank (ID, RankPos, Name, Photo, TotalPower) VALUES (?, ?, ?, ?, ?)");
        query.Bind(index);
        query.Bind(rankpos);
        query.Bind(name);
        query.Bind(photo);
        query.Bind(totalpower);
        query.Step();
        query.Release();
    }

    /// 名次 from..to 的机器人，键从 1 起。每个名次的机器人固定(以名次为种子)：
    /// 名次越靠前，猫越多(1-5 只)、等级、羁绊和技能越高；名字为 "0"，由调用者起名
    public Dictionary<int, LocalTopRankDataList> GetLocalRankListInfo(int from, int to)
    {
        List<CatInfo> opencats = new List<CatInfo>();
        foreach (CatInfo ci in catdata.catsinfo)
        {
            if (ci.open)
            {
                opencats.Add(ci);
            }
        }
        Dictionary<int, LocalTopRankDataList> list = new Dictionary<int, LocalTopRankDataList>();
        for (int pos = from; pos <= to; pos++)
        {
            // Seeding with the place makes the cat picks repeat for that place within the same
            // runtime's `Random` implementation.
            System.Random rand = new System.Random(pos);
            // The strength factor falls from nearly 1 at place 1 to 0 at place 5000. At place 2500
            // it is 0.5, so the level is 1 + (max-1)*0.25 and the friendship level is 5.
            float strong = (float)(LocalRankCount - pos) / LocalRankCount;
            int lv = 1 + (int)((GameManager.catmaxlevel - 1) * strong * strong);
            List<CatInfo> cats = new List<CatInfo>(opencats);
            LocalTopRankDataList one = new LocalTopRankDataList();
            one.ID = pos;
            one.name = "0";
            one.catTeam = new List<CatSave>();
            // Team size, by integer division: place 1 gives 1+4999*5/5000 = 5, place 2500 gives 3,
            // place 5000 gives 1. Places past 5000 also give 1, because the negative quotient
            // truncates to 0.
            int size = 1 + (LocalRankCount - pos) * 5 / LocalRankCount;
            for (int i = 0; i < size && cats.Count > 0; i++)
            {
                // The chosen cat is removed from the copy, so a team never repeats a cat. With
                // fewer open cats than the team size, the team is smaller.
                CatInfo ci = cats[rand.Next(cats.Count)];
                cats.Remove(ci);
                CatSave cs = new CatSave();
                cs.id = ci.id;
                cs.name = ci.catname;
                cs.lv = lv;
                cs.friendshiplevel = (int)(20 * strong * strong);
                for (int j = 0; j < ci.skillList.Count; j++)
                {
                    // Every skill gets level lv/30, so for example level 59 gives skill level 1.
                    cs.skillslevel.Add(lv / 30);
                }
                for (int j = 0; j < 5; j++)
                {
                    cs.add.Add(0);
                }
                one.catTeam.Add(cs);
            }
            one.totalPower = getMoeTotalByCatSave(one.catTeam);
            // Keys run 1, 2, 3… in place order, so key = pos - from + 1. If `from` is greater than
            // `to`, the dictionary is empty.
            list.Add(list.Count + 1, one);
        }
        return list;
    }
}
