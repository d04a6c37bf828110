/*
 * Shows the worker screen: a row of fisher tiles, a row of gardener tiles and a shared detail area
 * with one hire or upgrade button. Init runs once through Show(true): it builds one fisher and one
 * gardener WorkerIconPanel for each entry of the save's fisherList, caches the detail widgets and
 * then calls Refresh, which passes each saved level to its tile. The two RefreshDetail overloads
 * fill the detail for a tile and remember that tile in currentIconPanel, which the update button
 * then calls into.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorkerPanel : PanelBase
{
	public bool hasInit = false;
	
	/// <summary>
	/// Set only by RefreshDetail. The UpdateBtn handler uses it, so a detail must be shown before
	/// that button is used.
	/// </summary>
	private WorkerIconPanel currentIconPanel;
	private GameObject fisherdetail;
	private GameObject gardenerdetail;
	
	private UILabel lvLabel;
	private UILabel att01Label;
	private UILabel att02Label;
	private UILabel noteLabel;
	private UILabel btnLabel;
	private UILabel priceLabel;
	private UISprite priceIconSprite;
	private UILabel updateNoteLabel;
	
	private UILabel nameLabel;
	public List<WorkerIconPanel> fishericonList = new List<WorkerIconPanel>();
	public List<WorkerIconPanel> gardenericonList = new List<WorkerIconPanel>();
    //singleton
    private static WorkerPanel _instance = new WorkerPanel();
    public static WorkerPanel GetInstance()
    {
        return _instance;
    }
	
	
	public void Init()
	{
		Debug.Log("WorkerPanel ~~~~~~~~~~~~~~~~~~~~~~ init ");
		if (!hasInit)
		{
			// hasInit is set before the rest of Init so that the Refresh call at its end is not
			// turned away by its own guard.
			hasInit = true;
		}
		else
		{
			return;
		}
		
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		
		
		// Gardener tiles are made in the same loop, so their count follows fisherList, and Refresh
		// later reads gardenerList at the same indexes.
		for (int i = 0; i < DataManager.GetInstance().catsavedata.account.fisherList.Count; i++)
		{
			//fisher
			WorkerIconPanel iii = new WorkerIconPanel();
			iii.transform = transform.FindChild("Fisher0" + (i+1));
			iii.Init(true);
			TVBtn tvbb = iii.transform.GetComponent<TVBtn>();
			tvbb.touchToOnClick = false;
			tvbb.tvonchoose = iii.tvonchoose;
			tvbb.tvonclick = iii.tvonclick;
			fishericonList.Add(iii);
			
			//gardener
			WorkerIconPanel iii2 = new WorkerIconPanel();
			iii2.transform = transform.FindChild("Gardener0" + (i+1));
			iii2.Init(false);
			TVBtn tvbb2 = iii2.transform.GetComponent<TVBtn>();
			tvbb2.touchToOnClick = false;
			tvbb2.tvonchoose = iii2.tvonchoose;
			tvbb2.tvonclick = iii2.tvonclick;
			gardenericonList.Add(iii2);
		}
		
		Transform tr = transform.FindChild("WokerDetailPanel");
		
		tr.FindChild("UpdateBtn").GetComponent<UIEventListener>().onClick += OnClick;
		fisherdetail = tr.FindChild("Fisher").gameObject;
		gardenerdetail = tr.FindChild("Gardener").gameObject;
		
		lvLabel = tr.FindChild("lvLabel").GetComponent<UILabel>();
		att01Label = tr.FindChild("att01").GetComponent<UILabel>();
		att02Label = tr.FindChild("att02").GetComponent<UILabel>();
		
		noteLabel = tr.FindChild("noteLabel").GetComponent<UILabel>();
		btnLabel = tr.FindChild("UpdateBtn").FindChild("Label").GetComponent<UILabel>();
		
		priceLabel = tr.FindChild("Price").GetComponent<UILabel>();
		priceIconSprite = tr.FindChild("Price").FindChild("priceIcon").GetComponent<UISprite>();
		updateNoteLabel = tr.FindChild("updateNote").GetComponent<UILabel>();
		
		nameLabel = tr.FindChild("nameLabel").GetComponent<UILabel>();
		
		Refresh();
		
	}

	public override void Show(bool b)
	{
		if (b && !hasInit) Init();
		base.Show (b);
	}
	
	public void RefreshDetail(WorkerIconPanel p,FisherInfo fisher)
	{
		
		// For an unhired fisher the price is not the tile's own. It comes from table entry count+1
		// at level 0, where count is how many fishers are hired; e.g. saved levels {3, 0, 0} give
		// count 1 and the price of getFisherInfo(2, 0). It is written onto the passed info, which
		// UpdateOrBuy then charges.
		if (fisher.level == 0)
		{
			int count = 0;
			for (int i = 0; i < DataManager.GetInstance().catsavedata.account.fisherList.Count; i++)
			{
				if (DataManager.GetInstance().catsavedata.account.fisherList[i] > 0)
				{
					count++;
				}
			}
			FisherInfo dd = DataManager.GetInstance().getFisherInfo(count+1,0);
			
			fisher.pricetype = dd.pricetype;
			fisher.price = dd.price;
		}
		nameLabel.text = fisher.name;
		currentIconPanel = p;
		fisherdetail.SetActive(true);
		gardenerdetail.SetActive(false);
		priceLabel.gameObject.SetActive(true);
		
		noteLabel.text = fisher.note;
		priceLabel.text = "x" + fisher.price;
		if (fisher.price == 0)
		{
			priceLabel.text = "免费";
		}
		nguisprite ns = GameManager.GetPriceTypeSprite(fisher.pricetype);
		priceIconSprite.atlas = GameManager.getAtlasByName(ns.atlasname);
		priceIconSprite.spriteName = ns.spritename;
		priceIconSprite.MakePixelPerfect();
		// The price icon is reset to pixel size and then scaled to 0.4.
		priceIconSprite.transform.localScale = new Vector3(0.4f,0.4f,0);
		// The arrow starts hidden and is shown only while an upgrade is still possible.
		transform.FindChild("WokerDetailPanel").FindChild("arrow").gameObject.SetActive(false);
		if (fisher.level > 0)
		{
			lvLabel.text = "Lv "+fisher.level;
			btnLabel.text = "升级";
			att01Label.text = fisher.sleep + "";
			
			// The second stat shows add times 6, e.g. add 5 shows 30.
			att02Label.text = fisher.add * 6 + "/每分钟";
			if (fisher.level < fisher.maxlevel)
			{
				updateNoteLabel.text = "等级"+fisher.level + "     等级" +(fisher.level+1);
				
				transform.FindChild("WokerDetailPanel").FindChild("arrow").gameObject.SetActive(true);
			}
			else
			{
				// At max level the price is hidden, as there is nothing left to buy.
				updateNoteLabel.text = "已提升到最高等级";
				priceLabel.gameObject.SetActive(false);
			}
			
			
		}
		else
		{
			lvLabel.text = "未雇佣";
			btnLabel.text = "雇佣";
			// An unhired fisher previews the level-1 stats of its own id.
			FisherInfo gg = DataManager.GetInstance().getFisherInfo(fisher.id,1);
			att01Label.text = gg.sleep + "";
            att02Label.text = gg.add * 6 + "/每分钟";
			updateNoteLabel.text = "雇佣价格";
		}
		
		
	}
	
	public void RefreshDetail(WorkerIconPanel p,GardenerInfo gardener)
	{
		// Same hire price rule as for fishers, counting hired gardeners instead.
		if (gardener.level == 0)
		{
			int count = 0;
			for (int i = 0; i < DataManager.GetInstance().catsavedata.account.gardenerList.Count; i++)
			{
				if (DataManager.GetInstance().catsavedata.account.gardenerList[i] > 0)
				{
					count++;
				}
			}
			GardenerInfo dd = DataManager.GetInstance().getGardenerInfo(count+1,0);
			gardener.pricetype = dd.pricetype;
			gardener.price = dd.price;
		}
		
		nameLabel.text = gardener.name;
		currentIconPanel = p;
		fisherdetail.SetActive(false);
		gardenerdetail.SetActive(true);
		priceLabel.gameObject.SetActive(true);
		
		noteLabel.text = gardener.note;
		priceLabel.text = "x" + gardener.price;
		if (gardener.price == 0)
		{
			priceLabel.text = "免费";
		}
		nguisprite ns = GameManager.GetPriceTypeSprite(gardener.pricetype);
		priceIconSprite.atlas = GameManager.getAtlasByName(ns.atlasname);
		priceIconSprite.spriteName = ns.spritename;
		priceIconSprite.MakePixelPerfect();
		priceIconSprite.transform.localScale = new Vector3(0.4f,0.4f,0);
		transform.FindChild("WokerDetailPanel").FindChild("arrow").gameObject.SetActive(false);
		if (gardener.level > 0)
		{
			lvLabel.text = "Lv "+gardener.level;
			btnLabel.text = "升级";
			// Both gardener stats are shown as percentages.
			att01Label.text = gardener.sleep + "%";
			
			att02Label.text = gardener.speed + "%";
			if (gardener.level < gardener.maxlevel)
			{
				updateNoteLabel.text = "等级"+gardener.level + "     等级" +(gardener.level+1);
				transform.FindChild("WokerDetailPanel").FindChild("arrow").gameObject.SetActive(true);
			}
			else
			{
				updateNoteLabel.text = "已提升到最高等级";
				priceLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			lvLabel.text = "未雇佣";
			btnLabel.text = "雇佣";
			// Level-1 preview for an unhired gardener.
			GardenerInfo gg = DataManager.GetInstance().getGardenerInfo(gardener.id,1);
			att01Label.text = gg.sleep + "%";
			att02Label.text = gg.speed + "%";
			updateNoteLabel.text = "雇佣价格";
		}
		
		
		
	}
	
	public void Refresh()
	{
		if (!hasInit) return;
		for (int i = 0; i < DataManager.GetInstance().catsavedata.account.fisherList.Count; i++)
		{
			// Tiles use 1-based ids; index i in the save lists is worker i+1.
			fishericonList[i].Refresh(i+1,DataManager.GetInstance().catsavedata.account.fisherList[i]);
			gardenericonList[i].Refresh(i+1,DataManager.GetInstance().catsavedata.account.gardenerList[i]);
			
		}
	}
	
	public void RefreshSelectBtn(int type,int id)
	{
		if (!hasInit) return;
		// type 1 selects a fisher and type 2 a gardener. id is 1-based and must not exceed the
		// tile count; otherwise the focus is unchanged.
		if (type == 1 && id <= fishericonList.Count)
		{
			transform.GetComponent<ControlUITV>().ChangeChooseBtn(fishericonList[id-1].transform.GetComponent<TVBtn>());
		}
		else if (type == 2 && id <= gardenericonList.Count)
		{
			transform.GetComponent<ControlUITV>().ChangeChooseBtn(gardenericonList[id-1].transform.GetComponent<TVBtn>());
			
		}
	}
	
	public void choosefirst()
	{
		if (!hasInit) return;
		// Shows the detail of the first fisher tile, using the info its last Refresh built.
		RefreshDetail(fishericonList[0],fishericonList[0].fisherinfo);
	}
	
	void OnClick(GameObject obj)
	{
		if (obj.name == "CloseBtn")
		{
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
		}
		if (obj.name == "UpdateBtn")
		{
			currentIconPanel.UpdateOrBuy();
		}
	}
	
	
}
