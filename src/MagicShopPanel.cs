/*
 * Runs a six-slot shop whose stock lives in the save list mysterysave, not in the panel. Ref draws
 * the existing stock, or rolls new stock when that list is empty. ResetShop picks up to six
 * distinct catalog entries, saves them and redraws. The refresh button uses a free VIP refresh
 * while the used count is below the VIP allowance, and otherwise asks for one refresh ticket.
 */
using System.Collections.Generic;
using UnityEngine;

//神秘喵屋：每天换一批商品，VIP 免费刷新或用刷新券刷新
public class MagicShopPanel : PanelBase
{
    private static MagicShopPanel _instance = new MagicShopPanel();

    public MagicShopPanel()
    {
    }

    public static MagicShopPanel GetInstance()
    {
        return _instance;
    }

    public bool hasInit;
    //距离下次刷新的时间，GameApplication 每秒写入
    public UILabel time;
    private UILabel freeLabel;
    /// <summary>
    /// The length of six drives the grid loop, the TV table and the size of each roll in ResetShop.
    /// </summary>
    private MagicShopItem[] items = new MagicShopItem[6];

    public void Init()
    {
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }
        if (transform == null)
        {
            Transform parent = UIControl.GetInstance().transform.FindChild("Common");
            if (parent.FindChild("MagicShopPanel(Clone)"))
            {
                Object.Destroy(parent.FindChild("MagicShopPanel(Clone)").gameObject);
            }
            GameObject child = Object.Instantiate(Resources.Load("Prefabs/UI/MagicShopPanel/MagicShopPanel"), parent) as GameObject;
            child.transform.localPosition = new Vector3(0, -23, 0);
            child.transform.localScale = new Vector3(1, 1, 1);
            transform = child.transform;
        }
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("RefreshBtn").GetComponent<UIEventListener>().onClick += OnClick;
        time = transform.FindChild("time").GetComponent<UILabel>();
        freeLabel = transform.FindChild("RefreshBtn").FindChild("Label").GetComponent<UILabel>();
        AccountPanel.GetInstance().goldfish.Add(transform.FindChild("goldfish").FindChild("Label").GetComponent<UILabel>());
        AccountPanel.GetInstance().refreshticket.Add(transform.FindChild("refreshticket").FindChild("Label").GetComponent<UILabel>());

        Transform grid = transform.FindChild("Scroll View").FindChild("UIGrid");
        TVBtn[] tvbtns = new TVBtn[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new MagicShopItem();
            items[i].transform = grid.FindChild("item0" + (i + 1));
            items[i].transform.localScale = Vector3.one;
            // Three columns. Example: i = 4 gives column 1 and row 1, so x = 0 and y = 120 - 260 =
            // -140.
            items[i].transform.localPosition = new Vector3(-300 + 300 * (i % 3), 120 - 260 * (i / 3), 0);
            items[i].Init();
            tvbtns[i] = items[i].transform.FindChild("btn").GetComponent<TVBtn>();
            tvbtns[i].isScrollViewBTN = true;
        }
        transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(tvbtns, items.Length, 3, 0, 0, 0);
    }

    public override void Show(bool b)
    {
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
    }

    //打开时重画；还没有本期商品时先进货
    public void Ref()
    {
        // An empty save list means no stock has been rolled yet, so opening the shop rolls one.
        if (DataManager.GetInstance().catsavedata.mysterysave.Count == 0)
        {
            ResetShop();
        }
        else
        {
            RefreshItems();
        }
    }

    private void RefreshItems()
    {
        // Without Init the slot transforms do not exist, so the redraw is skipped; ResetShop still
        // writes the save.
        if (!hasInit)
        {
            return;
        }
        List<MysterySave> saves = DataManager.GetInstance().catsavedata.mysterysave;
        for (int i = 0; i < items.Length; i++)
        {
            // Slots past the saved count are hidden. Example: a catalog of four entries fills four
            // slots and hides two.
            if (i < saves.Count)
            {
                items[i].transform.gameObject.SetActive(true);
                Mystery m = GetMystery(saves[i].id);
                // A hasBuy of 1 selects RefInfo and any other value selects Reset. Both receive
                // the catalog entry found by id.
                if (saves[i].hasBuy == 1)
                {
                    items[i].RefInfo(m);
                }
                else
                {
                    items[i].Reset(m);
                }
            }
            else
            {
                items[i].transform.gameObject.SetActive(false);
            }
        }
        // Example: a VIP allowance of 3 with 1 used shows 免费刷新(2). Zero or less shows plain 刷新.
        int free = VIPData.GetInstance().GetResetMysteryCurrent() - DataManager.GetInstance().catsavedata.account.resetmystorycount;
        freeLabel.text = free > 0 ? "免费刷新(" + free + ")" : "刷新";
    }

    //换一批商品（每日、或玩家刷新）
    public void ResetShop()
    {
        // Draws from a copy of the catalog and removes each pick, so one roll never repeats an
        // entry and the catalog itself is untouched.
        List<Mystery> pool = new List<Mystery>(DataManager.GetInstance().catdata.mysterys);
        List<MysterySave> saves = DataManager.GetInstance().catsavedata.mysterysave;
        saves.Clear();
        while (saves.Count < items.Length && pool.Count > 0)
        {
            int i = Random.Range(0, pool.Count);
            MysterySave ms = new MysterySave();
            ms.id = pool[i].id;
            ms.hasBuy = 0;
            ms.targetid = pool[i].targetid;
            saves.Add(ms);
            pool.RemoveAt(i);
        }
        // Saves before redrawing, so the new stock persists even when the panel has not been built
        // yet.
        DataManager.GetInstance().WriteSave("mysterysave");
        RefreshItems();
    }

    private Mystery GetMystery(int id)
    {
        foreach (Mystery m in DataManager.GetInstance().catdata.mysterys)
        {
            if (m.id == id)
            {
                return m;
            }
        }
        // An unknown id yields a new empty Mystery rather than null.
        return new Mystery();
    }

    void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
        }
        if (obj.name == "RefreshBtn")
        {
            // A free refresh is used first, raising the counter through SetFreeMystroyCount before
            // the roll. Otherwise IsMoneyEnough decides on one ticket, and when it returns false
            // nothing is rolled.
            int used = DataManager.GetInstance().catsavedata.account.resetmystorycount;
            if (used < VIPData.GetInstance().GetResetMysteryCurrent())
            {
                DataManager.GetInstance().SetFreeMystroyCount(used + 1);
                ResetShop();
                NoticePanel.GetInstance().Notice02("刷新成功");
            }
            else if (GameManager.IsMoneyEnough(CostType.REFRESHTICKET, 1, true))
            {
                ResetShop();
                NoticePanel.GetInstance().Notice02("刷新成功");
            }
            // Money labels refresh after either path, including a refused one.
            AccountPanel.GetInstance().RefreshMoney();
        }
    }
}
