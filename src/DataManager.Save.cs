/*
 * Owns the single `DataManager` instance and both SQLite databases. `InitLocalDB` builds
 * `Config.db` from the shipped SQL script if needed, then loads the config tables into `catdata`
 * in a coroutine on the given host. `InitSaveData` reads the `Save` table, where each row holds
 * one `CatSaveData` field as JSON by field name. It sets each field by reflection, creates a new
 * account on first launch, adds rows for config entries that have no save yet, and writes the
 * whole save back if anything changed. After that, every change goes through
 * `WriteSave(fieldName)`, which rewrites that single row. `NewAccount` and `AddSaveRows` read
 * `catdata`, so the config tables must be loaded before `InitSaveData`.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using LitJson;

/// 数据库与存档：配置库 Config.db，存档库 SaveData.db（表 Save，每个 CatSaveData 字段一行 JSON）
public partial class DataManager
{
    /// <summary>
    /// The instance is created eagerly when the class is first used, and `GetInstance` always
    /// returns it.
    /// </summary>
    private static DataManager _instance = new DataManager();
    public static DataManager GetInstance()
    {
        return _instance;
    }

    //安卓内部存储路径，设置后存档放在这里
    public static string persistendatapath;

    public CatData catdata = new CatData();
    public CatSaveData catsavedata = new CatSaveData();
    public bool initlocal;
    public bool initsave;
    public SQLiteDB db;
    public SQLiteDB savedb;
    public List<string> xingrongci = new List<string>();
    public List<string> mingxi = new List<string>();

    /// 没有 Config.db 时由 StreamingAssets/Config.sql 生成，再在 host 上读表
    public bool InitLocalDB(MonoBehaviour host)
    {
        try
        {
            catdata = new CatData();
            xingrongci = new List<string>();
            mingxi = new List<string>();
            // Config-derived state is cleared first, so calling this again reloads from scratch;
            // both init flags are reset as well.
            GameManager.toytargetList.Clear();
            GameManager.selfposcatList.Clear();
            initlocal = false;
            initsave = false;
            string path = Application.persistentDataPath + "/Config.db";
            // The script is run into a `.tmp` file that is renamed only when it has finished. An
            // interrupted build never leaves a partial `Config.db`, and any leftover `.tmp` is
            // deleted on the next try.
            if (!File.Exists(path))
            {
                File.Delete(path + ".tmp");
                db = new SQLiteDB();
                db.Open(path + ".tmp");
                SQLiteQuery query = new SQLiteQuery(db, File.ReadAllText(Application.streamingAssetsPath + "/Config.sql"));
                query.Step();
                query.Release();
                db.Close();
                File.Move(path + ".tmp", path);
            }
            db = new SQLiteDB();
            db.Open(path);
            // Returns true once loading has started, before the coroutine has filled `catdata`.
            host.StartCoroutine(LoadDBInfo());
            return true;
        }
        catch (Exception e)
        {
            // Any failure, such as a missing `Config.sql`, is logged and reported as false.
            Debug.LogError(e.ToString());
            return false;
        }
    }

    /// 打开存档库并读入 catsavedata；第一次启动时建立新玩家的存档
    public bool InitSaveData(MonoBehaviour host)
    {
        try
        {
            //LitJson 读不了 int 作键的字典：这种字段先转成字符串，再由这里读
            JsonMapper.RegisterImporter<string, Dictionary<int, List<int>>>(json =>
            {
                // This turns the string produced by `FromJson` back into a dictionary, parsing
                // each key with `int.Parse`.
                Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();
                foreach (KeyValuePair<string, List<int>> kv in JsonMapper.ToObject<Dictionary<string, List<int>>>(json))
                {
                    dic.Add(int.Parse(kv.Key), kv.Value);
                }
                return dic;
            });
            if (savedb != null)
            {
                // A previously opened save database is closed before being reopened, so a repeat
                // call does not leave two handles open.
                savedb.Close();
            }
            savedb = new SQLiteDB();
            // `persistendatapath` overrides the default folder only when it is non-empty.
            savedb.Open((string.IsNullOrEmpty(persistendatapath) ? Application.persistentDataPath : persistendatapath) + "/SaveData.db");
            SQLiteQuery query = new SQLiteQuery(savedb, "CREATE TABLE IF NOT EXISTS Save (Name TEXT PRIMARY KEY, Json TEXT)");
            query.Step();
            query.Release();

            catsavedata = new CatSaveData();
            query = new SQLiteQuery(savedb, "SELECT * FROM Save");
            while (query.Step())
            {
                // Each row's `Name` must match a public field of `CatSaveData`; a name with no
                // match leaves `field` null, so `SetValue` throws and the method returns false.
                FieldInfo field = typeof(CatSaveData).GetField(query.GetString("Name"));
                field.SetValue(catsavedata, FromJson(query.GetString("Json"), field.FieldType));
            }
            query.Release();

            // No `account` row means first launch.
            bool fresh = catsavedata.account == null;
            if (fresh)
            {
                NewAccount();
            }
            // On first launch or after new rows were added, every `CatSaveData` field is written,
            // so each has its own row.
            if (AddSaveRows() || fresh)
            {
                foreach (FieldInfo field in typeof(CatSaveData).GetFields())
                {
                    WriteSave(field.Name);
                }
            }
            initsave = true;
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }
    }

    static object FromJson(string json, Type type)
    {
        // A top-level field of type `Dictionary<int, List<int>>` is replaced by its JSON text
        // before mapping. For example, `{"m":{"3":[1,2]}}` becomes `{"m":"{\"3\":[1,2]}"}`, which
        // the registered importer turns into key 3.
        JsonData data = JsonMapper.ToObject(json);
        if (data.IsObject)
        {
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.FieldType == typeof(Dictionary<int, List<int>>) && data.ContainsKey(field.Name) && data[field.Name] != null)
                {
                    data[field.Name] = data[field.Name].ToJson();
                }
            }
        }
        return JsonMapper.ToObject(data.ToJson(), type);
    }

    //新玩家
    private void NewAccount()
    {
        Account account = new Account();
        account.housename = string.Empty;
        account.headicon = string.Empty;
        account.battlemember = "0,0,0,0,0";
        account.logintime = "0";
        account.lastOnlineTime = "0";
        account.Fight8pmTime = "0";
        account.FightWeekTime = "0";
        account.sevenDayTime = string.Empty;
        account.TheFirstCharge = "0";
        account.WXLoginAccount = "0";
        account.indoorscene = 1;
        account.soundon = 1;
        account.musicon = 1;
        // A new player starts with the nickname guide and the magic guide queued.
        account.guideList.Add((int)NormalGuideType.GuideNickName);
        account.guideList.Add((int)MagicGuideType.GuideMagic);
        //喂食、铲屎、洗澡次数
        account.feedcount.AddRange(new int[] { 0, 0, 0 });
        foreach (LiveNess live in catdata.liveness)
        {
            account.LivenessTaken.Add(0);
        }
        //每个渔夫、园丁位置一个等级，0 为未雇佣
        foreach (FisherInfo fisher in catdata.fishersinfo)
        {
            // Only level-0 rows add a slot. `gardenpiece` then equals the number of gardener
            // slots: three level-0 gardener rows give three slots and `gardenpiece` 3.
            if (fisher.level == 0)
            {
                account.fisherList.Add(0);
            }
        }
        foreach (GardenerInfo gardener in catdata.gardenersinfo)
        {
            if (gardener.level == 0)
            {
                account.gardenerList.Add(0);
            }
        }
        account.gardenpiece = account.gardenerList.Count;
        catsavedata.account = account;
        catsavedata.treasuresave = new TreasureSave();
    }

    //每只猫、每个玩具、家具、场景都有一行存档；配置里新加的补上
    private bool AddSaveRows()
    {
        // Returns true if any row was added. Existing rows are matched by id and left as they are.
        bool added = false;
        foreach (CatInfo ci in catdata.catsinfo)
        {
            if (!catsavedata.catssave.Exists(s => s.id == ci.id))
            {
                catsavedata.catssave.Add(NewCatSave(ci.id));
                added = true;
            }
        }
        foreach (ToyInfo ti in catdata.toysinfo)
        {
            if (!catsavedata.toysave.Exists(s => s.id == ti.id))
            {
                ToySave ts = new ToySave();
                ts.id = ti.id;
                catsavedata.toysave.Add(ts);
                added = true;
            }
        }
        foreach (FurnitureInfo fi in catdata.furnitures)
        {
            if (!catsavedata.furnituresave.Exists(s => s.id == fi.id))
            {
                FurnitureSave fs = new FurnitureSave();
                fs.id = fi.id;
                fs.name = fi.name;
                catsavedata.furnituresave.Add(fs);
                added = true;
            }
        }
        foreach (Scene scene in catdata.scenes)
        {
            if (!catsavedata.scenebagsaves.Exists(s => s.id == scene.id))
            {
                SceneBagSave ss = new SceneBagSave();
                ss.id = scene.id;
                // Scenes priced 0 start as already bought.
                ss.hasbuy = scene.price == 0 ? 1 : 0;
                catsavedata.scenebagsaves.Add(ss);
                added = true;
            }
        }
        return added;
    }

    /// 把 catsavedata 的一个字段写回存档库
    public void WriteSave(string part)
    {
        // `part` must be the exact field name. The whole field is serialised, and `INSERT OR
        // REPLACE` keyed on `Name` keeps one row per field.
        SQLiteQuery query = new SQLiteQuery(savedb, "INSERT OR REPLACE INTO Save (Name, Json) VALUES (?, ?)");
        query.Bind(part);
        query.Bind(JsonMapper.ToJson(typeof(CatSaveData).GetField(part).GetValue(catsavedata)));
        query.Step();
        query.Release();
    }

    public bool isHaveTableInTheSaveData(string table)
    {
        SQLiteQuery query = new SQLiteQuery(savedb, "SELECT name FROM sqlite_master WHERE type = 'table' AND name = ?");
        query.Bind(table);
        // `Step` returns true only if `sqlite_master` has a table with that name.
        bool have = query.Step();
        query.Release();
        return have;
    }

    public void DeleteTableInTheSaveData(string table)
    {
        SQLiteQuery query = new SQLiteQuery(savedb, "DROP TABLE IF EXISTS \"" + table + "\"");
        query.Step();
        query.Release();
    }

    public string BundleDatePath(string file)
    {
        return Application.streamingAssetsPath + "/" + file;
    }

    public string getRandomTip()
    {
        // `Random.Range` with int bounds excludes the upper bound, so any index is valid; the tips
        // list must not be empty.
        return catdata.tips[UnityEngine.Random.Range(0, catdata.tips.Count)].tip;
    }

    public void updateGuide()
    {
        WriteSave("account");
    }

    //登录日期，GameManager.isDaySecond 据此判断新的一天
    public void Login()
    {
        // The server time is stored as a string.
        catsavedata.account.logintime = GetSeverTime.GetInstance().GetTime().ToString();
        WriteSave("account");
    }

    //累计登录天数
    public void SetFirstDay()
    {
        catsavedata.account.firstday++;
        WriteSave("account");
    }

    public int GetFirstDay()
    {
        return catsavedata.account.firstday;
    }

    public void SetFristDay(int days)
    {
        catsavedata.account.firstday = days;
        WriteSave("account");
    }

    public int GetSoundOn()
    {
        return catsavedata.account.soundon;
    }

    public int GetMusicOn()
    {
        return catsavedata.account.musicon;
    }

    public void SetSoundOn()
    {
        // Any value other than 1 becomes 1, and 1 becomes 0.
        catsavedata.account.soundon = catsavedata.account.soundon == 1 ? 0 : 1;
        WriteSave("account");
    }

    public void SetMusicOn()
    {
        catsavedata.account.musicon = catsavedata.account.musicon == 1 ? 0 : 1;
        WriteSave("account");
    }

    public void SetHeadName(string image)
    {
        catsavedata.account.headicon = image;
        WriteSave("account");
    }

    public void SetUID(string uid)
    {
        catsavedata.account.uid = uid;
        WriteSave("account");
    }

    public void SetUserId(int userid)
    {
        catsavedata.account.userid = userid;
        WriteSave("account");
    }

    public void SetWXLoginAccount(string account)
    {
        catsavedata.account.WXLoginAccount = account;
        WriteSave("account");
    }

    public void SetWXLoginTime(string time)
    {
        catsavedata.account.WXLoginTime = time;
        WriteSave("account");
    }

    //离线渔夫收益的起点
    public void SetLastOnlineTime()
    {
        catsavedata.account.lastOnlineTime = GetSeverTime.GetInstance().GetTime().ToString();
        WriteSave("account");
    }

    public void UnlockGarden()
    {
        catsavedata.account.unlockgarden = true;
        WriteSave("account");
    }

    public void UnlockHouse()
    {
        catsavedata.account.unlockhouse = true;
        WriteSave("account");
    }

    public void UnlockPK()
    {
        catsavedata.account.unlockpk = true;
        WriteSave("account");
    }

    public void UnlockSend()
    {
        catsavedata.account.unlockSend = true;
        WriteSave("account");
    }
}
