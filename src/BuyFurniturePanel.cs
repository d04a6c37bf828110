/*
 * Lists the furniture the player does not own yet that fits the current house, and sells it for
 * goldfish. Init runs once: it wires the close button and one pre-built row per catalogue
 * furniture. ResetFurniture refills those rows from the save each time the panel opens and
 * rebuilds the remote-control button table. Picking a row, by remote focus (Select) or by click,
 * shows it in DecorationPanel. A click with enough goldfish asks for confirmation, and Buy then
 * sets the item to level 1, counts a daily mission, closes both panels and hands the item to
 * HouseOperationPanel for placing.
 */
using System.Collections.Generic;
using UnityEngine;

//家具购买列表：当前猫宅可用（场景 0 或当前场景）且未拥有的家具
public class BuyFurniturePanel : PanelBase
{
    /// <summary>
    /// Set by the first Init so that later calls return at once. ResetFurniture checks it to run
    /// Init on first use.
    /// </summary>
    public bool hasInit;
    /// <summary>
    /// The unowned furniture on show, in row order, so an index into rows is also an index here.
    /// </summary>
    List<FurnitureInfo> currentFurniture = new List<FurnitureInfo>();
    /// <summary>
    /// One row per catalogue furniture, found by the name "Furniture0" plus the 1-based index. Rows
    /// past currentFurniture.Count are hidden.
    /// </summary>
    List<Transform> rows = new List<Transform>();
    private static BuyFurniturePanel _instance = new BuyFurniturePanel();

    public BuyFurniturePanel()
    {
    }

    public static BuyFurniturePanel GetInstance()
    {
        return _instance;
    }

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
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        AccountPanel.GetInstance().goldfish.Add(transform.FindChild("goldfish").FindChild("Label").GetComponent<UILabel>());
        Transform grid = transform.FindChild("Scroll View").FindChild("UIGrid");
        for (int i = 0; i < DataManager.GetInstance().catdata.furnitures.Count; i++)
        {
            Transform t = grid.FindChild("Furniture0" + (i + 1));
            t.localScale = Vector3.one;
            // Row i sits at y = 150 - 130*i, so rows 0, 1 and 2 land at 150, 20 and -110.
            t.localPosition = new Vector3(0, 150 - 130 * i, 0);
            t.GetComponent<UIEventListener>().onClick += OnClick;
            t.GetComponent<TVBtn>().isScrollViewBTN = true;
            // Rows are scroll-list buttons. Moving the remote focus onto one calls Select through
            // tvonchoose.
            t.GetComponent<TVBtn>().tvonchoose = Select;
            rows.Add(t);
        }
    }

    //重排可购买的家具并打开
    public void ResetFurniture()
    {
        // Unity's null test on a component. It skips all work once this object is destroyed.
        if (transform == null)
        {
            return;
        }
        if (!hasInit)
        {
            Init();
        }
        transform.gameObject.SetActive(true);
        currentFurniture.Clear();
        foreach (FurnitureSave fs in DataManager.GetInstance().catsavedata.furnituresave)
        {
            FurnitureInfo fi = DataManager.GetInstance().GetFurniture(fs.id);
            // Keeps only level-0 (unowned) furniture whose scene is 0 or the current indoor scene.
            // For example, scene-2 furniture shows only while the indoor scene is 2.
            if (fs.lv == 0 && (fi.scene == 0 || fi.scene == DataManager.GetInstance().GetIndoorScene()))
            {
                currentFurniture.Add(fi);
            }
        }
        TVBtn[] tvbtns = new TVBtn[currentFurniture.Count];
        for (int i = 0; i < rows.Count; i++)
        {
            if (i < currentFurniture.Count)
            {
                FurnitureInfo fi = currentFurniture[i];
                rows[i].gameObject.SetActive(true);
                rows[i].FindChild("nameLabel").GetComponent<UILabel>().text = fi.name;
                rows[i].FindChild("priceLabel").GetComponent<UILabel>().text = fi.price + "";
                UISprite icon = rows[i].FindChild("icon").GetComponent<UISprite>();
                icon.atlas = GameManager.getAtlasByName("icon 1");
                // Ids below 10 get a leading zero: id 7 gives furniture07 and id 12 gives
                // furniture12.
                icon.spriteName = fi.id < 10 ? "furniture0" + fi.id : "furniture" + fi.id;
                icon.MakePixelPerfect();
                tvbtns[i] = rows[i].GetComponent<TVBtn>();
            }
            else
            {
                rows[i].gameObject.SetActive(false);
            }
        }
        // Gets only the visible rows' buttons, so the remote focus cannot land on a hidden row.
        transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(tvbtns, currentFurniture.Count, 1, 0, 0, 0);
    }

    public void Select(object obj)
    {
        // Maps the focused button back to its row. A hidden row, past currentFurniture, does
        // nothing.
        int index = rows.IndexOf(((TVBtn)obj).transform);
        if (index >= 0 && index < currentFurniture.Count)
        {
            DecorationPanel.GetInstance().RefershDetail(currentFurniture[index]);
        }
    }

    /// <summary>
    /// Hides this panel, closes it for the remote control and shows DecorationPanel's list again.
    /// </summary>
    private void Close()
    {
        Show(false);
        UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
        DecorationPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(true);
    }

    //确认后付金鱼干买下，放进猫宅并用图钉指出
    private void Buy(int index)
    {
        FurnitureInfo fi = currentFurniture[index];
        // The goldfish check runs again at confirm time, with true where OnClick passes false, and
        // stops the purchase if it fails.
        if (!GameManager.IsMoneyEnough(CostType.GOLDFISH, fi.price, true))
        {
            return;
        }
        // Level 1 marks the item owned, so the ResetFurniture call below leaves it out of the
        // list.
        DataManager.GetInstance().SetFurnitureLevel(fi.id, 1);
        House.GetInstance().RefreshFurniture(false, fi.id);
        SoundManager.GetInstance().PlaySound("getsomething");
        // Counts one step on the first daily mission of type 10 in the day's bag, then stops. With
        // no type-10 mission, nothing is counted.
        foreach (DailyBagSave a in DataManager.GetInstance().catsavedata.dailybagssave)
        {
            DailyMission d = DataManager.GetInstance().GetDailyMission(a.id);
            if (d.type == 10)
            {
                DataManager.GetInstance().DailyCount(d.id, 1);
                JiangliPanel.GetInstance().RefRedInfo();
                break;
            }
        }
        HouseOperationPanel.GetInstance().SetRedPointPutCat();
        HouseOperationPanel.GetInstance().SetRedPointDecoration();
        // ResetFurniture reopens this panel with the new list and Close then hides it.
        // DecorationPanel is refreshed and closed before PutFurniture starts placing the item.
        ResetFurniture();
        Close();
        DecorationPanel.GetInstance().RefreshFurniture();
        DecorationPanel.GetInstance().Show(false);
        UIControl.GetInstance().ClosePanelUITV(DecorationPanel.GetInstance().transform.gameObject);
        HouseOperationPanel.GetInstance().PutFurniture(fi.id);
    }

    void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            Close();
            return;
        }
        // Any other click is a row. A row index past currentFurniture.Count is ignored.
        int index = rows.IndexOf(obj.transform);
        if (index >= 0 && index < currentFurniture.Count)
        {
            FurnitureInfo fi = currentFurniture[index];
            DecorationPanel.GetInstance().RefershDetail(fi);
            // With too little goldfish only the detail shows. With enough, Notice04 asks for
            // confirmation and is given Buy and the row index.
            if (GameManager.IsMoneyEnough(CostType.GOLDFISH, fi.price, false))
            {
                NoticePanel.GetInstance().Notice04(Buy, index, null, "是否购买家具" + fi.name + "?", CostType.GOLDFISH, fi.price);
            }
        }
    }
}
