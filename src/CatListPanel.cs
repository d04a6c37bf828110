/*
 * Runs the cat list screen as a singleton. Init runs once, on the first Show: it wires the
 * operation menu's buttons and the sub-panels, and builds one CatListIconPanel per saved cat. Each
 * icon reports focus through ontvchoose and clicks through ontvclick. These store the current
 * catinfo/catsave and either refresh the detail panel of the current PanelType or open the
 * operation menu. The menu's button set, the TV direction mapping and the red points all depend on
 * NowPanelType and the current cat, so OpenPanel sets the type before RefreshChooseControlui runs.
 * OnClick dispatches every button by GameObject name.
 */
using System.Collections.Generic;
using System;
using JsonFx.Json;
using LitJson;
using UnityEngine;


public class CatListPanel : PanelBase
{

	//检测cat是否已经初始化
	//cat一旦初始化不再进行一次初始化
	//cat的初始化主要在于time，uigrid等等只需一次就可以（此次也就一次而已）
	//其他基本数据刷新操作皆对应单独的方法。
	public bool hasInit = false;
	//猫咪的scrollView
	private GameObject catScrollView;
	//根据类型显示的界面
	public enum PanelType
	{
		Team,//队伍
		CatInfo,//猫咪详情

	}
	/// <summary>
	/// Chooses which button set, direction mapping and detail panel are used; set only by
	/// OpenPanel.
	/// </summary>
	public PanelType NowPanelType;
	//assets中的猫咪操作界面，在猫咪列表中（Scroll）时显示在左侧，队伍选择时显示在右侧
	public GameObject chooseOperation;
	//-----------------------------------------------------

	//猫咪操作界面  猫咪详情页的按钮界面
	public GameObject CatInfochoose;
	//猫咪操作界面  猫咪阵容页的按钮界面
	public GameObject CatTeamchoose;
	//------猫咪详情页的按钮们
	//友好度按钮
	GameObject updatefriendshipBtn;
	//专长按钮
	GameObject updateskillBtn;
	//左侧按钮，喂食
	GameObject infoLeftBtn;
	//右侧按钮，切换至阵容选择页面
	GameObject infoRightBtn;
	//------猫咪阵容页按钮们
	//右侧按钮，切换至猫咪详情页
	GameObject teamRightBtn;
	//设置猫咪为上阵或下阵
	GameObject teamLeftBtn;
	GameObject teamUpBtn;
	GameObject teamDownBtn;
	//控制信息栏的ui变换
	private ControlUITV chooseControlui;
	//上下左右确认 五按键
	TVBtn chooseupbtn;
	TVBtn choosedownbtn;
	TVBtn chooseleftbtn;
	TVBtn chooserightbtn;
	TVBtn chooseenterbtn;
	TVBtn choosebackbtn;
	//占据界面25%部分的
	UISprite choosecatdi;
	UISprite choosecaticon;
	UISprite choosecatquality;

	//当前点击的猫咪
	public Vector3 catpos;
	/// <summary>
	/// The icon GameObject last reported through nowCatIcon; ontvclick moves focus back to it and
	/// ChooseOperationActive reads its red point.
	/// </summary>
	public GameObject catIcon;
	/// <summary>
	/// One panel per saved cat, in save order at creation; after ResetCats, index i shows
	/// catsaves[i].
	/// </summary>
	public List<CatListIconPanel> caticonpanelList = new List<CatListIconPanel>();
	//所有可用猫咪
	List<CatSave> catsaves = new List<CatSave>();
	//当前召唤猫咪的数据
	public CatSave catsave = new CatSave();
	//...以及buff数据。。
	public CatInfo catinfo = new CatInfo();
	public CatListPanel()
	{
	}
	private static CatListPanel _instance = new CatListPanel();
	public static CatListPanel GetInstance()
	{
		return _instance;
	}
	MonoComponent mono;
	/// <summary>
	/// The hasInit guard makes a second call return at once, so listeners are never subscribed
	/// twice.
	/// </summary>
	public void Init()
	{
		Debug.Log("CatListPanel ~~~~~~ init");
		if (!hasInit) {
			hasInit = true;
		} else {
			return;
		}
		//猫咪操作界面
		chooseOperation = transform.FindChild ("CatDetail").FindChild ("ChooseOperation").gameObject;
		chooseControlui = chooseOperation.GetComponent<ControlUITV> ();
		chooseOperation.transform.FindChild ("CloseBtn2").GetComponent<UIEventListener> ().onClick += OnClick;
		choosebackbtn = chooseOperation.transform.FindChild ("CloseBtn2").GetComponent<TVBtn> ();

		choosecatdi = chooseOperation.transform.FindChild ("Cat").GetComponent<UISprite> ();
		choosecaticon = chooseOperation.transform.FindChild ("Cat").FindChild ("icon").GetComponent<UISprite> ();
		choosecatquality = chooseOperation.transform.FindChild ("Cat").FindChild ("Sprite").GetComponent<UISprite> ();
		//猫咪信息详情页的按钮
		CatInfochoose = chooseOperation.transform.FindChild ("CatInfochoose").gameObject;
		updatefriendshipBtn = CatInfochoose.transform.FindChild ("UpdateFriendShipBtn").gameObject;
		updatefriendshipBtn.GetComponent<UIEventListener> ().onClick += OnClick;
		updateskillBtn = CatInfochoose.transform.FindChild ("UpdateSkillBtn").gameObject;
		updateskillBtn.GetComponent<UIEventListener> ().onClick += OnClick;
		infoLeftBtn = CatInfochoose.transform.FindChild ("infoLeftBtn").gameObject;
		infoLeftBtn.GetComponent<UIEventListener> ().onClick += OnClick;
		infoRightBtn = CatInfochoose.transform.FindChild ("infoRightBtn").gameObject;
		infoRightBtn.GetComponent<UIEventListener> ().onClick += OnClick;

		//猫咪队伍操作界面的按钮
		CatTeamchoose = chooseOperation.transform.FindChild ("CatTeamchoose").gameObject;
			
		teamRightBtn = CatTeamchoose.transform.FindChild ("teamRightBtn").gameObject;
		teamRightBtn.GetComponent<UIEventListener> ().onClick += OnClick;
		teamLeftBtn = CatTeamchoose.transform.FindChild ("teamLeftBtn").gameObject;
		teamLeftBtn.GetComponent<UIEventListener> ().onClick += OnClick;
		teamUpBtn = CatTeamchoose.transform.FindChild ("teamUpBtn").gameObject;
		teamUpBtn.GetComponent<UIEventListener> ().onClick += OnClick;
		teamDownBtn = CatTeamchoose.transform.FindChild ("teamDownBtn").gameObject;
		teamDownBtn.GetComponent<UIEventListener> ().onClick += OnClick;
		// The three sub-panel singletons are given their transforms under CatDetail before their
		// own Init calls.
		updateskillPanel.GetInstance().transform = transform.FindChild("CatDetail").FindChild("UpdateSkillPanel");
		updateskillPanel.GetInstance().Init();
		UpdateFriendShipPanel.GetInstance().transform = transform.FindChild("CatDetail").FindChild("UpdateFriendShipPanel");
		UpdateFriendShipPanel.GetInstance().Init();
		EatInfoPanel.GetInstance ().transform = transform.FindChild ("CatDetail").transform.FindChild ("EatInfoPanel");
		EatInfoPanel.GetInstance().Init();

		//猫咪列表
		catScrollView = transform.FindChild ("Scroll View").gameObject;
		//主界面关闭按钮
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		// InitCats needs catScrollView, so the scroll view lookup must come before it.
		InitCats();

		mono = transform.GetComponent<MonoComponent>();
		// Update only accumulates the timer that canVoice reads.
		mono.OnUpdate += Update;
	}
	public override void Show(bool b)
	{
		if (b&&!hasInit) {
			Init ();
		}
		base.Show (b);
	}
	float timer;
	public void Update(float sincestartup){
		timer += Time.deltaTime;
	}
	/// <summary>
	/// Acts as a cooldown: returns true at most once per interval longer than 2 seconds and
	/// restarts the count. For example, calls at 1.5 s and 2.1 s since the last reset give false
	/// and then true.
	/// </summary>
	public bool canVoice(){
		if (timer > 2) {
			timer = 0;
			return true;
		}
		return false;
	}
	//初始化所有猫咪按钮
	private void InitCats(){
	GameObject cat = Resources.Load("Prefabs/UI/Cat") as GameObject;

	if ((bool)cat)
	{
	Transform supergrid = catScrollView.transform.FindChild("UIGrid");
				int index = 0;
				TVBtn[] temp = new TVBtn[DataManager.GetInstance ().catsavedata.catssave.Count];
	foreach (CatSave thecatsave in DataManager.GetInstance().catsavedata.catssave)
	{
						GameObject go = supergrid.FindChild ("Cat0" + thecatsave.id).gameObject;
		go.transform.localScale = Vector3.one;
		// Lays out four columns 105 apart and rows 120 apart; index 5 gives column 1, row 1, so x
		// = -150 + 105 = -45 and y = 830 - 120 = 710.
		go.transform.localPosition = new Vector3(-150+105*(index%4), 830-120*(index/4), 0);

		CatListIconPanel catIconPanel = new CatListIconPanel ();
		catIconPanel.transform = go.transform;
		catIconPanel.Init ();
		catIconPanel.Reset (thecatsave,false);
		caticonpanelList.Add (catIconPanel);

		temp [index] = catIconPanel.transform.GetComponent<TVBtn> ();
						temp [index].isScrollViewBTN = true;
						temp [index].touchToOnClick = false;
						// Focus and click on each icon's TVBtn go to that icon's own methods,
						// which forward to this panel.
						temp[index].tvonchoose = catIconPanel.ontvchoose;
						temp[index].tvonclick = catIconPanel.ontvclick;
						index++;
	}
	//该数组需传入所有猫的TVBtn
					catScrollView.transform.GetComponent<ControlUITV> ().refreshButtonsTable (temp, index, 4, 0, 0, 0);
	}
	}
	//刷新所有猫的
	public void ResetCats(){
		// Rebuilds catsaves from open cats only and sorts it, then rebinds the icons in order.
		// Icons beyond the number of open cats are hidden rather than removed.
		if (!hasInit) {
			return;
		} 
		catsaves.Clear ();
		foreach (var onecatsave in DataManager.GetInstance().catsavedata.catssave)
		{
						var onecat = DataManager.GetInstance ().GetCat (onecatsave.id);
						if (onecat.open) {
								catsaves.Add (onecatsave);
						}
		}
		GameManager.SortCat (catsaves);
		for (int i=0;i<caticonpanelList.Count;i++) {
			if(i<catsaves.Count){
				caticonpanelList[i].Reset(catsaves[i],false);
			}else{
				caticonpanelList[i].Show(false);
			}
		}
	}
	/// <summary>
	/// A cat's red point is lit if it is in the battle member list while any nuts are saved, or if
	/// its id appears in either given list. It does nothing before Init or when no cats are listed.
	/// </summary>
	public void ResetCatsRedpoint(List<CatSave> CanUpSkill,List<CatSave> CanUpFriendShip)
	{
		if (!hasInit||catsaves.Count==0) {
			return;
		} 
		// battlemember holds comma-separated cat ids, and an id of 0 is skipped as an empty slot.
		string[] strs = DataManager.GetInstance().catsavedata.account.battlemember.Split(',');
		for (int i=0;i<caticonpanelList.Count;i++) {
			bool flag = false;
			foreach(string str in strs){ 
				int id = int.Parse(str);
				if(id != 0 && i<catsaves.Count && id== catsaves[i].id ){
					if(DataManager.GetInstance().catsavedata.nutssave.Count>0)
					{
						flag = true;
					}
				}
			}
			// The guard keeps hidden icons, those beyond catsaves, from indexing past the list;
			// their red point is set to false.
			if(i<catsaves.Count)
			{
				foreach(var cs in CanUpSkill)
				{
					if(catsaves[i].id == cs.id)
						flag = true;
				}
				foreach(var cs in CanUpFriendShip)
				{
					if(catsaves[i].id == cs.id)
						flag = true;
				}
			}
			// Icons without a redpoint child are left alone.
			if(caticonpanelList[i].transform.FindChild("redpoint"))
			{
				caticonpanelList[i].transform.FindChild("redpoint").gameObject.SetActive(flag);
			}
		}
	}
	void refreshChooseCatIcon(){
		choosecaticon.spriteName = catinfo.image;
		string pin = catinfo.quality.ToString ();
		choosecatdi.spriteName = pin;
		choosecatquality.spriteName = "level" + pin.ToLower ();
		choosecatquality.MakePixelPerfect ();
		choosecatquality.transform.localScale = Vector3.one*0.8f;
	}
	//点击猫咪刷新操作选项；
	void onclickRefreshInfo(){
		RefreshChooseOperation ();
		refreshChooseCatIcon ();
		ChooseOperationActive (true);
	}
	//刷新操作界面的选项：详情页或阵容页
	void RefreshChooseOperation  () {
		// In detail mode the left, up and down indicators are all white. In team mode the left and
		// right buttons show only for an owned cat (level above zero), and the indicators grey out
		// and the buttons darken the action that does not apply to the cat's battle state.
		if (NowPanelType == PanelType.CatInfo) {
				chooseOperation.transform.FindChild ("circle").FindChild ("left").GetComponent<UISprite> ().color = Color.white;
				chooseOperation.transform.FindChild ("circle").FindChild ("up").GetComponent<UISprite> ().color = Color.white;
				chooseOperation.transform.FindChild ("circle").FindChild ("down").GetComponent<UISprite> ().color = Color.white;

			} else if (NowPanelType == PanelType.Team) {
				if(catsave.lv>0)
				{
					teamLeftBtn.SetActive(true);
					teamRightBtn.SetActive(true);
				}else
				{
					teamLeftBtn.SetActive(false);
					teamRightBtn.SetActive(false);
				}
				if(DataManager.GetInstance ().isOnBattle (catinfo.id)){
					chooseOperation.transform.FindChild ("circle").FindChild ("left").GetComponent<UISprite> ().color = Color.white;
					chooseOperation.transform.FindChild ("circle").FindChild ("up").GetComponent<UISprite> ().color = Color.grey;
					chooseOperation.transform.FindChild ("circle").FindChild ("down").GetComponent<UISprite> ().color = Color.white;
					teamLeftBtn.transform.FindChild("dark").gameObject.SetActive(false);
					teamUpBtn.transform.FindChild("dark").gameObject.SetActive(true);
					teamDownBtn.transform.FindChild("dark").gameObject.SetActive(false);
				}else{
					chooseOperation.transform.FindChild ("circle").FindChild ("left").GetComponent<UISprite> ().color = Color.grey;
					chooseOperation.transform.FindChild ("circle").FindChild ("up").GetComponent<UISprite> ().color = Color.white;
					chooseOperation.transform.FindChild ("circle").FindChild ("down").GetComponent<UISprite> ().color = Color.grey;
					teamLeftBtn.transform.FindChild("dark").gameObject.SetActive(true);
					teamUpBtn.transform.FindChild("dark").gameObject.SetActive(false);
					teamDownBtn.transform.FindChild("dark").gameObject.SetActive(true);
				}
		}
	}
	
	/**
	 *红点消息:totleList.FindChild("CatDetail").FindChild("ChooseOperation").FindChild("CatInfochoose").FindChild("infoLeftBtn").FindChild("redpoint");
	 *	   进入选项卡时刷新
	 */
	public void RefreshRedPointFruit(){
		if(DataManager.GetInstance().catsavedata.nutssave.Count>0)
		{
			infoLeftBtn.transform.FindChild("redpoint").gameObject.SetActive(true);
		}else{
			infoLeftBtn.transform.FindChild("redpoint").gameObject.SetActive(false);
		}
	}
	/**
	 *专长按钮红点:进入选项卡时刷新
	 */
	public void RefreshRedPointUpSkill(){
		bool candisplay =false;
		if (catsave != null && catinfo != null) {
						for (int i = 0; i < catinfo.skillList.Count; i++) {
				// Skill i is counted only once the level reaches i*10; with level 15, skills 0 and
				// 1 are checked and the loop stops at skill 2.
				if (i * 10 > catsave.lv) {
					break;
				}

								CatSkillInfo cs = DataManager.GetInstance ().GetCatSkill (catinfo.skillList [i]);

								// The point lights if any unlocked skill is below its max level
								// and the shared rope count covers the next upgrade's cost.
								if (catsave.skillslevel [i] < cs.maxlevel) {
										int needrope = GameManager.getSkillNeed (catsave.skillslevel [i]);
					//所有猫的搓绳数量
										int nowrope = DataManager.GetInstance ().catsavedata.account.rope;
										if (needrope <= nowrope) {
												candisplay = true;
										}
								}
				
						}
				}
		if(updateskillBtn.transform.FindChild("redpoint"))
		{
		updateskillBtn.transform.FindChild("redpoint").gameObject.SetActive(candisplay);
		}
	}
	/**
	 *好感度按钮红点:进入选项卡时刷新
	 */
	public void RefreshRedPointFriendShip(){
		bool candisplay =false;
		// Friendship level 20 is treated as the cap. Below it, each of the three toy counts must
		// be at least the next level's cost.
		if (catsave != null && catinfo != null && catsave.friendshiplevel<20) {
			CatFriendShip fs = DataManager.GetInstance().GetCatFriendShip(catinfo, catsave.friendshiplevel);
			if(DataManager.GetInstance().catsavedata.account.toy01count>=fs.cost
			   &&DataManager.GetInstance().catsavedata.account.toy02count>=fs.cost&&DataManager.GetInstance().catsavedata.account.toy03count>=fs.cost)
				candisplay=true;
			
					}
		if(updatefriendshipBtn.transform.FindChild("redpoint"))
		{
				updatefriendshipBtn.transform.FindChild("redpoint").gameObject.SetActive(candisplay);
		}
	}
	
	//直接切换
	public void ChooseOperationActive(bool act){
				// Acts only when the visible state actually changes, so repeated calls do not
				// register or close the menu twice with UIControl.
				if (chooseOperation.activeSelf != act) {
						if (act) {
								RefreshRedPointFruit();
								RefreshRedPointUpSkill();
								RefreshRedPointFriendShip();
								// Mirrors the selected icon's red point onto the team-mode right
								// button.
								if((bool)catIcon.transform.FindChild("redpoint")){
									if(catIcon.transform.FindChild("redpoint").gameObject.activeSelf){
										if((bool)teamRightBtn.transform.FindChild("redpoint")){
										teamRightBtn.transform.FindChild("redpoint").gameObject.SetActive(true);
										}
									}else{
										if((bool)teamRightBtn.transform.FindChild("redpoint")){
										teamRightBtn.transform.FindChild("redpoint").gameObject.SetActive(false);
										}
									}
								}
								chooseOperation.SetActive (true);
								// While GameManager.isGuding is set, the menu is shown or hidden
								// without being added to or removed from UIControl.
								if (!GameManager.isGuding) {
										UIControl.GetInstance ().AddPanelUITV (chooseOperation,null);
								}
						} else {
								chooseOperation.SetActive (false);
								if (!GameManager.isGuding) {
										UIControl.GetInstance ().ClosePanelUITV (chooseOperation);
								}
				
						}
				}
	}
	//点击详情的时候刷新tv上下左右确认btn
	private void RefreshChooseControlui(){
		if (NowPanelType==PanelType.Team) {
				CatInfochoose.SetActive (false);
				CatTeamchoose.SetActive (true);
				chooseupbtn = teamUpBtn.GetComponent<TVBtn> ();
				choosedownbtn = teamDownBtn.GetComponent<TVBtn> ();
				chooseleftbtn = teamLeftBtn.GetComponent<TVBtn> ();
				chooserightbtn = teamRightBtn.GetComponent<TVBtn> ();
				chooseenterbtn = null;
				chooseControlui.refreshSetClickBtn (true,chooseupbtn, choosedownbtn, chooseleftbtn, chooserightbtn, chooseenterbtn, choosebackbtn);
		} else if (NowPanelType == PanelType.CatInfo) {
				CatInfochoose.SetActive (true);
				CatTeamchoose.SetActive (false);
				chooseupbtn = updateskillBtn.GetComponent<TVBtn> ();
				choosedownbtn = updatefriendshipBtn.GetComponent<TVBtn> ();
				chooseleftbtn = infoLeftBtn.GetComponent<TVBtn> ();
				chooserightbtn = infoRightBtn.GetComponent<TVBtn> ();
				chooseenterbtn = null;
				chooseControlui.refreshSetClickBtn (true,chooseupbtn, choosedownbtn, chooseleftbtn, chooserightbtn, chooseenterbtn, choosebackbtn);
		}
	}
	/**
	 * 点击队伍按钮或猫咪信息按钮时
	 */
	public void OpenPanel(int type ){
		ResetCats ();
		if (type==0) {//team
				NowPanelType = PanelType.Team;
				CatTeamPanel.GetInstance ().Show (true);
		((ControlUITV)transform.FindChild ("Scroll View").GetComponent<ControlUITV> ()).upControl = CatTeamPanel.GetInstance ().transform.FindChild ("rule/RuleBtn").GetComponent<ControlUITV> ();
				CatInfoPanel.GetInstance ().Show (false);
				CatTeamPanel.GetInstance ().RefreshBattleMember ();
				//刷新阵容
				//刷新猫咪队伍详细页上面的技能描述
				if(catinfo.id!=0)
			//catinfo为当前界面点击的猫咪
				CatTeamPanel.GetInstance ().RefreshCatDetail (catinfo,catsave);

		} else if (type==1) {//catinfo
				NowPanelType = PanelType.CatInfo;
				CatInfoPanel.GetInstance().Show(true);
			OutSideOperationPanel.GetInstance().RefreshRedpointCat();
		((ControlUITV)transform.FindChild ("Scroll View").GetComponent<ControlUITV> ()).upControl = CatInfoPanel.GetInstance ().transform.FindChild ("rule/RuleBtn").GetComponent<ControlUITV> ();
				CatTeamPanel.GetInstance().Show(false);
				//刷新猫咪详细页
				if(catinfo.id!=0)
				CatInfoPanel.GetInstance ().RefreshCatDetailOnChoose (catinfo,catsave);
			EatInfoPanel.GetInstance().RefreshFruit();
 		}



		// Must come after NowPanelType is set, so the menu maps the buttons of the new mode.
		RefreshChooseControlui ();
		if (!GameManager.isGuding) {
			ChooseOperationActive(false);
			UpdateFriendShipPanel.GetInstance ().Show (false);
			updateskillPanel.GetInstance ().Show (false); 
			EatInfoPanel.GetInstance().Show(false);
		}
	}
	//关闭
	public void ClosePanel(){
		Show(false);
		CatTeamPanel.GetInstance ().Show (false);
		CatInfoPanel.GetInstance ().Show (false);
		OutSideOperationPanel.GetInstance().RefreshRedpointTeam();
	}

	//---点击猫咪按钮的回调，所有猫共用的统一回调函数。
	public void ontvchoose(CatInfo ci, CatSave cs,Vector3 pos)
	{
		catinfo = ci;
		catsave = cs;
		catpos = pos;//(-125,5)or(100,5)
		if (NowPanelType == PanelType.Team) {
						//刷新猫咪队伍详细页上面的技能描述
			CatTeamPanel.GetInstance().RefreshCatDetail(catinfo,catsave);
				} else if (NowPanelType == PanelType.CatInfo) {
			CatInfoPanel.GetInstance().RefreshCatDetailOnChoose(ci,cs);
				}
	}
		public void nowCatIcon(GameObject caticon){
		catIcon = caticon;
	}
	/// <summary>
	/// Works with ontvchoose, which sets catinfo when an icon gains focus. A click on a cat other
	/// than the current one only moves the scroll view's focus back to the stored icon. A click on
	/// the current cat opens the menu if the menu is closed and this panel is active, but only for
	/// an owned cat or one whose favor has reached the required value; otherwise, in detail mode,
	/// it refreshes the detail panel.
	/// </summary>
	public void ontvclick(CatInfo ci, CatSave cs,Vector3 pos){
		if (ci.id != catinfo.id) {
			if(catIcon!=null){
				transform.FindChild("Scroll View").GetComponent<ControlUITV>().ChangeChooseBtn(catIcon.GetComponent<TVBtn>());
			}
			return;
		}
		if (ci.id == catinfo.id && !chooseOperation.activeSelf&&transform.gameObject.activeSelf) {

			if(cs.lv>0 || cs.favor>=ci.favor){
			onclickRefreshInfo ();

			}else{
				NoticePanel.GetInstance().Notice01("喵咪未领养 快去提升好感度吧~");
			}
		}else if (NowPanelType==PanelType.CatInfo)
		{
			CatInfoPanel.GetInstance().RefreshCatDetail(ci,cs);
		}
		catpos = pos;//(-125,5)or(100,5)
		catinfo = ci;
		catsave = cs;
	}

	/// <summary>
	/// Buttons are told apart by GameObject name. The upgrade, feed and team actions are refused
	/// for a cat on which isSendingCat is set.
	/// </summary>
	private void OnClick(GameObject obj){
		if (obj.name == "CloseBtn") {//close主界面
			ClosePanel ();
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
			MatchReadyPanel.GetInstance().refreshbattleMember();
		}
		if (obj.name == "CloseBtn2") {//
			ChooseOperationActive(false);
		}
		if (obj.name == "UpdateFriendShipBtn") {//升级友好度
			if(DataManager.GetInstance().isSendingCat(catinfo.id)){
				NoticePanel.GetInstance().Notice01("猫咪已经在做其他任务了");
				return;
			}
			UpdateFriendShipPanel.GetInstance ().RefreshFriendShip (catinfo,catsave);
		}
		if (obj.name == "UpdateSkillBtn") {//专长
			if(DataManager.GetInstance().isSendingCat(catinfo.id)){
				NoticePanel.GetInstance().Notice01("猫咪已经在做其他任务了");
				return;
			}
			updateskillPanel.GetInstance ().RefreshSkill (catinfo,catsave);
		}
		//猫咪详情页中的
		if (obj.name == "infoLeftBtn") {//喂食
			if(DataManager.GetInstance().isSendingCat(catinfo.id)){
				NoticePanel.GetInstance().Notice01("猫咪已经在做其他任务了");
				return;
			}
			EatInfoPanel.GetInstance().ClearUIList();
			EatInfoPanel.GetInstance().Show(true);
			EatInfoPanel.GetInstance().Reset(catsave);
			// The feeding panel is reset and filled for the current catsave and then given its
			// default TV focus.
			EatInfoPanel.GetInstance().RefreshCatDetai(DataManager.GetInstance().GetCat(catsave.id),catsave);
			if(!GameManager.isGuding)
			UIControl.GetInstance().AddPanelUITV(EatInfoPanel.GetInstance().transform.gameObject,null);
			EatInfoPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1,1);
		}
		if (obj.name == "infoRightBtn") {//切换至阵容页
			ChooseOperationActive(false);
			OpenPanel(0);
			CatTeamPanel.GetInstance().RefreshBattleMember();
		}
		//猫队伍页中的
		if (obj.name == "teamLeftBtn") {//从队伍中移除猫咪
			if(DataManager.GetInstance().isSendingCat(catinfo.id)){
				NoticePanel.GetInstance().Notice01("猫咪已经在做其他任务了");
				return;
			}
			// Only an owned cat that is already in the lineup gets past these checks; the menu
			// then closes and the team panel's openupbattle opens.
			if(catsave.lv<=0){
				NoticePanel.GetInstance().Notice01("未拥有猫咪");
				return;
			}
			if(DataManager.GetInstance ().isOnBattle (catinfo.id)){
				ChooseOperationActive(false);
				CatTeamPanel.GetInstance().RefreshBattleMember();
				CatTeamPanel.GetInstance().openupbattle();
			}else{
				NoticePanel.GetInstance().Notice01("猫咪不在阵容上");
			}
		}
		if (obj.name == "teamRightBtn") {//切换至猫信息
			ChooseOperationActive(false);
			OpenPanel(1);
		}
		if (obj.name == "teamUpBtn") {// 上阵猫咪 调用CatTeampanel里的openupbattle
			if(DataManager.GetInstance().isSendingCat(catinfo.id)){
				NoticePanel.GetInstance().Notice01("猫咪已经在做其他任务了");
				return;
			}
			if(!DataManager.GetInstance().isOnBattle(catinfo.id)){
				ChooseOperationActive(false);
				CatTeamPanel.GetInstance().RefreshBattleMember();
				CatTeamPanel.GetInstance().openupbattle ();
			} else {
				NoticePanel.GetInstance().Notice01("喵咪已参赛");
			}
		}
		if (obj.name == "teamDownBtn") {// 猫咪下阵
			if (DataManager.GetInstance ().isOnBattle (catinfo.id)) {
				DataManager.GetInstance().DownBattleMember(catinfo.id);
				CatTeamPanel.GetInstance().RefreshBattleMember();
				// After leaving the lineup, the icons are rebound so that their labels drop the
				// match marker, and the menu options are recomputed before the menu closes.
				ResetCats();
				RefreshChooseOperation ();
				ChooseOperationActive(false);
			} else {
				NoticePanel.GetInstance().Notice01("猫咪不在阵容上");
			}
		}
	}

	/// <summary>
	/// Guide-mode version of going into the lineup: a full lineup opens the team panel's selection,
	/// while otherwise the cat is added directly and the icons are refreshed.
	/// </summary>
	public void GuideUpMember(){
		if (!DataManager.GetInstance().isOnBattle(catinfo.id) ) {
			if(DataManager.GetInstance().BattleMemberFull()){
				ChooseOperationActive(false);
				CatTeamPanel.GetInstance().RefreshBattleMember();
				CatTeamPanel.GetInstance().openupbattle ();
			}else{
				ChooseOperationActive(false);
				DataManager.GetInstance().UpBattleMember(catinfo.id);
				CatTeamPanel.GetInstance().RefreshBattleMember();
				ResetCats();
			}
		}
	}
	public void GuideEatInfo(bool b){
		EatInfoPanel.GetInstance().Show(true);

		EatInfoPanel.GetInstance().Reset(catsave);
		EatInfoPanel.GetInstance().RefreshCatDetai(DataManager.GetInstance().GetCat(catsave.id),catsave);

	}
}
