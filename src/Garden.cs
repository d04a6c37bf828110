/*
 * Runs the garden scene as a singleton. Init reads counts from the save data and finds the marker
 * transforms by name. It then builds the Fisher, Gardener and Tree wrappers and paints each plot's
 * open or closed sprite. The first refreshFisherHarvest call works out capped offline earnings,
 * which onOpenGarden credits once; later calls save the online time each minute and drive fisher
 * payouts. Trees report their growth stage through refreshGardenerState so the matching gardener
 * can animate. Lists run in parallel with the save lists, and position i stands for id i + 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Garden
{
    /// <summary>
    /// Created eagerly; transform must be assigned before Init, which reads components and children
    /// from it.
    /// </summary>
    private static Garden _instance = new Garden();
    private Transform shadowpanel;
    public Transform transform;

    public List<Tree> trees = new List<Tree>();
    private List<Fisher> fishers = new List<Fisher>();
    private List<Gardener> gardeners = new List<Gardener>();

    public List<Transform> fisherpos = new List<Transform>();
    public List<Transform> gardenerpos = new List<Transform>();
    public List<Transform> treepos = new List<Transform>();

    private List<GameObject> pieceopen = new List<GameObject>();
    private List<GameObject> piececlose = new List<GameObject>();

    /// <summary>
    /// Makes the first refreshFisherHarvest call do the offline calculation instead of the periodic
    /// save.
    /// </summary>
    private bool isFirstRefsh = true;
    public bool isFirstOpenGarden = true;
    /// <summary>
    /// Offline earnings computed by the first refreshFisherHarvest call and credited by
    /// onOpenGarden.
    /// </summary>
    private int getLastAllSilverFish;
    private float fisherstimeCounting;

    /// <summary>
    /// Seconds left until the next save of the online time. The first harvest call sets it to 0, so
    /// the first save comes one frame after the garden is opened.
    /// </summary>
    private float saveOnlieTime = 60.0f;

    //UI
    private GameObject OneTreeShow;

    /// <summary>
    /// Filled by GardenObjResist components as they start, and toggled randomly by
    /// refreshgardenObj.
    /// </summary>
    public List<GameObject> catsObj = new List<GameObject>();

    public Garden()
    {
    }

    public static Garden GetInstance()
    {
        return _instance;
    }

    public void Clear()
    {
    }

    public void Init()
    {
        MonoComponent component = transform.GetComponent<MonoComponent>();
        component.OnUpdate = Update;
        component.OnGizmos = drawgizmos;
        // Counts come from the save. There is one marker per saved fisher and gardener, plus one
        // tree marker and one open and one closed sprite per unlocked plot; for i = 0 the names
        // end in 01.
        for (int i = 0; i < DataManager.GetInstance().catsavedata.account.fisherList.Count; i++)
        {
            fisherpos.Add(transform.FindChild("fisherpos0" + (i + 1)));
        }
        for (int i = 0; i < DataManager.GetInstance().catsavedata.account.gardenerList.Count; i++)
        {
            gardenerpos.Add(transform.FindChild("gardenerpos0" + (i + 1)));
        }
        for (int i = 0; i < DataManager.GetInstance().catsavedata.account.gardenpiece; i++)
        {
            treepos.Add(transform.FindChild("treepos0" + (i + 1)));
            piececlose.Add(transform.FindChild("piececlose").FindChild("0" + (i + 1)).gameObject);
            pieceopen.Add(transform.FindChild("pieceopen").FindChild("0" + (i + 1)).gameObject);
        }
        // Order matters: the wrappers read the markers found above, and refreshgarden indexes the
        // trees that InitTree creates.
        InitFisherandGardener();
        InitTree();
        refreshgarden();


        shadowpanel = transform.FindChild("ShadowPanel");
    }

    public void Update(float timesincestartup)
    {

    }

    /// <summary>
    /// Binds one wrapper to each pre-placed Fisher and Gardener child, moves it onto its marker,
    /// then applies the saved levels and visibility.
    /// </summary>
    private void InitFisherandGardener()
    {
        for (int i = 0; i < DataManager.GetInstance().catsavedata.account.fisherList.Count; i++)
        {
            GameObject catobj = transform.FindChild("Fisher0" + (i + 1)).gameObject;
            catobj.transform.position = fisherpos[i].position;
            // Sorting order rises with the index so later fishers draw over earlier ones.
            catobj.transform.FindChild("Skeleton").GetComponent<MeshRenderer>().sortingOrder = i + 1; ;
            Fisher fisher = new Fisher();
            fisher.transform = catobj.transform;
            fisher.Init();
            fishers.Add(fisher);
        }

        var Gardener01_pre = Resources.Load("Prefabs/Garden/Gardener01") as GameObject;
        for (int i = 0; i < DataManager.GetInstance().catsavedata.account.gardenerList.Count; i++)
        {
            GameObject gardenerobj = transform.FindChild("Gardener0" + (i + 1)).gameObject;
            gardenerobj.transform.position = gardenerpos[i].position;
            // Gardeners 0–2 get orders 1–3 and the rest skip ahead by two, so index 3 gets 6 and
            // index 4 gets 7.
            if (i < 3)
                gardenerobj.transform.FindChild("Skeleton").GetComponent<MeshRenderer>().sortingOrder = i + 1;
            else
                gardenerobj.transform.FindChild("Skeleton").GetComponent<MeshRenderer>().sortingOrder = i + 3;
            Gardener gardener = new Gardener();
            gardener.transform = gardenerobj.transform;
            gardener.Init();
            gardeners.Add(gardener);
        }
        refreshFisherandGardener();
    }

    /// <summary>
    /// Garde is 1-based, matching the plot id that Tree passes. States 1–3 make the gardener play
    /// its planting loop, and 4 returns it to idle.
    /// </summary>
    public void refreshGardenerState(int Garde, int state)
    {
        gardeners[Garde - 1].TreeState = state;
    }

    /// <summary>
    /// Each tree reuses its plot marker as its transform and moves it. The first three plots step
    /// 2.2 right and 0.37 down from (2.92, -0.48), so i = 1 lands at (5.12, -0.85); later plots
    /// start a second row at (1.50, -1.78).
    /// </summary>
    private void InitTree()
    {
        for (int i = 0; i < DataManager.GetInstance().catsavedata.account.gardenpiece; i++)
        {
            Tree _tree = new Tree();
            _tree.transform = treepos[i];
            if (i < 3)
                _tree.transform.position = new Vector3(2.92f + 2.2f * i, -0.48f - 0.37f * i, 0);
            else
                _tree.transform.position = new Vector3(1.50f + 2.2f * (i - 3), -1.78f - 0.37f * (i - 3), 0);
            trees.Add(_tree);
        }
    }

    public void refreshFisherandGardener()
    {
        // Level 0 hides the cat, but SetLevel still loads its level-0 data, so each wrapper holds
        // info.
        for (int i = 0; i < fishers.Count; i++)
        {
            if (DataManager.GetInstance().catsavedata.account.fisherList[i] > 0)
                fishers[i].Show(true);
            else
                fishers[i].Show(false);
            fishers[i].SetLevel(i + 1, DataManager.GetInstance().catsavedata.account.fisherList[i]);
        }
        for (int i = 0; i < gardeners.Count; i++)
        {
            if (DataManager.GetInstance().catsavedata.account.gardenerList[i] > 0)
                gardeners[i].Show(true);
            else
                gardeners[i].Show(false);
            gardeners[i].SetLevel(i + 1, DataManager.GetInstance().catsavedata.account.gardenerList[i]);
        }
    }

    /// <summary>
    /// Each registered object has a 30% chance to be shown: Range(0, 100) on ints returns 0–99, and
    /// 30 of those are below 30.
    /// </summary>
    public void refreshgardenObj()
    {
        for (int i = 0; i < catsObj.Count; i++)
        {
            if (UnityEngine.Random.Range(0, 100) < 30)
            {
                catsObj[i].SetActive(true);
            }
            else
            {
                catsObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebinds each plot to its UI slot and shows the open sprite when the gardener with the same
    /// index has a level above 0.
    /// </summary>
    public void refreshgarden()
    {
        for (int i = 0; i < DataManager.GetInstance().catsavedata.account.gardenpiece; i++)
        {
            trees[i].Init(i + 1);
            GardenSave _gardeninfo = DataManager.GetInstance().getGardenSave(i + 1);

            if (DataManager.GetInstance().catsavedata.account.gardenerList[i] > 0)
            {
                pieceopen[i].SetActive(true);
                piececlose[i].SetActive(false);
            }
            else
            {
                pieceopen[i].SetActive(false);
                piececlose[i].SetActive(true);
            }
            // A save id of 0 marks an empty plot, which hides its UI and destroys any tree model;
            // otherwise the tree gets its type data and timing.
            if (_gardeninfo.id != 0)
            {
                trees[i].Refresh(DataManager.GetInstance().getTreeInfo(_gardeninfo.treeid), _gardeninfo);
            }
            else
            {
                trees[i].Clear();
            }
        }
    }

    /// <summary>
    /// Runs once per session and credits getLastAllSilverFish even when it is 0, showing the reward
    /// panel with a fixed caption only when something was earned. The amount is set only by the
    /// first refreshFisherHarvest call, so that call has to come first for offline earnings to
    /// appear.
    /// </summary>
    public void onOpenGarden()
    {
        if (isFirstOpenGarden)
        {
            isFirstOpenGarden = false;
            DataManager.GetInstance().AddSilverFish(getLastAllSilverFish);

            if (getLastAllSilverFish > 0)
            {
                //离线
                List<rewardInfo> rewards = new List<rewardInfo>();
                rewardInfo _cat_one = new rewardInfo();
                _cat_one.type = RewardType.SILVERFISH;
                _cat_one.count = getLastAllSilverFish;
                rewards.Add(_cat_one);
                NoticeRewardPanel.GetInstance().refresh(rewards, "离线收益");
            }
        }
    }

    /// <summary>
    /// Uses Time.deltaTime for its timers, so it is meant to be called once per frame.
    /// </summary>
    public void refreshFisherHarvest()
    {
        if (isFirstRefsh)
        {
            string lastTimestamp = DataManager.GetInstance().catsavedata.account.lastOnlineTime;
            // A null or "0" timestamp skips offline earnings. An unparseable one falls back to the
            // current server time, making the gap 0 minutes.
            if (lastTimestamp != null && lastTimestamp != "0")
            {
                DateTime nowDate;
                if (!DateTime.TryParse(lastTimestamp, out nowDate))
                    nowDate = GetSeverTime.GetInstance().GetTime();
                // Convert.ToInt32 rounds the gap to the nearest minute, so a gap under 30 seconds
                // yields 0 and pays nothing.
                int _min = Convert.ToInt32((GetSeverTime.GetInstance().GetTime() - nowDate).TotalMinutes);
                Debug.Log("min = " + _min);
                if (_min > 0)
                {
                    int _fishercount = 0;
                    int _viplevel = DataManager.GetInstance().GetVIPLevel();
                    for (int i = 0; i < DataManager.GetInstance().catsavedata.account.fisherList.Count; i++)
                    {
                        if (DataManager.GetInstance().catsavedata.account.fisherList[i] > 0)
                        {
                            FisherInfo fisheri = DataManager.GetInstance().getFisherInfo(i + 1, DataManager.GetInstance().catsavedata.account.fisherList[i]);
                            // Pays six times the per-payout amount per offline minute, capped by
                            // sleep. A VIP bonus raises the cap by fisherup percent: sleep 200
                            // with fisherup 50 adds 2 * 50 = 100 for a cap of 300. So add 3 over
                            // 120 minutes (2160) is cut to 300.
                            int _count = fisheri.add * _min * 6;
                            int sleep = fisheri.sleep;
                            if (_viplevel > 0)
                            {
                                // VIP info is indexed from 0, so VIP level 1 reads entry 0.
                                VIPInfo vipinfo = DataManager.GetInstance().GetVipInfo(_viplevel - 1);
                                if (vipinfo.fisherup > 0)
                                {
                                    float _sleep = ((float)fisheri.sleep / 100) * vipinfo.fisherup;
                                    sleep = fisheri.sleep + (int)_sleep;
                                }
                            }
                            if (_count > sleep)
                                _count = sleep;
                            _fishercount += _count;
                        }
                    }
                    getLastAllSilverFish = _fishercount;
                }
            }
            saveOnlieTime = 0;
            isFirstRefsh = false;
        }
        else
        {
            // Only after the garden has been opened does it save the server time every 60 seconds,
            // as a string that a first call parses back.
            if (!isFirstOpenGarden)
            {
                saveOnlieTime -= Time.deltaTime;
                if (saveOnlieTime <= 0)
                {
                    saveOnlieTime = 60.0f;
                    string newTime = GetSeverTime.GetInstance().GetTime().ToString();
                    DataManager.GetInstance().catsavedata.account.lastOnlineTime = newTime;
                    DataManager.GetInstance().SetLastOnlineTime();
                }
            }

        }
        // Before Init has built the Fisher wrappers, saved fishers are paid directly. The
        // threshold is re-rolled between 7 and 10 each frame, and when the counter passes it, each
        // owned fisher adds its amount at once.
        if (fishers.Count == 0 && DataManager.GetInstance().catsavedata.account.fisherList.Count > 0)
        {
            fisherstimeCounting += Time.deltaTime;
            float randomGetTime = UnityEngine.Random.Range(7.0f, 10.0f);
            if (fisherstimeCounting > randomGetTime)
            {
                fisherstimeCounting = 0;
                for (int i = 0; i < DataManager.GetInstance().catsavedata.account.fisherList.Count; i++)
                {
                    if (DataManager.GetInstance().catsavedata.account.fisherList[i] > 0)
                    {
                        FisherInfo fisheri = DataManager.GetInstance().getFisherInfo(i + 1, DataManager.GetInstance().catsavedata.account.fisherList[i]);
                        DataManager.GetInstance().AddSilverFish(fisheri.add);
                    }
                }
            }
        }
        else
        {
            // Otherwise each owned fisher runs its own timer; wrapper i matches save entry i.
            for (int i = 0; i < fishers.Count; i++)
            {
                if (DataManager.GetInstance().catsavedata.account.fisherList[i] > 0)
                    fishers[i].updataFisher();
            }
        }
    }

    /// <summary>
    /// Editor markers: a sphere of radius 0.5 at every plot, fisher and gardener position.
    /// </summary>
    private void drawgizmos()
    {
        foreach (var item in treepos)
        {
            Gizmos.DrawSphere(item.position, 0.5f);
        }
        foreach (var item in fisherpos)
        {
            Gizmos.DrawSphere(item.position, 0.5f);
        }
        foreach (var item in gardenerpos)
        {
            Gizmos.DrawSphere(item.position, 0.5f);
        }
    }

    public void ShowShadow(bool b)
    {
        shadowpanel.gameObject.SetActive(b);
    }
    /// <summary>
    /// pieceId 0 resets every active plot sprite to full white. Any other value keeps plot pieceId
    /// (1-based) white and dims the rest to 155/255, about 61% brightness. Hidden sprites keep
    /// their color.
    /// </summary>
    public void SelcetHighLight(int pieceId)
    {
        float nbb = 1 / 255f;
        for (int i = 0; i < pieceopen.Count; i++)
        {
            if (pieceId == 0)
            {
                if (pieceopen[i].activeSelf)
                    pieceopen[i].transform.GetComponent<SpriteRenderer>().color = new Color(255 * nbb, 255 * nbb, 255 * nbb);
                if (piececlose[i].activeSelf)
                    piececlose[i].transform.GetComponent<SpriteRenderer>().color = new Color(255 * nbb, 255 * nbb, 255 * nbb);
                continue;
            }
            else if (i == pieceId - 1)
            {
                if (pieceopen[i].activeSelf)
                    pieceopen[i].transform.GetComponent<SpriteRenderer>().color = new Color(255 * nbb, 255 * nbb, 255 * nbb);
                if (piececlose[i].activeSelf)
                    piececlose[i].transform.GetComponent<SpriteRenderer>().color = new Color(255 * nbb, 255 * nbb, 255 * nbb);
                continue;
            }

            if (pieceopen[i].activeSelf)
                pieceopen[i].transform.GetComponent<SpriteRenderer>().color = new Color(155 * nbb, 155 * nbb, 155 * nbb);
            if (piececlose[i].activeSelf)
                piececlose[i].transform.GetComponent<SpriteRenderer>().color = new Color(155 * nbb, 155 * nbb, 155 * nbb);
        }
    }
}
