/*
 * Shows the owned furniture in a fixed grid with one cell per catalog furniture, plus an optional
 * leading cell that opens BuyFurniturePanel. Init binds the cells once. RefreshFurniture maps
 * cells to owned FurnitureSave entries through rowsaves, where null marks the buy cell, and both
 * clicks (OnClick) and TV focus (Select) read that mapping to show details. Clicking furniture
 * shown in the current house closes the panel and hands its id to HouseOperationPanel.
 */
using System.Collections.Generic;
using UnityEngine;

//猫宅装饰：已拥有的家具，点开详情并摆放；第一格进入购买
public class DecorationPanel : PanelBase
{
    private static DecorationPanel _instance = new DecorationPanel();

    public DecorationPanel()
    {
    }

    public static DecorationPanel GetInstance()
    {
        return _instance;
    }

    public bool hasInit;
    private UILabel infoLabel;
    private UILabel nameLabel;
    private UILabel noteLabel;
    private UILabel effectLabel;
    private UISprite iconSprite;
    private List<Transform> rows = new List<Transform>();
    //每格对应的家具存档，null 为购买格
    private List<FurnitureSave> rowsaves = new List<FurnitureSave>();

    public void Init()
    {
        // One-time setup, so click handlers are added only once even when Show runs repeatedly.
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        infoLabel = transform.FindChild("infoLabel").GetComponent<UILabel>();
        Transform detailpanel = transform.FindChild("FurnituredetailPanel");
        nameLabel = detailpanel.FindChild("nameLabel").GetComponent<UILabel>();
        noteLabel = detailpanel.FindChild("noteLabel").GetComponent<UILabel>();
        effectLabel = detailpanel.FindChild("effectLabel").GetComponent<UILabel>();
        iconSprite = detailpanel.FindChild("icon").GetComponent<UISprite>();
        // Gives the nested buy panel its transform so OpenBuy and the close button can show and
        // hide it.
        BuyFurniturePanel.GetInstance().transform = transform.FindChild("BuyFurniturePanel");

        Transform grid = transform.FindChild("Scroll View").FindChild("UIGrid");
        int count = DataManager.GetInstance().catdata.furnitures.Count;
        TVBtn[] tvbtns = new TVBtn[count];
        for (int i = 0; i < count; i++)
        {
            Transform item = grid.FindChild("Furniture0" + (i + 1));
            item.localScale = Vector3.one;
            // Three columns 180 apart, with rows 180 down; for example, i = 4 sits in column 1,
            // row 1, at (0, -30).
            item.localPosition = new Vector3(-180 + 180 * (i % 3), 150 - i / 3 * 180, 0);
            item.GetComponent<UIEventListener>().onClick += OnClick;
            tvbtns[i] = item.GetComponent<TVBtn>();
            tvbtns[i].isScrollViewBTN = true;
            tvbtns[i].tvonchoose = Select;
            rows.Add(item);
            // Until RefreshFurniture runs, every cell reads as the buy cell in OnClick and Select.
            rowsaves.Add(null);
        }
        transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(tvbtns, count, 3, 0, 0, 0);
    }

    public override void Show(bool b)
    {
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
    }

    //家具拥有情况变化后重排
    public void RefreshFurniture()
    {
        if (!hasInit)
        {
            return;
        }
        List<FurnitureSave> owned = new List<FurnitureSave>();
        // Only entries with lv above 0 count as owned, kept in save order.
        foreach (FurnitureSave fs in DataManager.GetInstance().catsavedata.furnituresave)
        {
            if (fs.lv > 0)
            {
                owned.Add(fs);
            }
        }
        // A price of -1 is treated as nothing left to buy. That drops the buy cell and shifts
        // owned furniture into the first cell.
        bool canbuy = DataManager.GetInstance().GetFurniturePrice() != -1;
        for (int i = 0; i < rows.Count; i++)
        {
            // k is the index into owned. With a buy cell and two owned items, cell 0 gets k = -1
            // (buy), cells 1 and 2 get owned[0] and owned[1], and later cells are hidden.
            int k = canbuy ? i - 1 : i;
            if (k < owned.Count)
            {
                rowsaves[i] = k < 0 ? null : owned[k];
                rows[i].gameObject.SetActive(true);
                UILabel name = rows[i].FindChild("nameLabel").GetComponent<UILabel>();
                UISprite icon = rows[i].FindChild("icon").GetComponent<UISprite>();
                rows[i].FindChild("buy").gameObject.SetActive(k < 0);
                if (k < 0)
                {
                    name.text = "购买家具";
                    icon.spriteName = string.Empty;
                }
                else
                {
                    FurnitureInfo fi = DataManager.GetInstance().GetFurniture(owned[k].id);
                    name.text = fi.name;
                    icon.atlas = GameManager.getAtlasByName("icon 1");
                    // Sprite names use two digits below 10: id 7 gives "furniture07", and id 12
                    // gives "furniture12".
                    icon.spriteName = fi.id < 10 ? "furniture0" + fi.id : "furniture" + fi.id;
                    icon.MakePixelPerfect();
                    //不属于当前猫宅的家具变灰
                    icon.color = House.GetInstance().IsShow(owned[k]) ? Color.white : Color.grey;
                }
            }
            else
            {
                rowsaves[i] = null;
                // Cells past the owned list are hidden and unmapped, so stale entries from an
                // earlier refresh cannot be clicked.
                rows[i].gameObject.SetActive(false);
            }
        }
    }

    //拥有家具数与可放置猫咪数
    public void RefLabInfo()
    {
        if (!hasInit)
        {
            return;
        }
        int furn = House.GetInstance().FunCount();
        int num = PutCatPanel.GetInstance().GetNum(furn);
        // The colour tags are NGUI [RRGGBBAA] codes around the two numbers.
        string s = string.Format("[42220CFF]拥有家具[FF5249FF]{0}[42220CFF]个，可最多放置[FF5249FF]{1}[42220CFF]只猫咪", furn, num);
        // The extra line appears only while some catalog furniture is still not owned.
        if (DataManager.GetInstance().GetFurnitureCount() < DataManager.GetInstance().catdata.furnitures.Count)
        {
            s += string.Format("\n[42220CFF]再拥有[FF5249FF]{0}[42220CFF]个家具可多放置猫咪", PutCatPanel.GetInstance().GetNextNum(furn));
        }
        infoLabel.text = s;
    }

    //家具详情，null 清空
    public void RefershDetail(FurnitureInfo fi)
    {
        if (!hasInit)
        {
            return;
        }
        if (fi == null)
        {
            nameLabel.text = string.Empty;
            noteLabel.text = string.Empty;
            effectLabel.text = string.Empty;
            iconSprite.spriteName = string.Empty;
        }
        else
        {
            nameLabel.text = fi.name;
            nameLabel.color = GameManager.GetQualityColor(fi.quality);
            noteLabel.text = fi.note;
            effectLabel.text = string.Format("喵咪送礼+{0}%  双倍礼物+{1}%  好感+{2}%", fi.addCatFindItemProbability, fi.addCatFindDoubleItemProbability, fi.addCatFavorProbability);
            iconSprite.atlas = GameManager.getAtlasByName("icon 1");
            iconSprite.spriteName = fi.id < 10 ? "furniture0" + fi.id : "furniture" + fi.id;
            iconSprite.MakePixelPerfect();
        }
    }

    public void Select(object obj)
    {
        // Maps the focused button back to its cell; buttons that are not in the grid are ignored.
        int index = rows.IndexOf(((TVBtn)obj).transform);
        if (index >= 0)
        {
            // Unmapped cells clear the detail view instead of showing one.
            RefershDetail(rowsaves[index] == null ? null : DataManager.GetInstance().GetFurniture(rowsaves[index].id));
        }
    }

    //打开购买列表
    private void OpenBuy()
    {
        BuyFurniturePanel.GetInstance().ResetFurniture();
        UIControl.GetInstance().AddPanelUITV(BuyFurniturePanel.GetInstance().transform.gameObject, null);
        // The grid is hidden while the buy list is open, and the close button shows it again.
        transform.FindChild("Scroll View").gameObject.SetActive(false);
    }

    private void OnClick(GameObject obj)
    {
        if (obj.name == "CloseBtn")
        {
            // Closing also hides the buy list and restores the grid hidden by OpenBuy, so the next
            // opening starts on the grid.
            BuyFurniturePanel.GetInstance().Show(false);
            transform.FindChild("Scroll View").gameObject.SetActive(true);
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
            return;
        }
        int index = rows.IndexOf(obj.transform);
        if (index < 0)
        {
            return;
        }
        FurnitureSave fs = rowsaves[index];
        // A null mapping is the buy cell, or a cell that RefreshFurniture has not yet filled.
        if (fs == null)
        {
            RefershDetail(null);
            OpenBuy();
        }
        else
        {
            RefershDetail(DataManager.GetInstance().GetFurniture(fs.id));
            //摆在当前猫宅的家具：关闭界面，图钉指出位置
            if (House.GetInstance().IsShow(fs))
            {
                SoundManager.GetInstance().PlaySound("onSure");
                Show(false);
                UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
                HouseOperationPanel.GetInstance().PutFurniture(fs.id);
            }
            else
            {
                NoticePanel.GetInstance().Notice01("该家具不在当前猫宅中");
            }
        }
    }
}
