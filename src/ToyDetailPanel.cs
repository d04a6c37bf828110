/*
 * Shows one toy slot's details or an empty buy slot, and opens the buy panel from the empty state.
 * Init caches the child widgets and must run before either Reset. Reset(ToySave) fills the panel
 * from the toy's info. Reset(bool) clears toyinfo and either shows the empty state or hides
 * everything. OnClick passes toyinfo to ToyPanel and, when button1 is visible, opens BuyToyPanel
 * with the toy list's scroll view, scrollbar and rule button hidden.
 */
using UnityEngine;

public class ToyDetailPanel : PanelBase
{
	ToyInfo toyinfo;
	UILabel nameLabel;
	UISprite icon;
	UILabel des;
	UILabel notelabel;
	GameObject di01;
	GameObject di02;
	GameObject di03;
	UIButton button1;
	public ToyDetailPanel() { }
	public void Init() {
		nameLabel = transform.FindChild ("nameLabel").GetComponent<UILabel> ();
		icon = transform.FindChild ("icon").GetComponent<UISprite> ();
		button1 = transform.FindChild ("button1").GetComponent<UIButton> ();
		des = transform.FindChild ("des").GetComponent<UILabel> ();
		notelabel = transform.FindChild ("noteLabel").GetComponent<UILabel> ();
		di01 = transform.FindChild ("di01").gameObject;
		di02 = transform.FindChild ("di02").gameObject;
		// di02 is moved under this panel's parent and activated, so deactivating this panel's
		// object later does not hide it.
		di02.transform.parent = transform.parent;
		di02.SetActive (true);
		di03 = transform.FindChild ("di03").gameObject;
		button1.GetComponent<UIEventListener> ().onClick += OnClick;
		transform.GetComponent<UIEventListener> ().onClick += OnClick;
	}
	public void Reset (ToySave ts){
		di01.SetActive (true);
		gameObject.SetActive (true);
		toyinfo = DataManager.GetInstance ().GetToy (ts.id);
		nameLabel.text = toyinfo.toyname;
		icon.gameObject.SetActive (true);
		des.gameObject.SetActive (false);
		nameLabel.gameObject.SetActive (true);
		button1.gameObject.SetActive (false);
		notelabel.text = toyinfo.note;
		icon.spriteName = toyinfo.id<10?("toy0"+toyinfo.id):("toy"+toyinfo.id);
		icon.MakePixelPerfect ();
		di03.SetActive (false);
		// The collider is turned back on because Reset(false) disables it, which stops clicks on
		// the panel itself from reaching OnClick.
		transform.GetComponent<BoxCollider> ().enabled = true;
	}
	public void Reset(bool b) {
		// With toyinfo cleared, a later Select passes null to RefreshDetail.
		toyinfo = null;
		if (b) {
			Show(true);
			di01.SetActive (true);
			des.gameObject.SetActive (true);
			nameLabel.gameObject.SetActive (false);
			icon.gameObject.SetActive (false);
			button1.gameObject.SetActive (true);
			notelabel.text = string.Empty;
			di03.SetActive (true);
			transform.GetComponent<BoxCollider>().enabled = true;
				}
		else{
			Show(false);
			di01.SetActive (false);
			des.gameObject.SetActive (false);
			nameLabel.gameObject.SetActive (false);
			icon.gameObject.SetActive (false);
			di03.SetActive (false);
			notelabel.text = string.Empty;
			transform.GetComponent<BoxCollider>().enabled = false;
				}
		}
	public void Select(object obj) {
		ToyPanel.GetInstance ().RefreshDetail (toyinfo);
	}
	void OnClick (GameObject obj)
	{
		if (obj.transform == transform) {
			Select(null);
			// An active button1 marks the empty state set by Reset(true). In that state, a click
			// anywhere on the panel opens the buy panel, just as button1 does.
			if(button1.gameObject.activeSelf){
					BuyToyPanel.GetInstance().ResetToy(false);
					UIControl.GetInstance ().AddPanelUITV(BuyToyPanel.GetInstance().transform.gameObject,null);
					ToyPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(false);
					ToyPanel.GetInstance().transform.FindChild("scrollbar").gameObject.SetActive(false);
					ToyPanel.GetInstance().transform.FindChild("RuleBtn").gameObject.SetActive(false);
					}
				}
		if (obj.name == "button1") {
			BuyToyPanel.GetInstance().ResetToy(false);
			UIControl.GetInstance().AddPanelUITV(BuyToyPanel.GetInstance().transform.gameObject,null);
			ToyPanel.GetInstance().transform.FindChild("Scroll View").gameObject.SetActive(false);
			ToyPanel.GetInstance().transform.FindChild("scrollbar").gameObject.SetActive(false);
			ToyPanel.GetInstance().transform.FindChild("RuleBtn").gameObject.SetActive(false);
				}
		}
}
