/*
 * Shows and upgrades one cat's friendship level. Init caches every label, sprite and button by
 * child path and routes all clicks to OnClick, which tells them apart by GameObject name.
 * RefreshFriendShip(ci, cs) stores the cat and its save, opens the panel if hidden, and paints the
 * current level, the next level when one exists, and the three toy counts against the level's
 * cost. The parameterless overload repaints from the stored pair. OnClick's upgrade branch
 * rechecks the toys, charges them through DataManager and restarts the friendshipplay animation,
 * during which clicks are ignored.
 */
using UnityEngine;
using System;


public class UpdateFriendShipPanel : PanelBase
{
	UILabel friendnameLabel;
	UILabel friendlvLabel;
	UILabel friendlvameLabel;
	UILabel currentfriendeffectLabel;
	UILabel currentfriendlvLabel;
	UILabel currentfriendlvameLabel;
	UILabel nextfriendeffectLabel;
	UILabel nextfriendlvLabel;
	UILabel nextfriendlvameLabel;
	
	/// <summary>
	/// There is one entry per toy requirement row, Need01 to Need03; the duihao sprite beside each
	/// row is active only when that toy count reaches the cost.
	/// </summary>
	UILabel [] friendneedLabel = new UILabel[3];
	UISprite [] friendneedduihao = new UISprite[3];
	UISprite catdi;
	UISprite caticon;
	UISprite catquality;

	/// <summary>
	/// These hold the cat last passed to RefreshFriendShip(ci, cs); the parameterless refresh and
	/// the upgrade button both read them.
	/// </summary>
	CatSave catsave = new CatSave ();
	CatInfo catinfo = new CatInfo ();

	GameObject arrow;
	GameObject updatefriendBtn;
	GameObject friendMaxLabel;
	FriendshipIcon friendshipplay;
	public UpdateFriendShipPanel() {
	}

	/// <summary>
	/// The static instance is created with new; GetInstance returns that same object on each call.
	/// </summary>
	static UpdateFriendShipPanel _instance = new UpdateFriendShipPanel ();
	public static UpdateFriendShipPanel GetInstance()
	{
		return _instance;
	}

	public void Init()
	{
		// OnClick matches on these child names, so renaming CloseBtn5, UpdateFriendBtn, RuleBtn or
		// RulePanel/CloseBtn in the prefab disconnects its branch.
		transform.FindChild ("CloseBtn5").GetComponent<UIEventListener> ().onClick += OnClick;
		updatefriendBtn = transform.FindChild ("UpdateFriendBtn").gameObject;
		updatefriendBtn.GetComponent<UIEventListener>().onClick += OnClick;

		friendnameLabel = transform.FindChild("nameLabel").GetComponent<UILabel>();
		friendlvLabel = transform.FindChild("lvLabel").GetComponent<UILabel>();
		friendlvameLabel = transform.FindChild("lvNameLabel").GetComponent<UILabel>();
		currentfriendeffectLabel = transform.FindChild("Current").FindChild("AddPercent").GetComponent<UILabel>();
		currentfriendlvameLabel = transform.FindChild("Current").FindChild("lvNameLabel").GetComponent<UILabel>();
		currentfriendlvLabel = transform.FindChild("Current").FindChild("lvLabel").GetComponent<UILabel>();
		nextfriendeffectLabel = transform.FindChild("Next").FindChild("AddPercent").GetComponent<UILabel>();
		nextfriendlvameLabel = transform.FindChild("Next").FindChild("lvNameLabel").GetComponent<UILabel>();
		nextfriendlvLabel = transform.FindChild("Next").FindChild("lvLabel").GetComponent<UILabel>();
		arrow = transform.FindChild ("arrow").gameObject;
		catdi = transform.FindChild ("Cat").GetComponent<UISprite> ();
		caticon = transform.FindChild ("Cat").FindChild ("icon").GetComponent<UISprite> ();
		catquality = transform.FindChild ("Cat").FindChild ("Sprite").GetComponent<UISprite> ();
		friendMaxLabel = transform.FindChild ("FriendMax").gameObject;
		transform.FindChild ("RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("RulePanel/CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		for(int i = 0; i < 3; i++) {
			// This builds paths such as Need01/countLabel for i = 0 to 2, matching the arrays'
			// size of 3.
			friendneedLabel[i]= transform.FindChild("Need0" + (i+1) + "/countLabel").GetComponent<UILabel>();
			friendneedduihao[i]= transform.FindChild("Need0" + (i+1) + "/duihao").GetComponent<UISprite>();
		}
		friendshipplay = transform.FindChild ("play").GetComponent<FriendshipIcon> ();
	}

	public void RefreshFriendShip(CatInfo ci, CatSave cs)
	{
		catsave = cs;
		catinfo = ci;
		// Only a hidden panel is shown and pushed to UIControl, so refreshing while the panel is
		// open does not register it again; registration is skipped while GameManager.isGuding is
		// true.
		if (transform.gameObject.activeSelf == false) {
			Show (true);
			if(GameManager.isGuding == false) {
				UIControl.GetInstance().AddPanelUITV(transform.gameObject,null);
				transform.gameObject.GetComponent<ControlUITV>().ChangeChooseBtn(1,2);
			}
		}
		// This is the data for the cat's current friendship level. Its cost is what the toy rows
		// below compare against and what OnClick charges.
		CatFriendShip friendship = DataManager.GetInstance ().GetCatFriendShip (catinfo, catsave.friendshiplevel);
		
		friendnameLabel.text = catinfo.catname+"的羁绊";
		friendlvLabel.text = currentfriendlvLabel.text = "等级"+catsave.friendshiplevel;
		friendlvameLabel.text = currentfriendlvameLabel.text = friendship.name;
		// The total moe label is looked up by path on every refresh instead of being cached in
		// Init.
		transform.FindChild("moeLabel").GetComponent<UILabel>().text = "总萌力:" + DataManager.GetInstance().getOneCatMoeTotal(catsave.id);
		caticon.spriteName = catinfo.image;
		string quality = catinfo.quality.ToString ();
		catquality.spriteName = "level" + quality.ToLower ();
		catquality.MakePixelPerfect ();
		catquality.transform.localScale = Vector3.one * 0.8f;
		catdi.spriteName = quality;
		currentfriendeffectLabel.text = "[5F412A]猫咪总萌力加成[CD3E3F]" + friendship.addpercent+"%";
		// Levels below 20 have a next level to preview and buy. At 20 the Next column, arrow,
		// upgrade button and toy rows are hidden, the max label is shown, and the Current column
		// moves to x 93.
		if (catsave.friendshiplevel < 20) {
			// For example, at level 7 this fetches level 8's name and bonus percent for the Next
			// column.
			CatFriendShip nextfriendship = DataManager.GetInstance ().GetCatFriendShip (catinfo, catsave.friendshiplevel + 1);
			nextfriendlvLabel.text = "等级"+(catsave.friendshiplevel+1);
			nextfriendlvameLabel.text =  nextfriendship.name;
			nextfriendeffectLabel.text = "[5F412A]猫咪总萌力加成[CD3E3F]" + nextfriendship.addpercent+"%";
			currentfriendeffectLabel.transform.parent.localPosition = new Vector3(-41,120,0);
			nextfriendeffectLabel.transform.parent.gameObject.SetActive(true);
			arrow.SetActive(true);
			updatefriendBtn.SetActive(true);
			friendMaxLabel.SetActive(false);
			for(int j = 0; j < friendneedLabel.Length; j ++) {
				friendneedLabel[j].transform.parent.gameObject.SetActive(true);
			}
		} else {
			friendMaxLabel.SetActive(true);
			currentfriendeffectLabel.transform.parent.localPosition = new Vector3(93,120,0);
			nextfriendeffectLabel.transform.parent.gameObject.SetActive(false);
			arrow.SetActive(false);
			updatefriendBtn.SetActive(false);
			for(int j = 0; j < friendneedLabel.Length; j ++) {
				friendneedLabel[j].transform.parent.gameObject.SetActive(false);
			}
		}


		// Each toy row compares its own count with the same friendship.cost, using NGUI color
		// tags. With toy01count 10 and cost 8 the text becomes [33B0BB]10 / 8 and the check mark
		// is on. With 5 it becomes [D87841]5[33B0BB] / 8, which colors only the count, and the
		// check mark is hidden.
		friendneedLabel [0].color = Color.white;
		if (DataManager.GetInstance ().catsavedata.account.toy01count >= friendship.cost) {
			friendneedduihao[0].gameObject.SetActive(true);
			friendneedLabel [0].text = "[33B0BB]"+DataManager.GetInstance ().catsavedata.account.toy01count + " / " + friendship.cost;
		} else {
			friendneedduihao[0].gameObject.SetActive(false);
			friendneedLabel [0].text = "[D87841]"+DataManager.GetInstance ().catsavedata.account.toy01count + "[" + "33B0BB]" + " / " + friendship.cost;
		}

		// The text assigned here is replaced by whichever branch below runs.
		friendneedLabel [1].text = DataManager.GetInstance ().catsavedata.account.toy02count + "/" + friendship.cost;
		friendneedLabel [1].color = Color.white;
		if (DataManager.GetInstance ().catsavedata.account.toy02count >= friendship.cost) {
			friendneedduihao[1].gameObject.SetActive(true);
			friendneedLabel [1].text = "[33B0BB]"+DataManager.GetInstance ().catsavedata.account.toy02count + " / " + friendship.cost;
		} else {
			friendneedduihao[1].gameObject.SetActive(false);
			friendneedLabel [1].text = "[D87841]"+DataManager.GetInstance ().catsavedata.account.toy02count + "[" + "33B0BB]" + " / " + friendship.cost;
		}

		friendneedLabel [2].color = Color.white;
		friendneedLabel [2].text = DataManager.GetInstance ().catsavedata.account.toy03count + "/" + friendship.cost;
		if (DataManager.GetInstance ().catsavedata.account.toy03count >= friendship.cost) {
			friendneedduihao[2].gameObject.SetActive(true);
			friendneedLabel [2].text = "[33B0BB]"+DataManager.GetInstance ().catsavedata.account.toy03count + " / " + friendship.cost;
		} else {
			friendneedduihao[2].gameObject.SetActive(false);
			friendneedLabel [2].text = "[D87841]"+DataManager.GetInstance ().catsavedata.account.toy03count + "[" + "33B0BB]" + " / " + friendship.cost;
		}
	}

	/// <summary>
	/// Repaints from the catinfo and catsave stored by the two-argument overload, using the same
	/// steps, except that opening the panel here skips ChangeChooseBtn.
	/// </summary>
	public void RefreshFriendShip()
	{
		if (transform.gameObject.activeSelf == false) {
			Show (true);
			if(GameManager.isGuding == false) {
				UIControl.GetInstance().AddPanelUITV(transform.gameObject,null);
			}
		}
		CatFriendShip friendship = DataManager.GetInstance ().GetCatFriendShip (catinfo, catsave.friendshiplevel);
		
		friendnameLabel.text = catinfo.catname+"的羁绊";
		friendlvLabel.text = currentfriendlvLabel.text = "等级"+catsave.friendshiplevel;
		friendlvameLabel.text = currentfriendlvameLabel.text = friendship.name;
		transform.FindChild("moeLabel").GetComponent<UILabel>().text = "总萌力:" + DataManager.GetInstance().getOneCatMoeTotal(catsave.id);
		caticon.spriteName = catinfo.image;
		string quality = catinfo.quality.ToString ();
		catquality.spriteName = "level" + quality.ToLower ();
		catquality.MakePixelPerfect ();
		catquality.transform.localScale = Vector3.one * 0.8f;
		catdi.spriteName = quality;
		currentfriendeffectLabel.text = "[5F412A]猫咪总萌力加成[CD3E3F]" + friendship.addpercent+"%";
		if (catsave.friendshiplevel < 20) {
			CatFriendShip nextfriendship = DataManager.GetInstance ().GetCatFriendShip (catinfo, catsave.friendshiplevel + 1);
			nextfriendlvLabel.text = "等级"+(catsave.friendshiplevel+1);
			nextfriendlvameLabel.text =  nextfriendship.name;
			nextfriendeffectLabel.text = "[5F412A]猫咪总萌力加成[CD3E3F]" + nextfriendship.addpercent+"%";
			currentfriendeffectLabel.transform.parent.localPosition = new Vector3(-41,120,0);
			nextfriendeffectLabel.transform.parent.gameObject.SetActive(true);
			arrow.SetActive(true);
			updatefriendBtn.SetActive(true);
			friendMaxLabel.SetActive(false);
			for(int j = 0; j < friendneedLabel.Length; j ++) {
				friendneedLabel[j].transform.parent.gameObject.SetActive(true);
			}
		} else {
			friendMaxLabel.SetActive(true);
			currentfriendeffectLabel.transform.parent.localPosition = new Vector3(93,120,0);
			nextfriendeffectLabel.transform.parent.gameObject.SetActive(false);
			arrow.SetActive(false);
			updatefriendBtn.SetActive(false);
			for(int j = 0; j < friendneedLabel.Length; j ++) {
				friendneedLabel[j].transform.parent.gameObject.SetActive(false);
			}
		}
		
		
		friendneedLabel [0].color = Color.white;
		if (DataManager.GetInstance ().catsavedata.account.toy01count >= friendship.cost) {
			friendneedduihao[0].gameObject.SetActive(true);
			friendneedLabel [0].text = "[33B0BB]"+DataManager.GetInstance ().catsavedata.account.toy01count + " / " + friendship.cost;
		} else {
			friendneedduihao[0].gameObject.SetActive(false);
			friendneedLabel [0].text = "[D87841]"+DataManager.GetInstance ().catsavedata.account.toy01count + "[" + "33B0BB]" + " / " + friendship.cost;
		}
		
		friendneedLabel [1].text = DataManager.GetInstance ().catsavedata.account.toy02count + "/" + friendship.cost;
		friendneedLabel [1].color = Color.white;
		if (DataManager.GetInstance ().catsavedata.account.toy02count >= friendship.cost) {
			friendneedduihao[1].gameObject.SetActive(true);
			friendneedLabel [1].text = "[33B0BB]"+DataManager.GetInstance ().catsavedata.account.toy02count + " / " + friendship.cost;
		} else {
			friendneedduihao[1].gameObject.SetActive(false);
			friendneedLabel [1].text = "[D87841]"+DataManager.GetInstance ().catsavedata.account.toy02count + "[" + "33B0BB]" + " / " + friendship.cost;
		}
		
		friendneedLabel [2].color = Color.white;
		friendneedLabel [2].text = DataManager.GetInstance ().catsavedata.account.toy03count + "/" + friendship.cost;
		if (DataManager.GetInstance ().catsavedata.account.toy03count >= friendship.cost) {
			friendneedduihao[2].gameObject.SetActive(true);
			friendneedLabel [2].text = "[33B0BB]"+DataManager.GetInstance ().catsavedata.account.toy03count + " / " + friendship.cost;
		} else {
			friendneedduihao[2].gameObject.SetActive(false);
			friendneedLabel [2].text = "[D87841]"+DataManager.GetInstance ().catsavedata.account.toy03count + "[" + "33B0BB]" + " / " + friendship.cost;
		}

	}

	void OnClick(GameObject obj)
	{
		// While the friendship animation reports isplay, every button on the panel, close
		// included, does nothing.
		if (friendshipplay.isplay () == true) {
			return;
		}
		// The branches are separate ifs keyed on the clicked object's name. Closing also refreshes
		// the friendship red point on CatListPanel and removes the panel from UIControl.
		if (obj.name == "CloseBtn5") {
			CatListPanel.GetInstance().RefreshRedPointFriendShip();
			Show (false);
			UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
		} 
		// CloseBtn and RuleBtn hide and show the nested RulePanel, and keep UIControl's panel list
		// in step with it.
		if (obj.name == "CloseBtn") {
			GameObject tran = transform.FindChild("RulePanel").gameObject;
			tran.SetActive (false);
			UIControl.GetInstance ().ClosePanelUITV (tran);
		}
		if (obj.name == "RuleBtn") {
			GameObject tran = transform.FindChild("RulePanel").gameObject;
			tran.SetActive (true);
			UIControl.GetInstance ().AddPanelUITV (tran, null);
		}
		if (obj.name == "UpdateFriendBtn") {
			// The level check repeats the one that hides this button. The toy check requires all
			// three toy counts to reach the current level's cost, as the rows do.
			if (catsave.friendshiplevel < 20) {
				CatFriendShip friendship = DataManager.GetInstance ().GetCatFriendShip (catinfo, catsave.friendshiplevel);
				if (DataManager.GetInstance().catsavedata.account.toy01count >= friendship.cost && DataManager.GetInstance().catsavedata.account.toy02count >= friendship.cost && DataManager.GetInstance().catsavedata.account.toy03count >= friendship.cost) {
					// The level is raised before MinusToys is called with the cost read from the
					// pre-upgrade level. Then CatInfoPanel is redrawn and the animation restarts,
					// which the isplay guard above checks.
					DataManager.GetInstance().AddCatFriendLevel(catinfo.id);
					DataManager.GetInstance().MinusToys(friendship.cost);
					CatInfoPanel.GetInstance().RefreshCatDetail(catinfo,catsave);
					friendshipplay.Restart();
				} else {
					NoticePanel.GetInstance().Notice01("玩具不足");
				}
			} else {
				NoticePanel.GetInstance().Notice01("羁绊已满");
			}

		}
	}

	/// <summary>
	/// Replays the friendship animation without changing any data or labels.
	/// </summary>
	public void GuideFriendShip()
	{
		friendshipplay.Restart ();
	}
}
