/*
 * Adjusts the account's currencies and tickets, toys, furniture, house scenes and house timers,
 * saving the touched section after every change. Config lookups scan catdata and return default
 * objects for unknown ids; save lookups scan catsavedata and, for toys and scenes, return an
 * unstored record carrying the id. Ownership is read from saved levels or flags: a toy or
 * furniture level above 0, or a scene's hasbuy of 1. The toy shop draws from unowned toys by
 * weight, and prices are derived from the cheapest unowned item.
 */
using UnityEngine;
using System.Collections.Generic;

/// 货币、玩具、家具与猫宅场景
public partial class DataManager
{
    //金鱼干，累计获得数用于成就
    public void AddGoldFish(int count)
    {
        catsavedata.account.goldfish += count;
        // The lifetime total only grows here and MinusGoldFish leaves it alone, so it counts
        // everything ever earned.
        catsavedata.account.totalgoldfish += count;
        WriteSave("account");
    }

    public void MinusGoldFish(int count)
    {
        // Subtracts without a balance check, so the balance can go below zero.
        catsavedata.account.goldfish -= count;
        WriteSave("account");
    }

    public int GetTotalGoldFish()
    {
        return catsavedata.account.totalgoldfish;
    }

    public void AddSilverFish(int count)
    {
        catsavedata.account.silverfish += count;
        WriteSave("account");
    }

    public void MinusSilverFish(int count)
    {
        catsavedata.account.silverfish -= count;
        WriteSave("account");
    }

    public void AddCan(int count)
    {
        catsavedata.account.can += count;
        WriteSave("account");
    }

    public void MinusCan(int count)
    {
        catsavedata.account.can -= count;
        WriteSave("account");
    }

    public void AddEggTicket(int count)
    {
        catsavedata.account.eggticket += count;
        WriteSave("account");
    }

    public void MinusEggTicket(int count)
    {
        catsavedata.account.eggticket -= count;
        WriteSave("account");
    }

    //负数为消耗
    public void AddRefreshTicket(int count)
    {
        catsavedata.account.refreshticket += count;
        WriteSave("account");
    }

    //调用者已改好 rope、toy01count..toy03count
    public void AddToys()
    {
        // Only saves; the counts were already changed on the account object.
        WriteSave("account");
    }

    public void MinusToys(int cost)
    {
        // The same cost comes off each of the three toy counts.
        catsavedata.account.toy01count -= cost;
        catsavedata.account.toy02count -= cost;
        catsavedata.account.toy03count -= cost;
        WriteSave("account");
    }

    //猜拳体力
    public void SetHpCount(int count)
    {
        catsavedata.account.hp = count;
        WriteSave("account");
    }

    public void SetResetHpCount(int count)
    {
        catsavedata.account.resethpcount = count;
        WriteSave("account");
    }

    //玩具
    public ToyInfo GetToy(int id)
    {
        foreach (ToyInfo ti in catdata.toysinfo)
        {
            if (ti.id == id)
            {
                return ti;
            }
        }
        return new ToyInfo();
    }

    /// lv 为 0 即未拥有
    public ToySave GetToySave(int id)
    {
        foreach (ToySave ts in catsavedata.toysave)
        {
            if (ts.id == id)
            {
                return ts;
            }
        }
        ToySave none = new ToySave();
        none.id = id;
        // The unowned record carries the id but is not added to toysave.
        return none;
    }

    public void SetToyLevel(int id, int lv)
    {
        GetToySave(id).lv = lv;
        WriteSave("toysave");
    }

    public bool hasToy(int id)
    {
        return GetToySave(id).lv > 0;
    }

    public int GetHaveToy()
    {
        int count = 0;
        foreach (ToySave ts in catsavedata.toysave)
        {
            if (ts.lv > 0)
            {
                count++;
            }
        }
        return count;
    }

    public int GetToyCount()
    {
        return GetHaveToy();
    }

    //还没拥有的玩具
    private List<ToyInfo> GetLastToys()
    {
        List<ToyInfo> toys = new List<ToyInfo>();
        foreach (ToyInfo ti in catdata.toysinfo)
        {
            // Ownership is decided by saved level, so a toy with level 0 counts as not owned.
            if (!hasToy(ti.id))
            {
                toys.Add(ti);
            }
        }
        return toys;
    }

    public int GetlastToyCount()
    {
        return GetLastToys().Count;
    }

    /// 最便宜的未拥有玩具的价格；都有了为 10000
    public int GetToyPrice()
    {
        // 10000 is returned when every toy is owned.
        int price = 10000;
        foreach (ToyInfo ti in GetLastToys())
        {
            price = Mathf.Min(price, ti.price);
        }
        return price;
    }

    /// 玩具商店：从未拥有的玩具里按出现权重随机最多 3 个
    public List<ToyInfo> RandomToys()
    {
        List<ToyInfo> last = GetLastToys();
        List<ToyInfo> toys = new List<ToyInfo>();
        while (toys.Count < 3 && last.Count > 0)
        {
            int total = 0;
            foreach (ToyInfo ti in last)
            {
                total += ti.appearweight;
            }
            int r = UnityEngine.Random.Range(0, total);
            int i = 0;
            // Walks the weights until r goes negative, stopping at the last toy otherwise.
            // Example: weights 5, 3, 2 and r 6 give 1 after the first, then -2, so index 1.
            while (i < last.Count - 1 && (r -= last[i].appearweight) >= 0)
            {
                i++;
            }
            toys.Add(last[i]);
            // Removing the pick means the three toys are all different.
            last.RemoveAt(i);
        }
        return toys;
    }

    public void SetRandomToy(List<ToyInfo> toys)
    {
        catsavedata.account.randomToys = toys;
        WriteSave("account");
    }

    //家具
    public FurnitureInfo GetFurniture(int id)
    {
        foreach (FurnitureInfo fi in catdata.furnitures)
        {
            if (fi.id == id)
            {
                return fi;
            }
        }
        return new FurnitureInfo();
    }

    public void SetFurnitureLevel(int id, int lv)
    {
        foreach (FurnitureSave fs in catsavedata.furnituresave)
        {
            if (fs.id == id)
            {
                // Only existing records are changed; an unknown id changes nothing, though the
                // save is still written.
                fs.lv = lv;
            }
        }
        WriteSave("furnituresave");
    }

    public int GetFurnitureCount()
    {
        int count = 0;
        foreach (FurnitureSave fs in catsavedata.furnituresave)
        {
            if (fs.lv > 0)
            {
                count++;
            }
        }
        return count;
    }

    public int GetHaveFurn()
    {
        return GetFurnitureCount();
    }

    /// 当前猫宅可买的（场景 0 为各场景通用）未拥有家具的最低价格；没有为 -1
    public int GetFurniturePrice()
    {
        int price = -1;
        foreach (FurnitureSave fs in catsavedata.furnituresave)
        {
            FurnitureInfo fi = GetFurniture(fs.id);
            // Only unowned furniture for scene 0 or the current scene counts; -1 stays when none
            // qualifies.
            if (fs.lv == 0 && (fi.scene == 0 || fi.scene == GetIndoorScene()) && (price == -1 || fi.price < price))
            {
                price = fi.price;
            }
        }
        return price;
    }

    /// ScenePos 为各场景的 "x,y"，以 | 分隔
    public string GetFurnitureScenePosStr(int id, int scene)
    {
        string[] pos = GetFurniture(id).scenepos.Split('|');
        // scene is 1-based and is clamped to the last entry. Example: "1,2|3,4" with scene 3 gives
        // index 1, "3,4"; scene 0 gives index -1 and throws.
        return pos[Mathf.Min(scene, pos.Length) - 1];
    }

    //猫宅场景
    public int GetIndoorScene()
    {
        return catsavedata.account.indoorscene;
    }

    public void SetIndoorScene(int scene)
    {
        catsavedata.account.indoorscene = scene;
        WriteSave("account");
    }

    public Scene GetScene(int id)
    {
        foreach (Scene s in catdata.scenes)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        return new Scene();
    }

    public SceneBagSave GetSceneSave(int id)
    {
        foreach (SceneBagSave ss in catsavedata.scenebagsaves)
        {
            if (ss.id == id)
            {
                return ss;
            }
        }
        SceneBagSave none = new SceneBagSave();
        none.id = id;
        // The unowned record carries the id but is not added to scenebagsaves.
        return none;
    }

    public void BuyScene(int id)
    {
        GetSceneSave(id).hasbuy = 1;
        WriteSave("scenebagsaves");
    }

    public int GetHouseCount()
    {
        int count = 0;
        foreach (SceneBagSave ss in catsavedata.scenebagsaves)
        {
            // Only hasbuy of 1 counts as owned.
            if (ss.hasbuy == 1)
            {
                count++;
            }
        }
        return count;
    }

    //猫宅需求刷新时间
    public void SetHouseTime()
    {
        catsavedata.account.housetime = GetSeverTime.GetInstance().GetTime();
        WriteSave("account");
    }

    //下次猫宅礼物时间
    public void SetHouseGiftTime(int minutes)
    {
        // The gift time is server time now plus minutes.
        catsavedata.account.housegifttime = GetSeverTime.GetInstance().GetTime().AddMinutes(minutes);
        WriteSave("account");
    }
}
