/*
 * Runs the outdoor scene as a singleton. Init places each toy from table coordinates, shows the
 * unlocked ones, prepares a pool for every cat and boss prefab and hooks a per-frame update, which
 * makes a random cat speak every few seconds and writes the countdown to the next Monday midnight
 * into the activity panel. RefreshCat, gated to once per 900 seconds unless forced, despawns all
 * cats, may start rain and repopulates toys and fixed spots through CanAppear and InitCat.
 * catsoutside is the list that need counts and panels read.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DarkTonic.MasterAudio;
using JsonFx;
using System.Resources;


//  小窝
public class OutSide
{
    /// <summary>
    /// Created once by AddCatToPool; cats are spawned from it by prefab name and despawned back
    /// into it by the clearing loops.
    /// </summary>
    public SpawnPool pool;
    GameObject rain;
    private static OutSide _instance = new OutSide();
    public Transform transform;
    private MonoComponent mono;
    //  猫猫的列表
    public List<CatOutside> catsoutside = new List<CatOutside>();
    private List<Toy> toys = new List<Toy>();
    private List<Vector3> selfposList = new List<Vector3>();
    public List<GameObject> say = new List<GameObject>();
    private float timer;
    /// <summary>
    /// Seconds between random speech attempts, accumulated in timer.
    /// </summary>
    private float jiange = 8;
    private GameApplication gameapplication;
    /// <summary>
    /// Starting far in the past lets the first unforced RefreshCat pass the 900 second gate, since
    /// Time.time minus -10000 is well over 900.
    /// </summary>
    private float lastrefreshcattime = -10000;
    public OutSide()
    {
    }
    public static OutSide GetInstance()
    {
        return _instance;
    }
    public void Init(GameApplication application)
    {
        this.gameapplication = application;
        // The pool is kept across scene loads, so a repeated Init reuses it rather than creating
        // another pool with the same name.
        if (pool == null)
        {
            AddCatToPool();
        }
        toys.Clear();
        foreach (ToyInfo ti in DataManager.GetInstance().catdata.toysinfo)
        {
            Transform child = transform.FindChild("Toy0" + ti.id);
            GameObject go = child != null ? child.gameObject : null;
            if (go)
            {
                // scenepos is read as "x,y": for example "3.5,-2" places the toy at (3.5, -2, 0),
                // and a value with no comma logs an error and leaves the toy at the origin.
                string[] l = ti.scenepos.Split(',');
                Vector3 v = Vector3.zero;
                if (l.Length > 1)
                {
                    v = new Vector3(float.Parse(l[0], CultureInfo.InvariantCulture), float.Parse(l[1], CultureInfo.InvariantCulture));
                }
                else
                {
                    Debug.LogError("表填错咯 Pos");
                }
                go.transform.position = v;
                Toy t = new Toy();
                t.transform = go.transform;
                t.Init(ti);
                // toys keeps the table order, which RefreshToy and getToyPos rely on when they
                // index by id minus one.
                toys.Add(t);
            }
            else
            {
                Debug.LogError("少东西咯");
            }
        }
        RefreshToy();
        mono = transform.GetComponent<MonoComponent>();
        // Added with +=, so this update runs alongside any other handler on the same
        // MonoComponent.
        mono.OnUpdate += Update;
        rain = transform.FindChild("rain").gameObject;
    }
    public void Clear()
    {
    }
    public void Update(float sincestartup)
    {
        timer += Time.deltaTime;
        if (timer >= jiange)
        {
            timer = 0;
            RandomSay();
        }
        TimeSpan span = GetNextOneTime(GetSeverTime.GetInstance().GetTime()) - GetSeverTime.GetInstance().GetTime();
        // With a day or more left, the text shows days, hours and minutes; in the final day it
        // switches to hours, minutes and seconds.
        if (span.Days > 0)
        {
            ActivityPanel.GetInstance().vipgiftreftime.text = span.Days + "天" + span.Hours + "时" + span.Minutes + "分";
        }
        else
        {
            ActivityPanel.GetInstance().vipgiftreftime.text = span.Hours + "时" + span.Minutes + "分" + span.Seconds + "秒";
        }
    }
    public void resetrefreshneedtimer()
    {
        // Writes to the GameApplication stored by Init, so Init must have run first.
        gameapplication.refreshneedtimer = 0f;
    }
    //  获取下周周一0点
    public DateTime GetNextOneTime(DateTime anchorDate)
    {
        // The result is the anchor plus 7 days, minus the weekday number of the anchor plus 6
        // days, which always lands on the Monday after the anchor's date. For a Wednesday, plus 6
        // is a Tuesday (2), so plus 7 minus 2 gives the coming Monday. For a Monday, plus 6 is a
        // Sunday (0), giving the Monday a week later.
        DateTime curWeek, nextWeek, result;
        DateTime nextWeekDate = anchorDate.AddDays(7);
        curWeek = nextWeekDate.AddDays(-Convert.ToInt32(anchorDate.AddDays(6).DayOfWeek));
        // Rebuilding from year, month and day drops the time of day, giving midnight.
        result = new DateTime(curWeek.Year, curWeek.Month, curWeek.Day, 0, 0, 0);
        return result;
    }
    //  随机几个猫物可能会说话
    public void RandomSay()
    {
        if (catsoutside.Count > 0)
        {
            // Only one random cat is tried per tick; if it already shows a bubble or has a pending
            // request, nothing is said that tick.
            CatOutside at = catsoutside[UnityEngine.Random.Range(0, catsoutside.Count)];
            if (!at.t.activeSelf && at.hasfeed)
            {
                string s = at.catinfo.randomtalk[UnityEngine.Random.Range(0, at.catinfo.randomtalk.Count)];
                // This side test uses the scene's own local x, whereas CatOutside.Choose tests the
                // cat's.
                if (transform.localPosition.x < -5)
                {
                    at.t = UIControl.GetInstance().InitSay2(at.cathead.position + new Vector3(1f, 1f), s);
                }
                else
                {
                    at.t = UIControl.GetInstance().InitSay(at.cathead.position + new Vector3(-1f, 1), s);
                }
                this.say.Add(at.t);
            }
        }
    }
    public void RefreshToy()
    {
        foreach (ToySave TS in DataManager.GetInstance().catsavedata.toysave)
        {
            // A level above zero means the toy is shown; each save id must equal the toy's index
            // in toys plus one.
            if (TS.lv > 0)
            {
                toys[TS.id - 1].Show(true);
            }
            else
            {
                toys[TS.id - 1].Show(false);
            }
        }
    }
    public Vector3 getToyPos(int id)
    {
        return toys[id - 1].transform.position;
    }
    //  清除猫猫
    public void GuideCat(int catid)
    {
        // Removes every outdoor cat, destroying its need panel and despawning pooled instances,
        // before placing only the guided cat.
        for (int i = 0; i < catsoutside.Count; i++)
        {
            if (catsoutside[i].transform != null)
            {
                catsoutside[i].DestroyUI();
                if (pool.IsSpawned(catsoutside[i].transform))
                {
                    pool.Despawn(catsoutside[i].transform);
                }
            }
        }
        catsoutside.Clear();
        // The guided cat goes to the first toy with a FOOD request forced on by the final true
        // argument. Nothing appears if its data has id 0, the toy has no animations, or CanAppear
        // refuses.
        ToyInfo ti = toys[0].getToyInfo();
        CatInfo ci = DataManager.GetInstance().GetCat(catid);
        if (ci.id != 0)
        {
            if (ti.anims.Count > 0)
            {
                string s = string.Empty;
                s = ti.anims[UnityEngine.Random.Range(0, ti.anims.Count)];
                if (CanAppear(ci) == true)
                {
                    //  刷新在线猫
                    InitCat(ci, toys[0], s, false, true);
                }
            }
        }
    }
    public void RefreshCatState()
    {
        // Each cat drops its request once the play limit is reached; the choose-cat red point is
        // then recomputed from the remaining requests.
        foreach (CatOutside cat in catsoutside)
        {
            cat.refreshState();
        }
        OutSideOperationPanel.GetInstance().SetRedPointChooseCat();
    }
    public void RefreshCat(bool force)
    {
        // Runs when 900 seconds have passed since the last refresh and GameManager.isGuding is
        // false; a true argument skips both checks.
        if ((Time.time - lastrefreshcattime > 900f && !GameManager.isGuding) || force)
        {
            selfposList.Clear();
            // Range(0, 100) yields 0 to 99, so rain starts on values 0 through 10, 11 rolls in
            // 100.
            if (UnityEngine.Random.Range(0, 100) <= 10)
            {
                rain.SetActive(true);
            }
            else
            {
                rain.SetActive(false);
            }
            lastrefreshcattime = Time.time;
            // Old cats are removed first, so getCatNeedCount starts from zero while the new cats
            // roll their requests.
            for (int i = 0; i < catsoutside.Count; i++)
            {
                if (catsoutside[i].transform != null)
                {
                    catsoutside[i].DestroyUI();
                    if (pool.IsSpawned(catsoutside[i].transform))
                    {
                        pool.Despawn(catsoutside[i].transform);
                    }
                }
            }
            catsoutside.Clear();
            // Ids taken by random toy slots and hidden-toy event cats, so those paths never place
            // the same cat twice in one refresh.
            List<int> notduplicateid = new List<int>();
            for (int i = 0; i < toys.Count; i++)
            {
                //  随机刷新对应玩具的猫
                if (toys[i].transform.gameObject.activeSelf)
                {
                    // Restores the slots getCatPos used up last time and returns the toy to its
                    // default look before new cats are placed.
                    toys[i].RefreshPos();
                    toys[i].changePlayMode(false, false);
                    bool isonlycat = false;
                    // Each visible toy has an even chance of getting any cats at all.
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        ToyInfo ti = toys[i].getToyInfo();
                        CatInfo ci = new CatInfo();
                        // A target toy then has a further even chance of showing its own cat,
                        // which plays one of the cat's toyanims at the toy's special slot.
                        if (GameManager.isTargetToy(ti.id) && UnityEngine.Random.Range(0, 100) < 50)
                        {
                            isonlycat = true;
                            ci = DataManager.GetInstance().GetCatByToy(ti.id);
                            if (ci.id != 0)
                            {
                                if (ti.anims.Count > 0)
                                {
                                    string s = string.Empty;
                                    if (isonlycat == false)
                                    {
                                        s = ti.anims[UnityEngine.Random.Range(0, ti.anims.Count)];
                                    }
                                    else
                                    {
                                        s = ci.toyanims[UnityEngine.Random.Range(0, ci.toyanims.Count)];
                                    }
                                    if (CanAppear(ci) == true)
                                    {
                                        //  刷新在线猫
                                        if (ci.id == 44 && s == "action02")
                                        {
                                            // For cat 44 playing "action02", the flag is cleared,
                                            // so that cat takes an ordinary slot and the toy stays
                                            // visible in play mode.
                                            isonlycat = false;
                                        }
                                        InitCat(ci, toys[i], s, isonlycat, false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //  一个玩具区域里可能刷新的猫
                            int catposcount = toys[i].catposList.Count;
                            //  一个位置刷新的猫的数量
                            int countercatcount = UnityEngine.Random.Range(1, catposcount + 1);
                            // Integer Range excludes the upper bound, so a toy with two slots
                            // makes one or two attempts. An attempt that draws an id already
                            // placed is skipped rather than redrawn, so fewer cats may appear.
                            for (int j = 0; j < countercatcount; j++)
                            {
                                List<int> templist = ti.cats;
                                int id = templist[UnityEngine.Random.Range(0, templist.Count)];
                                bool nameduplication = false;
                                foreach (int i2 in notduplicateid)
                                {
                                    if (i2 == id)
                                    {
                                        nameduplication = true;
                                    }
                                }
                                if (nameduplication)
                                {
                                    continue;
                                }
                                notduplicateid.Add(id);
                                ci = DataManager.GetInstance().GetCat(id);
                                if (ci.id != 0)
                                {
                                    if (ti.anims.Count > 0)
                                    {
                                        string s = string.Empty;
                                        // isonlycat is always false in this branch, so the toy's
                                        // own animations are used.
                                        if (isonlycat == false)
                                        {
                                            s = ti.anims[UnityEngine.Random.Range(0, ti.anims.Count)];
                                        }
                                        else
                                        {
                                            s = ci.toyanims[UnityEngine.Random.Range(0, ci.toyanims.Count)];
                                        }
                                        if (CanAppear(ci) == true)
                                        {
                                            InitCat(ci, toys[i], s, isonlycat, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    toys[i].RefreshPos();
                    //  活动猫
                    if (UnityEngine.Random.Range(0, 100) <= 30)
                    {
                        // On 31 rolls in 100, a hidden toy instead hosts a quality B event cat at
                        // that toy's slot, playing its tujiananim.
                        int id = DataManager.GetInstance().randomCatByQuality(CatQuality.B, true, true);
                        bool nameduplication = false;
                        foreach (int i2 in notduplicateid)
                        {
                            if (i2 == id)
                            {
                                nameduplication = true;
                            }
                        }
                        if (!nameduplication)
                        {
                            notduplicateid.Add(id);
                            ToyInfo ti = toys[i].getToyInfo();
                            CatInfo ci = DataManager.GetInstance().GetCat(id);
                            if (ci.id != 0)
                            {
                                {
                                    string s = ci.tujiananim;
                                    InitCat(ci, toys[i], s, false, false);
                                }
                            }
                        }
                    }

                }
            }
            //  刷新下一只猫
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                // With an even chance, one more cat is placed at one of its own selfpos positions
                // rather than at a toy. It is spawned like InitCat, and Init rolls its request.
                CatInfo ci = DataManager.GetInstance().GetCat(GameManager.randomSelfPosCat());
                if (CanAppear(ci) == true)
                {
                    GameObject gc = pool.Spawn("Cat0" + ci.id).gameObject;
                    gc.transform.position = ci.selfpos[UnityEngine.Random.Range(0, ci.selfpos.Count)];
                    gc.transform.parent = transform;
                    gc.transform.localScale = Vector3.one;
                    DataManager.GetInstance().SetCatAppear(ci.id);
                    CatOutside co = new CatOutside();
                    co.transform = gc.transform;
                    co.Init(ci);
                    co.SetSortingOrder(1);
                    co.SetAnimation(ci.toyanims[UnityEngine.Random.Range(0, ci.toyanims.Count)], true, UnityEngine.Random.Range(0.95f, 1.05f));
                    catsoutside.Add(co);
                }
            }
            if (catsoutside.Count > 0)
            {
                // Order is left to GameManager.SortOutsideCat; the cat list and red point refresh
                // even when no cat was placed.
                GameManager.SortOutsideCat(catsoutside);
            }
            CatListPanel.GetInstance().ResetCats();
            OutSideOperationPanel.GetInstance().SetRedPointChooseCat();
        }
    }
    public void ClearCat()
    {
        for (int i = 0; i < catsoutside.Count; i++)
        {
            if (catsoutside[i].transform != null)
            {
                catsoutside[i].DestroyUI();
                if (pool.IsSpawned(catsoutside[i].transform))
                {
                    pool.Despawn(catsoutside[i].transform);
                }
            }
        }
        catsoutside.Clear();
    }
    //  当前可以被照顾的猫
    public int getCatNeedCount()
    {
        // Counts cats whose request is still pending; CatOutside.randomNeed checks this against
        // its cap of five.
        int count = 0;
        foreach (CatOutside co in catsoutside)
        {
            if (!co.hasfeed)
            {
                count++;
            }
        }
        return count;
    }
    //  能不能出现的判断
    private bool CanAppear(CatInfo catinfo)
    {
        // Checks run in order, and the first failure rejects. The cat must be open and its save
        // must not have putinscene set, and a zero or NULL threshold means no requirement.
        if (!catinfo.open)
        {
            return false;
        }
        if (DataManager.GetInstance().GetCatSave(catinfo.id).putinscene)
        {
            //  已经在可照顾队列，不用在刷新了
            return false;
        }
        //  判断出现条件
        if (catinfo.mustcatnum != 0)
        {
            if (DataManager.GetInstance().GetCatCount() < catinfo.mustcatnum)
            {
                return false;
            }
        }
        if (catinfo.musttoy != 0)
        {
            if (!DataManager.GetInstance().hasToy(catinfo.musttoy))
            {
                return false;
            }
        }
        if (catinfo.mustpersonality != Personality.NONE)
        {
            // Passes only when the player's highest count for this personality reaches
            // mustpersonalitynum; for example, 3 needed with 2 held rejects.
            if (catinfo.mustpersonalitynum > DataManager.GetInstance().HighestPersonalityNum(catinfo.mustpersonality))
            {
                return false;
            }
        }
        if (catinfo.mustsamepersonalitynum != 0)
        {
            // Only the first entry of personalityList is counted against mustsamepersonalitynum.
            if (DataManager.GetInstance().GetCatCount(catinfo.personalityList[0]) < catinfo.mustsamepersonalitynum)
            {
                return false;
            }
        }
        return true;
    }
    //  实例化猫
    private void InitCat(CatInfo catinfo, Toy toy, string animation, bool targetcat, bool one)
    {
        // "Cat0" plus the id must match a prefab pool that AddCatToPool made from "Prefabs/Cat0"
        // plus the id.
        GameObject gc = pool.Spawn("Cat0" + catinfo.id).gameObject;
        gc.transform.position = toy.getCatPos(targetcat);
        gc.transform.parent = transform;
        gc.transform.localScale = Vector3.one;
        DataManager.GetInstance().SetCatAppear(catinfo.id);
        CatOutside co = new CatOutside();
        co.transform = gc.transform;
        // With one set, the cat starts with a FOOD request regardless of caps; otherwise Init
        // rolls one.
        if (one)
        {
            co.Init(catinfo, CatNeedType.FOOD, (one));
        }
        else
        {
            co.Init(catinfo);
        }
        co.SetSortingOrder(1);
        co.SetAnimation(animation, true, UnityEngine.Random.Range(0.95f, 1.05f));
        catsoutside.Add(co);
        // The toy switches to its play look, or hides entirely when a target cat whose data sets
        // hidetoy stands there.
        toy.changePlayMode(true, targetcat && catinfo.hidetoy ? true : false);
    }
    public void AddCatToPool()
    {
        if (this.pool == null)
        {
            pool = PoolManager.Pools.Create("CatOutside");
            pool.dontReparent = true;
            pool.dontDestroyOnLoad = true;
        }
        foreach (CatInfo ci in DataManager.GetInstance().catdata.catsinfo)
        {
            var prefab = Resources.Load<Transform>("Prefabs/Cat0" + ci.id);
            if (prefab != null)
            {
                // Prefabs already pooled are skipped, so a repeated call only adds pools for new
                // ones.
                if (pool.GetPrefabPool(prefab) != null)
                {
                    continue;
                }
                var prefabPool = new PrefabPool(prefab);
                // Nothing is preloaded, and despawned instances beyond 15 are culled with a cull
                // delay of 2.
                prefabPool.preloadAmount = 0;
                prefabPool.cullDespawned = true;
                prefabPool.cullAbove = 15;
                prefabPool.cullDelay = 2;
                pool._perPrefabPoolOptions.Add(prefabPool);
                pool.CreatePrefabPool(prefabPool);
            }
        }
        // Boss01 to Boss05 get pools with the same settings; missing prefabs are skipped.
        for(int i = 0;i<5;i++)
        {
            var prefab = Resources.Load<Transform>("Prefabs/Boss0" + (i + 1));
            if (prefab != null)
            {
                if (pool.GetPrefabPool(prefab) != null)
                {
                    continue;
                }
                var prefabPool = new PrefabPool(prefab);
                prefabPool.preloadAmount = 0;
                prefabPool.cullDespawned = true;
                prefabPool.cullAbove = 15;
                prefabPool.cullDelay = 2;
                pool._perPrefabPoolOptions.Add(prefabPool);
                pool.CreatePrefabPool(prefabPool);
            }
        }
    }
}
