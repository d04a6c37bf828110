/*
 * Shows the send-team screen's cat detail card and the five-slot battle lineup, and previews how
 * placing the shown cat into a slot would change the team's moe totals. RefreshCatDetail must run
 * before the slot panel is used, because it stores the cat that the slot handlers read. The lineup
 * and the previews read SendPanel's currentchoosecat and compute stats through DataManager. When a
 * slot is chosen, OnClick asks SendPanel to place the cat, then rebuilds the lineup and closes the
 * slot panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System;

public class SendTeamPanel : PanelBase
{
	public SendTeamPanel () { }
	/// <summary>
	/// A single shared instance is created up front and handed out by GetInstance, so every caller
	/// reaches the same panel state.
	/// </summary>
	private static SendTeamPanel _instance = new SendTeamPanel();
	public static SendTeamPanel GetInstance() { return _instance; }

	/// <summary>
	/// Set by RefreshCatDetail and read by the slot-panel handlers. They stay null until the detail
	/// card has been filled once.
	/// </summary>
	CatInfo nowCatInfo;
	CatSave nowCatSave;

	/// <summary>
	/// A pop-up holding the five changeBtn0N slot buttons and CloseBtn3. It shows the per-slot moe
	/// change preview.
	/// </summary>
	GameObject upbattleOperation;
	/// <summary>
	/// Indexes 0..4 of these total arrays follow the five attribute and personality indexes that
	/// startmoe, updatemoe and add use.
	/// </summary>
	UISlider[] totalSlider=new UISlider[5] ;
	UILabel[] totalLabel=new UILabel[5] ;
	UILabel totalMoeLabel;
	/// <summary>
	/// Per-attribute change widgets, paired with totalonelabel by index; totaloneAllobj is the
	/// matching overall change widget.
	/// </summary>
	GameObject[] totaloneobj=new GameObject [5];
	UILabel[] totalonelabel=new UILabel[5] ;
	GameObject totaloneAllobj;

	GameObject catObj;
	UISprite qualitySprite;
	UILabel personalLabel;
	UILabel nameLabel;
	UILabel lvLabel;
	UILabel cattotalmoeLabel;
	UILabel[] skillnameLabelsOut=new UILabel[3];
	UILabel[] skilllevelLabelsOut=new UILabel[3];
	UISprite[] skilliconOut=new UISprite[3];

	/// <summary>
	/// Index i is lineup slot i+1, matching the child Cat0(i+1) under BattleMember/catitems.
	/// </summary>
	UISprite[] membericonSprite=new UISprite[5];
	UISprite[] membericonBGSprite=new UISprite[5];
	UISprite[] memberqualitySprite=new UISprite[5];
	UILabel[] memberlvLabel=new UILabel[5];

	UILabel[] attLabels=new UILabel[5];
	GameObject noCat;

	/// <summary>
	/// Resolves every widget by its fixed child path and wires the slot and close buttons, so it
	/// must run before any other method here; a renamed child makes the lookup fail.
	/// </summary>
	public void Init()
	{
		noCat = transform.FindChild ("CatDetail/detail/no").gameObject;

		upbattleOperation = transform.FindChild ("BattleMember").FindChild ("UpBattleOperation").gameObject;
		for (int i = 1; i <= 5; i++) {
			Transform changeBtn = upbattleOperation.transform.FindChild ("btnpanel").FindChild ("changeBtn0" + i).transform;
			changeBtn.GetComponent<UIEventListener> ().onClick += OnClick;
			// Focusing a slot button triggers the change preview, and clicking it commits the
			// placement through OnClick.
			changeBtn.GetComponent<TVBtn> ().tvonchoose = tvonchooseForupbattle;
		}
		upbattleOperation.transform.FindChild ("CloseBtn3").GetComponent<UIEventListener> ().onClick += OnClick;
		upbattleOperation.GetComponent<ControlUITV> ().refreshOnlyDoAppointMove (true);

		for (int i = 1; i <= membericonSprite.Length; i++) {
			Transform Member = transform.FindChild("BattleMember").FindChild("catitems").FindChild("Cat0" + i);
			membericonBGSprite[i-1]=Member.GetComponent<UISprite>();
			memberqualitySprite[i-1]=Member.FindChild("Sprite").GetComponent<UISprite>();
			membericonSprite[i-1]=Member.FindChild("icon").GetComponent<UISprite>();
			memberlvLabel[i-1]=Member.FindChild("lvLabel").GetComponent<UILabel>();
		}
		Transform Total = transform.FindChild("BattleMember").FindChild("Total");
		for (int i = 0; i < totalLabel.Length;i++ ) {
			totalSlider[i]=Total.FindChild("Slider").FindChild("slider0" + (i+1)).GetComponent<UISlider>();
			totalLabel[i]=Total.FindChild("totalLabel0" + (i+1)).GetComponent<UILabel>();
		}
		totalMoeLabel = Total.FindChild("totalMoeLabel").GetComponent<UILabel>();
		totaloneAllobj=Total.FindChild ("totaloneall").gameObject;
		// The change widgets stay hidden until a slot button gets focus in tvonchooseForupbattle.
		totaloneAllobj.SetActive (false);
		for (int i = 0; i < totaloneobj.Length;i++ ) {
			totaloneobj[i]=Total.FindChild("totalone0" + (i+1)).gameObject;
			totaloneobj[i].SetActive(false);
			totalonelabel[i]=Total.FindChild("totaloneLabel0" + (i+1)).GetComponent<UILabel>();
		}

		Transform catdetail = transform.FindChild ("CatDetail").transform.FindChild("detail");
		personalLabel=catdetail.FindChild("PersonalLabel").GetComponent<UILabel>();
		qualitySprite=catdetail.FindChild("Quality").FindChild("bg").FindChild("Sprite").GetComponent<UISprite>();
		nameLabel=catdetail.FindChild("nameLabel").GetComponent<UILabel>();
		lvLabel=catdetail.FindChild("LvLabel").GetComponent<UILabel>();
		cattotalmoeLabel=catdetail.FindChild("totalmoe").GetComponent<UILabel>();

		Transform catdetail2 = transform.FindChild ("CatDetail");
		for (int i = 0; i < skillnameLabelsOut.Length; i++) {
			skillnameLabelsOut[i]=catdetail2.FindChild("skill").FindChild("skill"+(i+1)).FindChild("namelabel").GetComponent<UILabel>();
			skilllevelLabelsOut[i]=catdetail2.FindChild("skill").FindChild("skill"+(i+1)).FindChild("lvLabel").GetComponent<UILabel>();
			skilliconOut[i]=catdetail2.FindChild("skill").FindChild("skill"+(i+1)).FindChild("icon").GetComponent<UISprite>();
		}
		for (int i = 0; i < attLabels.Length; i++) {
			attLabels[i]=catdetail2.FindChild("totalLabel0"+(i+1)).GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// Fills the detail card for one cat. Unadopted cats (lv 0) get "?" attributes and hidden
	/// skills, and cats that are also not yet appeared get a placeholder image and "???" as their
	/// name.
	/// </summary>
	public void RefreshCatDetail(CatInfo ci,CatSave cs)
	{
		nowCatInfo = ci;
		nowCatSave = cs;

		// Returns the model from the previous call to the OutSide pool, so only one spawned model
		// sits on the card.
		if (catObj != null && OutSide.GetInstance ().pool.IsSpawned (catObj.transform)) {
			OutSide.GetInstance ().pool.Despawn (catObj.transform);
		}
		// A 3D model is spawned only for adopted or already-appeared cats; otherwise the card
		// shows no model.
		if (cs.lv > 0 || cs.appear) {
			catObj = OutSide.GetInstance ().pool.Spawn ("Cat0" + ci.id).gameObject;
			Transform detail = transform.FindChild ("CatDetail").FindChild ("detail");
			catObj.transform.position = detail.FindChild ("catPos").position;
			catObj.transform.parent = detail;
			catObj.transform.localScale = Vector3.one * 80;
			SkeletonAnimation cat1Obj = catObj.transform.FindChild ("Skeleton").GetComponent<SkeletonAnimation> ();
			cat1Obj.GetComponent<Renderer> ().sortingOrder = 8;
			cat1Obj.state.SetAnimation (0, ci.tujiananim, true);
		}

		noCat.SetActive (false);

		nameLabel.text = cs.name;
		personalLabel.text = "(" + ci.GetPersonality () + ")";
		if (cs.lv == 0) {
			lvLabel.text = "未领养";
			if (cs.appear) {
				nameLabel.text = cs.name;
			} else {
				noCat.SetActive (true);
				nameLabel.text = "???";
			}
  		}else {
			lvLabel.text = "等级:" + cs.lv;
			nameLabel.text = cs.name;			
		}
		if (cs.lv == 0) {
			lvLabel.text = "未领养";
			for (int i = 0; i < attLabels.Length; i++) {
				attLabels [i].text="?";
			}
			cattotalmoeLabel.text = "总萌力:??";
		} else {
			lvLabel.text = "等级:" + cs.lv;
			for (int i = 0; i < attLabels.Length; i++) {
				// Level 1 adds no growth; e.g. level 4 with startmoe 10 and updatemoe 2 gives 10 +
				// 3·2·moeLvAdd + add[i].
				int addlevel = cs.lv - 1;
				if (addlevel < 0)
					addlevel = 0;
				attLabels [i].text = (ci.startmoe [i] + addlevel * ci.updatemoe [i] * GameManager.moeLvAdd + cs.add [i]).ToString ("f0");
			}
			cattotalmoeLabel.text = "总萌力:" + DataManager.GetInstance ().getCatMoeTotal (cs);
		}
		// The quality enum's name, lower-cased and prefixed with "level", selects the badge
		// sprite.
		qualitySprite.spriteName = "level" + ci.quality.ToString ().ToLower ();
		qualitySprite.MakePixelPerfect ();
		nameLabel.color = GameManager.GetQualityColor (ci.quality);
		// Walks the three skill rows. Rows past the cat's skill count, and every row for an
		// unadopted cat, are hidden.
		for (int i = 0; i < skilllevelLabelsOut.Length; i++) {
			if(i<ci.skillList.Count)
			{
				if( cs.lv==0)
				{
					skilllevelLabelsOut [i].transform.parent.gameObject.SetActive (false);
				}else
				{
					skilllevelLabelsOut [i].transform.parent.gameObject.SetActive (true);
					// Row i unlocks at level i·10: row 0 at any level, row 1 from level 10, row 2
					// from level 20. E.g. a level 15 cat has rows 0 and 1 unlocked and row 2
					// greyed out.
					if(cs.lv<i*10)
					{
						skilliconOut[i].color=Color.grey;
						skilllevelLabelsOut [i].text ="未学会";
						skilllevelLabelsOut [i].color =new Color(203f/255,0,0);
						skilllevelLabelsOut [i].transform.parent.FindChild("unlocklevel").gameObject.SetActive (true);
					}else
					{
						skilliconOut[i].color=Color.white;
						skilllevelLabelsOut [i].text = "等级" + cs.skillslevel [i];
						skilllevelLabelsOut [i].color =new Color(95f/255,65f/255,42f/255);
						skilllevelLabelsOut [i].transform.parent.FindChild("unlocklevel").gameObject.SetActive (false);
					}
					CatSkillInfo csi= DataManager.GetInstance().GetCatSkill(ci.skillList[i]);
					skillnameLabelsOut [i].text=csi.skillname;
					skilliconOut [i].spriteName=csi.image;
				}
			}else
			{
				skilllevelLabelsOut [i].transform.parent.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the five lineup icons and the team totals from currentchoosecat, where an id of 0
	/// marks an empty slot. It needs at least five entries; with fewer it only logs an error, but
	/// the per-personality labels at the end are refreshed either way.
	/// </summary>
	public void RefreshBattleMember()
	{
		List<int> currentcats = SendPanel.GetInstance ().currentchoosecat;
		
		int[] totalper=new int[5];
		int tempTotalMoe = 0;
		int totalmoe = 0;
		if (currentcats.Count >=5) {
			for (int i = 0; i < currentcats.Count; i++) {
				int catid = currentcats [i];
				if (catid != 0) {
					int _totalmoe = 0;
					membericonSprite [i].transform.parent.gameObject.SetActive (true);
					membericonSprite [i].color = Color.white;
					CatInfo ci = DataManager.GetInstance ().GetCat (catid);
					CatSave cs = DataManager.GetInstance ().GetCatSave (catid);
					membericonSprite [i].spriteName = ci.image;
					memberlvLabel [i].text = "等级" + cs.lv;
					string name = ci.quality.ToString ();
					memberqualitySprite [i].spriteName = "level" + name.ToLower ();
					memberqualitySprite [i].MakePixelPerfect ();
					memberqualitySprite [i].transform.localScale = Vector3.one * 0.8f;
					membericonBGSprite [i].spriteName = name;
					CatFriendShip cfs=DataManager.GetInstance().GetCatFriendShip(ci,cs.friendshiplevel);
					// Each attribute is start + floored growth for levels above 1 + bonus add. The
					// friendship percent then scales that attribute's share of totalper, floored
					// per cat.
					for (int j = 0; j < ci.startmoe.Count; j++) {            //每个属性的具体计算方式
						int percentmoe = ci.startmoe [j] + Mathf.FloorToInt (ci.updatemoe [j] * GameManager.moeLvAdd * (cs.lv - 1)) + cs.add [j];
						totalper [j] += Mathf.FloorToInt(percentmoe* (1f + cfs.addpercent*0.01f));
						_totalmoe += ci.startmoe [j] + Mathf.FloorToInt (ci.updatemoe [j] * GameManager.moeLvAdd * (cs.lv - 1)) + cs.add [j];
					}
					// The cat's total is scaled by friendship once, after summing, so it can
					// differ by rounding from the sum of its scaled per-attribute values.
					_totalmoe = Mathf.FloorToInt (_totalmoe * (1f + cfs.addpercent * 0.01f));

					tempTotalMoe += _totalmoe;
					totalmoe += _totalmoe;
					// Skill bonuses go into the shown total only. totalmoe, the denominator for
					// the percentages, leaves them out.
					tempTotalMoe+=DataManager.GetInstance().getMoeByCatSkill(cs,ci);  //猫的技能对萌力的影响
				}else
				{
					membericonSprite [i].transform.parent.gameObject.SetActive (false);
				}
			}
			for (int i = 0; i < totalSlider.Length; i++) {
				// A slider shows an attribute's share of the team's friendship-scaled base moe.
				// E.g. totalper 30 out of totalmoe 120 gives value 0.25 and label "25%".
				if (totalper [i] == 0&&tempTotalMoe==0) {
					totalLabel [i].text ="0%";
					totalSlider [i].value = 0;
				} else {
					totalSlider [i].value = (float)totalper [i] / (float)totalmoe;
					totalLabel [i].text = ((float)totalper [i] / (float)totalmoe*100).ToString("f0") + "%";
				}
			}
			// The shown team total is the skill-inclusive sum multiplied by
			// GameManager.moeTotalAdd.
			tempTotalMoe*=GameManager.moeTotalAdd;
			totalMoeLabel.text = tempTotalMoe+ string.Empty;
		}else
		{
			Debug.LogError("错误的阵容格式");
		}	
		// Label i shows the team total for Personality value i+1.
		for(int i=0;i<totalonelabel.Length;i++)
		{
			totalonelabel[i].text=getOnePerMoeTotal((Personality)(i+1))+string.Empty;
		}
	}

	/// <summary>
	/// Sums one attribute across the current lineup. Personality value p selects attribute index
	/// p-1, and each cat's value is scaled by its friendship percent and floored. Lineup entries
	/// whose looked-up info has id 0 add nothing.
	/// </summary>
	public int getOnePerMoeTotal(Personality Per)
	{
		int persint = (int)Per;
		List<int> currentcats = SendPanel.GetInstance ().currentchoosecat;
		int OnePerMoeTotal = 0;
		foreach (int id in currentcats) {
			CatInfo ci=DataManager.GetInstance().GetCat(id);
			if(ci.id!=0)
			{
				int _totalmoe=0;
				CatSave cs=DataManager.GetInstance().GetCatSave(ci.id);
				// The loop only picks index persint-1, so a personality value outside 1..5 yields
				// 0 for every cat.
				for(int j=0;j<5;j++)
				{
					if(j+1==persint)
					{
						_totalmoe+=ci.startmoe[j]+Mathf.FloorToInt (ci.updatemoe[j]*GameManager.moeLvAdd*(cs.lv-1))+cs.add[j];
						break;
					}
				}	
				CatFriendShip friendship=DataManager.GetInstance().GetCatFriendShip(ci,cs.friendshiplevel);
				OnePerMoeTotal+=Mathf.FloorToInt(_totalmoe*(1f+friendship.addpercent*0.01f));
			}
		}

		return OnePerMoeTotal;
	}

	/// <summary>
	/// Runs when a slot button gains focus. It labels the slot and previews the change in team moe,
	/// overall and per personality, from placing the shown cat there.
	/// </summary>
	public void tvonchooseForupbattle(System.Object obj)
	{

		GameObject changebtn=(obj as TVBtn).gameObject;
		// The slot number is the last character of the button name, e.g. "changeBtn03" gives 3.
		int choose=int.Parse(changebtn.name[changebtn.name.Length-1]+string.Empty);
		if (choose <= 0)
			return;
		UILabel state=(obj as TVBtn).transform.FindChild("choose/Label").GetComponent<UILabel>();
		GameObject tihuanSprite=(obj as TVBtn).transform.FindChild("choose/Spritetihuan").gameObject;
		tihuanSprite.SetActive (true);
		List<int> currentchoosecat = SendPanel.GetInstance ().currentchoosecat;
		for (int i = 0; i < currentchoosecat.Count; i++) {
			if(i+1==choose)
			{
				int catid=currentchoosecat [i];
				// beforeindex is the 1-based slot already holding the shown cat, or 0 if it is not
				// in the lineup.
				int beforeindex=0;
				for (int j = 0; j < currentchoosecat.Count; j++) {
					if (currentchoosecat[j] == nowCatSave.id)
					{
						beforeindex=j+1;
						break;
					}
				}
				// Occupied by this same cat: no label and no swap icon. Occupied by another cat,
				// or empty while this cat sits elsewhere: swap label. Empty while this cat is not
				// in the lineup: deploy label.
				if(catid!=0)
				{
					if(catid==nowCatInfo.id)
					{
						tihuanSprite.SetActive(false);
						state.text=string.Empty;
					}else
					{
						state.text="替换";
					}
				}
				else if(beforeindex>0)
				{
					state.text="替换";
				}else
				{
					state.text="上阵";
				}
				// Converts 0..255 colour channels to Unity's 0..1 range.
				float l=1f/255;
				int temp=0;
				// Change cases: replacing a cat from outside the lineup gives own total minus
				// occupant; replacing while already in the lineup gives minus occupant; filling an
				// empty slot from outside gives plus own total; moving to an empty slot gives 0.
				if(catid!=0)
				{
					if(beforeindex==0)
					{
						temp=DataManager.GetInstance ().getOneCatMoeTotal(nowCatInfo.id)-DataManager.GetInstance ().getOneCatMoeTotal(catid);
					}else
						temp=-1*DataManager.GetInstance ().getOneCatMoeTotal(catid);
				}
				else if(beforeindex==0)
				{
					temp=DataManager.GetInstance ().getOneCatMoeTotal(nowCatInfo.id);
				}else
				{
				temp=0;
				}
				totaloneAllobj.SetActive(true);
				// Zero or more shows the up arrow, a "+" prefix and orange text; a negative value
				// shows the down arrow and blue text, the minus sign coming from the number
				// itself.
				if(temp>=0)
				{
					totaloneAllobj.transform.FindChild("Spriteup").gameObject.SetActive(true);
					totaloneAllobj.transform.FindChild("Spritedown").gameObject.SetActive(false);
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().text="+"+temp;
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().color =new Color(255*l,111f*l,55f*l);
				}else
				{
					totaloneAllobj.transform.FindChild("Spriteup").gameObject.SetActive(false);
					totaloneAllobj.transform.FindChild("Spritedown").gameObject.SetActive(true);
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().text=string.Empty+temp;
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().color=new Color(70f*l,219f*l,245f*l);
				}
			
				// The same cases per personality 1..5, using single-attribute totals. The
				// empty-slot move case leaves temp2 at 0.
				for(int j=0;j<totaloneobj.Length;j++)
				{
					totaloneobj[j].SetActive(true);
					int temp2=0;
					if(catid!=0)
					{
						if(beforeindex==0)
						{
							temp2=DataManager.GetInstance().getOneCatPerMoeTotal(nowCatInfo.id,(Personality)(j+1))-DataManager.GetInstance().getOneCatPerMoeTotal(catid,(Personality)(j+1));
						}else
							temp2=-1*DataManager.GetInstance ().getOneCatPerMoeTotal (catid, (Personality)(j + 1));
					}else if(beforeindex==0)
					{
						temp2=DataManager.GetInstance().getOneCatPerMoeTotal(nowCatInfo.id,(Personality)(j+1));
					}

				if(temp2>=0)
				{
					totaloneobj[j].transform.FindChild("Spriteup").gameObject.SetActive(true);
					totaloneobj[j].transform.FindChild("Spritedown").gameObject.SetActive(false);
					totaloneobj[j].transform.FindChild("totalAddLabel").GetComponent<UILabel>().text="+"+temp2;
					totaloneobj[j].transform.FindChild("totalAddLabel").GetComponent<UILabel>().color =new Color(255*l,111f*l,55f*l);
				}else
				{
					totaloneobj[j].transform.FindChild("Spriteup").gameObject.SetActive(false);
					totaloneobj[j].transform.FindChild("Spritedown").gameObject.SetActive(true);
					totaloneobj[j].transform.FindChild("totalAddLabel").GetComponent<UILabel>().text=string.Empty+temp2;
					totaloneobj[j].transform.FindChild("totalAddLabel").GetComponent<UILabel>().color=new Color(70f*l,219f*l,245f*l);
				}
			}	
			break;
			}
		}
	}

	/// <summary>
	/// Opens the slot panel only if it is hidden, registers it for TV navigation and moves focus to
	/// the button for slot select. Calling it while the panel is open does nothing.
	/// </summary>
	public void openupbattle(int select)
	{
		if (!upbattleOperation.activeSelf) {
			upbattleOperation.SetActive (true);
			UIControl.GetInstance ().AddPanelUITV (upbattleOperation, null);
			for (int i = 0; i < upbattleOperation.GetComponent<ControlUITV> ().buttons.Length; i++) {
					if(upbattleOperation.GetComponent<ControlUITV>().buttons[i]!=null)
					{
					if(upbattleOperation.GetComponent<ControlUITV>().buttons[i].gameObject.name=="changeBtn0" + select)
					{
							upbattleOperation.GetComponent<ControlUITV>().ChangeChooseBtn(upbattleOperation.GetComponent<ControlUITV>().buttons[i]);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides the change previews so they don't linger into the next opening, then closes and
	/// unregisters the panel.
	/// </summary>
	public void closeupbattleOperation()
	{
		if (totaloneAllobj != null) {
			totaloneAllobj.SetActive(false);
		}
		for(int i=0;i<totaloneobj.Length;i++)
		{
			totaloneobj[i].SetActive(false);
		}
		upbattleOperation.SetActive(false);
		UIControl.GetInstance().ClosePanelUITV(upbattleOperation);
	}
	/// <summary>
	/// The close button only closes the panel. A slot button asks SendPanel to place the shown cat
	/// in that slot.
	/// </summary>
	public void OnClick(GameObject obj)
	{
		if (obj.name == "CloseBtn3") {
			closeupbattleOperation();
		}	
		for (int i = 1; i <= 5; i++) {
			if (obj.name == "changeBtn0" + i) {
				// The team and icon list refresh only when setCat reports success, but the lineup
				// is rebuilt and the panel closed in every case.
				if(SendPanel.GetInstance().setCat(nowCatInfo.id,i))
				{
					SendPanel.GetInstance().RefreshTeam();
					SendPanel.GetInstance ().refreshcaticonlist ();
				}
				RefreshBattleMember();
				closeupbattleOperation();
				return;
			}
		}
	}



}
