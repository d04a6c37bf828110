/*
 * Shows the tree shop: a grid of up to 12 tree tiles and a detail area for the tree in focus,
 * whose buy button plants it. Init runs once through Show(true), wrapping each TreeIcon child in a
 * TreeIconPanel and caching the detail widgets. RefreshDetail stores the current tree and fills
 * the detail, and clickbuy buys that stored tree. When PiecePanel is open its currentChoosePiece
 * names the plot and buyYes saves there directly; otherwise the tree goes to
 * GardenOperationPanel.PutTree. Guide sends tree 1 down the same two paths with no money step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreePanel : PanelBase
{
	public bool hasInit = false;
	private TreeInfo treeinfo;
    private UILabel qualityLabel;

    private UILabel nameLabel;
    private UILabel noteLabel;
	private UILabel priceLabel;
	private UILabel timeLabel;
	private UILabel countLabel;
	
	private UISprite iconSprite;
	private UISprite priceSprite;
    private UISprite quailtySprite;
	private GameObject treeInit;
	//treeIcon
	public List<TreeIconPanel> treeicons = new List<TreeIconPanel>();
    //singleton
    private static TreePanel _instance = new TreePanel();
    public static TreePanel GetInstance()
    {
        return _instance;
    }
	
	public void Guide()
	{
		GetInstance().RefreshDetail(DataManager.GetInstance().getTreeInfo(1));
		if(PiecePanel.GetInstance().transform.gameObject.activeSelf)
		{
			// The plot picked in PiecePanel receives tree 1 with no money call.
			DataManager.GetInstance().SetGardenSave(PiecePanel.GetInstance().currentChoosePiece,DataManager.GetInstance().getTreeInfo(1).id);
			Garden.GetInstance().refreshgarden();
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
		}
		else
		{
			GardenOperationPanel.GetInstance().PutTree(DataManager.GetInstance().getTreeInfo(1));
		}
	}
	
    public void Init()
	{
		Debug.Log("TreePanel ~~~~~~~~~~~~~~~~~~~~ init");
		if (!hasInit)
		{
			hasInit = true;
		}
		else
		{
			return;
		}
		
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("Detail").FindChild("BuyBtn").GetComponent<UIEventListener>().onClick += OnClick;
		List<TreeInfo> tList = DataManager.GetInstance().catdata.treesinfo;
		// Child names are TreeIcon0 plus i+1, so they run TreeIcon01 to TreeIcon09 and then
		// TreeIcon010 to TreeIcon012.
		for (int i = 0; i < 12; i++)
		{
			TreeIconPanel iii = new TreeIconPanel();
			iii.transform = transform.FindChild("TreeIcon0" + (i+1));
			// Tiles beyond the tree list are hidden and never get Init, so they hold no tree,
			// though their TV callbacks are still attached.
			if (i < tList.Count)
			{
				iii.Init(tList[i]);
			}
			else
			{
				iii.Show(false);
			}
			TVBtn tvbb = iii.transform.GetComponent<TVBtn>();
			tvbb.touchToOnClick = false;
			tvbb.tvonclick = iii.tvonclick;
			tvbb.tvonchoose = iii.tvonchoose;
			treeicons.Add(iii);
		}
		//detail
		Transform tr = transform.FindChild("Detail");
        qualityLabel = tr.FindChild("qualityLabel").GetComponent<UILabel>();
		nameLabel = tr.FindChild("nameLabel").GetComponent<UILabel>();
		
		priceLabel = tr.FindChild("Price").GetComponent<UILabel>();
		priceSprite = tr.FindChild("Price").FindChild("priceIcon").GetComponent<UISprite>();
        quailtySprite = tr.FindChild("qualitySprite").GetComponent<UISprite>();
		noteLabel = tr.FindChild("noteLabel").GetComponent<UILabel>();
		
		
		timeLabel = tr.FindChild("timeLabel").GetComponent<UILabel>();
		countLabel = tr.FindChild("countLabel").GetComponent<UILabel>();
	}
	
	public override void Show(bool b)
	{
		if (b && !hasInit) Init();
		base.Show (b);
	}
	
	public void RefreshDetail(TreeInfo ti)
	{
		treeinfo = ti;
		
		nguisprite ns = GameManager.GetPriceTypeSprite(treeinfo.pricetype);
		priceSprite.atlas = GameManager.getAtlasByName(ns.atlasname);
		priceSprite.spriteName = ns.spritename;
        
        qualityLabel.text = ti.quality.ToString();
        quailtySprite.spriteName = "level"+ti.quality.ToString().ToLower();
        quailtySprite.MakePixelPerfect();
        nameLabel.text = ti.name;
		
		// needtime is split into hours and minutes, e.g. 135 gives 2 hours and 15 minutes.
		int hour =(int) ti.needtime/60;
		timeLabel.text = "收获时间:" + hour + "小时" + ti.needtime % 60 + "分钟";
		// The fruit range starts at 1 plus one for each randomcount entry equal to 100, and ends
		// at the entry count plus 1; e.g. {100, 100, 40} shows 3~4.
		int max = 1;
		foreach (var count in ti.randomcount)
		{
			if (count == 100)
			{
				max++;
			}
		}
		countLabel.text = "产出果实数量:" + max + "~" + (ti.randomcount.Count + 1);

		// A price of 0 or less shows the free text, and so does the FREE cost type whatever the
		// price.
		if (ti.price > 0)
		{
			priceLabel.text = "x" + ti.price + "";
		}
		else
		{
			priceLabel.text = "免费";
		}
		if (treeinfo.pricetype == CostType.FREE)
		{
			priceLabel.text = "免费";
		}
		noteLabel.text = ti.note;
		
		Object ttt = Resources.Load("Prefabs/Garden/Tree0" + ti.id);
		if (ttt)
		{
			GameObject obj = (GameObject)ttt;
			
			GameObject form4 = obj.transform.FindChild("form4").gameObject;
			Sprite fff = form4.transform.GetComponent<SpriteRenderer>().sprite;
			
			SpriteRenderer sr = transform.FindChild("Detail").FindChild("icon").GetComponent<SpriteRenderer>();
			sr.sprite = fff;
		}
	}
	
	/// <summary>
	/// Expects at least one entry in treesinfo.
	/// </summary>
	public void ChooseFirst()
	{
		if (!hasInit) return;
		RefreshDetail(DataManager.GetInstance().catdata.treesinfo[0]);
	}
	
	void buyYes()
	{
		GameManager.IsMoneyEnough(treeinfo.pricetype,treeinfo.price,true);
		// currentChoosePiece is 1-based, hence the -1 when indexing treepos. The save is written
		// before refreshgarden so the redraw shows the new tree.
		DataManager.GetInstance().SetGardenSave(PiecePanel.GetInstance().currentChoosePiece,treeinfo.id);
		Garden.GetInstance().refreshgarden();
		if (treeinfo.price > 0)
		{
			UIControl.GetInstance().InitLoseMoney(Garden.GetInstance().treepos[PiecePanel.GetInstance().currentChoosePiece-1].position,treeinfo.price,treeinfo.pricetype);
		}
		Show(false);
		UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
	}
	void buyNo()
	{
		
	}
	
	public void clickbuy()
	{
		// Guide mode skips the money test; without enough money nothing happens here.
		if (GameManager.isGuding || GameManager.IsMoneyEnough(treeinfo.pricetype,treeinfo.price,false))
		{
			// A tree can be placed only while there are fewer garden save entries than
			// GetGardenerCount reports; otherwise a notice is shown.
			if (DataManager.GetInstance().catsavedata.gardensave.Count < DataManager.GetInstance().GetGardenerCount())
			{
				if (PiecePanel.GetInstance().transform.gameObject.activeSelf)
				{
					// Paid trees ask for confirmation with buyYes and buyNo as the answers; free
					// trees are planted at once.
					if (treeinfo.pricetype != CostType.FREE)
					{
						NoticePanel.GetInstance().Notice04(buyYes,buyNo,"确认购买"+treeinfo.name,treeinfo.pricetype,treeinfo.price);
					}
					else
					{
						buyYes();
					}
				}
				else
				{
					GardenOperationPanel.GetInstance().PutTree(treeinfo);
				}
			}
			else
			{
				NoticePanel.GetInstance().Notice01("已经没有空地了");
			}
			
		}
	}
	
	public void OnClick(GameObject obj)
	{
		if (obj.name == "CloseBtn")
		{
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
			// The operation menu is collapsed only when GardenOperationPanel is the one now in
			// front.
			if (UIControl.NowShowControlUITV == GardenOperationPanel.GetInstance().transform.GetComponent<ControlUITV>())
			{
				GardenOperationPanel.GetInstance().menu.Up(false);
			}
		}
		if (obj.name == "BuyBtn")
		{
			clickbuy();
		}
	}
	
}
