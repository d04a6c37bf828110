/*
 * Runs the game's on-screen UI: it switches between the garden, house, outside and fight UI roots,
 * keeps a 20-slot stack of open panels for each scene, and moves keyboard or controller focus
 * between ControlUITV components. Init must run first: it finds the child roots, gives each panel
 * singleton its transform, shows the root for GameManager.gamemode, and builds the "UI" spawn
 * pool. Panel calls (Add, Close, ChangeTop, DeleteAfter) edit the shared static NowShowPanelList
 * and then go through ChangePanelUITV and ChangeControlUITV, which decide which control is focused
 * and when it is enabled. The remaining Init* methods spawn pooled, tweened popups such as score,
 * money and speech bubbles.
 */
using UnityEngine;
using System.Collections;

public class UIControl : PanelBase {
	
	/// <summary>
	/// Set in Init; the delayed popup coroutines (InitGetScore, InitGetScoreSend, InitSkill) run on
	/// it, so calling them before Init fails.
	/// </summary>
	private MonoComponent mono;
	private static UIControl _instance = new UIControl();
	
	private PathologicalGames.SpawnPool pool;
	
	public GameApplication gameapplicationthis;
	// 暂时操作的ui
	//panel类型的位于每个场景ui最底层 比如outsideUI
	// 当前显示的panel类型的ui 
	public static ControlUITV NowShowPanelUITV;
	// 当前显示处于操作状态ui
	public static ControlUITV NowShowControlUITV;
	// 上一次显示的不属于panel类型的子ui NowShowControlUITV.WhereToMeControlUITV;
	public static ControlUITV LastShowControlUITV;
	//panel 类型的ui数组 dontchange放置点
	public static ControlUITV[] NowShowPanelList = new ControlUITV[20];
	
	// 当前显示的场景ui
	private GameObject NowScenes;
	/// <summary>
	/// Name of the current scene root. Once set, ChangeScenesUITV treats later switches as returns
	/// to remembered scenes instead of a first entry.
	/// </summary>
	private string NowScenesString;
	//panel类型的ui数组 各个场景的panel记忆功能,从最低向最高增序,用0来记忆占位,数组遍历顺序倒序
	private ControlUITV[] gardenUIPanelList = new ControlUITV[20];
	/// <summary>
	/// These arrays are stored and handed out by reference, never copied. After a switch,
	/// NowShowPanelList and the matching per-scene field are the same array, so edits to the live
	/// stack are already in the scene's memory.
	/// </summary>
	private ControlUITV[] outsideUIPanelList = new ControlUITV[20];
	private ControlUITV[] houseUIPanelList = new ControlUITV[20];
	
	/// <summary>
	/// CanExitGame is rewritten on every ChangePanelUITV: true only while the top panel is the
	/// outside, garden or house root itself.
	/// </summary>
	public static bool CanResponseKeyControlUITV = true;
	public static bool CanExitGame = false;
	private GameObject gardenUI;
	private GameObject outsideUI;
	private GameObject houseUI;
	private GameObject fightUI;
	
	private GameObject loadingUI;
	
	private Transform commonTrans;
	
	/// <summary>
	/// Returns the one static instance; Init must have been called on it before any other member is
	/// used.
	/// </summary>
	public static UIControl GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Order matters: the panel transforms are wired before ShowUI runs so the first scene switch
	/// has its panels; AddUIToPool comes after ShowUI, and the lianmu tweens and tips label are
	/// found last, so OpenLianmu and CloseLianMu work only after Init has finished.
	/// </summary>
	public void Init (GameApplication gameapplication)
	{
		gameapplicationthis = gameapplication;
		mono = transform.GetComponent<MonoComponent>();
		GameManager.uicamera = transform.FindChild ("Camera").GetComponent<Camera>();
		
		gardenUI = transform.FindChild("GardenUI").gameObject;
		outsideUI = transform.FindChild("OutSideUI").gameObject;
		houseUI = transform.FindChild("HouseUI").gameObject;
		fightUI = transform.FindChild("FightUI").gameObject;
		loadingUI = transform.FindChild("LoadUI").gameObject;
		
		//这个是文本提示框UI层，而不是联木UI层
		loadingPanel.GetInstance().transform = loadingUI.transform.FindChild("loadingPanel");
		
		// Panels here that get an Init call also get their transform first, because each Init
		// reads from that transform.
		loadingPanel.GetInstance().Init ();
		
		AccountPanel.GetInstance().transform = transform.FindChild("AccountPanel");
		AccountPanel.GetInstance().Init ();
		
		//outsideUI
		OutSideOperationPanel.GetInstance().transform = transform.FindChild("OutSideUI").FindChild("OutSideOperation");
		OutSideOperationPanel.GetInstance().Init (gameapplication);
		
		//houseUI
		HouseOperationPanel.GetInstance().transform = transform.FindChild("HouseUI").FindChild("HouseOperation");
		
		//gardenUI
		GardenOperationPanel.GetInstance().transform  = transform.FindChild("GardenUI").FindChild("GardenOperation");
		
		//fightUI
		FightOperationPanel.GetInstance().transform = transform.FindChild("FightUI").FindChild("FightOperation");

		
		NoticeRewardPanel.GetInstance().transform = transform.FindChild("NoticeReward");
		NoticePanel.GetInstance().transform = transform.FindChild("NoticePanel");
		DailyRewardPanel.GetInstance().transform = transform.FindChild ("DailyReward");
		VIPRewardPanel.GetInstance().transform = transform.FindChild ("Reward");
		
		commonTrans = transform.FindChild("Common");
		
		PayPanel.GetInstance().transform = commonTrans.FindChild ("PayPanel");
		PayPanel.GetInstance().Init ();
		
		VipPrivilegePanel.GetInstance().transform  = commonTrans.FindChild ("VipPrivilegePanel");
		TopPanel.GetInstance().transform  = commonTrans.FindChild ("TopPanel");
		
		MengZhuPanel.GetInstance().transform = commonTrans.FindChild ("MengZhuPanel");
		TopRewardPanel.GetInstance().transform = commonTrans.FindChild ("TopRewardPanel");
		
		JiangliPanel.GetInstance().transform = commonTrans.FindChild ("JiangliPanel");
		JiangliPanel.GetInstance().Init();
		
		ActivityPanel.GetInstance ().transform = commonTrans.FindChild ("ActivitiesPanel");
		ActivityPanel.GetInstance ().InitPubObj ();
		
		SendPanel.GetInstance().transform = commonTrans.FindChild ("SendPanel");
		
		ChangeScenePanel.GetInstance().transform = commonTrans.FindChild ("ChangeScenePanel");
		ChangeScenePanel.GetInstance().Init (gameapplication);
		
		CatListPanel.GetInstance().transform = commonTrans.FindChild ("CatListPanel");
		CatTeamPanel.GetInstance().transform = commonTrans.FindChild ("CatTeamPanel");
		CatInfoPanel.GetInstance().transform = commonTrans.FindChild ("CatInfoPanel");
		
		FirstGiftPanel.GetInstance().transform = commonTrans.FindChild ("FirstGiftPanel");
		
		// Activates the root for the current game mode and gives it focus through ChangeScenesUITV
		// before any popup can be spawned.
		ShowUI();
		
		//把所有ui加到ui池里面
		AddUIToPool();
		
		// Every TweenPosition under the "lianmu" child, driven together by OpenLianmu and
		// CloseLianMu.
		lianmu = transform.FindChild("lianmu").GetComponentsInChildren<TweenPosition>();
		tipsLabel = transform.FindChild("lianmu").FindChild("loading").FindChild("Label").GetComponent<UILabel>();
	}
	
	/// <summary>
	///  @time 可能导致隐患,这个切换scene的方法有可能处于脚本加载时调用所以改成处理时间足够后触发
	/// </summary>
	public void ShowUI ()
	{
		// Garden, house and outside each turn on the common layer and their own root and then
		// switch the panel stack to it. Fight hides the common layer, skips ChangeScenesUITV,
		// stops background music now and queues the battle track 4 seconds later. In fight, focus
		// is turned off unless GameManager.isGuding is set.
		switch(GameManager.gamemode){
		case GameMode.GARDEN:
			commonTrans.gameObject.SetActive (true);
			gardenUI.SetActive (true);
			houseUI.SetActive (false);
			outsideUI.SetActive (false);
			fightUI.SetActive (false);
			ChangeScenesUITV(gardenUI);
			break;
		case GameMode.HOUSE:
			commonTrans.gameObject.SetActive (true);
			gardenUI.SetActive (false);
			houseUI.SetActive (true);
			outsideUI.SetActive (false);
			fightUI.SetActive (false);
			ChangeScenesUITV(houseUI);
			break;
		case GameMode.OUTSIDE:
			commonTrans.gameObject.SetActive (true);
			gardenUI.SetActive (false);
			houseUI.SetActive (false);
			outsideUI.SetActive (true);
			fightUI.SetActive (false);
			ChangeScenesUITV(outsideUI);
			break;
		case GameMode.FIGHT:
			gardenUI.SetActive (false);
			houseUI.SetActive (false);
			outsideUI.SetActive (false);
			fightUI.SetActive (true);
			commonTrans.gameObject.SetActive (false);
			if (!GameManager.isGuding)
				NowShowControlUITV.enabled = false;
			transform.GetComponent<MonoComponent>().StartCoroutine(WaitFoPlaymusic(4.0f));
			SoundManager.GetInstance().SetPlayBackgroundMusic (false);
			break;
		}
	}
	
	/// <summary>
	/// Reads GameManager.gamemode after the wait, not when the coroutine starts. If the mode
	/// changes within the delay, the track for the new mode plays.
	/// </summary>
	private IEnumerator WaitFoPlaymusic(float timelength){
		yield return new WaitForSeconds(timelength);
		switch(GameManager.gamemode){
		case GameMode.GARDEN:
			SoundManager.GetInstance().SetBackgroundMusic ("town");
			break;
		case GameMode.HOUSE:
			SoundManager.GetInstance().SetBackgroundMusic ("Bg2");
			break;
		case GameMode.OUTSIDE:
			SoundManager.GetInstance().SetBackgroundMusic ("Bg2");
			break;
		case GameMode.FIGHT:
			SoundManager.GetInstance().SetBackgroundMusic ("battle");
			break;
		}
	}
	
	//	场景ui切换时,保存此场景内的ui打开顺序,并填充切换到场景内的ui地址数组
	private void saveScenesPanelList ( GameObject Scene,ControlUITV[] panellist)
	{
		// Stores the array reference under the matching scene field. The fight root has no field,
		// so its stack is never remembered; a later return to fight starts from a fresh array.
		NowScenes = Scene;
		if (Scene == gardenUI.gameObject) {
			gardenUIPanelList = panellist;
		}
		if (Scene == houseUI.gameObject) {
			houseUIPanelList = panellist;
		}
		if (Scene == outsideUI.gameObject) {
			outsideUIPanelList = panellist;
		}
		if (Scene == fightUI.gameObject) {
			return;
		}
	}
	
	// 场景的panel类型的ui列表
	public void writePanelList(string Scene,string type,GameObject uiPanel,GameObject controluitv)
	{
		// Only "outsideUI" and "houseUI" select a stored stack. Any other name leaves Scenes null
		// and edits a new array that is then thrown away.
		GameObject Scenes = null;
		ControlUITV[] PanelList = new ControlUITV[20];
		if (Scene == "outsideUI") {
			Scenes = outsideUI;
			PanelList = outsideUIPanelList;
		}else if(Scene == "houseUI"){
			Scenes = houseUI;
			PanelList = houseUIPanelList;
		}
		if (type == "add" && uiPanel != null && uiPanel.GetComponent<ControlUITV> () != null) {
			if (PanelList [0] == null) {
				PanelList [0] = Scenes.GetComponent<ControlUITV> ();
			}
			// Scans from the top slot down. The panel goes into the slot right above the highest
			// filled entry that is not already this panel. Example: [root, bag, null…] adding shop
			// writes slot 2. If shop is already in slot 2, the scan passes it and rewrites slot 2
			// in place, so nothing is duplicated. The new entry's return target is the caller's
			// controluitv if it has a ControlUITV, otherwise its DefaultUITV.
			for (int i =PanelList.Length; i > 0; i--) {
				if (PanelList [i - 1] != null && PanelList [i - 1] != uiPanel.GetComponent<ControlUITV> ()) {
					PanelList [i] = uiPanel.GetComponent<ControlUITV> ();
					if (controluitv != null && controluitv.GetComponent<ControlUITV> () != null) {
						PanelList [i].SetLastSelcetUITV (controluitv.GetComponent<ControlUITV> ());
						break;
					} else {
						//初始化UITV中传入需要跳转的自身默认的lasecontrolui 如果没有传入则使用自身
						if (PanelList [i].DefaultUITV != null) {
							PanelList [i].SetLastSelcetUITV (PanelList [i].DefaultUITV);
							break;
						}
					}
					break;
				}
			}
		}
		
	}
	
	/// <summary>
	/// 切换场景的主要方法 同时,场景地址PanelList初始至此
	/// </summary>
	/// <param name='Scene'>
	/// Scene.
	/// </param>
	private float showcontroluitvtime;
	/// <summary>
	/// Stores a delay that the next ChangePanelUITV uses before enabling the focused control.
	/// ChangePanelUITV then resets it to 0. If the scene is unchanged or the name is not
	/// recognised, no switch happens and the delay stays stored until a later panel change.
	/// </summary>
	public void ChangeScenesUITVWaitTime (GameObject Scene ,float time){
		showcontroluitvtime = time;
		ChangeScenesUITV(Scene);
	}
	public void ChangeScenesUITVWaitTime (string Scene ,float time = 0.1f){
		showcontroluitvtime = time;
		if(Scene == "outsideUI"){
			ChangeScenesUITV(outsideUI);
		}else if(Scene == "gardenUI"){
			ChangeScenesUITV(gardenUI);
		}else if(Scene == "houseUI"){
			ChangeScenesUITV(houseUI);
		}else if(Scene == "fightUI"){
			ChangeScenesUITV(fightUI);
		}
	}
	/// <summary>
	/// Ignores roots without a ControlUITV and a switch to the current scene. Otherwise it turns
	/// off the current focus, saves the outgoing stack, loads the incoming scene's remembered stack
	/// (a fresh one for fight or unknown roots), and focuses its highest panel. isChangeScene makes
	/// ChangePanelUITV enable the focus through a delayed coroutine rather than at once.
	/// </summary>
	public void ChangeScenesUITV (GameObject Scene)
	{
		if (Scene == null || Scene.GetComponent<ControlUITV> () == null) {
			return;
		}
		if (NowScenes != null && NowScenes == Scene) {
			return;
		}
		if (NowShowControlUITV != null) {
			NowShowControlUITV.enabled = false;
			NowShowControlUITV.showChooseBtn(false);
		}
		//正常地址记忆保存
		if (NowScenes != null || NowScenesString != null) {
			// A scene known only by name, with NowScenes null, skips the save and goes straight to
			// loading the new stack.
			if (NowScenes != null) {
				saveScenesPanelList (NowScenes, NowShowPanelList);
			}
			NowScenes = Scene;
			NowScenesString = NowScenes.name;
			if (NowScenes == gardenUI.gameObject) {
				NowShowPanelList = gardenUIPanelList;
			} else if (NowScenes == houseUI.gameObject) {
				NowShowPanelList = houseUIPanelList;
			} else if (NowScenes == outsideUI.gameObject) {
				NowShowPanelList = outsideUIPanelList;
			} else if (NowScenes == fightUI.gameObject) {
				NowShowPanelList = new ControlUITV[20];
			}else{
				NowShowPanelList = new ControlUITV[20];
			}
			NowShowPanelUITV = null;
			//找到当前界面最高层panel
			for (int i = NowShowPanelList.Length; i > 0; i--) {
				// The topmost non-null slot is the panel to resume. It is disabled here and
				// re-enabled only after ChangePanelUITV's delay.
				if (NowShowPanelList [i - 1] != null) {
					NowShowPanelList [i - 1].enabled = false;
					NowShowPanelUITV = NowShowPanelList [i - 1];
					break;
				}
			}
			//如果当期列表全部为空则自动添加进入记忆
			if (NowShowPanelUITV == null) {
				// A scene entered for the first time, or with an empty stack, gets its own root
				// ControlUITV as the bottom entry in slot 0.
				Scene.GetComponent<ControlUITV>().enabled = false;
				NowShowPanelUITV = Scene.GetComponent<ControlUITV>();
				NowShowPanelList[0] = NowShowPanelUITV;
			}
			//调用
			isChangeScene = true;
			// Focus returns to the panel's DefaultUITV, or to the panel itself. The last-selected
			// control is not used here.
			ChangePanelUITV (NowShowPanelUITV, null);
			saveScenesPanelList (NowScenes, NowShowPanelList);
		} else {					//第一次进入场景,没有场景记忆,初始化地址数组,默认首地址0填写为Scene.GetComponent<ControlUITV>();
			// First scene ever shown: the shared static array is cleared in place before slot 0
			// gets the root, so nothing from before Init remains.
			for(int i =0;i <NowShowPanelList.Length;i++){
				NowShowPanelList[i] = null;
			}
			NowShowPanelUITV = Scene.GetComponent<ControlUITV> ();
			NowShowPanelList [0] = NowShowPanelUITV;
			isChangeScene = true;
			ChangePanelUITV (NowShowPanelUITV, null);
			NowScenes = Scene;
			NowScenesString = NowScenes.name;
			saveScenesPanelList (NowScenes, NowShowPanelList);
		}
	}
	
	/// <summary>
	/// Pushes Panel directly above the current top panel. Example: [root, bag, null…] with bag on
	/// top, adding shop writes slot 2 and makes shop the top. If Panel is already anywhere in the
	/// stack, focus is simply re-enabled and nothing moves. controlui, if given, is the control
	/// focused inside the new panel.
	/// </summary>
	public void AddPanelUITV (GameObject Panel,ControlUITV controlui = null)
	{
		if (Panel == null || Panel.GetComponent<ControlUITV> () == null) {
			return;
		}
		
		if (NowShowControlUITV != null) {
			NowShowControlUITV.enabled = false;
		}
		// The scan goes from the bottom up. An existing entry for Panel is therefore found before
		// the current top, which is what stops a duplicate push.
		for (int i = 0; i < NowShowPanelList.Length; i++) {
			if (NowShowPanelList [i] == Panel.GetComponent<ControlUITV> ()) {
				NowShowControlUITV.enabled = true;
				break;
			} else if (NowShowPanelList [i] == NowShowPanelUITV) {
				NowShowPanelList [i + 1] = Panel.GetComponent<ControlUITV> ();
				NowShowPanelUITV = NowShowPanelList [i + 1];
				ChangePanelUITV (NowShowPanelUITV,controlui);
				break;
			} else if (i + 1 == NowShowPanelList.Length) {
				//滚蛋 此Panel不在此场景中
			}
		}
	}
	
	/// <summary>
	/// Truncates the stack to Panel. It becomes the top, its DefaultUITV (or itself) becomes the
	/// focused control, and every slot above it is cleared. It only changes these references; it
	/// does not enable the control or call ChangePanelUITV. If Panel is already the top, or is not
	/// in the stack, nothing changes.
	/// </summary>
	public void DeleteAfterPanelUITV (GameObject Panel)
	{
		if (Panel == null || Panel.GetComponent<ControlUITV> () == null) {
			return;
		}
		if (NowShowPanelUITV != null && NowShowPanelUITV == Panel.GetComponent<ControlUITV> ()) {
			return;
		}
		//直接输入界面则关闭之后的界面记忆,并进入到此界面内
		
		bool lastpanel = false;
		// lastpanel turns true on the slot holding Panel, so clearing starts from the next index.
		// Panel's own slot is kept.
		for (int i = 0; i < NowShowPanelList.Length; i++) {
			//如果找到地址则关闭之后的所有界面
			if (lastpanel) {
				NowShowPanelList [i] = null;
			}
			//找到此界面地址关闭之后的所有界面,此界面内转为最高ui状态
			if (NowShowPanelList [i] != null && NowShowPanelList [i] == Panel.GetComponent<ControlUITV> () && !lastpanel) {
				lastpanel = true;
				NowShowPanelUITV = NowShowPanelList [i];
				if (NowShowPanelList [i].DefaultUITV != null) {
					NowShowControlUITV = NowShowPanelList [i].DefaultUITV;
				} else {
					NowShowControlUITV = NowShowPanelList [i];
				}
			}
		}
	}
	
	// 直接关闭类型ui界面 
	public void DeletePanelUITV (GameObject Panel)
	{
		// Removes the lowest slot holding Panel without changing focus or the top panel. Entries
		// above it stay where they are, leaving a gap.
		if (Panel == null || Panel.GetComponent<ControlUITV> () == null) {
			return;
		}
		for (int i = 0; i < NowShowPanelList.Length; i++) {
			if (NowShowPanelList [i] != null && NowShowPanelList [i] == Panel.GetComponent<ControlUITV> ()) {
				NowShowPanelList [i] = null;
				break;
			}
		}
	}
	
	//按关闭键关闭
	public void ClosePanelUITV (GameObject Panel)
	{
		// Removes Panel from the stack and puts focus back where it belongs. If another panel
		// above Panel is still on top, the current control is just re-enabled. Otherwise the
		// nearest entry below becomes the top and gets back its last-selected control.
		if (Panel == null || Panel.GetComponent<ControlUITV> () == null) {
			return;
		}
		
		if (NowShowControlUITV != null) {
			NowShowControlUITV.enabled = false;
		}
		
		if (Panel.GetComponent<ControlUITV> ().DefaultUITV != null) {
		}
		
		// The highest filled slot, taken before any removal, tells whether Panel was the top or
		// lay under another panel.
		ControlUITV tempControlUITV = null;
		for (int i = NowShowPanelList.Length; i > 0; i--) {
			if (NowShowPanelList [i - 1] != null) {
				tempControlUITV = NowShowPanelList [i - 1];
				break;
			}
		}
		for (int i = 0; i < NowShowPanelList.Length; i++) {
			
			if (NowShowPanelList [i] == Panel.GetComponent<ControlUITV> ()) {
				NowShowPanelList [i] = null;
				// Example: [root, bag, shop] with shop on top. Closing bag finds top shop, not
				// bag, so shop keeps focus and the stack becomes [root, null, shop]. Closing shop
				// instead takes the else branch.
				if (tempControlUITV != null && tempControlUITV == NowShowPanelUITV && tempControlUITV != Panel.GetComponent<ControlUITV> ()) {
					//					关闭此panel并返回到之前panel
					NowShowControlUITV.enabled = true;
					break;
				} else {
					//					关闭此panel并返回到之前panel 并转换此panel内GameObject引导默认牌 如果有默认牌
				
					NowShowPanelUITV = null;
					// Walks down from the removed slot. With [root, bag, null] after closing shop,
					// j reaches bag, and ChangePanelUITV focuses the control that was stored for
					// bag by SetLastSelcetUITV when bag was last shown.
					for (int j = i; j >= 0; j--) {
						if (NowShowPanelList [j] != null) {
							
							if (NowShowControlUITV != null) {
								NowShowControlUITV.showChooseBtn (false);
							}
							NowShowPanelUITV = NowShowPanelList [j];
							ChangePanelUITV (NowShowPanelUITV, NowShowPanelUITV.GetLastSelcetUITV ());
							break;
						}
					}
					break;
				}
			} else if (i + 1 >= NowShowPanelList.Length) {
				//如果没有找到该panel则没有panel记忆数组的不动做
				NowShowControlUITV.enabled = true;
			}
		}
	}
	
	//切换panel
	/// <summary>
	/// 切换主panel内容 记录 controlui 跳转的目标地址 用来跳转至 after panel。
	/// </summary>
	public void ChangeTopPanelUITV (GameObject Panel,ControlUITV controlui = null)
	{
		// Replaces the current top panel in its own slot rather than pushing above it, so closing
		// the new panel goes back to the panel under the replaced one. controlui is focused inside
		// it and recorded as its last selection.
		if (Panel == null || Panel.GetComponent<ControlUITV> () == null) {
			return;
		}
		
		NowShowControlUITV.enabled = false;
		for (int i = 0; i < NowShowPanelList.Length; i++) {
			
			if (NowShowPanelList [i] == NowShowPanelUITV) {
				NowShowPanelList [i] = Panel.GetComponent<ControlUITV> ();
				NowShowPanelUITV = NowShowPanelList [i];
				//缓存来源controlui,作为返回目标ui
				ChangePanelUITV (NowShowPanelUITV, controlui);
				break;
			} else if (i + 1 >= NowShowPanelList.Length) {
				//如果没有找到该panel则没有panel记忆数组的不动做
				NowShowControlUITV.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Moves focus to a control only if it belongs to the top panel: its fromUI must be the top
	/// panel, or, with no fromUI, the control must be the top panel itself. Any other request
	/// re-enables the current control and is dropped.
	/// </summary>
	public void ChangeUiInPanel (ControlUITV  controlui)
	{
		if (controlui == null) {
			return;
		}
		if (NowShowControlUITV == controlui) {
			return;
		}
		NowShowControlUITV.enabled = false;
		// The 0.1 s click time is passed to the control through setOnOpenClickTime, so input that
		// caused this change is not taken as a click on the new control.
		if (controlui.fromUI != null) {
			if (NowShowPanelUITV == controlui.fromUI) {
				afterEnabledBtnClickTime = 0.1f;
				ChangePanelUITV (NowShowPanelUITV, controlui);
			} else {//返回来源panel 截断操作
				NowShowControlUITV.enabled = true;
			
			}
		} else {
			if (NowShowPanelUITV == controlui) {
				afterEnabledBtnClickTime = 0.1f;
				ChangePanelUITV (NowShowPanelUITV, controlui);
			} else {//不属于panel类型 截断操作
				NowShowControlUITV.enabled = true;
			
			}
		}
	}
	
	/// <summary>
	/// One-shot value read by ChangePanelUITV's immediate-enable branch and reset to 0 there.
	/// </summary>
	private float afterEnabledBtnClickTime;
	
	//切换newpanelpanel
	private void ChangePanelUITV (ControlUITV panel,ControlUITV controlui)
	{
		// Focus target order: the explicit controlui, then the panel's DefaultUITV, then the panel
		// itself. The choice is saved as the panel's last selection, which ClosePanelUITV reads
		// back when this panel is uncovered.
		ControlUITV whereToUITV;
		if (controlui != null) {
			whereToUITV = controlui;
		} else {
			if (panel.DefaultUITV != null) {
				whereToUITV = panel.DefaultUITV;
			} else {
				whereToUITV = panel;
			}
		}
		panel.SetLastSelcetUITV (whereToUITV);
		whereToUITV.enabled = false;
		// Always passes a GameObject that has a ControlUITV, so ChangeControlUITV takes its
		// forward branch and leaves the new control disabled until the code below enables it.
		ChangeControlUITV (whereToUITV.gameObject);
		
		if (NowShowControlUITV.gameObject.name == "Scroll View") {
			if (NowShowControlUITV.transform.parent != null) {
				
			}
		}
		//这里写推迟的方法 
		if (isChangeScene) {
			// A scene change always enables focus through a coroutine: after the stored delay if
			// one was set, otherwise after 0.1 s.
			if (showcontroluitvtime > 0) {
				transform.GetComponent<MonoComponent>().StartCoroutine(WaitForTimesShowUI(showcontroluitvtime));
				showcontroluitvtime = 0;
			} else {
				transform.GetComponent<MonoComponent>().StartCoroutine(WaitForTimesShowUI(0.1f));
			}
			isChangeScene = false;
		} else {
			//首先判断是否是上一个panel传入设置需要推迟激活的等待时间
			if(showcontroluitvtime >0){
				// Outside a scene change, a stored delay still defers enabling. Only with no delay
				// is the control enabled in this frame, with the pending click time applied first.
				transform.GetComponent<MonoComponent>().StartCoroutine(WaitForTimesShowUI(showcontroluitvtime));
				showcontroluitvtime = 0;
			}else{
				NowShowControlUITV.setOnOpenClickTime(afterEnabledBtnClickTime);
				//这是常规清空方法
				afterEnabledBtnClickTime = 0;
				NowShowControlUITV.enabled = true;
			}
		}
		
		
		//特殊处理古勒场景返回键事件 if返回键系统事件不起作用  then 这个状态就是 场景中没有新打开的panelui并且古勒的panel处于正常状态,否则不处理返回键 UITV.CanResponseKey
		if (NowShowPanelUITV != null) {
			// The fight root is not in this check, so the flag is false whenever a fight panel or
			// any opened panel is on top.
			if (NowShowPanelUITV == outsideUI.GetComponent<ControlUITV>() || NowShowPanelUITV == gardenUI.GetComponent<ControlUITV>()  || NowShowPanelUITV == houseUI.GetComponent<ControlUITV>()) {
				CanExitGame = true;
			} else {
				CanExitGame = false;
			}
		} else {
			CanExitGame = false;
		}
		if (CanExitGame) {
		} else {
			if (NowShowPanelUITV != null) {//现在是公用场景
			} else {//保存场景
			}
		}
	}
	
	/// <summary>
	/// Enables whatever control is current when the wait ends, which may differ from the one
	/// focused when the coroutine started.
	/// </summary>
	private IEnumerator WaitForTimesShowUI(float timelength){
		yield return new WaitForSeconds(timelength);
		if (NowShowControlUITV != null) {
			NowShowControlUITV.enabled = true;
		}
	}
	
	
	/// <summary>
	/// Set just before ChangePanelUITV by ChangeScenesUITV and cleared inside it, so only that one
	/// call takes the delayed path.
	/// </summary>
	private bool isChangeScene;
	/// <summary>
	/// null means go back: the fallbacks, in order, are the current control's BackToPanel, its
	/// fromUI's BackToPanel, LastShowControlUITV, and the control that led to this one. A
	/// GameObject with a ControlUITV means go forward. Anything else leaves no control focused.
	/// </summary>
	private void ChangeControlUITV (GameObject next)
	{
		if (next == null) {//返回
			NowShowControlUITV.enabled = false;
			if (NowShowControlUITV.BackToPanel != null) {
				NowShowControlUITV = NowShowControlUITV.BackToPanel;
				NowShowControlUITV.enabled = true;
				return;
			} else{
				if(NowShowControlUITV.fromUI != null){
					NowShowControlUITV = NowShowControlUITV.fromUI;
					if(!NowShowControlUITV.BackToPanel){
					}else{
						NowShowControlUITV = NowShowControlUITV.BackToPanel;
						NowShowControlUITV.enabled = true;
						return;
					}
				}
				// Example: after going bag → shop, LastShowControlUITV is bag. Going back from
				// shop returns to bag. If Last is the current control itself, the
				// WhereToMeControlUITV back-link is tried instead.
				if (LastShowControlUITV != null && NowShowControlUITV != LastShowControlUITV) {
					NowShowControlUITV = LastShowControlUITV;
					NowShowControlUITV.enabled = true;
				} else if (NowShowControlUITV.WhereToMeControlUITV) {
					NowShowControlUITV = NowShowControlUITV.WhereToMeControlUITV;
					NowShowControlUITV.enabled = true;
				} else {
					//					如果是直接 最担心的是没有被捕获处理 比如特别的新加入牌类型  没有玩通过非面板（bag）按钮外出。
				}
			}
		} else if (next.GetComponent<ControlUITV> () != null) {//去
			// Moving forward records the old control both as LastShowControlUITV and as the new
			// one's WhereToMeControlUITV, the links used by the back branch. Re-selecting the same
			// control keeps the old links.
			if (NowShowControlUITV != null && next.GetComponent<ControlUITV> () != NowShowControlUITV) {
				LastShowControlUITV = NowShowControlUITV;
				NowShowControlUITV.enabled = false;
				next.GetComponent<ControlUITV> ().WhereToMeControlUITV = NowShowControlUITV;
			}
			next.GetComponent<ControlUITV> ().enabled = false;
			NowShowControlUITV = next.GetComponent<ControlUITV> ();
		} else {//离开此页面
			// Here NowShowControlUITV is null, so the choose button below is not shown.
			NowShowControlUITV.enabled = false;
			NowShowControlUITV = null;
		}
		
		
		// Only the focused control's choose button is shown; ChangeScenesUITV and ClosePanelUITV
		// hide the old one.
		if (NowShowControlUITV != null) {
			NowShowControlUITV.showChooseBtn(true);
		}
		if (NowShowControlUITV != null) {
		}
	}
	
	
	
	//ui支持===================================================================================================================================
	public void InitGetSilverFisher (Vector3 pos,int num)
	{
		// Pattern shared by the popup methods: spawn from the "UI" pool, turn the world point into
		// UI space with GameManager.WorldToUI, parent under a scene root, reset scale, then
		// restart the tweens. Because parenting keeps the world position, the tween starts from
		// the resulting local position and rises 50 units.
		GameObject ui = pool.Spawn ("GetSilverFish").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos);
		ui.transform.parent = gardenUI.transform;
		ui.transform.localScale = Vector3.one;
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = "+"+num;
		TweenPosition tweenpos = ui.GetComponent<TweenPosition>();
		tweenpos.from = ui.transform.localPosition;
		tweenpos.to = ui.transform.localPosition +Vector3.up*50;
		tweenpos.ResetToBeginning();
		tweenpos.PlayForward();
		
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// Like the silver-fish popup, but the icon comes from GameManager.GetPriceTypeSprite, which
	/// gives the atlas name and sprite name for the cost type, and the label shows "-" and the
	/// amount.
	/// </summary>
	public void InitLoseMoney (Vector3 pos,int num ,CostType type)
	{
		GameObject ui = pool.Spawn ("LoseMoney").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos);
		ui.transform.parent = gardenUI.transform;
		ui.transform.localScale = Vector3.one;
		
		UISprite sprite = ui.transform.FindChild ("Sprite").GetComponent<UISprite>();
		
		nguisprite sprite1 = GameManager.GetPriceTypeSprite(type);
		
		sprite.atlas = GameManager.getAtlasByName(sprite1.atlasname);
		sprite.spriteName = sprite1.spritename;
		
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = "-"+num;
		TweenPosition tweenpos = ui.GetComponent<TweenPosition>();
		tweenpos.from = ui.transform.localPosition;
		tweenpos.to = ui.transform.localPosition +Vector3.up*50;
		tweenpos.ResetToBeginning();
		tweenpos.PlayForward();
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// Placed at the NoticePanel's origin instead of a world point. Every UILabel under "Label"
	/// gets the same text, and the notice rises 80 units.
	/// </summary>
	public void InitNotice01 (string s)
	{
		GameObject ui = pool.Spawn ("Notice01").gameObject;
		ui.transform.parent = NoticePanel.GetInstance().transform;
		ui.transform.localPosition = Vector3.zero;
		ui.transform.localScale = Vector3.one;
		
		UILabel[] labels = ui.transform.FindChild ("Label").GetComponentsInChildren<UILabel>();
		foreach(UILabel l in labels){
			l.GetComponent<UILabel>().text = s;
		}
		TweenPosition tweenpos = ui.GetComponent<TweenPosition>();
		tweenpos.from = ui.transform.localPosition;
		tweenpos.to = ui.transform.localPosition +Vector3.up*80;
		tweenpos.ResetToBeginning();
		tweenpos.PlayForward();
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// Fight-layer popup; lose picks the sign, so (true, 5) shows "-5" and (false, 5) shows "+5".
	/// It rises 20 units.
	/// </summary>
	public void InitLoseScore (Vector3 pos,int num,bool lose )
	{
		GameObject ui = pool.Spawn ("LoseScore").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos);
		ui.transform.parent = fightUI.transform;
		ui.transform.localScale = Vector3.one;
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = (lose?"-":"+")+num;
		TweenPosition tweenpos = ui.GetComponent<TweenPosition>();
		tweenpos.from = ui.transform.localPosition;
		tweenpos.to = ui.transform.localPosition +Vector3.up*20;
		tweenpos.ResetToBeginning();
		tweenpos.PlayForward();
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// Runs through mono, so the popup appears t seconds later. The position and number are fixed
	/// at call time.
	/// </summary>
	public void InitGetScore (Vector3 pos,int num,bool lose,float t)
	{
		mono.StartCoroutine(waitInitGetScore(pos ,num ,lose,t));
	}
	/// <summary>
	/// Same popup as InitLoseScore but spawned from the "GetScore" prefab after the wait.
	/// </summary>
	IEnumerator waitInitGetScore(Vector3 pos,int num,bool lose, float t)
	{
		yield return new WaitForSeconds(t);
		GameObject ui = pool.Spawn ("GetScore").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos);
		ui.transform.parent = fightUI.transform;
		ui.transform.localScale = Vector3.one;
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = (lose?"-":"+")+num;
		TweenPosition tweenpos = ui.GetComponent<TweenPosition>();
		tweenpos.from = ui.transform.localPosition;
		tweenpos.to = ui.transform.localPosition +Vector3.up*20;
		tweenpos.ResetToBeginning();
		tweenpos.PlayForward();
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// pos is a local position under par, so it skips the world-to-UI conversion. The label is
	/// always "+".
	/// </summary>
	public void InitGetScoreSend (Transform par,Vector3 pos,int num,float t)
	{
		mono.StartCoroutine(waitInitGetScoreSend(par ,pos ,num,t));
	}
	/// <summary>
	/// Parent is set before localPosition here, so pos is measured in par's space.
	/// </summary>
	IEnumerator waitInitGetScoreSend(Transform par, Vector3 pos ,int num,float t)
	{
		yield return new WaitForSeconds(t);
		GameObject ui = pool.Spawn ("GetScore").gameObject;
		ui.transform.parent = par;
		ui.transform.localPosition = pos;
		ui.transform.localScale = Vector3.one;
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = "+"+num;
		TweenPosition tweenpos = ui.GetComponent<TweenPosition>();
		tweenpos.from = ui.transform.localPosition;
		tweenpos.to = ui.transform.localPosition +Vector3.up*20;
		tweenpos.ResetToBeginning();
		tweenpos.PlayForward();
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// Delayed skill-name caption on the fight layer. It only fades, with no rising tween.
	/// </summary>
	public void InitSkill (Vector3 pos,string n,float t)
	{
		mono.StartCoroutine(waitInitSkill(pos ,n ,t));
	}
	IEnumerator waitInitSkill(Vector3 pos,string n,float t)
	{
		yield return new WaitForSeconds(t);
		GameObject ui = pool.Spawn ("UseSkill").gameObject;
		ui.transform.position =GameManager.WorldToUI (pos );
		ui.transform.parent = fightUI.transform;
		ui.transform.localScale = Vector3.one;
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = n;
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		
	}
	
	/// <summary>
	/// Fight-layer marker with no text; only its alpha tweens restart.
	/// </summary>
	public void InitMvp (Vector3 pos)
	{
		GameObject ui = pool.Spawn ("Mvp").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos);
		ui.transform.parent = fightUI.transform;
		ui.transform.localScale = Vector3.one;
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
			
		}
	}
	
	/// <summary>
	/// Speech bubble on the outside root. The spawned object is returned so the caller can hand it
	/// to Despawn.
	/// </summary>
	public GameObject InitSay (Vector3 pos,string str)
	{
		GameObject ui = pool.Spawn ("Say").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos );
		ui.transform.parent = outsideUI.transform;
		ui.transform.localScale = Vector3.one;
		
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = str;
		
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		return ui;
	}
	/// <summary>
	/// Same as InitSay using the "Say2" prefab.
	/// </summary>
	public GameObject InitSay2 (Vector3 pos,string str)
	{
		GameObject ui = pool.Spawn ("Say2").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos);
		ui.transform.parent = outsideUI.transform;
		ui.transform.localScale = Vector3.one;
		
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = str;
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		return ui;
	}
	
	/// <summary>
	/// House-root version of InitSay2.
	/// </summary>
	public GameObject InitSayHouse2 (Vector3 pos,string str)
	{
		GameObject ui = pool.Spawn ("Say2").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos);
		ui.transform.parent = houseUI.transform;
		ui.transform.localScale = Vector3.one;
		
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = str;
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		return ui;
	}
	/// <summary>
	/// House-root version of InitSay.
	/// </summary>
	public GameObject InitSayHouse (Vector3 pos,string str)
	{
		GameObject ui = pool.Spawn ("Say").gameObject;
		ui.transform.position = GameManager.WorldToUI (pos );
		ui.transform.parent = houseUI.transform;
		ui.transform.localScale = Vector3.one;
		
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = str;
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		return ui;
	}
	
	/// <summary>
	/// pos is used as the world position directly, with no WorldToUI conversion, before parenting
	/// under the given transform.
	/// </summary>
	public GameObject InitAddFavor (Transform parent ,Vector3 pos,string str)
	{
		GameObject ui = pool.Spawn ("AddFavor").gameObject;
		ui.transform.position = pos;
		ui.transform.parent = parent;
		ui.transform.localScale = Vector3.one;
		ui.transform.FindChild ("Label").GetComponent<UILabel>().text = str;
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		return ui;
	}
	/// <summary>
	/// The rising tween is on a child, so its from and to come from that child's local position.
	/// The "up" child's spine animation plays once on track 0.
	/// </summary>
	public GameObject InitLevelUp (Transform parent ,Vector3 pos)
	{
		GameObject ui = pool.Spawn ("LevelUp").gameObject;
		ui.transform.position = pos;
		ui.transform.parent = parent;
		ui.transform.localScale = Vector3.one;
		TweenPosition tweenpos = ui.GetComponentInChildren<TweenPosition>();
		tweenpos.from = tweenpos.transform.localPosition;
		tweenpos.to = tweenpos.transform.localPosition + Vector3.up*30;
		tweenpos.ResetToBeginning();
		tweenpos.PlayForward();
		
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		// The final false makes the animation play once instead of looping.
		ui.transform.FindChild ("up").GetComponent<SkeletonAnimation>().state.SetAnimation(0,"animation",false);
		return ui;
	}
	
	/// <summary>
	/// Fight-layer popup with fade only.
	/// </summary>
	public void InitAddPersonality (Vector3 pos)
	{
		GameObject ui = pool.Spawn ("AddPersonality").gameObject;
		ui.transform.position =GameManager.WorldToUI (pos );
		ui.transform.parent = fightUI.transform;
		ui.transform.localScale = Vector3.one;
		TweenAlpha[] tweenalphas = ui.GetComponentsInChildren<TweenAlpha>();
		foreach(TweenAlpha tween in tweenalphas){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// FlyHeart.Reset restarts the flight toward targetpos from the local position pos.
	/// </summary>
	public void InitHerat(Transform parent, Vector3 pos, Vector3 targetpos){
		GameObject ui = pool.Spawn ("heart").gameObject;
		ui.transform.parent = parent;
		ui.transform.localPosition = pos;
		ui.transform.localScale = Vector3.one;
		FlyHeart heart = ui.GetComponent<FlyHeart>();
		heart.targetPos = targetpos;
		heart.Reset ();
	}
	
	// UI动画骨头特效
	/// <summary>
	/// Inits the bone.
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='targetpos'>
	/// Targetpos.
	/// </param>
	/// <param name='catid'>
	/// Catid.
	/// </param>
	/// <param name='skill1'>
	/// Skill1.
	/// </param>
	/// <param name='act'>
	/// Act.
	/// </param>
	public void InitBone(int id,Transform parent, Vector3 pos, Vector3 targetpos,int catid, bool skill1,System.Action<int, bool> act){
		// The prefab name is "bone0" plus id; only bone01 and bone02 are registered in
		// AddUIToPool, so id 1 or 2 has a pool. The FlyHeart flies for 2 seconds and carries
		// catid, skill1 and the callback act.
		GameObject ui = pool.Spawn ("bone0" + id).gameObject;
		ui.transform.parent = parent;
		ui.transform.localPosition = pos;
		ui.transform.localScale = Vector3.one;
		FlyHeart heart = ui.GetComponent<FlyHeart>();
		heart.need = skill1;
		heart.flytime = 2.0f;
		heart.id = catid;
		heart.action = act;
		heart.targetPos = targetpos;
		heart.Reset ();
	}
	
	/// <summary>
	/// Not pooled: the prefab is loaded and a new copy is made on every call. Cat rewards show a
	/// favour label with the count; other types show the reward name followed by "X" and the count.
	/// </summary>
	public itemRewardPanel InitRewardItem(Transform parent, Vector3 pos,rewardInfo ri,int quality){
		GameObject load = Resources.Load("Prefabs/UI/EggItem") as GameObject;
		GameObject item = (GameObject)GameObject.Instantiate(load);
		item.transform.parent = parent;
		item.transform.position = pos;
		item.transform.localScale = Vector3.one;
		itemRewardPanel ip = new itemRewardPanel();
		ip.Init(item.transform);
		nguisprite ngui = GameManager.GetRewardTypeSprite(ri.type,ri.targetid);
		// The true flag and the 0.8 argument are passed straight to itemRewardPanel.Refresh; only
		// the label text and that flag differ between the two branches.
		if(ri.type == RewardType.CAT){
			ip.Refresh(ngui,"好感度     "+ri.count,true,0.8f,quality,ri);
		}else{
			ip.Refresh(ngui,GameManager.GetRewardTypeName(ri.type,ri.targetid)+"X"+ri.count,false,0.8f,quality,ri);
		}
		// Rises from 50 to 150 units above where it was placed while the scale tween plays.
		TweenPosition posi = item.GetComponent<TweenPosition>();
		posi.from = item.transform.localPosition + Vector3.up*50;
		posi.to = item.transform.localPosition + Vector3.up*150;
		posi.ResetToBeginning();
		posi.PlayForward();
		TweenScale scale = item.GetComponent<TweenScale>();
		scale.ResetToBeginning();
		scale.PlayForward();
		return ip;
	}
	
	/// <summary>
	/// 开联木动画
	/// </summary>
	private TweenPosition[] lianmu;
	/// <summary>
	/// Hides the tips box and plays every lianmu tween forward from its start, turning each tween's
	/// parent on first.
	/// </summary>
	public void OpenLianmu(){
		tipsLabel.transform.parent.gameObject.SetActive(false);
		foreach(TweenPosition tween in lianmu){
			tween.transform.parent.gameObject.SetActive(true);
			tween.transform.localPosition = tween.from;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	//闭合联木动画
	private UILabel tipsLabel;
	/// <summary>
	/// Puts a random tip from DataManager in the label and shows it, then snaps every lianmu tween
	/// back to its start position and disables it, so nothing moves until OpenLianmu plays them
	/// again.
	/// </summary>
	public void CloseLianMu(){
		tipsLabel.text = "小贴士:" + DataManager.GetInstance().getRandomTip();
		tipsLabel.transform.parent.gameObject.SetActive(true);
		foreach(TweenPosition tween in lianmu){
			//这个没什么用设置为默认值用于唤醒ui，unity唤醒能力被浪费
			tween.transform.parent.gameObject.SetActive(true);
			//第二附加值为设置位置
			tween.transform.localPosition = tween.from;
			tween.ResetToBeginning();
			tween.enabled = false;
		}
	}
	
	/// <summary>
	/// Objects not spawned by this pool are ignored, so calling this twice on one object, or on a
	/// non-pooled item, has no effect.
	/// </summary>
	public void Despawn (Transform trans)
	{
		if(pool.IsSpawned(trans)){
			pool.Despawn (trans);
		}
	}
	
	//UI添加到对象池里在到时间时间和数量都满足条件同时不被引用的情况下并且ui渲染器处于非渲染状态 =未激活 时回收对应设置
	//将ui分为加载时即可显示 和需要动态实例化 切需要回收ui两种 只有第二种加到池里面
	void AddSingleToPool(Transform trans){
		if(trans != null){
			// Each prefab is registered once. Nothing is preloaded, and despawned copies may be
			// culled above 15 after a 1-unit delay instead of all being kept. A null prefab (a
			// failed load) is skipped, so a Spawn by that name has no prefab pool.
			if(pool.GetPrefabPool (trans) ==null){
				PathologicalGames.PrefabPool x = new PathologicalGames.PrefabPool (trans);
				x.preloadAmount = 0;
				x.cullDespawned = true;
				x.cullAbove = 15;
				x.cullDelay = 1;
				pool._perPrefabPoolOptions.Add (x);
				pool.CreatePrefabPool(x);
			}
		}
	}
	/// <summary>
	/// Creates the "UI" pool on the first call only. Later calls skip prefabs that are already
	/// registered, so calling it again is harmless.
	/// </summary>
	void AddUIToPool(){
		if(pool == null){
			pool =
				PathologicalGames.PoolManager.Pools.Create("UI");
			// dontReparent stops the pool from moving spawned items under itself, so the parent
			// set by each Init* method stays.
			pool.dontReparent =true;
		}
		
		// Every Spawn name used above must match the name of a prefab loaded here from Prefabs/UI.
		Transform getsilverfisher = Resources.Load<Transform>("Prefabs/UI/GetSilverFish");
		AddSingleToPool(getsilverfisher);
		
		Transform LoseMoney = Resources.Load<Transform>("Prefabs/UI/LoseMoney");
		AddSingleToPool(LoseMoney);
		
		Transform LoseScore = Resources.Load<Transform>("Prefabs/UI/LoseScore");
		AddSingleToPool(LoseScore);
		
		Transform GetScore = Resources.Load<Transform>("Prefabs/UI/GetScore");
		AddSingleToPool(GetScore);
		
		Transform UseSkill = Resources.Load<Transform>("Prefabs/UI/UseSkill");
		AddSingleToPool(UseSkill);
		
		Transform Mvp = Resources.Load<Transform>("Prefabs/UI/Mvp");
		AddSingleToPool(Mvp);
		
		Transform Say = Resources.Load<Transform>("Prefabs/UI/Say");
		AddSingleToPool(Say);
		
		Transform Say2 = Resources.Load<Transform>("Prefabs/UI/Say2");
		AddSingleToPool(Say2);
		
		Transform AddPersonality = Resources.Load<Transform>("Prefabs/UI/AddPersonality");
		AddSingleToPool(AddPersonality);
		
		Transform AddFavor = Resources.Load<Transform>("Prefabs/UI/AddFavor");
		AddSingleToPool(AddFavor);

		Transform LevelUp = Resources.Load<Transform>("Prefabs/UI/LevelUp");
		AddSingleToPool(LevelUp);
		
		
		Transform heart = Resources.Load<Transform>("Prefabs/UI/heart");
		AddSingleToPool(heart);
		
		Transform notice01 = Resources.Load<Transform>("Prefabs/UI/Notice01");
		AddSingleToPool(notice01);
		
		//骨头
		Transform bone01= Resources.Load<Transform>("Prefabs/UI/bone01");
		// Only bone01 and bone02 are loaded, which limits the ids InitBone can use.
		AddSingleToPool(bone01);
		Transform bone02 = Resources.Load<Transform>("Prefabs/UI/bone02");
		AddSingleToPool(bone02);
	}
	
}
