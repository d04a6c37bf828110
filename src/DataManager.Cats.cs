/*
 * Reads cat configs from catdata and per-cat progress from catsavedata, covering adoption, favor
 * and level, skills, house placement and daily care counters. Lookups scan the lists linearly and
 * fall back to fresh objects; a fallback cat save is built by NewCatSave but not stored. Moe is
 * computed in layers: BaseMoe gives each of the five items from config, level and fruit bonus,
 * getCatMoe and getCatMoeTotal apply the friendship percentage, and getMoeByCatSkill adds a skill
 * bonus on top of the base sum. The lineup and level opponents from the battle code feed the team
 * totals here. Every change ends with WriteSave on its section.
 */
using UnityEngine;
using System.Collections.Generic;

/// 猫咪：配置、存档、好感度、等级、羁绊、技能、放进猫宅、萌力
public partial class DataManager
{
    public CatInfo GetCat(int id)
    {
        foreach (CatInfo ci in catdata.catsinfo)
        {
            if (ci.id == id)
            {
                // Returns the first config with a matching id; an unknown id gives a default
                // CatInfo.
                return ci;
            }
        }
        return new CatInfo();
    }

    /// 每只猫都有存档行；lv 为 0 即还没收养
    public CatSave GetCatSave(int id)
    {
        foreach (CatSave cs in catsavedata.catssave)
        {
            if (cs.id == id)
            {
                return cs;
            }
        }
        // An id with no stored row gets a freshly built save that is not added to catssave.
        return NewCatSave(id);
    }

    private CatSave NewCatSave(int id)
    {
        CatInfo ci = GetCat(id);
        CatSave cs = new CatSave();
        cs.id = id;
        cs.name = ci.catname;
        // One zero skill level per skill in the config keeps skillslevel aligned with skillList.
        foreach (int skill in ci.skillList)
        {
            cs.skillslevel.Add(0);
        }
        cs.add.AddRange(new int[] { 0, 0, 0, 0, 0 });
        // One-element game and win totals give AddCatTotalGame an index 0 to add to.
        cs.gametotal.Add(0);
        cs.wintotal.Add(0);
        return cs;
    }

    //已收养的猫
    public int GetCatCount()
    {
        int count = 0;
        foreach (CatSave cs in catsavedata.catssave)
        {
            if (cs.lv > 0)
            {
                count++;
            }
        }
        return count;
    }

    public int GetCatCount(Personality p)
    {
        int count = 0;
        foreach (CatSave cs in catsavedata.catssave)
        {
            // A cat counts if its config lists p among its personalities.
            if (cs.lv > 0 && GetCat(cs.id).personalityList.Contains(p))
            {
                count++;
            }
        }
        return count;
    }

    public int GetHaveCat()
    {
        return GetCatCount();
    }

    //成就：猫宅中的猫
    public int GetHaveGardenCat()
    {
        return GetHouseCatCount();
    }

    public CatInfo GetCatByToy(int toyid)
    {
        foreach (CatInfo ci in catdata.catsinfo)
        {
            if (ci.toyid == toyid)
            {
                return ci;
            }
        }
        return new CatInfo();
    }

    //已收养的猫里该性格的最高萌力
    public int HighestPersonalityNum(Personality p)
    {
        int max = 0;
        foreach (CatSave cs in catsavedata.catssave)
        {
            if (cs.lv > 0)
            {
                // Only adopted cats are compared, so with none adopted the result is 0.
                max = Mathf.Max(max, PerMoe(cs, p));
            }
        }
        return max;
    }

    public void SetCatLevel(int id, int lv)
    {
        GetCatSave(id).lv = lv;
        WriteSave("catssave");
    }

    public void AddCatLevel(int id, int num)
    {
        CatSave cs = GetCatSave(id);
        // Capped at catmaxlevel, whatever num is.
        cs.lv = Mathf.Min(cs.lv + num, GameManager.catmaxlevel);
        WriteSave("catssave");
    }

    /// 好感度满 CatInfo.favor 升一级（0 级到 1 级即收养）；收养或升级时返回 true
    public bool AddCatFavor(int id, int add)
    {
        CatSave cs = GetCatSave(id);
        CatInfo ci = GetCat(id);
        int lv = cs.lv;
        cs.favor += add;
        // Several levels can be gained at once. Example: favor per level 100, stored 30, add 250
        // makes 280, then 180 at one level up and 80 at two. The check that favor per level is
        // above 0 keeps the loop from running forever.
        while (ci.favor > 0 && cs.favor >= ci.favor && cs.lv < GameManager.catmaxlevel)
        {
            cs.favor -= ci.favor;
            cs.lv++;
        }
        WriteSave("catssave");
        // True when at least one level was gained; at max level favor keeps piling up and the
        // result is false.
        return cs.lv != lv;
    }

    public void AddCatFriendLevel(int id)
    {
        GetCatSave(id).friendshiplevel++;
        WriteSave("catssave");
    }

    /// index 从 1 开始
    public void AddCatSkillLevel(int id, int index)
    {
        // index is 1-based, so it must be between 1 and the number of skills.
        GetCatSave(id).skillslevel[index - 1]++;
        WriteSave("catssave");
    }

    public void SetCatSkillLevel(int id, int index, int lv)
    {
        GetCatSave(id).skillslevel[index - 1] = lv;
        WriteSave("catssave");
    }

    public CatSkillInfo GetCatSkill(int id)
    {
        foreach (CatSkillInfo skill in catdata.catskillsinfo)
        {
            if (skill.id == id)
            {
                return skill;
            }
        }
        return new CatSkillInfo();
    }

    //技能效果（百分比），与比赛里的算法相同
    private float GetSkillValue(CatSkillInfo skill, int lv)
    {
        // All effect fields are summed and the sign dropped, so a negative effect shows as a
        // positive percent.
        int value = skill.addall + skill.beautiful + skill.clever + skill.cute + skill.handsome + skill.meek + skill.nomagic + skill.addrandom;
        // Each level above 1 adds skill.add; levels 0 and 1 give the same value. Example: fields
        // summing to -5, add 2, level 3 gives 5 plus 4, which is 9.
        return Mathf.Abs(value) + Mathf.Max(lv - 1, 0) * skill.add;
    }

    public string getCatskillNote(int catid, int skillid, int lv)
    {
        CatSkillInfo skill = GetCatSkill(skillid);
        // The value is put between the two note strings in its float text form.
        return skill.note1 + GetSkillValue(skill, lv) + skill.note2;
    }

    public CatFriendShip GetCatFriendShip(CatInfo ci, int level)
    {
        foreach (CatFriendShip fs in catdata.catsfriendship)
        {
            // Matches on level alone; an unmatched level gives a default with its addpercent.
            if (fs.level == level)
            {
                return fs;
            }
        }
        return new CatFriendShip();
    }

    public CatNeed GetCatNeed(CatNeedType type)
    {
        // Defaults to the first care option.
        return GetCatNeed(type, 1);
    }

    /// level 为第几个照顾选项(1-4)
    public CatNeed GetCatNeed(CatNeedType type, int level)
    {
        foreach (CatNeed cn in catdata.catsneed)
        {
            if (cn.id == (int)type && cn.level == level)
            {
                return cn;
            }
        }
        return new CatNeed();
    }

    public void SetCatAppear(int id)
    {
        GetCatSave(id).appear = true;
        WriteSave("catssave");
    }

    /// 该品质的随机猫；weight 按出现权重，open 只取开放的猫；没有时为 0
    public int randomCatByQuality(CatQuality quality, bool weight, bool open)
    {
        List<CatInfo> cats = new List<CatInfo>();
        int total = 0;
        foreach (CatInfo ci in catdata.catsinfo)
        {
            // With open false every cat of the quality passes; with open true only open ones do.
            if (ci.quality == quality && (ci.open || !open))
            {
                cats.Add(ci);
                total += weight ? ci.appearweight : 1;
            }
        }
        // Example: weights 3 and 1 give total 4 and r from 0 to 3; r 0 to 2 picks the first cat, r
        // 3 the second.
        int r = UnityEngine.Random.Range(0, total);
        foreach (CatInfo ci in cats)
        {
            r -= weight ? ci.appearweight : 1;
            if (r < 0)
            {
                return ci.id;
            }
        }
        // Reached when no cat matches or every weight is 0.
        return 0;
    }

    public void SetCatPutInScene(int id, int put)
    {
        // Only 1 means placed; any other value takes the cat out.
        GetCatSave(id).putinscene = put == 1;
        WriteSave("catssave");
    }

    public int GetHouseCatCount()
    {
        int count = 0;
        foreach (CatSave cs in catsavedata.catssave)
        {
            // Only adopted cats that are placed count.
            if (cs.lv > 0 && cs.putinscene)
            {
                count++;
            }
        }
        return count;
    }

    public void RemoveAllCats()
    {
        foreach (CatSave cs in catsavedata.catssave)
        {
            // Clears the flag on every stored cat, adopted or not.
            cs.putinscene = false;
        }
        WriteSave("catssave");
    }

    //猜拳次数
    public void AddCatTotalGame(int id, int num)
    {
        GetCatSave(id).gametotal[0] += num;
        WriteSave("catssave");
    }

    //每天可与室外猫互动的次数，每个玩具多 5 次
    public int getMaxPlayCatCount()
    {
        // Example: owning 2 toys gives 5 plus 10, so 15 plays a day.
        return 5 + GetHaveToy() * 5;
    }

    public void SetplaycatCount(int count)
    {
        catsavedata.account.playcatcount = count;
        WriteSave("account");
    }

    //feedcount：喂食、铲屎、洗澡
    public void SetWeishi()
    {
        // feedcount index 0 is feeding, 1 litter cleaning and 2 bathing, matching the getters
        // below.
        catsavedata.account.feedcount[0]++;
        WriteSave("account");
    }

    public void SetChanshi()
    {
        catsavedata.account.feedcount[1]++;
        WriteSave("account");
    }

    public void SetXizao()
    {
        catsavedata.account.feedcount[2]++;
        WriteSave("account");
    }

    public int GetWeishi()
    {
        return catsavedata.account.feedcount[0];
    }

    public int GetChanshi()
    {
        return catsavedata.account.feedcount[1];
    }

    public int GetXizao()
    {
        return catsavedata.account.feedcount[2];
    }

    //萌力：每项 初始值 + 成长 × moeLvAdd × (等级-1) + 果实加成
    private int BaseMoe(CatInfo ci, CatSave cs, int j)
    {
        // Example: start 10, growth 2, moeLvAdd 1.5, level 5 gives 10 plus floor of 2 times 1.5
        // times 4, so 22, plus the fruit bonus; at level 1 only start plus fruit remains.
        return ci.startmoe[j] + Mathf.FloorToInt(ci.updatemoe[j] * GameManager.moeLvAdd * (cs.lv - 1)) + cs.add[j];
    }

    /// 五项萌力（含羁绊加成），下标为 (int)Personality - 1
    public List<int> getCatMoe(CatSave cs)
    {
        CatInfo ci = GetCat(cs.id);
        CatFriendShip fs = GetCatFriendShip(ci, cs.friendshiplevel);
        List<int> moe = new List<int>();
        for (int j = 0; j < ci.startmoe.Count; j++)
        {
            // Each item is floored on its own after the friendship percent: 22 with 10 percent
            // gives floor of 24.2, so 24.
            moe.Add(Mathf.FloorToInt(BaseMoe(ci, cs, j) * (1 + fs.addpercent * 0.01f)));
        }
        return moe;
    }

    private int PerMoe(CatSave cs, Personality p)
    {
        List<int> moe = getCatMoe(cs);
        int i = (int)p - 1;
        // A personality outside the list, such as value 0, gives 0 rather than throwing.
        return i >= 0 && i < moe.Count ? moe[i] : 0;
    }

    /// 总萌力：五项之和乘羁绊加成，再加技能
    public int getCatMoeTotal(CatSave cs)
    {
        CatInfo ci = GetCat(cs.id);
        int total = 0;
        for (int j = 0; j < ci.startmoe.Count; j++)
        {
            total += BaseMoe(ci, cs, j);
        }
        // The items are summed before one floor, so the total can exceed the sum of getCatMoe
        // items by rounding.
        total = Mathf.FloorToInt(total * (1 + GetCatFriendShip(ci, cs.friendshiplevel).addpercent * 0.01f));
        // The skill bonus is worked from the base sum without the friendship percent.
        return total + getMoeByCatSkill(cs, ci);
    }

    public int getOneCatMoeTotal(int id)
    {
        return getCatMoeTotal(GetCatSave(id));
    }

    public int getOneCatMoeTotal(CatSave cs)
    {
        return getCatMoeTotal(cs);
    }

    public int getOneCatPerMoeTotal(int id, Personality p)
    {
        return PerMoe(GetCatSave(id), p);
    }

    //出战阵容该性格萌力之和
    public int getOnePerMoeTotal(Personality p)
    {
        int total = 0;
        foreach (CatSave cs in getMyCats())
        {
            // Empty lineup slots come through as id 0 and are skipped.
            if (cs.id != 0)
            {
                total += PerMoe(cs, p);
            }
        }
        return total;
    }

    //关卡对手该关性格萌力之和
    public int getOnePerMoeTotal(FightLevelInfo info)
    {
        int total = 0;
        foreach (CatSave cs in getLevelCat(info))
        {
            if (cs.id != 0)
            {
                // Every opponent is scored on the level's own personality, not the one the caller
                // might pick.
                total += PerMoe(cs, info.personality);
            }
        }
        return total;
    }

    /// 技能萌力：已开启（等级 ≥ 10×位置）的技能按效果百分比加成五项之和
    public int getMoeByCatSkill(CatSave cs, CatInfo ci)
    {
        int total = 0;
        for (int j = 0; j < ci.startmoe.Count; j++)
        {
            total += BaseMoe(ci, cs, j);
        }
        float percent = 0;
        // Stops at the shorter of the config skill list and the saved levels.
        for (int j = 0; j < ci.skillList.Count && j < cs.skillslevel.Count; j++)
        {
            // A skill at level 0 adds nothing. Position 0 is open at any level, position 1 from
            // level 10, position 2 from level 20.
            if (cs.skillslevel[j] > 0 && cs.lv >= j * 10)
            {
                percent += GetSkillValue(GetCatSkill(ci.skillList[j]), cs.skillslevel[j]);
            }
        }
        // Percentages add up before use: base 200 with skills at 9 and 5 percent gives floor of
        // 200 times 14 percent, so 28.
        return Mathf.FloorToInt(total * percent * 0.01f);
    }

    public int getMoeTotal()
    {
        return getMoeTotalByCatSave(getMyCats());
    }

    public int getMoeTotalByCatSave(List<CatSave> cats)
    {
        int total = 0;
        foreach (CatSave cs in cats)
        {
            // Skips null entries and empty slots with id 0.
            if (cs != null && cs.id != 0)
            {
                total += getCatMoeTotal(cs);
            }
        }
        return total;
    }
}
