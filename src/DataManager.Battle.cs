/*
 * Keeps the battle lineup as a comma-separated string of five cat ids in the account save; it is
 * parsed on every read and rewritten after every change. Level configs and level saves are found
 * by linear scans, and a missing entry comes back as a fresh default object that is never added to
 * the list here except by the setters. Stars, star chests and sweep counts are grouped into big
 * levels of ten, worked out from the level id. Every method that changes data ends by calling
 * WriteSave with the save section it touched.
 */
using UnityEngine;
using System.Collections.Generic;

/// 比赛：出战阵容、关卡、星星、星级宝箱、扫荡次数
public partial class DataManager
{
    //出战阵容 battlemember 为 5 个猫编号，0 为空位
    private List<int> getBattleMember()
    {
        // Parses the stored string on each call, so the list returned is a new copy and changes to
        // it only persist through setBattleMember.
        List<int> member = new List<int>();
        foreach (string s in catsavedata.account.battlemember.Split(','))
        {
            // int.Parse throws on any piece that is not a number, so the stored string must always
            // hold plain integers.
            member.Add(int.Parse(s));
        }
        return member;
    }

    private void setBattleMember(List<int> member)
    {
        // Joins the numbers with commas, which is the same form getBattleMember splits, so one
        // reads what the other writes.
        catsavedata.account.battlemember = string.Join(",", member);
        WriteSave("account");
    }

    public bool isOnBattle(int catid)
    {
        // Zero marks an empty slot, so it is excluded first and asking about id 0 always gives
        // false.
        return catid != 0 && getBattleMember().Contains(catid);
    }

    public bool BattleMemberFull()
    {
        // The lineup is full once no slot holds 0.
        return !getBattleMember().Contains(0);
    }

    /// 上阵到第一个空位
    public void UpBattleMember(int catid)
    {
        List<int> member = getBattleMember();
        // IndexOf(0) is -1 when there is no empty slot, so this needs a free slot; check
        // BattleMemberFull first.
        member[member.IndexOf(0)] = catid;
        setBattleMember(member);
    }

    public void DownBattleMember(int catid)
    {
        List<int> member = getBattleMember();
        // The cat must already be in the lineup, because IndexOf gives -1 otherwise.
        member[member.IndexOf(catid)] = 0;
        setBattleMember(member);
    }

    /// 放到第 pos(0-4) 位；已在阵上就与那一位交换，否则顶替那一位
    public void ChangeBattleMemberPos(int catid, int pos)
    {
        List<int> member = getBattleMember();
        // Example: lineup 3,0,7,0,0 with cat 7 moved to pos 0 gives old 2; slot 2 takes 3 and slot
        // 0 takes 7, making 7,0,3,0,0.
        int old = member.IndexOf(catid);
        if (old >= 0)
        {
            // Only when the cat is already on the team does the cat at pos move into its old slot;
            // otherwise whatever was at pos is simply overwritten.
            member[old] = member[pos];
        }
        member[pos] = catid;
        setBattleMember(member);
    }

    public List<CatSave> getMyCats()
    {
        List<CatSave> cats = new List<CatSave>();
        foreach (int id in getBattleMember())
        {
            // Empty slots still produce an entry here, built for id 0, so the result always has
            // one entry per slot and callers skip entries whose id is 0.
            cats.Add(GetCatSave(id));
        }
        return cats;
    }

    public int getMyCatsCount()
    {
        int count = 0;
        foreach (int id in getBattleMember())
        {
            if (id != 0)
            {
                count++;
            }
        }
        return count;
    }

    /// 关卡对手：5 个位置，没有猫的位置 id 为 0
    public List<CatSave> getLevelCat(FightLevelInfo info)
    {
        List<CatSave> cats = new List<CatSave>();
        // Assumes catList, level, friendshiplevel and skilllvList each hold at least five entries.
        for (int i = 0; i < 5; i++)
        {
            CatSave cs = new CatSave();
            cs.id = info.catList[i].id;
            cs.name = info.catList[i].catname;
            cs.lv = info.level[i];
            cs.friendshiplevel = info.friendshiplevel[i];
            // The skill levels are a comma-separated string per slot in the level config.
            foreach (string s in info.skilllvList[i].Split(','))
            {
                cs.skillslevel.Add(int.Parse(s));
            }
            // Pads with zeros so there is one skill level per skill in the cat's config, which the
            // skill loop in getMoeByCatSkill reads side by side.
            while (cs.skillslevel.Count < info.catList[i].skillList.Count)
            {
                cs.skillslevel.Add(0);
            }
            // Five zero bonuses mean opponents get no fruit bonus on any of the five moe items.
            for (int j = 0; j < 5; j++)
            {
                cs.add.Add(0);
            }
            cats.Add(cs);
        }
        return cats;
    }

    /// 关卡 id 的第 lv(1-4) 个难度
    public FightLevelInfo getFightLevelInfo(int id, int lv)
    {
        foreach (FightLevelInfo f in catdata.fightlevelsinfo)
        {
            if (f.id == id && f.lv == lv)
            {
                return f;
            }
        }
        // An id and difficulty pair not in the config gives a default object, not null.
        return new FightLevelInfo();
    }

    /// 没打过的关卡给出 id 为 0 的记录；lv 为星数
    public FightLevelSave getFightLevelSave(int id)
    {
        foreach (FightLevelSave s in catsavedata.fightlevelssave)
        {
            if (s.id == id)
            {
                // Returns the stored object itself, so changing it changes the save.
                return s;
            }
        }
        // This fallback is not added to fightlevelssave; SetFightLevel adds it when it sets an id.
        return new FightLevelSave();
    }

    public void SetFightLevel(int id, Personality p, int lv)
    {
        FightLevelSave save = getFightLevelSave(id);
        // An id of 0 marks the fallback from getFightLevelSave, which is added so later lookups
        // find it.
        if (save.id == 0)
        {
            save.id = id;
            catsavedata.fightlevelssave.Add(save);
        }
        save.personality = p;
        // Overwrites the star count rather than keeping the highest, so callers pass the value
        // they want stored.
        save.lv = lv;
        WriteSave("fightlevelssave");
    }

    /// 已开放的最高关卡：打过的最高一关的下一关，一关没打时为 1
    public int GetLevelRecord()
    {
        int record = 1;
        foreach (FightLevelSave s in catsavedata.fightlevelssave)
        {
            // Only levels with at least one star count. Example: ids 1, 2 and 3 with stars give 4;
            // a record with 0 stars is ignored.
            if (s.lv > 0 && s.id + 1 > record)
            {
                record = s.id + 1;
            }
        }
        return record;
    }

    /// 大关(每 10 关)的星星数
    public int GetLevelStars(int biglv)
    {
        int stars = 0;
        foreach (FightLevelSave s in catsavedata.fightlevelssave)
        {
            // Integer division maps ids 1 to 10 to big level 1 and 11 to 20 to big level 2; for id
            // 10, 9/10 is 0 plus 1 gives 1.
            if ((s.id - 1) / 10 + 1 == biglv)
            {
                stars += s.lv;
            }
        }
        return stars;
    }

    /// 大关的 3 个星级宝箱，1 为已领取
    public List<int> GetLevelRewardBigLv(int biglv)
    {
        List<int> taken;
        if (!catsavedata.account.levelRewardTakeDic.TryGetValue(biglv, out taken))
        {
            // The default list is not put in the dictionary, so TakeLevelReward writes it back
            // after changing it.
            taken = new List<int>() { 0, 0, 0 };
        }
        return taken;
    }

    public void TakeLevelReward(int biglv, int box)
    {
        List<int> taken = GetLevelRewardBigLv(biglv);
        // box runs 1 to 3 and maps to index 0 to 2.
        taken[box - 1] = 1;
        catsavedata.account.levelRewardTakeDic[biglv] = taken;
        WriteSave("account");
    }

    public List<rewardInfo> GetLevelReward(int biglv, int neednum)
    {
        foreach (LevelRewardInfo info in catdata.levelrewards)
        {
            // A reward matches only when both the big level and the star threshold are equal;
            // otherwise an empty list comes back.
            if (info.BigLv == biglv && info.neednum == neednum)
            {
                return info.rewardList;
            }
        }
        return new List<rewardInfo>();
    }

    //扫荡：每关剩余挑战次数(每日 5 次)和今日付费重置次数，按大关存 10 关
    private List<int> getCleanList(Dictionary<int, List<int>> dic, int biglv, int value)
    {
        List<int> list;
        // Missing big levels are created and stored on first access, even by a read, so the
        // getters below also change the dictionary.
        if (!dic.TryGetValue(biglv, out list))
        {
            list = new List<int>();
            for (int i = 0; i < 10; i++)
            {
                // Ten entries, one per level of the big level, all starting at value: 5 sweeps
                // left or 0 resets used.
                list.Add(value);
            }
            dic[biglv] = list;
        }
        return list;
    }

    public int getCleanCount(int biglv, int id)
    {
        // The index is the level's place within its big level: for big level 2 and id 13, 13 minus
        // 10 minus 1 gives 2, the third entry.
        return getCleanList(catsavedata.account.cleancountList, biglv, 5)[id - (biglv - 1) * 10 - 1];
    }

    public void setCleanCount(int biglv, int id, int count)
    {
        getCleanList(catsavedata.account.cleancountList, biglv, 5)[id - (biglv - 1) * 10 - 1] = count;
        WriteSave("account");
    }

    public int getResetCleanCount(int biglv, int id)
    {
        return getCleanList(catsavedata.account.resetcleancountList, biglv, 0)[id - (biglv - 1) * 10 - 1];
    }

    public void setResetCleanCount(int biglv, int id, int count)
    {
        getCleanList(catsavedata.account.resetcleancountList, biglv, 0)[id - (biglv - 1) * 10 - 1] = count;
        WriteSave("account");
    }

    /// 一键重置：大关里已通大师、次数用完、今日重置未到 VIP 上限的关卡恢复 5 次，重置次数 +1
    public void ResetCleanCount(int biglv)
    {
        List<int> clean = getCleanList(catsavedata.account.cleancountList, biglv, 5);
        List<int> reset = getCleanList(catsavedata.account.resetcleancountList, biglv, 0);
        for (int i = 0; i < 10; i++)
        {
            FightLevelSave fl = getFightLevelSave(i + 1 + (biglv - 1) * 10);
            // Skips levels never played and, outside test mode, those below 4 stars.
            if (fl.id == 0 || (fl.lv < 4 && !GameManager.testmode))
            {
                continue;
            }
            // Only levels with no sweeps left are refilled, and only while their resets today are
            // under the VIP limit; test mode ignores the limit.
            if (clean[i] == 0 && (reset[i] < VIPData.GetInstance().GetResetCleanCurrent() || GameManager.testmode))
            {
                clean[i] = 5;
                reset[i]++;
            }
        }
        // One save at the end covers both lists, since they live in the account section.
        WriteSave("account");
    }

    /// 每日：所有关卡恢复 5 次，重置次数清零
    public void resetClean()
    {
        // With both dictionaries empty, getCleanList rebuilds each big level on next use with 5
        // sweeps and 0 resets.
        catsavedata.account.cleancountList.Clear();
        catsavedata.account.resetcleancountList.Clear();
        WriteSave("account");
    }

    /// 扫荡 count 次的掉落：每次每项按 rand(%) 掉落，同种合并
    public List<rewardInfo> getCleanReward(FightLevelInfo info, int count)
    {
        List<rewardInfo> rewards = new List<rewardInfo>();
        for (int i = 0; i < count; i++)
        {
            foreach (rewardInfo drop in info.dropList)
            {
                // The roll runs 1 to 100 and a drop is kept when it is at most rand: rand 30 gives
                // 30 percent, 100 always, 0 never.
                if (Random.Range(1, 101) > drop.rand)
                {
                    continue;
                }
                // Drops of the same type and target are merged into one entry, so the result holds
                // each kind at most once.
                int j = rewards.FindIndex(r => r.type == drop.type && r.targetid == drop.targetid);
                if (j >= 0)
                {
                    // The entry is copied out, added to and written back to the list, which keeps
                    // the sum when rewardInfo is a value type.
                    rewardInfo rj = rewards[j];
                    rj.count += drop.count;
                    rewards[j] = rj;
                }
                else
                {
                    rewards.Add(drop);
                }
            }
        }
        return rewards;
    }

    /// 成就：某主题(1-6)关卡赢得的场数，每关每个难度一场
    public int GetOneFight(int type)
    {
        int count = 0;
        foreach (FightLevelSave s in catsavedata.fightlevelssave)
        {
            if ((int)s.personality == type)
            {
                // Adds the star count, so a level with 3 stars counts as three wins for its theme.
                count += s.lv;
            }
        }
        return count;
    }

    /// 成就：每种主题都赢得的场数(最少的那种)，到 target 为止
    public int GetEveryFight(int target)
    {
        // Starting from target caps the result there; any theme with fewer wins pulls it down to
        // that number.
        int count = target;
        for (int type = 1; type <= 6; type++)
        {
            count = Mathf.Min(count, GetOneFight(type));
        }
        return count;
    }
}
