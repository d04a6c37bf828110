/*
 * Lets the player pick an adopted cat for the rock-paper-scissors game and pays its stamina cost.
 * InitCats builds one icon and TV button per saved cat once, and ResetCats fills them with adopted
 * cats in sorted order. Selecting an icon shows the cat's model, quality, and win and game totals
 * through RefreshCatDetail. Confirming spends 1 hp and starts StoneScissors; with no hp left, the
 * player is offered 5 hp for goldfish instead.
 */
using UnityEngine;
using AssemblyCSharp;
using System.Collections.Generic;

public class StonePanel : PanelBase {

	private bool isInit;

	Transform TheRulePanel;

	GameObject catObj;

	public List<CatListIconPanel> caticonpanelList = new List<CatListIconPanel>();

	/// <summary>
	/// Last cat shown in detail; a click on the icon whose catinfo equals it opens the game prompt
	/// instead of reselecting.
	/// </summary>
	CatInfo catinfo = new CatInfo();

	public StonePanel()
	{

	}

	private static StonePanel _instance = new StonePanel();
	public static StonePanel GetInstance(){
		if(_instance == null){
			_instance = new StonePanel();
		}
		return _instance;
	}

	public void Init(){

		if(!isInit){

			isInit = true;
		}else{
			return;
		}

		if(transform == null){

			// The parent is GamePanel's clone, so GamePanel.Init must already have run.
			Transform tmp = UIControl.GetInstance().transform.FindChild("Common/GamePanel(Clone)");

			if(tmp.FindChild("StonePanel(Clone)")){
				Object.Destroy(tmp.FindChild("StonePanel(Clone)").gameObject);
			}

			GameObject tmp2 = Object.Instantiate(Resources.Load("Prefabs/UI/GamePanel/StonePanel"), tmp) as GameObject;
            tmp2.transform.localPosition = new Vector3(0,0,0-520);
			tmp2.transform.localScale = new Vector3(1,1,1);
			transform = tmp2.transform;

		}
		InitCats();

		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

		// Adds the chooser's stamina label to AccountPanel's hp label list.
		AccountPanel.GetInstance().hp.Add(transform.FindChild("ChooseCat").FindChild("hp").FindChild("Label").GetComponent<UILabel>());
		transform.FindChild("ChooseCat").FindChild("RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
	}

	/// <summary>
	/// Returns at once if the rule panel exists; otherwise clears a leftover clone and builds a new
	/// one whose close button routes to OnClick.
	/// </summary>
	void InitTheRulePanel(){
		if(TheRulePanel != null){
			return;
		}

		if(transform.FindChild("RulePanel(Clone)")){
			Object.Destroy(transform.FindChild("RulePanel(Clone)").gameObject);
		}
		GameObject tmp = Object.Instantiate(Resources.Load("Prefabs/UI/GamePanel/RulePanel"), transform) as GameObject;
		tmp.transform.localPosition = new Vector3(0,0,0-1699);
		tmp.transform.localScale = new Vector3(1,1,1);
		TheRulePanel = tmp.transform;

		TheRulePanel.FindChild("CloseBtn2").GetComponent<UIEventListener>().onClick += OnClick;
	}

    public override void Show(bool b)
    {
        if (b && !isInit)
        {
            Init();
        }
        base.Show(b);
    }

	/// <summary>
	/// Runs once from Init. Each saved cat's icon is found under the grid by the name Cat0 plus its
	/// id and laid out four per row: x = -137 + 105*(n%4), y = 195 - 110*(n/4), so the sixth icon
	/// (n = 5) sits at (-32, 85). The same buttons are handed to ControlUITV as a four-column table
	/// for key navigation.
	/// </summary>
	void InitCats(){
		GameObject obj = Resources.Load("Prefabs/UI/Cat") as GameObject;
		// Nothing is built if the Cat prefab cannot be loaded.
		if(obj){
			Transform pa = transform.FindChild("Scroll View").FindChild("UIGrid");
			int hasinit = 0;
			TVBtn[] buttons = new TVBtn[DataManager.GetInstance().catsavedata.catssave.Count] ;
			foreach (var item in DataManager.GetInstance().catsavedata.catssave) {
				GameObject tmp = pa.FindChild("Cat0" + item.id).gameObject;

				tmp.GetComponent<UIEventListener>().onClick += OnClick;

				tmp.transform.localScale = Vector3.one;

				tmp.transform.localPosition = new Vector3(-137+105*(hasinit%4),195-110*(hasinit/4),0);

				CatListIconPanel cl = new CatListIconPanel();
				cl.transform = tmp.transform;
				cl.Init();
				caticonpanelList.Add(cl);

				buttons[hasinit] = cl.transform.GetComponent<TVBtn>();
				buttons[hasinit].isScrollViewBTN = true;
				buttons[hasinit].touchToOnClick = false;
				buttons[hasinit].tvonchoose = ontvchoose;
				buttons[hasinit].tvonclick = ontvclick;

				hasinit++;
			}
			transform.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(buttons,hasinit,4,0,0,0);
		}
	}

	/// <summary>
	/// Keeps only cats above level 0, sorts them with GameManager.SortCat and writes them into the
	/// icon panels in order, hiding the surplus panels. An icon's catinfo therefore comes from
	/// Reset and may differ from the id in its name.
	/// </summary>
	public void ResetCats(){
		List<CatSave> catSaveList = new List<CatSave>();
		foreach (var item in DataManager.GetInstance().catsavedata.catssave) {
			if(item.lv > 0) {
				  catSaveList.Add(item);
			}
		}
		GameManager.SortCat(catSaveList);

		for (int i = 0; i < caticonpanelList.Count; i++) {
			if(i<catSaveList.Count){
				caticonpanelList[i].Reset(catSaveList[i], true);
			}
			else{
				caticonpanelList[i].Show(false);
			}
		}
	}

	/// <summary>
	/// Moving the TV cursor onto an icon previews that cat.
	/// </summary>
	public void ontvchoose(System.Object obj){
		TVBtn tmp = (TVBtn)obj;
		foreach (var item in caticonpanelList) {
			if(item.transform == tmp.transform){
				RefreshCatDetail(item.catinfo);
				break;
			}
		}
	}

	public void showChooseCat(bool b){
		transform.FindChild("ChooseCat").gameObject.SetActive(b);
	}

	/// <summary>
	/// With stamina left, asks to spend 1 hp and passes the cat id to YesGame; otherwise offers 5
	/// hp at the price from getrefreshGamePrice, which Yes handles.
	/// </summary>
	public void ontvclick(System.Object obj){
		TVBtn tmp = (TVBtn)obj;

		if(DataManager.GetInstance().catsavedata.account.hp>0){
			foreach (var item in caticonpanelList) {
				if(item.transform == tmp.transform){
				NoticePanel.GetInstance().Notice04(YesGame,item.catinfo.id,null,"是否消耗体力进入游戏", CostType.HP, 1);
				break;
				}
			}
		}else{
			NoticePanel.GetInstance().Notice04(Yes,null ,"是否购买5点体力", CostType.GOLDFISH, GameManager.getrefreshGamePrice());
		}
	}

	/// <summary>
	/// Adds 5 hp and counts one more purchase only when IsMoneyEnough returns true.
	/// </summary>
	void Yes(){
		if(GameManager.IsMoneyEnough(CostType.GOLDFISH, GameManager.getrefreshGamePrice(), true)){
			DataManager.GetInstance().SetHpCount(DataManager.GetInstance().catsavedata.account.hp + 5);
			DataManager.GetInstance().SetResetHpCount(DataManager.GetInstance().catsavedata.account.resethpcount+1);
		}
	}

	/// <summary>
	/// Starts the game with the chosen cat, adds one game to its total, takes 1 hp and hides the
	/// chooser.
	/// </summary>
	void YesGame(int id){
		CatInfo tmp_cat = DataManager.GetInstance().GetCat(id);
		StoneScissors.GetInstance().Init();
		StoneScissors.GetInstance().StartGame(tmp_cat);
		UIControl.GetInstance().AddPanelUITV(StoneScissors.GetInstance().transform.gameObject);

		DataManager.GetInstance().AddCatTotalGame(tmp_cat.id, 1);

		DataManager.GetInstance().SetHpCount(DataManager.GetInstance().catsavedata.account.hp - 1);
		RefreshCatDetail(tmp_cat);
		showChooseCat(false);
	}

	/// <summary>
	/// Despawns the previous model, spawns Cat0 plus the id into CatDetail, and fills in quality,
	/// name and totals. Cats 30, 35, 37, 38 and 43 are raised 22 units after positioning; cat 43
	/// starts on action01 or action02 with even odds, and the others on tujiananim. Only index 0 of
	/// wintotal and gametotal is shown, each also mapped to a sprite by getGameLevelTotal.
	/// </summary>
	public void RefreshCatDetail(CatInfo ci){
		catinfo = ci;

		if (catObj && OutSide.GetInstance ().pool.IsSpawned (catObj.transform)) {
			OutSide.GetInstance ().pool.Despawn (catObj.transform);
		}

		float posy = 0;
		if (ci.id == 30 || ci.id == 43 || ci.id == 37 || ci.id == 35 || ci.id == 38) {
			posy = 22;
		}

		catObj = OutSide.GetInstance ().pool.Spawn ("Cat0" + ci.id).gameObject;

		Transform catDetail_transform = transform.FindChild ("CatDetail");
		catObj.transform.position = catDetail_transform.FindChild ("catPos").position;
		catObj.transform.parent = catDetail_transform;
		catObj.transform.localScale = Vector3.one*90;
		SkeletonAnimation skeletonanimation = catObj.transform.FindChild ("Skeleton").GetComponent<SkeletonAnimation> ();
		skeletonanimation.GetComponent<Renderer> ().sortingOrder = 4;

		if (ci.id == 43) {
			skeletonanimation.state.SetAnimation (0, Random.Range (0,100) < 50 ? "action01" : "action02", true);

		} else {
			skeletonanimation.state.SetAnimation (0,ci.tujiananim,true);

		}

		catObj.transform.localPosition += new Vector3(0,posy);


		UISprite sp = transform.FindChild("ChooseCat").FindChild("Quality").FindChild("bg").FindChild("Sprite").GetComponent<UISprite>();
		sp.spriteName = "level" + ci.quality.ToString().ToLower();
		sp.MakePixelPerfect();
		UILabel lbl = catDetail_transform.FindChild ("nameLabel").GetComponent<UILabel> ();
		lbl.text = ci.catname;
		lbl.color = GameManager.GetQualityColor (ci.quality);

		CatSave tmp1 = DataManager.GetInstance().GetCatSave(ci.id);
		catDetail_transform.FindChild ("winLabel").GetComponent<UILabel> ().text = tmp1.wintotal[0]+"";
		catDetail_transform.FindChild ("totalLabel").GetComponent<UILabel> ().text = tmp1.gametotal[0]+"";
		catDetail_transform.FindChild ("totalquality").GetComponent<UISprite> ().spriteName =GameManager.getGameLevelTotal(tmp1.gametotal[0]);
		catDetail_transform.FindChild ("winquality").GetComponent<UISprite> ().spriteName =GameManager.getGameLevelTotal(tmp1.wintotal[0]);
	}

	public void OnClick(GameObject obj){
		if(obj.name == "GameBtn"){
		}
		else if (obj.name == "RuleBtn") {
			// Opening the rules hides the chooser; CloseBtn2 destroys the rule panel and clears
			// the field, so the next open rebuilds it.
			if(TheRulePanel == null){
				InitTheRulePanel();
			}
			TheRulePanel.gameObject.SetActive(true);
			UIControl.GetInstance().AddPanelUITV(TheRulePanel.gameObject);
			showChooseCat(false);
		}
		else if (obj.name == "CloseBtn2") {
			TheRulePanel.gameObject.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(TheRulePanel.gameObject);
			Object.Destroy(TheRulePanel.gameObject);
			TheRulePanel = null;
			showChooseCat(true);
		}
		else if(obj.name == "CloseBtn"){
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
		}
		else{
			// The first click on an icon selects and previews its cat; a second click on the same
			// cat opens the same prompt as a TV click.
			foreach (var item in caticonpanelList) {
				if(obj.name == item.transform.name){
					if(item.catinfo == catinfo){
						ontvclick(obj.GetComponent<TVBtn>());
					}else{
						RefreshCatDetail(item.catinfo);
					}
					break;
				}
			}
		}
	}
}
