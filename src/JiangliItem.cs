/*
 * Drives one daily-mission reward row. The caller assigns transform, then calls Init to find the
 * child widgets and hook the button. Reset fills the text and icon from a DailyMission. SetJindu
 * reads saved progress from DataManager and shows one of three states: claimed (info), claimable
 * (button, iscan true) or in progress (progress label). A click records the claim, switches the
 * row to claimed and tells JiangliPanel to refresh.
 */
using UnityEngine;
using JsonFx.Json;


public class JiangliItem
{
	public bool iscan;
	public Transform transform;
	private UILabel name;
	private UILabel des;
	private UILabel btnlab;
	public UIButton btn;
	public DailyMission dailymission;
	private UILabel jindu;
	private UISprite icon;

	private UILabel[] jianglicount = new UILabel[4];
	private UISprite[] jiangliicon=new UISprite[4];
	private GameObject info;

	public JiangliItem(){
	}

	public void Init(){
		transform.FindChild("btn").GetComponent<UIEventListener>().onClick += OnClick;

		// Children use 1-based suffixes: jianglicount1..4 and jianglicon1..4.
		for(int i=0;i<4;i++){
			jianglicount[i] = transform.FindChild("jianglicount"+(i+1)).GetComponent<UILabel>();
			jiangliicon[i]=transform.FindChild("jianglicon"+(i+1)).GetComponent<UISprite>();
		}

		name = transform.FindChild("name").GetComponent<UILabel>();
		des = transform.FindChild("des").GetComponent<UILabel>();
		btnlab= transform.FindChild("btn").FindChild("Label").GetComponent<UILabel>();
		btn=transform.FindChild("btn").GetComponent<UIButton>();
		jindu=transform.FindChild("jindu").GetComponent<UILabel>();
		icon=transform.FindChild("icon").GetComponent<UISprite>();

		info=transform.FindChild("info").gameObject;
	}

	/// <summary>
	/// Sets the same widgets as the claimed branch of SetJindu.
	/// </summary>
	public void Hide(){
		btn.gameObject.SetActive (false);
		iscan = false;
		info.gameObject.SetActive (true);
		jindu.gameObject.SetActive (false);
	}

	public void Reset(DailyMission d){
		dailymission = d;

		name.text = d.name;
		// A note2 of exactly one space means note1 alone; otherwise the target sits between the
		// notes, e.g. "Feed " + 3 + " times" gives "Feed 3 times".
		if (d.note2 == " ") {
			des.text = d.note1;
		} else {
			des.text = d.note1 + d.targetcount+d.note2;
		}
		icon.spriteName = d.image;
		icon.MakePixelPerfect ();
	}

	public void SetJindu(){
		// Before Reset, dailymission is null and nothing changes.
		if (dailymission != null) {
			int targetcount = dailymission.targetcount;
			int currentcount = DataManager.GetInstance ().GetDailySave (dailymission.id).currentcount;

			// With a target of 5: current 5 and taken 1 means claimed, taken 0 means claimable,
			// current 2 shows "进度:2/5".
			if (targetcount <= currentcount && DataManager.GetInstance().GetDailySave(dailymission.id).taken==1) {
				btn.gameObject.SetActive (false);
				info.gameObject.SetActive (true);
				iscan = false;

				jindu.gameObject.SetActive (false);
			}else if(targetcount <= currentcount && DataManager.GetInstance().GetDailySave(dailymission.id).taken==0){
				btn.gameObject.SetActive (true);
				iscan = true;
				jindu.gameObject.SetActive (false);
				info.gameObject.SetActive (false);
			} else {
				btn.gameObject.SetActive (false);
				iscan = false;
				jindu.gameObject.SetActive (true);
				jindu.text = "进度:" + currentcount + "/" + targetcount;
				info.gameObject.SetActive (false);
			}


		}
	}

	/// <summary>
	/// True only when taken is 1; Reset must have set dailymission first.
	/// </summary>
	public bool IsGet(){
		bool result = false;
		DailyBagSave save = DataManager.GetInstance ().GetDailySave (dailymission.id);
		if (save.taken == 1) {
			result = true;
		} else {
			result = false;
		}

		return result;
	}

	private void OnClick(GameObject obj){
		if (obj.name == "btn") {
			//领取成功
			Debug.Log("点击事件");
			// The claim is saved before the panel refresh, so RefRedInfo sees the new taken state.
			DataManager.GetInstance().DailyBagTaken(dailymission.id);
			Get();
			Hide();
			JiangliPanel.GetInstance().RefRedInfo();
		}
	}
    public void Get()
    {
    }

}
