/*
 * Runs the feed-and-team tutorial as eleven steps in children "1" to "11". After a timed intro,
 * the player taps the cat, feeds it through FeedPanel, opens the cat list and puts the cat into
 * the team, and the last step loads the GuideBattle prefab and hands over to GuideBattlePanel.
 * Init collects steps, buttons and labels, subscribes Update to MonoComponent.OnUpdate, and takes
 * remote focus. The index field holds the current step: OnClick moves it forward once canContinue
 * allows, and ShowHide shows only that step's child plus its extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class GuideBuyCatPanel : PanelBase
{
	MonoComponent mono;
	public GuideBuyCatPanel() : base()
	{
	}

	private static GuideBuyCatPanel _instance = new GuideBuyCatPanel();

	public static GuideBuyCatPanel GetInstance()
	{
		return _instance;
	}
	/// <summary>
	/// The timer counts up from Init; isonce keeps the intro timing active until step 2 is reached.
	/// </summary>
	bool isonce = true;
	float timer=0;

	UIButton btn5;

	GameObject loadingpanel;
	GameObject talk;
	GameObject girl;
	ControlUITV controluitv;
	bool isinitcat = false;
	int index = 1;
	List<GameObject> list = new List<GameObject>();
	List<SlowlyTalk> talklist = new List<SlowlyTalk>();
	GameObject[] btns = new GameObject[11];

	public void Init(){ // 有关购买新猫咪（已经获得了免费猫咪）的引导
		GameManager.isGuding = true;
		for (int i = 0; i < 11; i++) {
			var t= transform.FindChild ((i + 1) + "");
			list.Add (t.transform.gameObject);
			// 每一个步骤对应的对话框也进行保存，作为日后继续点击按钮的条件之一
			if (t.FindChild ("Label")) {
				talklist.Add (t.FindChild ("Label").GetComponent<SlowlyTalk> ());
			} else {
				talklist.Add (null);
			}
		}

		mono=transform.GetComponent<MonoComponent>();
		// Update runs whenever the component raises OnUpdate, which supplies the frame ticks for
		// the intro timer.
		mono.OnUpdate += Update;

		btns[0] = transform.FindChild ("1").FindChild ("Btn1").gameObject;
		btns[1] = transform.FindChild ("2").FindChild ("Btn2").gameObject;
		btns[2] = transform.FindChild ("3").FindChild ("Btn3").gameObject;
		// Steps 4 and 7 use "Cat" and "CatBtn" under "Background" instead of a BtnN, and OnClick
		// matches those names.
		btns[3] = transform.FindChild ("4").FindChild ("Background").FindChild ("Cat").gameObject;
		btns[4] = transform.FindChild ("5").FindChild ("Btn5").gameObject;
		btns[5] = transform.FindChild ("6").FindChild ("Btn6").gameObject;
		btns[6] = transform.FindChild ("7").FindChild ("Background").FindChild ("CatBtn").gameObject;
		btns[7] = transform.FindChild ("8").FindChild ("Btn8").gameObject;
		btns[8] = transform.FindChild ("9").FindChild ("Btn9").gameObject;
		btns[9] = transform.FindChild ("10").FindChild ("Btn10").gameObject;
		btns[10] = transform.FindChild ("11").FindChild ("Btn11").gameObject;

		transform.FindChild ("1").FindChild ("Btn1").GetComponent<UIEventListener>().onClick += OnClick;
		loadingpanel = transform.FindChild ("1").FindChild ("loadingPanel").gameObject;
		transform.FindChild ("2").FindChild ("Btn2").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("3").FindChild ("Btn3").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("4").FindChild ("Background").FindChild ("Cat").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("5").FindChild ("Btn5").GetComponent<UIEventListener>().onClick += OnClick;
		btn5 = transform.FindChild ("5").FindChild ("Btn5").GetComponent<UIButton>();
		transform.FindChild ("6").FindChild ("Btn6").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("7").FindChild ("Background").FindChild ("CatBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("8").FindChild ("Btn8").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("9").FindChild ("Btn9").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("10").FindChild ("Btn10").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("11").FindChild ("Btn11").GetComponent<UIEventListener>().onClick += OnClick;

		talk = transform.FindChild ("Background").FindChild ("talk").gameObject;
		girl = transform.FindChild ("girl").gameObject;
		controluitv = transform.GetComponent<ControlUITV> ();
		controluitv.SetOutKeyUI (true, onGetkey);
		UIControl.GetInstance().ChangeScenesUITV(transform.gameObject);
		// If cat 10 is already in the battle team, it is taken down and the team and list panels
		// are refreshed before the guide proceeds.
		if (DataManager.GetInstance ().isOnBattle (10)) {
			DataManager.GetInstance ().DownBattleMember (10);
			CatTeamPanel.GetInstance ().RefreshBattleMember ();
			CatListPanel.GetInstance ().ResetCats ();
		}
	}
	public void onGetkey(ControlUITV.enterKey key){
		for (int i = 0; i < 11; i++) {
			if (i + 1 == index && btns[i] && btns[i].activeInHierarchy) {
				// Every step answers to Enter, and only when that step's button is active.
				if (key == ControlUITV.enterKey.Enter && index != 9) {
					btns [i].SendMessage ("OnClick");
					return;
				} else if (key == ControlUITV.enterKey.Enter && index == 9) {
					btns [i].SendMessage ("OnClick");
					return;
				}
			}
		}
	}
	public void Update(float sincestartup){
		// The timer accumulates frame time. Past 2.5 seconds cat 10 is placed once (isinitcat) and
		// the loading cover is hidden; past 5 seconds the guide moves to step 2 and timing stops.
		timer += Time.deltaTime;
		if (isonce) {
			if (timer > 5f) {
				index++;
				ShowHide ();
				isonce = false;
			} else if (timer > 2.5&&!isinitcat) {
				isinitcat = true;
				OutSide.GetInstance ().GuideCat (10);
				loadingpanel.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Called after the feed list button is used: it hides FeedPanel and re-shows the current step
	/// without advancing.
	/// </summary>
	public void Change(){ // 点击喂食列表按钮后触发的引导
		FeedPanel.GetInstance ().Show (false);
		ShowHide ();
	}

	public void ShowHide(){
		// The movement menu goes up at steps 2, 6 and 10 and down at 4 and 8. The girl is hidden
		// at step 8 and shown again at 10, this time on the right with a mirrored bubble.
		if (index == 2) {
			SoundManager.GetInstance ().PlaySound ("catmeizi2");
			OutSideOperationPanel.GetInstance ().menu.Up (false, true);
		}
		if (index == 3) {
			talk.SetActive (false);
		}
		if (index == 4) {
			OutSideOperationPanel.GetInstance ().menu.Down ();
		}
		if (index == 5) {
			talk.SetActive (false);
			girl.GetComponent<Renderer> ().sortingOrder = 6;
		}
		if (index == 6) {
			talk.SetActive (true);
			OutSideOperationPanel.GetInstance ().menu.Up (true, true);
		}
		if (index == 7) {
			talk.SetActive (false);
		}
		if (index == 8) {
			OutSideOperationPanel.GetInstance ().menu.Down ();
			talk.SetActive (false);
			girl.SetActive (false);
		}
		if (index == 10) {
			talk.SetActive (true);
			girl.SetActive (true);
			girl.transform.localPosition = new Vector3 (570, -486, 0);
			girl.transform.localScale = new Vector3 (60, 60, 60);
			talk.transform.localPosition = new Vector3 (331, 235);
			talk.transform.localScale = new Vector3 (-2, 2);
			OutSideOperationPanel.GetInstance ().menu.Up (true, true);
		}
		if (index == 11) {
			talk.SetActive (true);
			girl.SetActive (true);
		}
		// Exactly the child numbered index stays active; all others are hidden.
		int t = 1;
		foreach (var item in list) {
			if (index == t) {
				item.gameObject.SetActive (true);
			} else {
				item.gameObject.SetActive (false);
			}
			t++;
		}
	}

	IEnumerator Later(){
		// Hides step 5's child as soon as the coroutine starts.
		transform.FindChild ("5").gameObject.SetActive (false);
		yield return new WaitForSeconds (4.5f);
	}

	// 在当前步骤中，有些步骤除了按钮点击还需要满足特定条件后才能触发效果，例如需要等待对话框里的文字显示完才能点击按钮
	bool canContinue(int idx){
		if (idx >= talklist.Count) {
			return true;
		}
		if (talklist [idx] == null) {
			return true;
		}
		if (talklist [idx].canContinue ()) {
			return true;
		}
		return false;
	}

	private void OnClick(GameObject obj){
		if (!canContinue (index-1)) {
			return;
		}
		// These steps only advance and refresh the display.
		if (obj.name == "Btn2" || obj.name == "Btn3"||obj.name=="Btn6") {
			index++;
			ShowHide ();
		}
		if (obj.name == "Cat") {
			index++;
			ShowHide ();
			// Opens FeedPanel with a food need, for cat 10 and the first outside cat.
			FeedPanel.GetInstance ().Refresh (DataManager.GetInstance().GetCat(10),CatNeedType.FOOD,OutSide.GetInstance().catsoutside[0]);
			FeedPanel.GetInstance ().Show (true);
		}
		if (obj.name == "Btn5") {
			index++;
			// Step 5 advances without ShowHide, and its collider is turned off so a second press
			// is ignored.
			btn5.GetComponent<BoxCollider> ().enabled = false;//跳过此提示
			CatSave cs = DataManager.GetInstance ().GetCatSave (10);
			// The feeding runs only for a level-0 cat whose need panel still exists. It marks the
			// cat fed, removes the need panel, refreshes favor, and starts the close coroutine on
			// mono. It then hides step 5 and its black cover and raises the girl to sorting order
			// 7, above the 6 set at step 5.
			if (cs.lv == 0) {
				OutSide.GetInstance ().catsoutside [0].hasfeed = true;
				if (OutSide.GetInstance ().catsoutside [0].catneedpanel.transform) {
					UnityEngine.Object.Destroy (OutSide.GetInstance ().catsoutside [0].catneedpanel.transform.gameObject);
					FeedPanel.GetInstance ().RefreshFavor (DataManager.GetInstance ().GetCatSave (10));
					FeedPanel.GetInstance ().ShowOption(false);
					mono.StartCoroutine (FeedPanel.GetInstance ().waitClose (10, new Vector3 (-414, -104, 0)));
					CatSave catsave = DataManager.GetInstance ().GetCatSave (10);
					FeedPanel.GetInstance ().RefreshFavor (catsave);
					mono.StartCoroutine (Later ());
					transform.FindChild ("5").FindChild("black").gameObject.SetActive (false);
					girl.GetComponent<Renderer> ().sortingOrder = 7;
					DataManager.GetInstance ().SetCatSkillLevel (10, 1, 1);
				}
			}
		}
		if (obj.name == "CatBtn") {
			index++;
			ShowHide ();
			CatListPanel.GetInstance ().Show (true);
			// Opens the list on page 0 and selects the first icon, using the TVBtn on the clicked
			// object.
			CatListPanel.GetInstance ().OpenPanel (0);
			CatListPanel.GetInstance ().caticonpanelList [0].ontvchoose (obj.transform.GetComponent<TVBtn> ());
		}
		if (obj.name == "Btn8") {
			index++;
			CatListPanel.GetInstance ().caticonpanelList [0].ontvclick (obj.transform.GetComponent<TVBtn> ());
			ShowHide ();
		}
		if (obj.name == "Btn9") {
			index++;
			// Step 9 places the cat into the team.
			CatListPanel.GetInstance ().GuideUpMember ();
			ShowHide ();
		}
		if (obj.name == "Btn10") {
			index++;
			ShowHide ();
			CatListPanel.GetInstance ().Show (false);
			CatTeamPanel.GetInstance ().Show (false);
		}
		if (obj.name == "Btn11") {
			index++;
			// Records GuideBattle as the next guide. The prefab is created under UIControl at z
			// -1800, and its transform is given to GuideBattlePanel before Init, which looks up
			// children. Init then sets the guide flag again after the reset here.
			Guide.GetInstance ().setCurrentGuide (NormalGuideType.GuideBattle);
			GameObject gp = (GameObject)Resources.Load ("Prefabs/Guide/GuideBattle");
			GameObject go = (GameObject)UnityEngine.Object.Instantiate (gp, UIControl.GetInstance ().transform);
			go.SetActive (true);
			go.transform.localPosition = new Vector3 (0, 0, -1800);
			go.transform.localScale = Vector3.one;
			GuideBattlePanel.GetInstance ().transform = go.transform;
			GameManager.isGuding = false;
			GuideBattlePanel.GetInstance ().Init ();

			UnityEngine.Object.DestroyImmediate (transform.gameObject);
			// The panel is destroyed and the singleton cleared, so GetInstance returns null
			// afterwards.
			_instance=null;
		}
	}
}
