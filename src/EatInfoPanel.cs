/*
 * Shows the feeding view for one cat. Reset loads the cat's save, favor bar and pooled model, and
 * RefreshCatDetai redraws the attribute labels and mirrors them into CatInfoPanel. InitFruit
 * builds one EatInfoIcon row per saved nut and wires the rows into ControlUITV focus navigation.
 * Rows reach back through the static instance for catsave, infopos, heart, catpos and the uiEffect
 * list of spawned effects. Init must run first, since it caches the widgets every other method
 * uses and then builds the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EatInfoPanel : PanelBase
{
	private static EatInfoPanel _instance = new EatInfoPanel();
	public	static	EatInfoPanel	GetInstance()
	{
		return	_instance;   
	}
	public	Transform		catpos;
	public	Transform		infopos;
	UILabel	name;
	UILabel	lv;
	UILabel	sliderlabel;
	UISprite	quailtySprite;
	UISlider	slider;
	public	CatSave	catsave;
	GameObject	meiyou;
	UILabel	personalLabel;
	public	UILabel	menglizhi;
	/// <summary>
	/// Per-stat labels, indexed 0-4 like the cat save's add slots: the total, the level-based base,
	/// and the bonus from fruit.
	/// </summary>
	UILabel[]	attLabels		=	new UILabel[5];
	UILabel[]	attLabelA		=	new UILabel[5];
	UILabel[]	attLabelB		=	new UILabel[5];
	public	List<EatInfoIcon>	eatlist	=	new List<EatInfoIcon>();
	public	GameObject	heart;
	/// <summary>
	/// //添加特效属性键表
	/// </summary>
	public	List<GameObject>	uiEffect	=	new List<GameObject>();
	public	void Init()
	{
		meiyou	=	transform.FindChild("meiyou").gameObject;
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick	+=	OnClick;
		catpos	=	transform.FindChild("catpos");
		infopos	=	transform.FindChild("infopos");
		quailtySprite	=	transform.FindChild("pinzhi").GetComponent<UISprite>();
		slider	=	transform.FindChild("slider").GetComponent<UISlider>();
		name	=	transform.FindChild("name").GetComponent<UILabel>();
		lv	=	transform.FindChild("level").GetComponent<UILabel>();
		menglizhi	=	transform.FindChild("menglicount").GetComponent<UILabel>();
		sliderlabel	=	transform.FindChild("slider/Label").GetComponent<UILabel>();
		heart	=	transform.FindChild("heart").gameObject;
		for (int i = 0; i < attLabels.Length; i++) {
			attLabels[i]	=	transform.FindChild("attLabel0"+(i+1)).GetComponent<UILabel>();
			attLabelA[i]	=	transform.FindChild("attLabel0"+(i+1)+"a").GetComponent<UILabel>();
			attLabelB[i]	=	transform.FindChild("attLabel0"+(i+1)+"b").GetComponent<UILabel>();
		}
		personalLabel	=	transform.FindChild("PersonalLabel").GetComponent<UILabel>();
		InitFruit();
	}


	/// <summary>
	/// Scripted feed: removes one nut of id 1, rebuilds the list, and applies one roll to the
	/// current cat without going through the row logic.
	/// </summary>
	public	void	Guide()
	{
		DataManager.GetInstance().MinusNut(1);
		Nut nut	=	DataManager.GetInstance().getNutInfo(1);
		GetInstance().RefreshFruit();
		int	random	=	Random.Range(nut.randomX1,nut.randomX2);
		DataManager.GetInstance().AddNutToCat(GetInstance().catsave.id,
		                                      nut,random,0);
		CatInfo ci	=	DataManager.GetInstance().GetCat(GetInstance().catsave.id);
		CatSave	cs	=	GetInstance().catsave;
		GetInstance().RefreshCatDetai(ci,cs);
		GetInstance().menglizhi.text	=	DataManager.GetInstance().getCatMoeTotal(cs)	+	string.Empty;
	}
	public void InitFruit()
	{
		eatlist.Clear();
		// With no saved nuts, only the empty-state object is shown.
		if(DataManager.GetInstance().catsavedata.nutssave.Count	>	0)
		{
			meiyou.gameObject.SetActive(false);
			int	x	=	198;
			int	y	=	190;
			//根据自定义排序函数进行排序
			GameManager.SortNut(DataManager.GetInstance().catsavedata.nutssave);
			TVBtn[] buttons = new TVBtn[DataManager.GetInstance().catsavedata.nutssave.Count];
			for(int i = 0 ; i < DataManager.GetInstance().catsavedata.nutssave.Count ; i++)
			{
				GameObject go1 = Resources.Load("Prefabs/UI/Fruit") as GameObject;
				Transform Grid = transform.FindChild("Scroll View").FindChild("UIGrid");
				GameObject go = GameObject.Instantiate(go1,Grid) as GameObject;
				go.transform.localScale = Vector3.one;
				// Rows stack downward 115 apart starting from (198, 190); the third row (i = 2)
				// sits at y = -40.
				go.transform.localPosition = new Vector3(x, y - i * 115);
				EatInfoIcon eatIcon = new EatInfoIcon();
				eatIcon.transform = go.transform;
				eatIcon.Init();
				eatIcon.Reset(DataManager.GetInstance().catsavedata.nutssave[i]);
				
				TVBtn tvbtn = go.transform.GetComponent<TVBtn>();
				buttons[i] = tvbtn;
				// A row click opens its choose panel through tvonclick, and backing out of that
				// panel calls colseChoosePanel.
				buttons[i].tvonclick = tvonclick;
				if(go.transform.FindChild("ChoosePanel"))
				{
					ControlUITV cUITV = go.transform.FindChild("ChoosePanel").GetComponent<ControlUITV>();
					cUITV.nowBtn = null;
					cUITV.backAction = colseChoosePanel;
				}
				eatlist.Add (eatIcon);
			}
			ControlUITV fruitUITV = transform.FindChild("Scroll View").GetComponent<ControlUITV>();
			// Keeps the previously focused cell across rebuilds; otherwise focus starts at the
			// first row.
			if(fruitUITV.nowBtn != null)
			{
				fruitUITV.refreshButtonsTable(buttons,DataManager.GetInstance().catsavedata.nutssave.Count,1,
				                                                      0,fruitUITV.nowBtn.IndexX,fruitUITV.nowBtn.IndexY);
			}
			else
			{
				fruitUITV.refreshButtonsTable(buttons,DataManager.GetInstance().catsavedata.nutssave.Count,1,
				                                                      0,0,0);
			}
			
		}
		else
		{
			meiyou.gameObject.SetActive(true);
		}
		
	}
	/// <summary>
	/// 关闭子面板
	/// </summary>
	/// <param name="obj"></param>
	public void colseChoosePanel(object obj)
	{
		ControlUITV ctv = (ControlUITV)obj;
		UIControl.GetInstance().ClosePanelUITV(ctv.gameObject);
		transform.FindChild("Scroll View").GetComponent<ControlUITV>().CloseAllChoosePanel();
	}
	/// <summary>
	/// 打开子面板
	/// </summary>
	/// <param name="obj"></param>
	public void tvonclick(object obj)
	{
		// A press on an unfocused row only moves focus to it. A press on the already focused row
		// opens its choose panel, hides the list's focus marker and registers the sub panel with
		// UIControl.
		TVBtn BtnObj = (TVBtn)obj;
		if (BtnObj)
		{
			if(BtnObj.myControlUITV.nowBtn == null || BtnObj.myControlUITV.nowBtn != BtnObj) 
			{
				BtnObj.myControlUITV.CloseAllChoosePanel();
				UIControl.GetInstance().DeleteAfterPanelUITV(BtnObj.myControlUITV.fromUI.gameObject);
				BtnObj.myControlUITV.ChangeChooseBtn(BtnObj);
				if(UIControl.NowShowControlUITV)
				{
					UIControl.NowShowControlUITV.enabled = true;
				}
				return;
			}
			UIControl.GetInstance().DeleteAfterPanelUITV(BtnObj.myControlUITV.fromUI.gameObject);
			if(UIControl.NowShowControlUITV)
			{
				UIControl.NowShowControlUITV.enabled = true;
			}
			bool isOpen = BtnObj.openChoosePanel();
			if(isOpen)
			{
				transform.FindChild("Scroll View").GetComponent<ControlUITV>().showChooseBtn(false);
				BtnObj.transform.FindChild("ChoosePanel").GetComponent<ControlUITV>().SetInitChooseBtn();
				UIControl.GetInstance().AddPanelUITV(BtnObj.transform.FindChild("ChoosePanel").gameObject, null);
			}
		}
	}

	public void RefreshFruit()
	{
		Transform Grid = transform.FindChild("Scroll View").FindChild("UIGrid");
		if(Grid.transform.childCount > 0)
		{
			// Unity defers Destroy to the end of the frame, so childCount stays fixed while this
			// loop runs.
			for(int i=0; i<Grid.transform.childCount; i++)
			{
				GameObject go = Grid.transform.GetChild(i).gameObject;
				GameObject.Destroy(go);
			}
		}
		InitFruit();
	}
	
	public	void	RefreshCatDetai(CatInfo ci,CatSave cs)
	{
		// At max level, a full-level label replaces the favor counts, but the slider still shows
		// the favor ratio.
		if(cs.lv	<	GameManager.catmaxlevel)
		{
			sliderlabel.text	=	cs.favor	+	"/"	+	ci.favor;			
		}
		else
		{
			sliderlabel.text	=	"满级";
		}
		lv.text	=	@"等级:"	+	cs.lv.ToString();
		slider.value		=	(float)cs.favor	/	(float)ci.favor;
		personalLabel.text	=	"(" + ci.GetPersonality() + ")";
		for(int i = 0 ;i < attLabels.Length ; i++)
		{
			// Level 1 adds no growth, and each further level adds updatemoe times moeLvAdd.
			// Example: start 10, growth 2, moeLvAdd 1, level 3, bonus 4 gives a total of 18, a
			// base of 14 and a bonus of 4.
			int currentLv = cs.lv - 1;
			if(currentLv < 0)
				currentLv = 0;
			attLabels[i].text	=
				(ci.startmoe[i] + currentLv * ci.updatemoe[i] * GameManager.moeLvAdd + cs.add[i]).ToString("f0");
			attLabelA[i].text	=
				(ci.startmoe[i] + currentLv * ci.updatemoe[i] * GameManager.moeLvAdd).ToString("f0");
			attLabelB[i].text	=	cs.add[i]	+	string.Empty;
		}

		CatInfoPanel.GetInstance().RefreshCatDetail(ci,cs);
	}
	public void Reset(CatSave cs)
	{
		catsave	=	cs;
		CatInfo ci	=	DataManager.GetInstance().GetCat(cs.id);
		string qualty	=	ci.quality.ToString();
		quailtySprite.spriteName	=	"level"	+	qualty.ToLower();
		
		sliderlabel.text	=	cs.favor	+	"/"	+	ci.favor;
		quailtySprite.MakePixelPerfect();
		name.text	=	cs.name;
		lv.text	=	"Lv." + cs.lv.ToString();
		slider.value	=	(float)cs.favor	/	(float)ci.favor;
		menglizhi.text	=	DataManager.GetInstance().getCatMoeTotal(cs)	+	string.Empty;
		// Returns the previous cat model to the pool before spawning the one for this id; e.g. id
		// 3 spawns "Cat03".
		if(catpos.transform.childCount > 0)
		{
			OutSide.GetInstance().pool.Despawn(catpos.transform.GetChild(0));
		}
		GameObject catobj	=	OutSide.GetInstance().pool.Spawn("Cat0"+cs.id).gameObject;
		catobj.transform.parent	=	catpos;
		catobj.transform.localPosition	=	Vector3.zero;
		catobj.transform.localScale	=	new Vector3(1,1,1);
		catobj.transform.FindChild("Skeleton").GetComponent<MeshRenderer>().sortingOrder	=	7;
		catobj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>().state.SetAnimation(0,ci.tujiananim,true);
	}
	public void ClearUIList()
	{
		// Destroys every effect object tracked in uiEffect.
		for(int i = 0; i < uiEffect.Count; i++ )
		{
			GameObject.Destroy(uiEffect[i]);
		}
	}

	void	OnClick(GameObject obj)
	{
		if(obj.name	==	@"CloseBtn")
		{
			// While any row has its choose panel open, the close button only closes that panel.
			// Otherwise it hides this panel and refreshes the cat list.
			for (int i = 0; i < eatlist.Count; i++) {
				if(eatlist[i] != null && eatlist[i].transform.GetComponent<TVBtn>().hasOpenChoosePanel)
				{
					colseChoosePanel(eatlist[i].transform.FindChild("ChoosePanel").GetComponent<ControlUITV>());
					return;
				}
			}
			Show(false);
			CatListPanel.GetInstance().RefreshRedPointFruit();
			CatListPanel.GetInstance().ResetCats();
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
		}
		
	}
}
