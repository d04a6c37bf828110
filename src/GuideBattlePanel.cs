/*
 * Runs the first-battle tutorial as eight steps, each a child named "1" to "8" with a button
 * "BtnN" and an optional SlowlyTalk label. The index field holds the current step. OnClick
 * advances it only after that step's text has finished, drives the match panels or starts the
 * fight, and ShowHide shows just the new step's child while moving the girl and speech bubble.
 * Remote Enter presses reach the same handler through onGetkey. Init needs transform assigned
 * first; it sets the global guide flag, which Btn7 clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class GuideBattlePanel : PanelBase
{
	UIButton but1;
	UIButton but2;
	UIButton but3;
	UIButton but4;
	UIButton but5;
	UIButton but6;
	UIButton but7;
	UIButton but8;
	GameObject talk;
	GameObject girl;
	ControlUITV controluitv;

	/// <summary>
	/// The step number is 1-based: step N uses list[N-1], talklist[N-1] and btns[N-1].
	/// </summary>
	public int index = 1;
	List<GameObject> list = new List<GameObject>();
	List<SlowlyTalk> talklist = new List<SlowlyTalk> ();
	GameObject[] btns = new GameObject[8];
	public GuideBattlePanel() : base()
	{
	}

	private static GuideBattlePanel _instance = new GuideBattlePanel();

	public static GuideBattlePanel GetInstance()
	{
		return _instance;
	}

	public void Init(){// 战斗新手指引
		GameManager.isGuding = true;
		for (int i = 0; i < 8; i++) {
			var t= transform.FindChild ((i + 1) + "");
			list.Add (t.gameObject);
			if (t.FindChild ("Label")) {
				talklist.Add (t.FindChild ("Label").GetComponent<SlowlyTalk> ());
			} else {
				// A null keeps talklist aligned with list for steps that have no label.
				talklist.Add (null);
			}
		}
		but1 = transform.FindChild ("1").FindChild ("Btn1").GetComponent<UIButton> ();
		but2 = transform.FindChild ("2").FindChild ("Btn2").GetComponent<UIButton> ();
		but3 = transform.FindChild ("3").FindChild ("Btn3").GetComponent<UIButton> ();
		but4 = transform.FindChild ("4").FindChild ("Btn4").GetComponent<UIButton> ();
		but5 = transform.FindChild ("5").FindChild ("Btn5").GetComponent<UIButton> ();
		but6 = transform.FindChild ("6").FindChild ("Btn6").GetComponent<UIButton> ();
		but7 = transform.FindChild ("7").FindChild ("Btn7").GetComponent<UIButton> ();
		but8 = transform.FindChild ("8").FindChild ("Btn8").GetComponent<UIButton> ();

		but1.GetComponent<UIEventListener>().onClick += OnClick;
		but2.GetComponent<UIEventListener>().onClick += OnClick;
		but3.GetComponent<UIEventListener>().onClick += OnClick;
		but4.GetComponent<UIEventListener>().onClick += OnClick;
		but5.GetComponent<UIEventListener>().onClick += OnClick;
		but6.GetComponent<UIEventListener>().onClick += OnClick;
		but7.GetComponent<UIEventListener>().onClick += OnClick;
		but8.GetComponent<UIEventListener>().onClick += OnClick;

		talk = transform.FindChild ("talk").gameObject;
		girl = transform.FindChild ("girl").gameObject;
		btns [0] = but1.gameObject;
		btns [1] = but2.gameObject;
		btns [2] = but3.gameObject;
		btns [3] = but4.gameObject;
		btns [4] = but5.gameObject;
		btns [5] = but6.gameObject;
		btns [6] = but7.gameObject;
		btns [7] = but7.gameObject;
		controluitv = transform.GetComponent<ControlUITV> ();
		// Outer remote keys are routed to onGetkey, and this panel takes the remote focus.
		controluitv.SetOutKeyUI (true, onGetkey);
		UIControl.GetInstance().ChangeScenesUITV(transform.gameObject);

		OutSideOperationPanel.GetInstance ().menu.Up (true, true);
	}

	/// <summary>
	/// This returns false only while the step's label is still typing; a missing label or an index
	/// past the list lets the click through. OnClick passes index-1, so at step 3 it checks
	/// talklist[2].
	/// </summary>
	bool canContinue(int idx){
		// 有些步骤除了按钮点击还需要满足特定条件后才能触发效果，例如需要等待对话框里的文字显示完才能点击按钮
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

	public void onGetkey(ControlUITV.enterKey key){
		for (int i = 0; i < 8; i++) {
			// Only Enter on the current step's active button counts. SendMessage reaches the
			// button's UIEventListener.OnClick, which raises onClick exactly as a real click
			// would.
			if (i + 1 == index && btns[i] && btns[i].activeInHierarchy && key == ControlUITV.enterKey.Enter) {
				btns [i].SendMessage ("OnClick");
				return;
			}
		}
	}

	/// <summary>
	/// The parameter shadows the field; callers pass the field after incrementing it. Step 2 puts
	/// the girl on the right with the bubble mirrored (x scale -2), and step 5 flips both to the
	/// left.
	/// </summary>
	public void ShowHide(int index){
		if (index == 2) {
			girl.transform.localPosition = new Vector3 (570, -486, 0);
			girl.transform.localScale = new Vector3 (60, 60, 60);
			talk.transform.localPosition = new Vector3 (339, 212);
			talk.transform.localScale = new Vector3 (-2, 2, 2);
		}
		if (index == 4) {
			talk.SetActive (true);
		}
		if (index == 5) {
			SoundManager.GetInstance ().PlaySound("catmeizi");
			girl.transform.localPosition = new Vector3 (-562, -486, 0);
			girl.transform.localScale = new Vector3 (-60, 60, 60);
			talk.transform.localPosition = new Vector3 (-350, 212);
			talk.transform.localScale = new Vector3 (2, 2, 2);
			talk.SetActive (true);
			girl.GetComponent<Renderer> ().enabled = true;
		}
		if (index == 6) {
			talk.SetActive (false);
		}
		if (index == 7) {
			SoundManager.GetInstance ().PlaySound("catmeizi2");
			talk.SetActive (true);
		}
		// t counts from 1, so only the child matching index stays active; an index past 8 hides
		// every child.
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

	private void OnClick(GameObject obj){
		if (!canContinue (index - 1)) {
			return;
		}
		if (obj.name == "Btn1") {// 开始战斗前
			index++;
			// The fight type is set before the match panel opens.
			Battle.GetInstance ().GoFightType = GameMode.OUTSIDE;
			MatchPanel.GetInstance ().Show (true);
			MatchPanel.GetInstance ().personalpanel.SetActive (true);
			ShowHide (index);
		} 
		if (obj.name == "Btn2") {// 开始战斗
			index++;
			MatchPanel.GetInstance ().chooseFirst ();
			ShowHide (index);
		} 
		if (obj.name == "Btn3") {
			index++;
			MatchReadyPanel.GetInstance ().Refresh (MatchPanel.GetInstance ().btnList [0].fightlevelinfo);
			ShowHide (index);
		} 
		if (obj.name == "Btn4") {
			index++;
			// The fight starts only with a nonzero level id and at least one owned cat; otherwise
			// an error is logged, but the step still advances.
			if (MatchReadyPanel.GetInstance ().fightlevelinfo.id != 0) {
				if (DataManager.GetInstance ().getMyCatsCount () > 0) {
					List<CatSave> bosscats=DataManager.GetInstance().getLevelCat(MatchReadyPanel.GetInstance().fightlevelinfo);
					Personality es=MatchReadyPanel.GetInstance().fightlevelinfo.personality;
					if(es==Personality.RANDOM)
						es=(Personality)UnityEngine.Random.Range(1,6);
					Battle.GetInstance ().GoFightType = GameMode.OUTSIDE;
					Battle.GetInstance ().StartFight (DataManager.GetInstance ().getMyCats(),bosscats ,es,MatchReadyPanel.GetInstance().fightlevelinfo);
				}else{
					Debug.LogError ("队伍中没有猫咪");
				}
			} else {
				Debug.LogError ("关卡数据少了");
			}
			// Rather than calling ShowHide, this step hides its own child, the bubble and the
			// girl's renderer, leaving index at 5 during the fight.
			transform.FindChild ("4").gameObject.SetActive (false);
			talk.SetActive (false);
			girl.GetComponent<Renderer> ().enabled = false;
		}
		if (obj.name == "Btn5") {
			index++;
			ShowHide (index);
		}
		if (obj.name == "Btn6") {
			index++;
			ShowHide (index);
		}
		if (obj.name == "Btn7") {
			// Ends the guide: clears the flag, restores time scale, queues GuideUpdateCat,
			// destroys the panel, and moves remote focus to "fightUI" after 0.3 seconds.
			GameManager.isGuding = false;
			index++;
			ShowHide (index);
			Time.timeScale = 1;
			Guide.GetInstance ().setCurrentGuide (NormalGuideType.GuideUpdateCat);
			UnityEngine.Object.Destroy (transform.gameObject);
			UIControl.GetInstance().ChangeScenesUITVWaitTime("fightUI",0.3f);
		}
		if (obj.name == "Btn8") {
			index++;
			ShowHide (index);
			Time.timeScale = 1;
			Guide.GetInstance ().setCurrentGuide (NormalGuideType.GuideUpdateCat);
			// Clearing the singleton makes GetInstance return null from then on.
			_instance = null;
			UnityEngine.Object.DestroyImmediate (transform.gameObject);
		}
	}
}
