/*
 * Shows up to three of a cat's skills and spends rope to level them. Init caches three rows of
 * labels, icons, cost labels and buttons by numbered child paths and sends every click to OnClick.
 * RefreshSkill stores the cat and its save, opens the panel if hidden, and paints each row as
 * locked, upgradable or maxed. OnClick's update buttons check the rope cost, raise the level
 * through DataManager, then call RefreshSkill again to repaint.
 */
using UnityEngine;
using System;


public class updateskillPanel : PanelBase
{
	UILabel skillnameLabel;
	UILabel pointLabel;
	UISprite skillcatdi;
	UISprite skillcaticon;
	UISprite skillcatquality;
	/// <summary>
	/// The arrays are index-aligned: entry i belongs to row note0(i+1), requirement Need0(i+1) and
	/// button updateBtn0(i+1), and to catinfo.skillList[i] and catsave.skillslevel[i].
	/// </summary>
	UILabel [] skilllevelLabels = new UILabel[3];
	UILabel [] skillnameLabels = new UILabel[3];
	UISprite [] skilliconSprite = new UISprite[3];
	UILabel [] skilldesLabel = new UILabel[3];
	UILabel [] skillneedLabel = new UILabel[3];
	GameObject [] skillduihao = new GameObject[3];
	UISprite [] updateSkillBtns = new UISprite[3];

	CatSave catsave = new CatSave ();
	CatInfo catinfo = new CatInfo ();

	public updateskillPanel() {
	}
	
	/// <summary>
	/// The static instance is built with new; GetInstance returns it on each call.
	/// </summary>
	static updateskillPanel _instance = new updateskillPanel();
	public static updateskillPanel GetInstance()
	{
		return _instance;
	}

	public void Init() {
		pointLabel = transform.FindChild ("point").GetComponent<UILabel> ();
		skillnameLabel = transform.FindChild("nameLabel").GetComponent<UILabel>();
		transform.FindChild ("CloseBtn4").GetComponent<UIEventListener> ().onClick += OnClick;
		for(int i= 0; i < skillnameLabels.Length; i++) {
			skillnameLabels[i] = transform.FindChild("note0" + (i+1) +"/nameLabel").GetComponent<UILabel>();
			skilllevelLabels[i] = transform.FindChild("note0" + (i+1) + "/lvLabel").GetComponent<UILabel>();
			skilldesLabel[i] = transform.FindChild("note0" + (i+1) + "/des").GetComponent<UILabel>();
			skilliconSprite[i] = transform.FindChild("note0" + (i+1) + "/icon").GetComponent<UISprite>();
			skillneedLabel[i] = transform.FindChild("Need0" + (i+1) +"/countLabel").GetComponent<UILabel>();
			skillduihao[i] = transform.FindChild("Need0" + (i+1) +"/duihao").gameObject;
			updateSkillBtns[i] = transform.FindChild("updateBtn0"+ (i+1)).GetComponent<UISprite>();
			updateSkillBtns[i].GetComponent<UIEventListener>().onClick += OnClick;
		}
		skillcatdi = transform.FindChild ("Cat").GetComponent<UISprite> ();
		skillcaticon = transform.FindChild ("Cat").FindChild ("icon").GetComponent<UISprite> ();
		skillcatquality = transform.FindChild ("Cat").FindChild ("Sprite").GetComponent<UISprite> ();
		transform.FindChild ("RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild ("RulePanel/CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
	}

	public void RefreshSkill(CatInfo ci, CatSave cs) 
	{
		catsave = cs;
		catinfo = ci;
		if (transform.gameObject.activeSelf == false) {
			transform.gameObject.SetActive(true);
			if(GameManager.isGuding == false) {
				UIControl.GetInstance().AddPanelUITV(transform.gameObject,null);
				transform.gameObject.GetComponent<ControlUITV>().ChangeChooseBtn(1,2);
			}
		}
		// The rope count gets one color when it is zero or below and another color otherwise.
		pointLabel.text = DataManager.GetInstance().catsavedata.account.rope + "";
		if (DataManager.GetInstance ().catsavedata.account.rope <= 0) {
			pointLabel.color = new Color(246f/255f,85f/255f,117f/255f);
		} else {
			pointLabel.color = new Color(151f/255f,187f/255f,223f/255f);
		}
		skillcaticon.spriteName = catinfo.image;
		string quality = catinfo.quality.ToString ();
		skillcatquality.spriteName = "level" + quality.ToLower ();
		skillcatquality.MakePixelPerfect ();
		skillcatquality.transform.localScale = Vector3.one * 0.8f;
		skillcatdi.spriteName = quality;
		skillnameLabel.text = catsave.name + "的技能";
		for (int i = 0; i < skillnameLabels.Length; i++) {
			// Rows past the cat's skill count are hidden, so a cat with two skills shows only
			// note01 and note02.
			if (i < catinfo.skillList.Count) {
				// Skill i unlocks at cat level i*10: skill 0 at level 0, skill 1 at level 10 and
				// skill 2 at level 20. A locked row keeps its text but greys the icon, shows
				// unlocklevel and hides its button.
				if (i * 10 <= catsave.lv) {
					updateSkillBtns[i].gameObject.SetActive(true);
					skillnameLabels[i].transform.parent.FindChild("unlocklevel").gameObject.SetActive(false);
					skilliconSprite[i].color = Color.white;
				} else {
					updateSkillBtns[i].gameObject.SetActive(false);
					skillnameLabels[i].transform.parent.FindChild("unlocklevel").gameObject.SetActive(true);
					skilliconSprite[i].color = Color.grey;
				}
				skillnameLabels[i].transform.parent.gameObject.SetActive(true);
				skilllevelLabels[i].transform.parent.gameObject.SetActive(true);
				CatSkillInfo catskill = DataManager.GetInstance().GetCatSkill(catinfo.skillList[i]);
				skillnameLabels[i].text = catskill.skillname;
				skilllevelLabels[i].text = "等级:" + catsave.skillslevel[i] + "/" + catskill.maxlevel;

				skilldesLabel[i].text = DataManager.GetInstance().getCatskillNote(catinfo.id,catskill.id, catsave.skillslevel[i]);
				skilliconSprite[i].spriteName = catskill.image;
				// Below max level the button gets the anniu_2 sprite. The cost row shows
				// getSkillNeed for the current skill level, colored and check-marked by
				// IsMoneyEnough with the flag false. At max level the button gets anniu_3 and the
				// cost row is hidden.
				if (catsave.skillslevel[i] < catskill.maxlevel) {

					updateSkillBtns[i].spriteName = "anniu_2";
					updateSkillBtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = "升级";
					skillneedLabel[i].transform.parent.gameObject.SetActive(true);
					if(GameManager.IsMoneyEnough(CostType.ROPE,GameManager.getSkillNeed(catsave.skillslevel[i]),false) == true) {
						skillneedLabel[i].color = new Color(51f/255f,177f/255f,188f/255f);
						skillduihao[i].SetActive(true);
					} else {
						skillneedLabel[i].color = new Color(246f/255f,85f/255f,117f/255f);
						skillduihao[i].SetActive(false);
					}
					skillneedLabel[i].text = string.Empty + GameManager.getSkillNeed(catsave.skillslevel[i]);
				} else {
					updateSkillBtns[i].spriteName = "anniu_3";
					updateSkillBtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = "满级";
					skillneedLabel[i].transform.parent.gameObject.SetActive(false);
				}
			} else {
				skillnameLabels[i].transform.parent.gameObject.SetActive(false);
				skilldesLabel[i].transform.parent.gameObject.SetActive(false);
				updateSkillBtns[i].gameObject.SetActive(false);
				skillneedLabel[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}

	void OnClick(GameObject obj)
	{
		// Closing refreshes the skill red point on CatListPanel and removes the panel from
		// UIControl. CloseBtn and RuleBtn handle the nested RulePanel.
		if (obj.name == "CloseBtn4") {
			CatListPanel.GetInstance().RefreshRedPointUpSkill();
			Show (false);
			UIControl.GetInstance().ClosePanelUITV(transform.gameObject);
		} 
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
		// i runs from 1 to 3 to match the button names, so array reads use i-1 while
		// AddCatSkillLevel receives i itself.
		for(int i = 1; i <= skillnameLabels.Length; i++) {
			if (obj.name == "updateBtn0"+ i) {
				// IsMoneyEnough is first called with false to test the cost for the current skill
				// level. It is called with true only after the max-level check passes, just before
				// the level is raised.
				if(GameManager.IsMoneyEnough(CostType.ROPE,GameManager.getSkillNeed(catsave.skillslevel[i-1]),false) == true) {
					CatSkillInfo catskills = DataManager.GetInstance().GetCatSkill(catinfo.skillList[i-1]);
					if (catsave.skillslevel[i-1] < catskills.maxlevel) {
						GameManager.IsMoneyEnough(CostType.ROPE,GameManager.getSkillNeed(catsave.skillslevel[i-1]),true);
						DataManager.GetInstance().AddCatSkillLevel(catinfo.id,i);
						NoticePanel.GetInstance().Notice01("技能升级成功");
						// RefreshSkill redraws this panel from the stored pair, and CatInfoPanel
						// redraws the detail view.
						RefreshSkill(catinfo,catsave);
						CatInfoPanel.GetInstance().RefreshCatDetail(catinfo,catsave);
						SoundManager.GetInstance().PlaySound("onSure");
						// Only the first daily mission of type 20 found in the saved daily bags is
						// advanced by one; then the loop stops.
						foreach(DailyBagSave dbs in DataManager.GetInstance().catsavedata.dailybagssave) {
							DailyMission dm = DataManager.GetInstance().GetDailyMission(dbs.id);
							if(dm.type == 20) {
								DataManager.GetInstance().DailyCount(dm.id,1);
								JiangliPanel.GetInstance().RefRedInfo();
								break;
							}
						}
					} else {
						NoticePanel.GetInstance().Notice01("技能已经满级啦");
					}
				} else {
					NoticePanel.GetInstance().Notice01("神秘糖果不足");
				}
			}
		}
	}

}
