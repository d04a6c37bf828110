/*
 * Manages the six garden plots, fruit trees, the fruit bag and the levels of fishers and
 * gardeners, feeding fruit into cat stats. Plot and fruit saves use the same pattern as elsewhere:
 * a lookup returns the stored object or an unstored default with id 0, and the setter adds that
 * default to the list before changing it. A harvest is rolled by getRandomNut from the tree config
 * and gardener bonus, and eaten fruit is applied through AddNutToCatNum to the cat's five bonus
 * items, favor or level. Each change ends with WriteSave for the section it touched.
 */
using UnityEngine;
using System.Collections.Generic;

/// 小院：果园地块、果树、果实、渔夫和园丁
public partial class DataManager
{
    /// 地块 piece(1-6) 上种的树；空地给出 id 为 0 的记录
    public GardenSave getGardenSave(int piece)
    {
        foreach (GardenSave s in catsavedata.gardensave)
        {
            if (s.id == piece)
            {
                return s;
            }
        }
        // The empty-plot record is not stored; SetGardenSave adds it.
        return new GardenSave();
    }

    /// 在地块上种树，从现在开始生长
    public void SetGardenSave(int piece, int treeid)
    {
        GardenSave save = getGardenSave(piece);
        if (save.id == 0)
        {
            save.id = piece;
            // A new plot record is added only once; planting on a used plot replaces its tree.
            catsavedata.gardensave.Add(save);
        }
        save.treeid = treeid;
        // Growth starts from server time rather than device time.
        save.starttime = GetSeverTime.GetInstance().GetTime();
        WriteSave("gardensave");
    }

    public void DeleteGardenSave(int piece)
    {
        // Removes every record for the plot, so duplicates cannot linger.
        catsavedata.gardensave.RemoveAll(s => s.id == piece);
        WriteSave("gardensave");
    }

    /// 加速：立刻长成
    public void ChangeTreeTime(int piece)
    {
        // The default DateTime is the earliest possible value, so time elapsed since planting is
        // as large as it can be.
        getGardenSave(piece).starttime = new System.DateTime();
        WriteSave("gardensave");
    }

    public TreeInfo getTreeInfo(int id)
    {
        foreach (TreeInfo t in catdata.treesinfo)
        {
            if (t.id == id)
            {
                return t;
            }
        }
        return new TreeInfo();
    }

    /// 收获：保底一个，RandomCount 每项是多结一个的几率(%)，园丁的 sleep(%) 加到每项上；
    /// 每个果实从性格在 RandomPersonality、品质在 RandomQuality 里的果实中随机
    public List<Nut> getRandomNut(TreeInfo tree, GardenerInfo gardener)
    {
        List<Nut> kinds = new List<Nut>();
        foreach (Nut n in catdata.nutsinfo)
        {
            // Only fruit whose personality is in the tree's list and whose quality is in its
            // quality list can drop.
            if (tree.randPersonality.Contains((Personality)(int)n.personality) && tree.randQuality.Contains((int)n.quality))
            {
                kinds.Add(n);
            }
        }
        int count = 1;
        foreach (int rate in tree.randomcount)
        {
            // The roll is 0 to 99, so each extra fruit is rolled on its own. Example: rates 50 and
            // 20 with sleep 10 give 60 and 30 percent chances, for 1 to 3 fruit; a total of 100 or
            // more always succeeds.
            if (Random.Range(0, 100) < rate + gardener.sleep)
            {
                count++;
            }
        }
        List<Nut> nuts = new List<Nut>();
        // Picks with repeats allowed; when no fruit kind matches, the result is empty even though
        // count is at least 1.
        for (int i = 0; i < count && kinds.Count > 0; i++)
        {
            nuts.Add(kinds[Random.Range(0, kinds.Count)]);
        }
        return nuts;
    }

    /// 有园丁的地块数
    public int GetGardenerCount()
    {
        int count = 0;
        foreach (int lv in catsavedata.account.gardenerList)
        {
            // gardenerList holds one level per plot and 0 means none hired.
            if (lv > 0)
            {
                count++;
            }
        }
        return count;
    }

    /// 第 id 个园丁 lv 级的数据，0 级为雇佣价格
    public GardenerInfo getGardenerInfo(int id, int lv)
    {
        foreach (GardenerInfo g in catdata.gardenersinfo)
        {
            if (g.id == id && g.level == lv)
            {
                return g;
            }
        }
        return new GardenerInfo();
    }

    public FisherInfo getFisherInfo(int id, int lv)
    {
        foreach (FisherInfo f in catdata.fishersinfo)
        {
            if (f.id == id && f.level == lv)
            {
                return f;
            }
        }
        return new FisherInfo();
    }

    public void SetFisherLv(int id, int lv)
    {
        // id is 1-based and must be within fisherList.
        catsavedata.account.fisherList[id - 1] = lv;
        WriteSave("account");
    }

    public void SetGardenerLv(int id, int lv)
    {
        catsavedata.account.gardenerList[id - 1] = lv;
        WriteSave("account");
    }

    //果实
    public Nut getNutInfo(int id)
    {
        foreach (Nut n in catdata.nutsinfo)
        {
            if (n.id == id)
            {
                return n;
            }
        }
        return new Nut();
    }

    /// 没有这种果实时给出 id 为 0 的记录
    public NutSave getNutSave(int id)
    {
        foreach (NutSave s in catsavedata.nutssave)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        // The default record is not stored; AddNut adds it.
        return new NutSave();
    }

    public int GetCountNut(int id)
    {
        return getNutSave(id).count;
    }

    public void AddNut(int id, int count)
    {
        NutSave save = getNutSave(id);
        if (save.id == 0)
        {
            save.id = id;
            catsavedata.nutssave.Add(save);
        }
        // Adds to the stored record; count is not checked for sign.
        save.count += count;
        WriteSave("nutssave");
    }

    public void MinusNut(int id)
    {
        MinusNutNum(id, 1);
    }

    /// 拿走最多 count 个，返回拿走的个数；吃完的果实从背包里去掉
    public int MinusNutNum(int id, int count)
    {
        NutSave save = getNutSave(id);
        // Takes no more than is held. Example: asking 5 with 3 held takes 3 and returns 3.
        int minus = Mathf.Min(count, save.count);
        if (minus <= 0)
        {
            // Nothing held or a count of zero or less returns 0 without saving.
            return 0;
        }
        save.count -= minus;
        if (save.count <= 0)
        {
            // An empty record is dropped from the bag, so getNutSave then gives id 0 again.
            catsavedata.nutssave.Remove(save);
        }
        WriteSave("nutssave");
        return minus;
    }

    /// 喂 count 个果实：values[i] 为第 i 个的数值，RANDOM 果实加到 index[i] 项属性，
    /// ALL 果实加到全部属性，FEVER 果实加好感度并升级
    public void AddNutToCatNum(int catid, Nut nut, int[] values, int[] index, int count)
    {
        CatSave save = GetCatSave(catid);
        CatInfo info = GetCat(catid);
        // values must hold at least count entries, and index too when the fruit is RANDOM.
        for (int i = 0; i < count; i++)
        {
            switch (nut.personality)
            {
                case NutPersonality.FEVER:
                    if (save.lv < GameManager.catmaxlevel)
                    {
                        save.favor += values[i];
                        // Unlike AddCatFavor this gains at most one level per fruit; extra favor
                        // stays in the pool.
                        if (save.favor >= info.favor)
                        {
                            save.favor -= info.favor;
                            save.lv++;
                        }
                    }
                    break;
                case NutPersonality.RANDOM:
                    // Every stat bonus path is capped at catmaxadd.
                    save.add[index[i]] = Mathf.Min(save.add[index[i]] + values[i], GameManager.catmaxadd);
                    break;
                case NutPersonality.ALL:
                    for (int j = 0; j < 5; j++)
                    {
                        save.add[j] = Mathf.Min(save.add[j] + values[i], GameManager.catmaxadd);
                    }
                    break;
                default:
                    // Other fruit kinds add to the item at their personality value minus 1.
                    int p = (int)nut.personality - 1;
                    save.add[p] = Mathf.Min(save.add[p] + values[i], GameManager.catmaxadd);
                    break;
            }
        }
        // Counts every fruit fed, including any that changed nothing at max level or cap.
        catsavedata.account.eatnutcount += count;
        WriteSave("catssave");
        WriteSave("account");
    }

    public void AddNutToCat(int catid, Nut nut, int value, int index)
    {
        AddNutToCatNum(catid, nut, new int[] { value }, new int[] { index }, 1);
    }

    public void AddNutToCat(int catid, Personality p, int count)
    {
        // Adds straight to the item with no catmaxadd cap.
        GetCatSave(catid).add[(int)p - 1] += count;
        WriteSave("catssave");
    }

    /// 兑换码：把某项果实属性设为 moe
    public void SetNutToCat(int catid, Personality p, int moe)
    {
        // Overwrites the item rather than adding to it.
        GetCatSave(catid).add[(int)p - 1] = moe;
        WriteSave("catssave");
    }

    public int GetEatNumCount()
    {
        return catsavedata.account.eatnutcount;
    }
}
