/*
 * Runs the match screen: Init builds it once from a prefab, routes every button to the single
 * OnClick dispatcher by GameObject name, and hooks a fixed-update callback that hides chest
 * animations near the scroll edges. The chapter list (personalpanel) and the level list
 * (levelspanel) swap by toggling active state. biglv holds the chosen chapter (1–6), and each
 * level id comes from it as (biglv - 1) * 10 + slot. refreshLevelInfo fills the ten level buttons
 * from save data, refreshBigLvBtn updates locks, star counts and chest states, and RefreshBtnState
 * recolours the sweep and reset buttons after any change.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MatchPanel : PanelBase
{
	/// <summary>
	/// Created eagerly; GetInstance only builds a new one if the field has been set to null.
	/// </summary>
	private static MatchPanel _instance = new MatchPanel ();

	public static MatchPanel GetInstance ()
	{
		if (_instance == null) {
			_instance = new MatchPanel ();
		}
		return _instance;
	}

	public MatchPanel ()
	{

	}

	//标记
	public bool hasInit;
	private UILabel testLabel;
	private GameObject rulepanel;

	public GameObject levelspanel;
	public GameObject personalpanel;

	/// <summary>
	/// Chosen chapter, 1 to 6. It stays 0 until a chapter is picked, and LevelBtn clicks are
	/// ignored while it is 0.
	/// </summary>
	private int biglv;

	/// <summary>
	/// Ten wrappers for the level buttons; index j is level slot j + 1 of the current chapter.
	/// </summary>
	public  List<levelBtn> btnList = new List<levelBtn> ();
	private  List<GameObject> btn = new List<GameObject> ();
	/// <summary>
	/// Six chest buttons, one under each chapter button, in chapter order.
	/// </summary>
	public List<GameObject > levelrewardBtn = new List<GameObject>();
	private UISlider levelSlider;
	public  UILabel starcountLabel;
	public itemRewardPanel levelrewarditem = new itemRewardPanel();
	private GameObject takbtn;

	/// <summary>
	/// Spine box object inside each chest, in chapter order; update shows or hides these by screen
	/// position.
	/// </summary>
	private List<GameObject> personalpanelBox = new List<GameObject>();

	/// <summary>
	/// Builds the UI and subscribes handlers once; the hasInit guard matters because every onClick
	/// += would otherwise stack a duplicate handler on each call.
	/// </summary>
	public void Init ()
	{
		Debug.Log ("MatchPanel ~~~~~~~~~~~~~~~~  init");
		if (!hasInit) {
			hasInit = true;
		} else {
			return;
		}
		// With no transform yet, any leftover clone under Common is destroyed first, so only one
		// panel instance exists.
		if (this.transform == null) {
			Transform tf = UIControl.GetInstance ().transform.FindChild ("Common");

			if (tf.FindChild ("MatchPanel(Clone)")) {
				UnityEngine.Object.Destroy (tf.FindChild ("MatchPanel(Clone)").gameObject);	
			}
			GameObject prefab = UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/UI/MatchPanel/MatchPanel"), tf) as GameObject;
			prefab.transform.localPosition = new Vector3 (0, -23, -521);
			prefab.transform.localScale = new Vector3 (1, 1, 1);
			this.transform = prefab.transform;
		}
		//personalpanel
		personalpanel = transform.FindChild ("PersonalPanel").gameObject;
		Transform pp_UIGrid = personalpanel.transform.FindChild ("Scroll View/UIGrid");
		transform.FindChild ("CloseBtn").GetComponent<UIEventListener> ().onClick += OnClick;
		// Cleared before refilling so the lists always hold exactly six entries in chapter order.
		btn.Clear ();
		levelrewardBtn.Clear ();
		for (int i = 1; i <= 6; i++) {
			((Transform)pp_UIGrid.FindChild ("personalBtn0" + i)).GetComponent<UIEventListener> ().onClick += OnClick;
			btn.Add (pp_UIGrid.FindChild ("personalBtn0" + i).gameObject);
			// Chapter buttons are spaced 250 units apart; i = 3 gives x = -244.3 + 500 = 255.7.
			btn [i - 1].transform.localPosition = new Vector3 (-244.3f + 250 * (i - 1), btn [i - 1].transform.localPosition.y, btn [i - 1].transform.localPosition.z);
			TVBtn tvbtn = btn [i - 1].GetComponent<TVBtn> ();
			// Focus choice calls tvonchoose instead of a click, which loads that chapter's levels
			// into the level list.
			tvbtn.touchToOnClick = false;
			tvbtn.tvonchoose = tvonchoose;


			((Transform)pp_UIGrid.FindChild ("levelreward0" + i)).GetComponent<UIEventListener> ().onClick += OnClick;
			levelrewardBtn.Add (pp_UIGrid.FindChild ("levelreward0" + i).gameObject);
			// Each chest copies its chapter button's x so the two stay aligned.
			levelrewardBtn [i - 1].transform.localPosition = new Vector2 (btn [i - 1].transform.localPosition.x, levelrewardBtn [i - 1].transform.localPosition.y);

		}
		levelspanel = transform.FindChild ("LevelsPanel").gameObject;
		levelspanel.transform.FindChild ("OneKeyCleanBtn").GetComponent<UIEventListener> ().onClick += OnClick;
		levelspanel.transform.FindChild ("OneKeyRefreshBtn").GetComponent<UIEventListener> ().onClick += OnClick;
		levelspanel.transform.FindChild ("CloseBtn3").GetComponent<UIEventListener> ().onClick += OnClick;
		btnList.Clear ();
		for (int i = 1; i <= 10; i++) {
			Transform lb = levelspanel.transform.FindChild ("Scroll View/UIGrid/LevelBtn0" + i);
			// Level buttons are spaced 260 units apart: slot 1 is at x = -261 and slot 10 at x =
			// 2079.
			lb.localPosition = new Vector3 (-261 + 260 * (i - 1), lb.localPosition.y, lb.localPosition.z);
			TVBtn tvbtn = lb.GetComponent<TVBtn> ();
			tvbtn.isScrollViewBTN = true;
			lb.GetComponent<UIEventListener> ().onClick += OnClick;


			levelBtn Lb = new levelBtn ();
			Lb.Init (lb);
			btnList.Add (Lb);
		}
		testLabel = levelspanel.transform.FindChild ("testLabel").GetComponent<UILabel> ();
		levelSlider = levelspanel.transform.FindChild ("slider").GetComponent<UISlider> ();
		personalpanel.transform.FindChild ("RuleBtn").GetComponent<UIEventListener> ().onClick += OnClick;
		starcountLabel = levelspanel.transform.FindChild ("LevelReward").FindChild ("starcount").GetComponent<UILabel> ();
		levelrewarditem.Init(levelspanel.transform.FindChild ("LevelReward").FindChild ("item"));
		takbtn = levelspanel.transform.FindChild ("LevelReward").FindChild ("takeBtn").gameObject;
		takbtn.GetComponent<UIEventListener> ().onClick += OnClick;

		personalpanelBox.Clear();
		for(int i = 0 ; i < 6 ;i++){
			GameObject tmp = personalpanel.transform.FindChild("Scroll View/UIGrid/levelreward0" + (i+1)).gameObject;
			personalpanelBox.Add(tmp.transform.FindChild("zhuangtai/box").gameObject);
		}

		// update runs through this component's fixed-update event, so the component is added only
		// when missing.
		if (!this.transform.GetComponent<MonoComponent> ()) {
			this.transform.gameObject.AddComponent<MonoComponent> ();
		}
		this.transform.GetComponent<MonoComponent> ().OnFixedUpdate += update;
	}

	/// <summary>
	/// The first Show(true) triggers Init, so callers need not initialise the panel first.
	/// </summary>
	public override void Show(bool b){
		if (b && !hasInit) {
			Init ();
		}

		base.Show(b);
	}

	/// <summary>
	/// Creates the rule panel on demand. Closing it destroys it and nulls the field, so each
	/// RuleBtn click builds a fresh copy after any stray clone is removed.
	/// </summary>
	private void  InitRulePanel ()
	{
		if (rulepanel != null) {
			return ;
		}
		if (transform.FindChild ("RulePanel(Clone)")) {
			UnityEngine.Object.Destroy (transform.FindChild ("RulePanel(Clone)").gameObject);
		}
		GameObject prefab = UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/UI/MatchPanel/RulePanel"), this.transform) as GameObject;
		prefab.transform.localPosition = new Vector3 (0, 25.5f, -1099);
		prefab.transform.localScale = new Vector3 (1, 1, 1);
		rulepanel = prefab;
		rulepanel.transform.FindChild ("CloseBtn2").GetComponent<UIEventListener> ().onClick += OnClick;
	}

	/// <summary>
	/// Compares each box's world x with the scroll panel's left corner (index 0) and right corner
	/// (index 3). A box within 0.1 of either edge or beyond it is hidden, and SetActive is called
	/// only when the state actually changes.
	/// </summary>
	private void update(float dite){
		if (transform != null && this.transform.gameObject.activeSelf && personalpanel.activeSelf) {
			UIScrollView sv = personalpanel.transform.FindChild ("Scroll View").GetComponent<UIScrollView> ();
			Vector3[] worldCorners = sv.panel.worldCorners;
			float svLeft = worldCorners[0].x;
			float svRight = worldCorners[3].x;
			for(int i = 0 ; i < personalpanelBox.Count ; i++){
				Vector2 pos = personalpanelBox[i].transform.position;
				if (pos.x - 0.1f <= svLeft || pos.x + 0.1f >= svRight) {
					if(personalpanelBox[i].activeSelf){
						personalpanelBox[i].SetActive(false);
					}
				}else{
					if(!personalpanelBox[i].activeSelf){
						personalpanelBox[i].SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the currently chosen chapter after updating the label.
	/// </summary>
	public void SetTestLabel (int i)
	{
		if (!hasInit) {
			return;
		}
		testLabel.text = "当前选中关卡等级:" + i;
		refreshLevelInfo (biglv);
	}

	/// <summary>
	/// Returns the highest level record. Before Init, or without a transform, it returns that
	/// record without touching the UI. Any chapter number outside 1–6 falls to the default name.
	/// </summary>
	public  int  refreshLevelInfo (int i)
	{
		if (!hasInit || this.transform == null) {
			return DataManager.GetInstance ().GetLevelRecord ();
		}
		switch (i) {
		case 1:
			levelspanel.transform.FindChild ("levelname").GetComponent<UILabel> ().text = "热身赛";
			break;
		case 2:
			levelspanel.transform.FindChild ("levelname").GetComponent<UILabel> ().text = "预选赛";
			break;
		case 3:
			levelspanel.transform.FindChild ("levelname").GetComponent<UILabel> ().text = "小区赛";
			break;
		case 4:
			levelspanel.transform.FindChild ("levelname").GetComponent<UILabel> ().text = "市级赛";
			break;
		case 5:
			levelspanel.transform.FindChild ("levelname").GetComponent<UILabel> ().text = "全国大赛";
			break;
		case 6:
			levelspanel.transform.FindChild ("levelname").GetComponent<UILabel> ().text = "世界杯";
			break;
		default:
			levelspanel.transform.FindChild ("levelname").GetComponent<UILabel> ().text = "测试赛";
			break;

		}
		int maxLv = DataManager.GetInstance ().GetLevelRecord ();
		for (int j = 0; j < btnList.Count; j++) {
			// Global level id: chapter 2 gives ids 11 (j = 0) through 20 (j = 9).
			int id = j + 1 + (i - 1) * 10;
			FightLevelSave fl = DataManager.GetInstance ().getFightLevelSave (id);
			// An id of 0 means no save entry. The level shows zero stars and uses difficulty 1,
			// and outside test mode it is hidden past the record: with maxLv 13, chapter 2 shows
			// ids 11–13 and hides 14–20.
			if (fl.id == 0) {
				if (GameManager.testmode) {
					btnList [j].fightlevelinfo = DataManager.GetInstance ().getFightLevelInfo (id, GameManager.fightLv);
				} else {
					btnList [j].fightlevelinfo = DataManager.GetInstance ().getFightLevelInfo (id, 1);
				}
				btnList [j].SetStar (0);
				if (id > maxLv && !GameManager.testmode) {
					btnList [j].SetActive (false);
				} else {
					btnList [j].SetActive (true);
				}
			} else {
				btnList [j].SetActive (true);
				if (GameManager.testmode) {
					btnList [j].fightlevelinfo = DataManager.GetInstance ().getFightLevelInfo (id, GameManager.fightLv);
				} else {
					// Shows the next difficulty, capped at 4: a saved lv of 2 shows difficulty 3,
					// and lv 4 stays 4.
					btnList [j].fightlevelinfo = DataManager.GetInstance ().getFightLevelInfo (id, fl.lv < 4 ? fl.lv + 1 : fl.lv);
				}
				btnList [j].SetStar (fl.lv);
			}
			btnList [j].levelname.text = btnList [j].fightlevelinfo.name;
			btnList [j].levelname.effectColor = GameManager.GetPersonalityColorEffect (btnList [j].fightlevelinfo.personality);
			// Reads the third entry of catList, so each level info needs at least three entries.
			btnList [j].headicon.spriteName = btnList [j].fightlevelinfo.catList [2].image;

			btnList [j].SetLevelCount ();
		}
		// A chapter holds 40 stars, so 22 stars sets the slider to 0.55.
		levelSlider.value = DataManager.GetInstance ().GetLevelStars (i) / 40f;
		refreshlevelreward (i);
		return maxLv;
	}

	/// <summary>
	/// Chapter j (0-based) is unlocked when j * 10 &lt; maxLv; maxLv 11 unlocks the first two
	/// chapters.
	/// </summary>
	public void refreshBigLvBtn ()
	{
		if (!hasInit) {
			return;
		}
		int maxLv = DataManager.GetInstance ().GetLevelRecord ();
		for (int j = 0; j < btn.Count; j++) {
			if (j * 10 < maxLv) {
				btn [j].transform.FindChild ("stars").gameObject.SetActive (false);
				btn [j].transform.FindChild ("lock").gameObject.SetActive (false);
				int stars = DataManager.GetInstance ().GetLevelStars (j + 1);
				btn [j].transform.FindChild ("stars").FindChild ("Label").GetComponent<UILabel> ().text = stars + "/40";
			} else {
				btn [j].transform.FindChild ("stars").gameObject.SetActive (false);
				btn [j].transform.FindChild ("lock").gameObject.SetActive (true);
			}

		}

		for (int j = 0; j < levelrewardBtn.Count; j++) {
			int stars = DataManager.GetInstance().GetLevelStars(j + 1);
			levelrewardBtn[j].transform.FindChild("stars/Label").GetComponent<UILabel>().text = stars + "/40";

			// Each chapter's list needs at least three entries, one per reward tier; a nonzero
			// entry counts as claimed.
			List<int> rlist = DataManager.GetInstance().GetLevelRewardBigLv(j + 1);

			levelrewardBtn[j].transform.FindChild("zhuangtai/Sprite_1").gameObject.SetActive(false);
			levelrewardBtn[j].transform.FindChild("zhuangtai/Sprite_2").gameObject.SetActive(false);
			levelrewardBtn[j].transform.FindChild("zhuangtai/Sprite_3").gameObject.SetActive(false);

			bool isnessReward = false;

			int isGetCount = 0;

			int[] xinxinNeedNum = xingxingRewardPanel.needNum;

			// A claimed tier adds to isGetCount. An unclaimed tier whose needNum is at or below
			// the chapter's stars marks a reward as available.
			for(int i = 0 ; i < 3 ; i++){
				if(rlist[i] == 0){
					if(xinxinNeedNum[i] > stars){

					}else{
						isnessReward = true;
					}
				}else{
					isGetCount ++;
				}
			}
			SkeletonAnimation sa = levelrewardBtn[j].transform.FindChild("zhuangtai/box").GetComponent<SkeletonAnimation>();
			// The chest plays "open" when all three tiers are claimed, "idle2" when one is
			// claimable, and "idle1" otherwise. Each branch skips the call while the skeleton
			// state is still null.
			if(isGetCount >= 3){
				if(sa.state != null){
					sa.state.SetAnimation(0 , "open" , true);
				}
			}else{
				if(isnessReward){
					if(sa.state != null){
						sa.state.SetAnimation(0 , "idle2" , true);
					}
				}else{
					if(sa.state != null){
						sa.state.SetAnimation(0 , "idle1" , true);
					}
				}
			}

		}
	}

	private void refreshlevelreward (int biglv)
	{
	}


	/// <summary>
	/// Maps the focused button's name back to its chapter number.
	/// </summary>
	private void tvonchoose (object obj)
	{
		for (int i = 1; i <= 6; i++) {
			if (((TVBtn)obj).transform.gameObject.name == "personalBtn0" + i) {
				this.biglv = i;
				refreshLevelInfo (i);
				break;
			}
		}
	}


	/// <summary>
	/// Opens chapter 1 directly with no lock check.
	/// </summary>
	public void chooseFirst ()
	{
		personalpanel.SetActive (false);
		levelspanel.SetActive (true);
		this.biglv = 1;
		refreshLevelInfo (1);
	}

	/// <summary>
	/// After a 0.1 second wait, moves focus to the button's downControl when one is set.
	/// </summary>
	private void tvonclick (object obj)
	{
		TVBtn tvbtn = (TVBtn)obj;
		if (tvbtn.myControlUITV && tvbtn.myControlUITV.downControl) {
			tvbtn.myControlUITV.WaitForTimesChangeUiInPanel (0.1f, tvbtn.myControlUITV.downControl);
		}
	}

	/// <summary>
	/// Confirmation callback that receives the total price as count. It resets the chapter's counts
	/// only when IsMoneyEnough passes, then recolours the buttons.
	/// </summary>
	private void RefreshYes(int count){
		if(GameManager.IsMoneyEnough(CostType.GOLDFISH , count , true)){
			DataManager.GetInstance().ResetCleanCount(this.biglv);
			NoticePanel.GetInstance().Notice02("刷新成功");
			RefreshBtnState();
		}
	}

	/// <summary>
	/// Refreshes the card timers picked by the first shop entry's code, opens the pay panel and
	/// selects the item in myShopList[1][0]; int.Parse throws if that entry is not numeric.
	/// </summary>
	private void PayYes(){
		if (GSDKpay.GetInstance ().myShopList [0] [0] == "001") {
			PayPanel.GetInstance ().RefSuperYueKaTime ();
			PayPanel.GetInstance().RefYuekeTime();
		} else if(GSDKpay.GetInstance().myShopList[0][0] == "019") {
			PayPanel.GetInstance().RefWeekCardTime();
			PayPanel.GetInstance().RefSuperWeekCard();
		}

		PayPanel.GetInstance ().transform.FindChild ("propitems").GetComponent<ControlUITV>().SetInitChooseBtn();

		PayPanel.GetInstance ().Show (true);
		SoundManager.GetInstance().SetBackgroundMusic ("shopAndEggs", 1f);
		PayPanel.GetInstance ().ChoosePayItem (int.Parse (GSDKpay.GetInstance ().myShopList [1] [0]));

	}

	/// <summary>
	/// A level is eligible only when its save has lv &gt;= 4 (or in test mode) and a nonzero id.
	/// Pass one looks for an eligible level with zero sweeps left, which sets isneedClean and
	/// colours OneKeyRefreshBtn. Pass two looks for one with sweeps left, which sets isneedRefresh
	/// and colours OneKeyCleanBtn. "anniu_3" marks the idle look.
	/// </summary>
	public void RefreshBtnState(){
		bool isneedRefresh = false;
		bool isneedClean = false;
		for (int i = 0; i < 10; i++) {
			FightLevelSave fl = DataManager.GetInstance ().getFightLevelSave (i + 1 + 10 * (biglv - 1));
			if(fl.lv < 4 && !GameManager.testmode){
				continue;
			}
			if (fl.id == 0) {
				continue;
			}
			// Chapter number from id: (20 - 1) / 10 + 1 = 2 and (21 - 1) / 10 + 1 = 3.
			int cleanCount = DataManager.GetInstance ().getCleanCount ((fl.id - 1) / 10 + 1, fl.id);
			int restCleanCount = DataManager.GetInstance ().getResetCleanCount ((fl.id - 1) / 10 + 1, fl.id);

			if (cleanCount == 0) {
				isneedClean = true;
				break;
			}
		}
		for (int i = 0; i < 10; i++) {
			FightLevelSave fl = DataManager.GetInstance ().getFightLevelSave (i + 1 + 10 * (biglv - 1));
			FightLevelInfo fli = DataManager.GetInstance ().getFightLevelInfo (fl.id, fl.lv);
			if (fl.lv < 4 && !GameManager.testmode){
				continue;
			}
			if (fl.id == 0) {
				continue;
			}
			int cleanCount = DataManager.GetInstance ().getCleanCount ((fl.id - 1) / 10 + 1, fl.id);
			int restCleanCount = DataManager.GetInstance ().getResetCleanCount ((fl.id - 1) / 10 + 1, fl.id);

			if (cleanCount > 0) {
				isneedRefresh = true;
				break;
			}
		}
		if (!isneedRefresh) {
			levelspanel.transform.FindChild ("OneKeyCleanBtn").GetComponent<UISprite> ().spriteName = "anniu_3";
			levelspanel.transform.FindChild ("OneKeyCleanBtn").GetComponent<UIButton> ().normalSprite = "anniu_3";
		} else {
			levelspanel.transform.FindChild ("OneKeyCleanBtn").GetComponent<UISprite> ().spriteName = "anniu_2";
			levelspanel.transform.FindChild ("OneKeyCleanBtn").GetComponent<UIButton> ().normalSprite = "anniu_2";
		}
		if (!isneedClean) {
			levelspanel.transform.FindChild ("OneKeyRefreshBtn").GetComponent<UISprite> ().spriteName = "anniu_3";
			levelspanel.transform.FindChild ("OneKeyRefreshBtn").GetComponent<UIButton> ().normalSprite = "anniu_3";
		} else {
			levelspanel.transform.FindChild ("OneKeyRefreshBtn").GetComponent<UISprite> ().spriteName = "anniu_1";
			levelspanel.transform.FindChild ("OneKeyRefreshBtn").GetComponent<UIButton> ().normalSprite = "anniu_1";
		}

	}


	/// <summary>
	/// One handler for all buttons. Blocks are tested in order by GameObject name, and only the
	/// chest block returns early.
	/// </summary>
	private void OnClick (GameObject obj)
	{
		if (obj.name == "OneKeyRefreshBtn") {
			// Both sweep and reset require a card. Without one, a prompt offers PayYes, and its
			// text depends on GSDKpay.isOperator.
			if(!VIPData.GetInstance().isMonthCardOrSuperCard()){
				if(!GSDKpay.isOperator){
					NoticePanel.GetInstance().Notice04(PayYes ,null , "购买月卡开启此功能，是否立即前往" , CostType.FREE , 0);
				}else{
					NoticePanel.GetInstance().Notice04(PayYes ,null , "购买周卡开启此功能，是否立即前往" , CostType.FREE , 0);
				}

				return;
			}
			int moneyCost = 0;
			int resetCount = 0;
			bool hasLvNoticePanel = false;
			bool isTimesUsed = false;
			for (int i = 0; i < 10; i++) {
				FightLevelSave fl = DataManager.GetInstance ().getFightLevelSave (i + 1 + 10 * (biglv - 1));
				if(fl.lv < 4 && !GameManager.testmode){
					continue;
				}
				if (fl.id == 0) {
					continue;
				}
				hasLvNoticePanel = true;
				int cleanCount = DataManager.GetInstance ().getCleanCount ((fl.id - 1) / 10 + 1, fl.id);
				int restCleanCount = DataManager.GetInstance ().getResetCleanCount ((fl.id - 1) / 10 + 1, fl.id);
				Debug.Log("关卡" + fl.id + "重置次数" + restCleanCount);
				// Outside test mode, a level whose reset count has reached the VIP daily limit is
				// skipped and flagged. Any other eligible level with zero sweeps adds one reset,
				// priced from how many times it was already reset.
				if (restCleanCount >= VIPData.GetInstance().GetResetCleanCurrent() && !GameManager.testmode) {
					isTimesUsed = true;
				}else if (cleanCount == 0) {
					resetCount ++;
					moneyCost += GameManager.GetBuyCleanCountPrice (restCleanCount);
				}
			}
			// Message priority: cost prompt first, then no eligible level, then daily limit
			// reached, then nothing to reset.
			if (resetCount > 0) {
				// moneyCost travels to RefreshYes as its count, so the charge checked there equals
				// the price shown.
				NoticePanel.GetInstance ().Notice04 (RefreshYes, moneyCost, null, "是否花费金鱼干重置" + resetCount + "关挑战次数", CostType.GOLDFISH, moneyCost);
			} else if(!hasLvNoticePanel) {
				NoticePanel.GetInstance ().Notice01 ("关卡达成4星后开启扫荡功能");
			} else if(isTimesUsed){
				NoticePanel.GetInstance().Notice01("今日重置次数已达上限,提升VIP等级可增加次数");
			}else {
				NoticePanel.GetInstance ().Notice01 ("没有关卡可以重置挑战次数");
			}
			Debug.Log ("刷新总共有" + resetCount + "关总计" + moneyCost + "金鱼干");
		}
		if (obj.name == "OneKeyCleanBtn") {

			if(!VIPData.GetInstance().isMonthCardOrSuperCard()){
				if(!GSDKpay.isOperator){
					NoticePanel.GetInstance().Notice04(PayYes ,null , "购买月卡开启此功能，是否立即前往" , CostType.FREE , 0);
				}else{
					NoticePanel.GetInstance().Notice04(PayYes ,null , "购买周卡开启此功能，是否立即前往" , CostType.FREE , 0);
				}
				return;
			}
			List<rewardInfo> rlist = new List<rewardInfo> ();
			bool hasLvNoticePanel = false;
			int cleanCount1 = 0;
			for (int i = 0; i < 10; i++) {
				FightLevelSave fl = DataManager.GetInstance ().getFightLevelSave (i + 1 + 10 * (biglv - 1));
				FightLevelInfo fli = DataManager.GetInstance ().getFightLevelInfo (fl.id, fl.lv);
				if(fl.lv < 4 && !GameManager.testmode){
					continue;
				}
				if (fl.id == 0) {
					continue;
				}
				hasLvNoticePanel = true;
				int cleanCount = DataManager.GetInstance ().getCleanCount ((fl.id - 1) / 10 + 1, fl.id);
				int restCleanCount = DataManager.GetInstance ().getResetCleanCount ((fl.id - 1) / 10 + 1, fl.id);

				if (cleanCount > 0) {
					// Test mode always sweeps with a count of 5 instead of the stored count.
					List<rewardInfo> l = DataManager.GetInstance ().getCleanReward (fli,GameManager.testmode ? 5 : cleanCount);	
					foreach (rewardInfo r in l) {
						bool needAddNew = true;
						// Merges rewards that share type and targetid: two levels each giving 30
						// of one item become a single entry of 60. The entry is read out, raised
						// and written back into the list.
						for (int j = 0; j < rlist.Count; j++) {
							if (rlist [j].type == r.type) {
								if (rlist [j].targetid == r.targetid) {
									rewardInfo rj = rlist [j];
									rj.count += r.count;
									rlist [j] = rj;
									needAddNew = false;
									break;
								}
							}
						}
						if (needAddNew) {
							rlist.Add (r);
						}
					}
					// The sweep count is zeroed as each level is swept. The rewards themselves are
					// granted only after the loop, from the merged list.
					DataManager.GetInstance ().setCleanCount ((fli.id - 1) / 10 + 1, fli.id, 0);
					cleanCount1++;
				}
			}
			Debug.Log ("一共扫荡了" + cleanCount1);
			if (rlist.Count > 0) {
				NoticeRewardPanel.GetInstance ().refresh (rlist, "扫荡奖励");
				// Each merged entry is granted once, after the summary panel is filled.
				foreach (rewardInfo r in rlist) {
					DataManager.GetInstance ().GetReward (r.type, r.targetid, r.count);
				}
				RefreshBtnState();
			} else if(!hasLvNoticePanel){
				NoticePanel.GetInstance().Notice01("关卡通关大师难度后开启扫荡功能");
			} else {
				NoticePanel.GetInstance().Notice01("关卡挑战次数已用完");
			}
		}
		if (obj.name == "RuleBtn") {
			if (rulepanel == null) {
				InitRulePanel ();
			}
			rulepanel.SetActive (true);
			UIControl.GetInstance ().AddPanelUITV (rulepanel, null);
		}
		// Closing the rule panel destroys it, so InitRulePanel builds a new one next time.
		if (obj.name == "CloseBtn2" && rulepanel != null) {
			rulepanel.SetActive (false);
			UIControl.GetInstance ().ClosePanelUITV (rulepanel);
			UnityEngine.Object.Destroy (rulepanel);
			rulepanel = null;
		}
		// Returns to the chapter list and refreshes its locks and chests, which may have changed
		// while the level list was open.
		if (obj.name == "CloseBtn3") {
			levelspanel.SetActive (false);
			personalpanel.SetActive (true);
			UIControl.GetInstance ().ClosePanelUITV (levelspanel);
			refreshBigLvBtn ();
		}

		if (obj.name == "CloseBtn") {
			Show (false);
			UIControl.GetInstance ().ClosePanelUITV (GetInstance().transform.gameObject);
		}

		// Chest click opens the star reward panel for chapter i and returns, skipping the checks
		// below.
		for (int i = 1; i <= 6; i++) {
			if (obj.name == "levelreward0" + i) {
				xingxingRewardPanel.GetInstance().Show (true);
				xingxingRewardPanel.GetInstance().Refresh (i);
				UIControl.GetInstance ().AddPanelUITV (xingxingRewardPanel.GetInstance().transform.gameObject ,  null);
				return;
			}
		}

		for (int i = 1; i <= 6; i++) {
			if (obj.name == "personalBtn0" + i) {
				int maxLv = DataManager.GetInstance ().GetLevelRecord ();

				// Uses the same unlock rule as refreshBigLvBtn, bypassed in test mode.
				if ((i - 1) * 10 < maxLv || GameManager.testmode) {
					levelspanel.SetActive (true);
					biglv = i;
					int awa = refreshLevelInfo (i);
					UIControl.GetInstance ().AddPanelUITV (levelspanel , null);
					personalpanel.SetActive (false);
					// Focus goes to slot 10 when the record is past this chapter. Otherwise it
					// goes to record % 10, with 0 meaning slot 10: record 13 in chapter 2 focuses
					// slot 3, and record 20 gives (19 / 10 + 1) = 2, which is not past chapter 2,
					// so 20 % 10 = 0 focuses slot 10.
					if((maxLv-1)/10+1>i){
						levelspanel.transform.FindChild("Scroll View").GetComponent<ControlUITV>().ChangeChooseBtn(10 , 1);
					}else {
						int ds = awa%10;
						if(ds == 0){
							ds = 10;
						}
						levelspanel.transform.FindChild("Scroll View").GetComponent<ControlUITV>().ChangeChooseBtn(ds , 1);
					}
					
					RefreshBtnState();
					
					
				} else {
					NoticePanel.GetInstance ().Notice01 ("通过上一个章节后开启");
				}
				break;
			}
		}

		// A level opens only after a chapter has been chosen and only when its button is unlocked.
		for (int i = 1; i <= 10; i++) {
			if (obj.name == "LevelBtn0" + i) {
				if (biglv != 0) {
					if (btnList [i - 1].unlock) {
						MatchReadyPanel.GetInstance ().Refresh (btnList [i - 1].fightlevelinfo);
					} else {
						NoticePanel.GetInstance ().Notice01 ("通过前一关简单难度后开启");
					}
				}
				break;
			}
		}
	}
}
