/*
 * Lists each saved cat with a level above zero that is placed in the scene as an icon in a scroll
 * grid, and maps icons to the HouseCat objects in the scene. Init builds the grid once and RefIcon
 * rebuilds it. Both wire each icon's TVBtn to its remote handlers and hand the buttons to
 * ControlUITV. GetTran and GetHoustCAt resolve a cat id to its scene object, RefreshArrow moves
 * the pointer, and RefreshState redraws every red dot.
 */
using UnityEngine;
using System.Collections.Generic;


public class HouseChooseCatPanel : PanelBase
{
	public bool hasInit;
	GameObject arrowobj;
	GameObject info;
	public List<HouseChooseCatIconPanel> caticonpanelList = new List<HouseChooseCatIconPanel>();
	/// <summary>
	/// Shared instance; its transform must be assigned before Init or Show(true), because Init
	/// finds its children through it.
	/// </summary>
	static HouseChooseCatPanel _instance = new HouseChooseCatPanel() ;

	public static HouseChooseCatPanel GetInstance()
	{
		return _instance;
	}

	public void Init()
	{
		Debug.Log("HouseChooseCatPanel ~~~~~~~~~~~~~~~~~  init");
		// Runs only once; later calls return at once, and RefIcon is the way to rebuild.
		if(!hasInit)hasInit = true;
		else return;
		// Icons sit at x = start + 120 * j and y = 15, so the third listed cat (j = 2) lands at x
		// = -440.
		int start = -680;
		int cat_y = 15;
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		info = transform.FindChild("info").gameObject;
		arrowobj = transform.FindChild("Arrow").gameObject;

		Object res = Resources.Load("Prefabs/UI/Cat");
		if (res) { 
			Transform t = transform.FindChild("Scroll View").FindChild("UIGrid");
			int j = 0;
			int coutn = 0;
			foreach (CatSave catsave in DataManager.GetInstance().catsavedata.catssave) 
			{
	  			// j advances only for cats that pass the filter, so skipped saves leave no gaps in
	  			// the row.
	  			if(catsave.lv > 0 && catsave.putinscene){coutn++;
					GameObject ao = GameObject.Instantiate(res, t) as GameObject;
					ao.transform.localScale = Vector3.one;
					ao.transform.localPosition = new Vector3(start + 120 * j ,cat_y);
					// Random.Range with int arguments excludes the upper bound, so this is 1, 2 or
					// 3.
					CatNeedType catneedtype = (CatNeedType)(Random.Range(1,4));
					// The order matters: Init needs transform, and Refresh needs both the cached
					// widgets and catid.
					HouseChooseCatIconPanel hi = new HouseChooseCatIconPanel();
					hi.transform = ao.transform;
					hi.Init(catneedtype);
					hi.catid = catsave.id;
					hi.Refresh();
					caticonpanelList.Add(hi);
					j++;
				}
			}
			// The info object is shown only when no cat qualifies.
			if(coutn == 0){
				info.gameObject.SetActive(true);
			}else{
				info.gameObject.SetActive(false);
			}

			// Each Cat prefab must carry a TVBtn. Remote focus and confirm call the icon's
			// onTvChoose and onTvClick, while touches stay with the icon's own UIEventListener
			// because touchToOnClick is off.
			TVBtn[] tvbtns = new TVBtn[caticonpanelList.Count];

			for(int index = 0; index < caticonpanelList.Count; index ++)
			{
				
				tvbtns[index] = caticonpanelList[index].transform.GetComponent<TVBtn>();
				tvbtns[index].mylocalScale = 1f;
				tvbtns[index].chooseScale = 1.2f;
				tvbtns[index].touchToOnClick = false;
				tvbtns[index].tvonchoose = caticonpanelList[index].onTvChoose;
				tvbtns[index].tvonclick = caticonpanelList[index].onTvClick;
			}
			transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(tvbtns,caticonpanelList.Count,caticonpanelList.Count);
		}

	}

	public override void Show (bool b)
	{
		// Builds the panel the first time it is shown.
		if(b && !hasInit)Init();
		base.Show (b);
	}

	public void InitCat()
	{
	}

	/// <summary>
	/// Does nothing before Init. It parks the arrow at (-900, 60, 0) and destroys every grid child;
	/// Unity defers Destroy to the end of the frame, so indexing up to childCount still visits each
	/// old child. A fresh set of icons is then built the same way as in Init.
	/// </summary>
	public void RefIcon()
	{
		if(!hasInit)return;
		int start = -680;
		int cat_y = 15;
		arrowobj.transform.position = new Vector3(-900,60,0);
		Transform t = transform.FindChild("Scroll View").FindChild("UIGrid");
		if(t.childCount > 0){
			for(int index = 0; index < t.childCount; index ++){
				GameObject.Destroy(t.GetChild(index).gameObject);
			}
		}
		caticonpanelList.Clear();
		Object res = Resources.Load("Prefabs/UI/Cat");
		if (res) { 
			int j = 0;
			int coutn = 0;
			foreach (CatSave catsave in DataManager.GetInstance().catsavedata.catssave) 
			{
				if(catsave.lv > 0 && catsave.putinscene){coutn++;
					GameObject ao = GameObject.Instantiate(res, t) as GameObject;
					ao.transform.localScale = Vector3.one;
					ao.transform.localPosition = new Vector3(start + 120 * j ,cat_y);
					CatNeedType catneedtype = (CatNeedType)(Random.Range(1,4));
					HouseChooseCatIconPanel hi = new HouseChooseCatIconPanel();
					hi.transform = ao.transform;
					hi.Init(catneedtype);
					hi.catid = catsave.id;
					hi.Refresh();
					caticonpanelList.Add(hi);
					j++;
				}
			}
			if(coutn == 0){
				info.gameObject.SetActive(true);
			}else{
				info.gameObject.SetActive(false);
			}
			TVBtn[] tvbtns = new TVBtn[caticonpanelList.Count];
			
			for(int index = 0; index < caticonpanelList.Count; index ++)
			{
				
				tvbtns[index] = caticonpanelList[index].transform.GetComponent<TVBtn>();
				tvbtns[index].touchToOnClick = false;
				tvbtns[index].tvonchoose = caticonpanelList[index].onTvChoose;
				tvbtns[index].tvonclick = caticonpanelList[index].onTvClick;
			}
			transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(tvbtns,caticonpanelList.Count,caticonpanelList.Count);
		}
	}

	/// <summary>
	/// Searches PutCatPanel.catobj first, then the House scene list chosen by the account's
	/// indoorscene (1 to 4). Any other scene value, or an id not found, returns null.
	/// </summary>
	public Transform GetTran(int id){
		foreach(HouseCat hc in PutCatPanel.GetInstance().catobj){
			if(hc.id == id){
				return hc.transform;
			}
		}
		switch(DataManager.GetInstance().catsavedata.account.indoorscene){
			case 1:
				foreach(HouseCat hc in House.GetInstance().scene1cat){
					if(hc.id == id){
						return hc.transform;
					}
				}
				break;
			case 2:
				foreach(HouseCat hc in House.GetInstance().scene2cat){
					if(hc.id == id){
						return hc.transform;
					}
				}
				break;
			case 3:
				foreach(HouseCat hc in House.GetInstance().scene3cat){
					if(hc.id == id){
						return hc.transform;
					}
				}
				break;
			case 4:
				foreach(HouseCat hc in House.GetInstance().scene4cat){
					if(hc.id == id){
						return hc.transform;
					}
				}
				break;
		}
		return null;
	}

	/// <summary>
	/// Same search as GetTran, but it returns the HouseCat itself.
	/// </summary>
	public HouseCat GetHoustCAt(int id){
		foreach(HouseCat hc in PutCatPanel.GetInstance().catobj){
			if(hc.id == id){
				return hc;
			}
		}
		switch(DataManager.GetInstance().catsavedata.account.indoorscene){
			case 1:
				foreach(HouseCat hc in House.GetInstance().scene1cat){
					if(hc.id == id){
						return hc;
					}
				}
				break;
			case 2:
				foreach(HouseCat hc in House.GetInstance().scene2cat){
					if(hc.id == id){
						return hc;
					}
				}
				break;
			case 3:
				foreach(HouseCat hc in House.GetInstance().scene3cat){
					if(hc.id == id){
						return hc;
					}
				}
				break;
			case 4:
				foreach(HouseCat hc in House.GetInstance().scene4cat){
					if(hc.id == id){
						return hc;
					}
				}
				break;
		}
		return null;
	}

	/// <summary>
	/// Converts a world point 1.5 units above pos into UI space, so a cat's position puts the arrow
	/// over its head.
	/// </summary>
	public void RefreshArrow(Vector3 pos){
		arrowobj.transform.position = GameManager.WorldToUI(pos + new Vector3(0,1.5f,0));
	}

	/// <summary>
	/// Call after a cat's hasfeed changes: each icon re-reads its red dot, then the operation panel
	/// updates its own red dot for the chooser.
	/// </summary>
	public void RefreshState()
	{
		foreach(HouseChooseCatIconPanel hcip in caticonpanelList)
		{
			hcip.Refresh();
		}
		HouseOperationPanel.GetInstance().SetRedPointChooseCat();
	}

	void OnClick (GameObject obj)
	{
		// Closing hides the panel, closes it in UIControl and calls Up(false,false) on the
		// operation panel's menu.
		if(obj.name == "CloseBtn"){
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
			HouseOperationPanel.GetInstance().menu.Up(false,false);
		}
	}



}
