/*
 * Shows an icon for each leveled cat and toggles that cat in or out of the house scene on click,
 * up to a cap set by the furniture count. Show(true) runs Init once. Init lays out one PutCatIcon
 * per saved cat, and ResetCats then fills the icons from sorted save data. A click changes the
 * save flag, adds or removes the cat through House, and calls back into the shared panel to
 * refresh its count text. ResetCats and refreshInfo do nothing until Init has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps one existing grid child. Init must run before ShowInfo, Reset or a click, because it
/// caches the child widgets and hooks the click listener.
/// </summary>
public class PutCatIcon : PanelBase
{
    public UILabel lvLabel;
    public UILabel shangzhen;

    private UISprite iconSprite;
    private UISprite qualitySprite;
    private UISprite bgSprite;
    public UISprite duihao;

    /// <summary>
    /// Save id of the cat shown here. Reset sets it, and OnClick and ResetCats use it to look up
    /// the CatSave.
    /// </summary>
    public int id;

    public bool isscene;

    public void Init()
    {
        isscene = false;

        // OnClick below also checks that the sender is this transform before acting.
        transform.GetComponent<UIEventListener>().onClick += OnClick;
        bgSprite = transform.GetComponent<UISprite>();
        lvLabel = transform.FindChild("lvLabel").GetComponent<UILabel>();
        duihao = transform.FindChild("duihao").GetComponent<UISprite>();
        iconSprite = transform.FindChild("icon").GetComponent<UISprite>();
        qualitySprite = transform.FindChild("Sprite").GetComponent<UISprite>();
        shangzhen = transform.FindChild("shangzhen").GetComponent<UILabel>();
    }

    /// <summary>
    /// Both states clear and show the shangzhen label. Only the duihao check mark follows b, and it
    /// is on while the cat is placed.
    /// </summary>
    public void ShowInfo(bool b)
    {
        if (b)
        {
            shangzhen.text = string.Empty;
            shangzhen.gameObject.SetActive(true);
            duihao.gameObject.SetActive(true);
        }
        if (!b)
        {
            shangzhen.text = string.Empty;
            shangzhen.gameObject.SetActive(true);
            duihao.gameObject.SetActive(false);
        }
    }

    public void OnClick(GameObject obj)
    {
        if (obj.transform == transform)
        {
            Debug.Log("id" + id);

            CatSave cs = DataManager.GetInstance().GetCatSave(id);

            if (!cs.putinscene)
            {
                // A cat is placed only while the placed total stays below the cap. For example,
                // FunrNum 10 gives GetNum(10) = 4, so with catobj holding 1 and the current scene
                // holding 2, 1 + 2 = 3 < 4 lets this cat in, while a total of 4 is refused.
                if (PutCatPanel.GetInstance().catobj.Count + GetCount() < PutCatPanel.GetInstance().GetNum(House.GetInstance().FunrNum))
                {
                    DataManager.GetInstance().SetCatPutInScene(id, 1);
                    House.GetInstance().AddCat(cs);
                    ShowInfo(true);

                    // Counts the placement toward the first daily mission of type 18 in the
                    // player's daily list. The break limits this to one increment per placement.
                    foreach (DailyBagSave i in DataManager.GetInstance().catsavedata.dailybagssave)
                    {
                        DailyMission daily = DataManager.GetInstance().GetDailyMission(i.id);
                        if (daily.type == 18)
                        {
                            DataManager.GetInstance().DailyCount(daily.id, 1);
                            JiangliPanel.GetInstance().RefRedInfo();
                            break;
                        }
                    }
                }
                else
                {
                    // Shown when the cap is reached; the message says no more cats can be placed.
                    NoticePanel.GetInstance().Notice01("已经不能再放置猫咪了");
                }
            }
            else
            {
                DataManager.GetInstance().SetCatPutInScene(id, 0);
                House.GetInstance().RemoveCat(id);
                ShowInfo(false);
            }
            // Runs after either branch, so the count text and the house menu's red point reflect
            // the new state.
            PutCatPanel.GetInstance().refreshInfo();
            HouseOperationPanel.GetInstance().SetRedPointPutCat();
        }
    }
    /// <summary>
    /// Counts the House cats for the current indoor scene. Indices 1 to 4 map to scene1cat through
    /// scene4cat, and any other index yields 0.
    /// </summary>
    public int GetCount()
    {
        int SceneIndex = DataManager.GetInstance().catsavedata.account.indoorscene;
        int _count = 0;
        switch (SceneIndex)
        {
            case 1:
                _count = House.GetInstance().scene1cat.Count;
                break;
            case 2:
                _count = House.GetInstance().scene2cat.Count;
                break;
            case 3:
                _count = House.GetInstance().scene3cat.Count;
                break;
            case 4:
                _count = House.GetInstance().scene4cat.Count;
                break;
            default:
                break;
        }
        return _count;
    }

    public void Reset(CatSave cs)
    {
        Show(true);
        CatInfo catinfo = DataManager.GetInstance().GetCat(cs.id);

        this.id = cs.id;
        // The quality string names the background sprite directly. Lowercased and prefixed with
        // "level", it names the quality badge sprite.
        string q = catinfo.quality.ToString();
        bgSprite.spriteName = q;
        qualitySprite.spriteName = "level" + q.ToLower();
        qualitySprite.MakePixelPerfect();
        // Level text and cat image are set only for cats above level 0. Otherwise the icon keeps
        // what it showed before.
        if (cs.lv > 0)
        {
            lvLabel.text = "等级" + cs.lv;
            iconSprite.spriteName = catinfo.image;
        }
    }
}

public class PutCatPanel : PanelBase
{
    public bool hasInit;
    public UILabel des;
    public UILabel info;

    public List<PutCatIcon> caticonpanelList = new List<PutCatIcon>();//界面格子列表
    List<CatSave> catsaves = new List<CatSave>();//数据中的猫咪列表
    public List<HouseCat> catobj = new List<HouseCat>();//场景上的猫咪
    public List<Furniture> hascat = new List<Furniture>();//场景上的柜子
    private static PutCatPanel _instance = new PutCatPanel();

    public static PutCatPanel GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Maps an owned furniture count to the cat cap: 1 gives 1, 2–4 give 2, 5–8 give 3, 9–12 give
    /// 4, 13–15 give 5, 16–17 give 6, 18 gives 7, and anything else gives 0.
    /// </summary>
    public int GetNum(int furn)
    {
        if (furn == 18)
        {
            return 7;
        }
        else if (furn < 18 && furn >= 16)
        {
            return 6;
        }
        else if (furn < 16 && furn >= 13)
        {
            return 5;
        }
        else if (furn < 13 && furn >= 9)
        {
            return 4;
        }
        else if (furn < 9 && furn >= 5)
        {
            return 3;
        }
        else if (furn < 5 && furn >= 2)
        {
            return 2;
        }
        else if (furn == 1)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Returns how much more furniture reaches the next GetNum tier. For example, 10 gives 13 - 10
    /// = 3 and 0 gives 1. From 16 upward it counts toward 18, so 18 itself gives 0.
    /// </summary>
    public int GetNextNum(int furn)
    {
        if (furn < 1)
        {
            return 1;
        }
        else if (furn < 2)
        {
            return 2 - furn;
        }
        else if (furn < 5)
        {
            return 5 - furn;
        }
        else if (furn < 9)
        {
            return 9 - furn;
        }
        else if (furn < 13)
        {
            return 13 - furn;
        }
        else if (furn < 16)
        {
            return 16 - furn;
        }
        else
        {
            return 18 - furn;
        }
    }

    public void Init()
    {
        Debug.Log("PutCatPanel ~~~~~~~~~~~~~~~~~~~~~  init");
        // The flag keeps Init to one run; a second run would hook the close handler again and add
        // duplicate icons.
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }

        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        info = transform.FindChild("info").GetComponent<UILabel>();
        des = transform.FindChild("des").GetComponent<UILabel>();
        InitCats();
    }

    public override void Show(bool b)
    {
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
    }

    /// <summary>
    /// Places one grid child per saved cat, found by the name Cat0 plus its id, in rows of six
    /// spaced 110 units apart. Nothing is laid out unless the Cat prefab resource loads.
    /// </summary>
    void InitCats()
    {
        GameObject g = Resources.Load("Prefabs/UI/Cat") as GameObject;
        if (g)
        {
            Transform Grid = transform.FindChild("Scroll View").FindChild("UIGrid");
            int j = 0;
            foreach (CatSave i in DataManager.GetInstance().catsavedata.catssave)
            {
                GameObject newg = Grid.FindChild("Cat0" + i.id).gameObject;
                newg.transform.localScale = new Vector3(1, 1, 0);
                // Example: the eighth cat (j = 7) lands in column 1, row 1, at x = -280.4 + 110 =
                // -170.4 and y = 36.31 - 110 = -73.69.
                newg.transform.localPosition = new Vector3(-280.4f + 110 * (j % 6), 36.31f - 110 * (j / 6), 0);
                PutCatIcon fi = new PutCatIcon();
                fi.transform = newg.transform;
                fi.Init();
                caticonpanelList.Add(fi);
                j = j + 1;
            }
            // Each icon's TVBtn is set to skip touch clicks and act inside the scroll view. The
            // set is then given to the remote navigation table with six per row, matching the
            // layout.
            TVBtn[] btns = new TVBtn[caticonpanelList.Count];
            for (int k = 0; k < caticonpanelList.Count; k++)
            {
                btns[k] = caticonpanelList[k].transform.GetComponent<TVBtn>();
                btns[k].touchToOnClick = false;
                btns[k].isScrollViewBTN = true;
            }
            transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(btns, caticonpanelList.Count, 6, 0, 0, 0);
            ResetCats();
        }
    }
    public int GetFurnInScene()
    {
        int a = 0;
        foreach (FurnitureSave i in DataManager.GetInstance().catsavedata.furnituresave)
        {
            if (i.lv > 0)
            {
                a = a + 1;
            }
        }
        return a;
    }
    public int GetCatInScene()
    {
        int a = 0;
        foreach (CatSave i in DataManager.GetInstance().catsavedata.catssave)
        {
            if (i.lv >= 1)
            {
                if (i.putinscene)
                {
                    a = a + 1;
                }
            }
        }
        return a;
    }

    public void RefreshCatPut()
    {
    }

    public void ResetCats()
    {
        if (!hasInit)
        {
            return;
        }
        // Only cats of level 1 or more get an icon. The list is rebuilt from save data on every
        // call and sorted before slots are filled in order.
        catsaves.Clear();

        foreach (CatSave cs in DataManager.GetInstance().catsavedata.catssave)
        {
            if (cs.lv >= 1)
            {
                catsaves.Add(cs);
            }
        }

        GameManager.SortHouseCat(catsaves);

        for (int i = 0; i < caticonpanelList.Count; i++)
        {
            if (i < catsaves.Count)
            {
                caticonpanelList[i].Reset(catsaves[i]);
            }
            else
            {
                // Slots beyond the number of leveled cats are hidden but keep their previous id.
                caticonpanelList[i].Show(false);
            }
        }
        // A second pass sets each check mark from the placed flag of the slot's id, so the marks
        // follow save data.
        for (int i = 0; i < caticonpanelList.Count; i++)
        {
            CatSave cs = DataManager.GetInstance().GetCatSave(caticonpanelList[i].id);
            if (cs.putinscene)
            {
                caticonpanelList[i].duihao.gameObject.SetActive(true);
            }
            else
            {
                caticonpanelList[i].duihao.gameObject.SetActive(false);
            }
        }
    }

    public void refreshInfo()
    {
        if (!hasInit)
        {
            return;
        }
        // Shows the placed count over the cap, e.g. (2/4). The bracketed codes are NGUI color
        // tags.
        int num = GetNum(House.GetInstance().FunCount());
        info.text = "[42220CFF]([FF5249FF]" + DataManager.GetInstance().GetHouseCatCount() + "[42220CFF]/" + num + ")";
        des.text = string.Format("[42220CFF]拥有家具[FF5249FF]{0}[42220CFF]个，可最多放置[FF5249FF]{1}[42220CFF]只猫咪", House.GetInstance().FunCount(), num);
    }
    /// <summary>
    /// Closing hides the panel, hands remote control back through UIControl, and raises the house
    /// menu without forcing its start position.
    /// </summary>
    void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
            HouseOperationPanel.GetInstance().menu.Up(false, false);
        }
    }
}
