/*
 * Lets the player pick one of six garden plots for the tree chosen in TreePanel. Show(true) runs
 * Init once to hook the close button and the Piece1 to Piece6 buttons. Refresh stores the tree and
 * draws its sprite on every plot button, and RefreshPiece shows only plots that are empty and have
 * a gardener. A plot click checks the plot, the gardener and, outside guide mode, the money;
 * buyYes then saves the tree and closes the panel, while closing goes back to TreePanel.
 */
using UnityEngine;

public class PutTreePanel : PanelBase
{
	public bool hasInit = false;
	private TreeInfo treeinfo;
	private int selectId = 0;
	/// <summary>
	/// The array's length of 6 sets how many Piece buttons are wired, refreshed and checked.
	/// </summary>
	private UISprite[] iconSprites = new UISprite[6];
	
	//singleton
	private static PutTreePanel _instance = new PutTreePanel();
	public static PutTreePanel GetInstance()
    {
        return _instance;
    }

    public void Init()
	{
		Debug.Log("PutTreePanel ~~~~~~~~~~~~~~~~~~~~~~~  init");
		if (!hasInit)
		{
			hasInit = true;
		}
		else
		{
			return;
		}
		
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		
		for (int i = 0; i < iconSprites.Length; i++)
		{
			Transform temp = transform.FindChild("Piece" + (i+1));
			temp.GetComponent<UIEventListener>().onClick += OnClick;
		}
	}
	
	public override void Show(bool b)
	{
		if (b && !hasInit) Init();
		base.Show (b);
	}
	
	public void Refresh(TreeInfo ti)
	{
		if (!hasInit) return;
		treeinfo = ti;
		// The icon comes from the form4 child of the tree's prefab, e.g. id 3 loads
		// Prefabs/Garden/Tree03; if the prefab is not found the icons keep their old sprite.
		Object ttt = Resources.Load("Prefabs/Garden/Tree0" + treeinfo.id);
		if (ttt)
		{
			GameObject obj = (GameObject)ttt;
			GameObject form4 = obj.transform.FindChild("form4").gameObject;
			Sprite fff = form4.transform.GetComponent<SpriteRenderer>().sprite;
			for (int i = 0; i < iconSprites.Length; i++)
			{
				
				SpriteRenderer sr = transform.FindChild("Piece" + (i+1)).FindChild("choose").FindChild("icon").GetComponent<SpriteRenderer>();
				sr.sprite = fff;
			}
			
		}
	}
	
	public void RefreshPiece()
	{
		if (!hasInit) return;
		
		// Counting down from 6 leaves i at the lowest plot shown: if plots 2 and 5 qualify, i
		// becomes 5 then 2, and focus goes to Piece2.
		int i =0;
		for (int num = iconSprites.Length; num > 0; num--)
		{
			if (DataManager.GetInstance().getGardenSave(num).id == 0 && DataManager.GetInstance().catsavedata.account.gardenerList[num-1] > 0)
			{
				transform.FindChild("Piece" + num).gameObject.SetActive(true);
				i = num;
			}
			else
			{
				transform.FindChild("Piece" + num).gameObject.SetActive(false);
			}
		}
		
		// With no plot shown i stays 0 and the focus is left as it was.
		if (i > 0)
		{
			transform.GetComponent<ControlUITV>().ChangeChooseBtn(transform.FindChild("Piece" + i).transform.GetComponent<TVBtn>());
		}
	}
	
	void buyYes()
	{
		
		// In guide mode the tree is planted without the money call or the spend effect.
		if (!GameManager.isGuding)
		{
			GameManager.IsMoneyEnough(treeinfo.pricetype,treeinfo.price,true);
			if (treeinfo.price > 0)
			{
				UIControl.GetInstance().InitLoseMoney(Garden.GetInstance().treepos[selectId].position,treeinfo.price,treeinfo.pricetype); 
			}
		}
		// selectId is 0-based while save slots are 1-based, so Piece3 writes slot 3.
		DataManager.GetInstance().SetGardenSave(selectId+1,treeinfo.id);
		
		
		Garden.GetInstance().refreshgarden();
		Show(false);
		UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
		Garden.GetInstance().SelcetHighLight(0);
		GardenOperationPanel.GetInstance().menu.Up(false);
	}
	void buyNo()
	{
		
	}
	
	public void OnClick(GameObject obj)
	{
		// Closing hands the top panel back to TreePanel and clears the plot highlight and the
		// operation menu.
		if (obj.name == "CloseBtn")
		{
			Show(false);
			TreePanel.GetInstance().Show(true);
			UIControl.GetInstance().ChangeTopPanelUITV(TreePanel.GetInstance().transform.gameObject);
			Garden.GetInstance().SelcetHighLight(0);
			GardenOperationPanel.GetInstance().menu.Up(false);
		}
		

		
		
		for (int i = 0; i < iconSprites.Length; i++)
		{
			if (obj.name == "Piece" + (i+1))
			{
				// With no tree chosen, a plot click just goes back to TreePanel.
				if (treeinfo != null)
				{
				if (DataManager.GetInstance().getGardenSave(i+1).id == 0)
				{
					if (DataManager.GetInstance().catsavedata.account.gardenerList[i] > 0)
					{
						
						// Guide mode skips the money test. Otherwise the test is called with false
						// here and again with true in buyYes.
						if (GameManager.isGuding)
						{
							selectId = i;
							buyYes();
						}
						else if (GameManager.IsMoneyEnough(treeinfo.pricetype,treeinfo.price,false))
						{
							selectId = i;
							buyYes();
						}
					}
					else
					{
						NGUIDebug.Log(new object[]{"没有园丁啊！"});
					}
					
				}
				else
				{
					NGUIDebug.Log(new object[]{"已经有树了！"});
				}
				}
				else
				{
					Show(false);
					TreePanel.GetInstance().Show(true);
					UIControl.GetInstance().ChangeTopPanelUITV(TreePanel.GetInstance().transform.gameObject);
					Garden.GetInstance().SelcetHighLight(0);
				}
				// The loop stops at the first Piece name that matches.
				break;
			}
			
		}



	}
	
	

}
