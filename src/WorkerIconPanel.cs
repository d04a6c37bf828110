/*
 * Drives one fisher or gardener tile in WorkerPanel, chosen by the flag passed to Init. Refresh
 * rebuilds the tile's info from the data tables for an id and saved level, and sets its level,
 * lock and level-up marks. UpdateOrBuy checks the level cap and the money, then hires or upgrades,
 * with a confirmation dialog except for a free hire. buyYes writes the new level to the save data
 * and redraws WorkerPanel, the garden and the detail view.
 */
using UnityEngine;

public class WorkerIconPanel : PanelBase
{
	private bool fisher;

	private UILabel nameLabel;
    public FisherInfo fisherinfo;
    private GardenerInfo gardenerinfo;
	private UILabel levelLAbel;
	private UILabel haveLAbel;
	private GameObject lockobj;

	public void Init(bool isfisher)
	{
		fisher = isfisher;
		transform.GetComponent<UIEventListener>().onClick += OnClick;
		nameLabel = transform.FindChild("nameLabel").GetComponent<UILabel>();
		if (!isfisher)
		{
			// Gardener tiles swap the frame sprite; fisher tiles keep the prefab's one.
			transform.FindChild("di").GetComponent<UISprite>().spriteName = "nonfumaokuang";
		}
		
		levelLAbel = transform.FindChild("levelLabel").GetComponent<UILabel>();
		
		haveLAbel = transform.FindChild("haveLabel").GetComponent<UILabel>();
		lockobj = transform.FindChild("lock").gameObject;
		
	}
    void buyYes()
	{
		if (fisher)
		{
			GameManager.IsMoneyEnough(fisherinfo.pricetype,fisherinfo.price,true);
			// The level is saved as the tile's current level plus 1, e.g. 0 to 1 for a hire.
			DataManager.GetInstance().SetFisherLv(fisherinfo.id,fisherinfo.level+1);
			if (fisherinfo.level == 0) 
			{
				// WorkerPanel.Refresh rebuilds every tile's info from the save lists, so the
				// detail call below reads whatever that rebuild left in fisherinfo.
				WorkerPanel.GetInstance().Refresh();
				Garden.GetInstance().refreshFisherandGardener();
			}
			else
			{
				WorkerPanel.GetInstance().Refresh();
				Garden.GetInstance().refreshFisherandGardener();
			}
			WorkerPanel.GetInstance().RefreshDetail(this,fisherinfo);
			
		}
		else
		{
			GameManager.IsMoneyEnough(gardenerinfo.pricetype,gardenerinfo.price,true);
			DataManager.GetInstance().SetGardenerLv(gardenerinfo.id,gardenerinfo.level+1);
			if (gardenerinfo.level == 0) 
			{
				WorkerPanel.GetInstance().Refresh();
				Garden.GetInstance().refreshFisherandGardener();
				// Gardener changes also redraw the garden plots.
				Garden.GetInstance().refreshgarden();
			}
			else
			{
				WorkerPanel.GetInstance().Refresh();
				Garden.GetInstance().refreshFisherandGardener();
				Garden.GetInstance().refreshgarden();
			}
			WorkerPanel.GetInstance().RefreshDetail(this,gardenerinfo);
		}
		SoundManager.GetInstance().PlaySound("levelup");
		JiangliPanel.GetInstance().RefRedInfo();
		
	}
	void buyNo()
	{
		
	}
	
	public void Refresh(int id,int level)
	{
		if (fisher)
		{
			fisherinfo = new FisherInfo(DataManager.GetInstance().getFisherInfo(id,level));
			nameLabel.text = fisherinfo.name;
			levelLAbel.text = "等级"+fisherinfo.level;
		}
		else
		{
			gardenerinfo = new GardenerInfo(DataManager.GetInstance().getGardenerInfo(id,level));
			nameLabel.text = gardenerinfo.name;
			levelLAbel.text = "等级"+gardenerinfo.level;
		}
		// Level 0 means not hired: the tile shows the lock and the have label instead of the
		// level.
		if (level > 0)
		{
			levelLAbel.gameObject.SetActive(true);
			haveLAbel.gameObject.SetActive(false);
			lockobj.SetActive(false);
			// Levels 5 and up show the max-level text here. Below that, canlvup is shown when
			// silverfish covers the price.
			if (level < 5)
			{
				bool cl = false;
				if (fisher)
				{
					cl = (DataManager.GetInstance().catsavedata.account.silverfish >= fisherinfo.price);
				}
				else
				{
					cl = (DataManager.GetInstance().catsavedata.account.silverfish >= gardenerinfo.price);
				}
				
				transform.FindChild("canlvup").gameObject.SetActive(cl);
			}
			else
			{
				levelLAbel.text = "满级";
				transform.FindChild("canlvup").gameObject.SetActive(false);
			}
			
		}
		else
		{
			levelLAbel.gameObject.SetActive(false);
			haveLAbel.gameObject.SetActive(true);
			lockobj.SetActive(true);
			transform.FindChild("canlvup").gameObject.SetActive(false);
			
		}
	}
	
	
	public void UpdateOrBuy()
	{
		if (fisher)
		{
			
			// Money is checked with false before any dialog or purchase.
			if (fisherinfo.level < fisherinfo.maxlevel)
			{
				if (GameManager.IsMoneyEnough(fisherinfo.pricetype,fisherinfo.price,false))
				{
					// For a hire, the price is the one RefreshDetail wrote onto this info from the
					// count of hired workers. The detail must therefore have been shown first,
					// which OnClick does.
					if (fisherinfo.level == 0)
					{
						if (fisherinfo.price > 0)
						{
							NoticePanel.GetInstance().Notice04(buyYes,buyNo,"确认雇佣渔夫",fisherinfo.pricetype,fisherinfo.price);
						}
						else
						{
							buyYes();
						}
					}
					else
					{
						NoticePanel.GetInstance().Notice04(buyYes,buyNo,"确认升级渔夫",fisherinfo.pricetype,fisherinfo.price);
					}
					
				}
			}
		}
		else
		{
			if (gardenerinfo.level < gardenerinfo.maxlevel)
			{
				if (GameManager.IsMoneyEnough(gardenerinfo.pricetype,gardenerinfo.price,false))
				{
					if (gardenerinfo.level == 0)
					{
						if (gardenerinfo.price > 0)
						{
							NoticePanel.GetInstance().Notice04(buyYes,buyNo,"确认雇佣园丁",gardenerinfo.pricetype,gardenerinfo.price);
						}
						else
						{
							buyYes();
						}
					}
					else
					{
						NoticePanel.GetInstance().Notice04(buyYes,buyNo,"确认升级园丁",gardenerinfo.pricetype,gardenerinfo.price);
					}
					
				}
			}
		}
	}
	
	
	public void tvonchoose(object obj)
	{
		if (fisher)
		{
			WorkerPanel.GetInstance().RefreshDetail(this,fisherinfo);
		}
		else
		{
			WorkerPanel.GetInstance().RefreshDetail(this,gardenerinfo);
		}
	}
	                    
    /// <summary>
    /// Acts on whatever price the last tvonchoose left in the info.
    /// </summary>
    public void tvonclick(object obj)
	{
		this.UpdateOrBuy();
	}
	
	public void OnClick(GameObject obj)
	{
		if (obj.transform == transform)
		{
			if (fisher)
			{
				WorkerPanel.GetInstance().RefreshDetail(this,fisherinfo);
			}
			else
			{
				WorkerPanel.GetInstance().RefreshDetail(this,gardenerinfo);
			}
			this.UpdateOrBuy();
		}
	}
}
