/*
 * Drives a five-slot lineup screen. On the first Show(true) it finds its child widgets by path and
 * hooks their click handlers. It then draws the lineup from a comma-separated id string in
 * DataManager save data, draws the detail view of one cat, and runs a slot picker that previews
 * how moe totals would change. The refresh methods return early until Init has run, so the panel
 * must be shown before they do anything. The picker acts on the cat selected in CatListPanel.
 * Picking a slot calls DataManager.ChangeBattleMemberPos, then redraws the lineup, the detail view
 * and the CatListPanel list.
 */
using System;
using UnityEngine;
using System.Linq;

public class CatTeamPanel : PanelBase
{
	//是否初始化
	public bool hasInit;
	//上阵操作
	GameObject upbattleOperation;
	UILabel totalMoeLabel;
	GameObject totaloneAllobj;
	GameObject catObj;
	UISprite qualitySprite;
	UILabel personalLabel, nameLabel, lvLabel;
	UILabel cattotalmoeLabel;//总萌力
	GameObject noCat;
	GameObject rulepanel;
	//阵容图标
	UISprite[] membericonSprite = new UISprite[5];
	//阵容图标背景
	UISprite[] membericonBGSprite = new UISprite[5];
	//阵容品质
	UISprite[] memberqualitySprite = new UISprite[5];
	//阵容等级
	UILabel[] memberlvLabel = new UILabel[5];
	//滑动条
	UISlider[] totalSlider = new UISlider[5];
	//滑动条比例
	UILabel[] totalLabel = new UILabel[5];
	//总合Obj
	GameObject[] totaloneobj = new GameObject[5];
	//总合萌力
	UILabel[] totalonelabel = new UILabel[5];
	UILabel[] skillnameLabelsOut = new UILabel[3];//技能名
	UILabel[] skilllevelLabelsOut = new UILabel[3];//技能等级
	UISprite[] skilliconOut = new UISprite[3];//技能icon
	//属性数值
	UILabel[] attLabels = new UILabel[5];
	/// <summary>
	/// GetInstance hands out this one static object, created when the type loads; nothing here
	/// reassigns it.
	/// </summary>
	private static CatTeamPanel _instance = new CatTeamPanel();
	//获取实例
	public static CatTeamPanel GetInstance()
	{
		return _instance;
	}
	
	//构造函数
	public CatTeamPanel()
	{
	}

	//初始化
	public void Init()
	{
		Debug.Log("CatTeamPanel ~~~~~~ init");
		// Because a second call returns here, the onClick handlers below are subscribed only once.
		if(!hasInit)
		{
			hasInit = true;
		}
		else
		{
			return;
		}
		//规则
		transform.FindChild("rule/RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
		rulepanel = transform.FindChild("rulep/RulePanel").gameObject;
		rulepanel.transform.FindChild("CloseBtn6").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;
		noCat = transform.FindChild("CatDetail/detail/no").gameObject;
		//上阵操作
		upbattleOperation = transform.FindChild("BattleMember").FindChild("UpBattleOperation").gameObject;
		// There are five slot buttons, changeBtn01 to changeBtn05. Clicks go to OnClick and focus
		// goes to tvonchooseForupbattle, which reads the slot number from the last character of
		// the button name.
		for(int i=0; i<5; i++)
		{
			Transform obj = upbattleOperation.transform.FindChild("btnpanel").FindChild("changeBtn0"+(i+1));
			obj.GetComponent<UIEventListener>().onClick += OnClick;
			obj.GetComponent<TVBtn>().tvonchoose = tvonchooseForupbattle;
		}
		upbattleOperation.transform.FindChild("CloseBtn3").GetComponent<UIEventListener>().onClick += OnClick;
		upbattleOperation.GetComponent<ControlUITV>().refreshOnlyDoAppointMove(true);

		// The loop runs from 1 so that i matches the child names Cat01 to Cat05, while the arrays
		// are filled at index i-1.
		for(int i=1; i<=membericonSprite.Length; i++)
		{
			Transform obj = transform.FindChild("BattleMember").FindChild("catitems").FindChild("Cat0"+i);
			membericonBGSprite[i-1] = obj.GetComponent<UISprite>();
			memberqualitySprite[i-1] = obj.FindChild("Sprite").GetComponent<UISprite>();
			membericonSprite[i-1] = obj.FindChild("icon").GetComponent<UISprite>();
			memberlvLabel[i-1] = obj.FindChild("lvLabel").GetComponent<UILabel>();
		}
		//阵容
		Transform total = transform.FindChild("BattleMember").FindChild("Total");
		for(int i=0; i<totalLabel.Length; i++)
		{
			totalSlider[i] = total.FindChild("Slider").FindChild("slider0"+(i+1)).GetComponent<UISlider>();
			totalLabel[i] = total.FindChild("totalLabel0"+(i+1)).GetComponent<UILabel>();
		}
		
		totalMoeLabel = total.FindChild("totalMoeLabel").GetComponent<UILabel>();
		totaloneAllobj = total.FindChild("totaloneall").gameObject;
		// The delta preview objects start hidden; tvonchooseForupbattle shows them and OnClick
		// hides them again when the picker closes.
		totaloneAllobj.SetActive(false);
		for(int i=0; i<totaloneobj.Length; i++)
		{
			totaloneobj[i] = total.FindChild("totalone0"+(i+1)).gameObject;
			totaloneobj[i].SetActive(false);
			totalonelabel[i] = total.FindChild("totaloneLabel0"+(i+1)).GetComponent<UILabel>();
		}
		
		Transform det = transform.FindChild("CatDetail").transform.FindChild("detail");
		personalLabel = det.FindChild("PersonalLabel").GetComponent<UILabel>();
		//品质
		qualitySprite = det.FindChild("Quality").FindChild("bg").FindChild("Sprite").GetComponent<UISprite>();
		nameLabel = det.FindChild("nameLabel").GetComponent<UILabel>();
		lvLabel = det.FindChild("LvLabel").GetComponent<UILabel>();
		cattotalmoeLabel = det.FindChild("totalmoe").GetComponent<UILabel>();

		Transform catdetobj = transform.FindChild("CatDetail");
		// Skill slots are named skill1 to skill3, without the zero padding that the other children
		// use.
		for(int i=0; i<skillnameLabelsOut.Length; i++)
		{
			skillnameLabelsOut[i] = catdetobj.FindChild("skill").FindChild("skill"+(i+1)).FindChild("namelabel").GetComponent<UILabel>();
			skilllevelLabelsOut[i] = catdetobj.FindChild("skill").FindChild("skill"+(i+1)).FindChild("lvLabel").GetComponent<UILabel>();
			skilliconOut[i] = catdetobj.FindChild("skill").FindChild("skill"+(i+1)).FindChild("icon").GetComponent<UISprite>();
		}
		for (int i=0; i<attLabels.Length; i++) {
			attLabels[i]=catdetobj.FindChild("totalLabel0"+(i+1)).GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// Init is put off until the panel is first shown; Show(false) never initializes it.
	/// </summary>
	public override void Show(bool b){
		if(b && !hasInit)
		{
			Init();
		}
		base.Show(b);
	}
	
	//上阵成员响应
	public void tvonchooseForupbattle(System.Object obj)
	{
		GameObject temp = ((TVBtn)obj).gameObject;
		// Takes the slot number from the last character of the button name, so changeBtn03 gives
		// 3. int.Parse throws if that character is not a digit, and a name ending in 0 returns
		// below.
		int nowpos = int.Parse(temp.name[temp.name.Length-1]+string.Empty);
		if(nowpos<=0)
		{
			return;
		}
		UILabel choosemobilelabel = ((TVBtn)obj).transform.FindChild("choose/Label").GetComponent<UILabel>();//上阵
		GameObject choosechoosemobile = ((TVBtn)obj).transform.FindChild("choose/Spritetihuan").gameObject;
		choosechoosemobile.SetActive(true);
		// battlemember holds one id per slot, and 0 marks an empty slot. Entry i belongs to slot
		// i+1.
		string catmember = DataManager.GetInstance().catsavedata.account.battlemember;
		string[] res = catmember.Split(',');
		for(int i=0; i<res.Length; i++)
		{
			if(i+1==nowpos)
			{
				int id = int.Parse(res[i]);
				// onbattle says whether the cat selected in CatListPanel already sits in any slot.
				bool onbattle = DataManager.GetInstance().isOnBattle(CatListPanel.GetInstance().catinfo.id);
				// Labels for each case: an empty slot shows 上阵, or 替换 when the cat is already
				// placed elsewhere. A slot holding this same cat hides the marker, and a slot
				// holding another cat shows 替换.
				if(id==0)
				{
					if(onbattle)
					{
						choosemobilelabel.text = "替换";
					}
					else
					{
						choosemobilelabel.text = "上阵";
					}
				}
				else if(id==CatListPanel.GetInstance().catinfo.id)
				{
					choosechoosemobile.SetActive(false);
					choosemobilelabel.text = string.Empty;
				}
				else
				{
					choosemobilelabel.text = "替换";
				}
		
				//总合萌力
				float bai = 1f/255;
				// total is the predicted change in lineup moe. If another cat holds the slot and
				// the selected cat is not placed, it is the selected cat's value minus the
				// occupant's, e.g. 120 - 90 = +30. If the slot is empty and the cat is not placed,
				// it is the selected cat's full value. Otherwise it stays 0.
				int total = 0;
				if(id != 0)
				{
					if(onbattle || id==CatListPanel.GetInstance().catinfo.id)//已经上阵或是自己
					{
					}
					else
					{
						total = DataManager.GetInstance().getOneCatMoeTotal(CatListPanel.GetInstance().catinfo.id) - DataManager.GetInstance().getOneCatMoeTotal(id);
					}
				}
				else
				{
					if(onbattle)
					{
						//自己不做处理..
					}
					else
					{
						total = DataManager.GetInstance().getOneCatMoeTotal(CatListPanel.GetInstance().catinfo.id);
					}
				}
				totaloneAllobj.SetActive(true);
				// Zero or more shows the up arrow and a + prefix in orange. A negative value shows
				// the down arrow in blue; the number already carries its minus sign.
				if(total>=0)
				{
					totaloneAllobj.transform.FindChild("Spriteup").gameObject.SetActive(true);
					totaloneAllobj.transform.FindChild("Spritedown").gameObject.SetActive(false);
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().text = "+"+total;
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().color = new Color(255*bai,111*bai,55*bai);
				}
				else
				{
					totaloneAllobj.transform.FindChild("Spriteup").gameObject.SetActive(false);
					totaloneAllobj.transform.FindChild("Spritedown").gameObject.SetActive(true);
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().text = string.Empty+total;
					totaloneAllobj.transform.FindChild("totalAddLabel").GetComponent<UILabel>().color = new Color(70*bai,219*bai,245*bai);
				}
				// Gives the same preview for each personality, with Personality values 1 to 5
				// taken as i1+1. Here a filled slot checks only onbattle, not whether the occupant
				// is the selected cat.
				for(int i1=0; i1<totaloneobj.Length; i1++)
				{
					totaloneobj[i1].SetActive(true);
					int total1 = 0;
					if(id!=0)
					{
						if(!onbattle)
						{
							total1 = DataManager.GetInstance().getOneCatPerMoeTotal(CatListPanel.GetInstance().catinfo.id,(Personality)(i1+1)) - DataManager.GetInstance().getOneCatPerMoeTotal(id,(Personality)(i1+1));
						}
					}
					else
					{
						if(onbattle)
						{
							//自己不做处理.
						}
						else
						{
							total1 = DataManager.GetInstance().getOneCatPerMoeTotal(CatListPanel.GetInstance().catinfo.id,(Personality)(i1+1));
						}
					}
		    	
					if(total1>=0)
					{
						totaloneobj[i1].transform.FindChild("Spriteup").gameObject.SetActive(true);
						totaloneobj[i1].transform.FindChild("Spritedown").gameObject.SetActive(false);
						totaloneobj[i1].transform.FindChild("totalAddLabel").GetComponent<UILabel>().text = "+"+total1;
						totaloneobj[i1].transform.FindChild("totalAddLabel").GetComponent<UILabel>().color = new Color(255*bai,111*bai,55*bai);
					}
					else
					{
						totaloneobj[i1].transform.FindChild("Spriteup").gameObject.SetActive(false);
						totaloneobj[i1].transform.FindChild("Spritedown").gameObject.SetActive(true);
						totaloneobj[i1].transform.FindChild("totalAddLabel").GetComponent<UILabel>().text = string.Empty+total1;
						totaloneobj[i1].transform.FindChild("totalAddLabel").GetComponent<UILabel>().color = new Color(70*bai,219*bai,245*bai);
					}
				}
				// Only the entry for the chosen slot is handled.
				break;
			}
		}
	}

	public void RefreshCatDetail(CatInfo ci, CatSave cs)
	{
		if(!hasInit)
		{
			return;
		}
		// The previous pooled model is returned before a new one may be spawned, so the detail
		// view holds at most one model. IsSpawned guards a catObj that was already despawned.
		if(catObj != null && OutSide.GetInstance().pool.IsSpawned(catObj.transform))
		{
			OutSide.GetInstance().pool.Despawn(catObj.transform);
		}
		//未领养 未开卡 不显示
		if(cs.lv>0 || cs.appear)
		{
			// The pool key is "Cat0" plus the id, so id 12 gives "Cat012".
			catObj = OutSide.GetInstance().pool.Spawn("Cat0"+ci.id).gameObject;
			Transform det = transform.FindChild("CatDetail").FindChild("detail");
			catObj.transform.position = det.FindChild("catPos").position;
			catObj.transform.parent = det;
			catObj.transform.localScale = Vector3.one*80;
			SkeletonAnimation sp = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
			sp.GetComponent<Renderer>().sortingOrder = 4;
			sp.state.SetAnimation(0, ci.tujiananim, true);
		}
		// noCat is reset here and shown again only for a cat that is neither adopted nor appeared,
		// which also shows ??? as its name.
		noCat.SetActive(false);
		nameLabel.text = cs.name;
		personalLabel.text = "("+ci.GetPersonality()+")";
		if(cs.lv == 0)
		{
			lvLabel.text = "未领养";
			//未领养
			if(cs.appear)
			{
				//已经开卡
				nameLabel.text = cs.name;
			}
			else
			{
				noCat.SetActive(true);
				nameLabel.text = "???";
			}
		}
		else
		{
			lvLabel.text = "等级:"+cs.lv;
			nameLabel.text = cs.name;
		}
		//总合萌力
		if(cs.lv == 0)
		{
			lvLabel.text = "未领养";
			for(int i=0; i<attLabels.Length; i++)
			{
				attLabels[i].text = "?";
			}
			cattotalmoeLabel.text = "总萌力:??";
		}
		else
		{
			lvLabel.text = "等级:"+cs.lv;
			for(int i=0; i<attLabels.Length; i++)
			{
				// Each stat is startmoe + (lv-1)*updatemoe*moeLvAdd + add, shown with no decimals.
				// With start 10, update 2, moeLvAdd 1, lv 5 and add 3 that gives 10+8+3 = 21. The
				// clamp keeps the level term from going negative.
				int plv = cs.lv - 1;
				if(plv<0)
				{
					plv = 0;
				}
				attLabels[i].text = (ci.startmoe[i] + plv*ci.updatemoe[i]*GameManager.moeLvAdd + cs.add[i]).ToString("f0");
			}
			cattotalmoeLabel.text = "总萌力:"+DataManager.GetInstance().getCatMoeTotal(cs);
		}
		
		qualitySprite.spriteName = "level"+ci.quality.ToString().ToLower();
		qualitySprite.MakePixelPerfect();
		nameLabel.color = GameManager.GetQualityColor(ci.quality);
		//技能
		for(int j=0; j<skilllevelLabelsOut.Length; j++)
		{
			if(j<ci.skillList.Count)
			{
				if(cs.lv==0)
				{
					skilllevelLabelsOut[j].transform.parent.gameObject.SetActive(false);
				}
				else
				{
					skilllevelLabelsOut[j].transform.parent.gameObject.SetActive(true);
					if(cs.lv<j*10)
					{
						skilliconOut[j].color = Color.grey;
						skilllevelLabelsOut[j].text = "未学会";
						skilllevelLabelsOut[j].color = new Color(203*1f/255,0*1f/255,0*1f/255);
						skilllevelLabelsOut[j].transform.parent.FindChild("unlocklevel").gameObject.SetActive(true);
					}
					else
					{
						skilliconOut[j].color = Color.white;
						skilllevelLabelsOut[j].text = "等级" + cs.skillslevel[j];
						skilllevelLabelsOut[j].color = new Color(95*1f/255,65*1f/255,42*1f/255);
						skilllevelLabelsOut[j].transform.parent.FindChild("unlocklevel").gameObject.SetActive(false);
					}
					CatSkillInfo cski = DataManager.GetInstance().GetCatSkill(ci.skillList[j]);
					skillnameLabelsOut[j].text = cski.skillname;
					skilliconOut[j].spriteName = cski.image;
				}
			}
			else
			{
				skilllevelLabelsOut[j].transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	//刷新阵容
	public void RefreshBattleMember()
	{
		if(!hasInit)
		{
			return;
		}
		// The lineup must have at least five comma-separated entries; otherwise an error is logged
		// and only the per-personality labels at the end are updated.
		string catmember = DataManager.GetInstance().catsavedata.account.battlemember;
		string[] res = catmember.Split(',');
		int[] eachmoetotal = new int[5];//每一种萌力总合
		int totalmoe = 0;//总合萌力
		int nomoe = 0;//去掉附加萌性过的
		if(res.Length >= 5)
		{
			for(int i=0; i<res.Length; i++)
			{
				int id = int.Parse(res[i]);
				if(id != 0)
				{
					int mytotal = 0;
					membericonSprite[i].transform.parent.gameObject.SetActive(true);
					membericonSprite[i].color = Color.white;
					CatInfo ci = DataManager.GetInstance().GetCat(id);
					CatSave cs = DataManager.GetInstance().GetCatSave(id);
					membericonSprite[i].spriteName = ci.image;
					memberlvLabel[i].text = "等级"+cs.lv;
					string quality = ci.quality.ToString();
					memberqualitySprite[i].spriteName = "level"+quality.ToLower();
					memberqualitySprite[i].MakePixelPerfect();
					memberqualitySprite[i].transform.localScale = Vector3.one*0.8f;
					membericonBGSprite[i].spriteName = quality;

					// The friendship level's addpercent raises the moe of this cat, e.g. 5 means 5
					// percent more.
					CatFriendShip catfriendshipper = DataManager.GetInstance().GetCatFriendShip(ci,cs.friendshiplevel);
					for(int j=0; j<ci.startmoe.Count; j++)
					{
						// eachmoetotal applies the bonus and floors each stat on its own, while
						// mytotal adds the raw stats first and then applies the bonus once. With
						// stats 10 and 11 and a 5% bonus, the per-stat sum is 10+11 = 21, but
						// mytotal is floor(21*1.05) = 22.
						int total = ci.startmoe[j] + Mathf.FloorToInt(ci.updatemoe[j]*GameManager.moeLvAdd*(cs.lv-1)) + cs.add[j];
						eachmoetotal[j] += Mathf.FloorToInt(total * (1+ catfriendshipper.addpercent*1f/100));
						mytotal += ci.startmoe[j] + Mathf.FloorToInt(ci.updatemoe[j]*GameManager.moeLvAdd*(cs.lv-1)) + cs.add[j];
					}
					mytotal = Mathf.FloorToInt(mytotal * (1+ catfriendshipper.addpercent*1f/100));
					totalmoe+= mytotal;
					// nomoe leaves out skill moe, so the bars below show each stat's share of stat
					// moe only, while totalmoe also adds the moe from skills.
					nomoe += mytotal;
					totalmoe += DataManager.GetInstance().getMoeByCatSkill(cs,ci);//->技能计算萌力
				}
				else
				{
					membericonSprite[i].transform.parent.gameObject.SetActive(false);
				}
			}
			for(int i=0; i<totalSlider.Length; i++)
			{
				// An empty lineup leaves both sums at zero and shows 0%. Otherwise the share is
				// eachmoetotal/nomoe, so 30 of 120 gives 0.25 and "25%".
				if(eachmoetotal[i]==0 && totalmoe==0)
				{
					totalLabel[i].text = "0%";
					totalSlider[i].value = 0;
				}
				else
				{
					totalSlider[i].value = (float)eachmoetotal[i]/nomoe;
					totalLabel[i].text = ((float)eachmoetotal[i]/nomoe*100).ToString("f0")+"%";
				}
			}
			// The displayed lineup total is multiplied by moeTotalAdd after skill moe has been
			// added.
			totalmoe = totalmoe*GameManager.moeTotalAdd;
			totalMoeLabel.text = totalmoe+string.Empty;
		}	
		else
		{
			Debug.LogError("错误的阵容格式"+catmember);
		}
		//上阵个属性
		for(int i=0; i<totalonelabel.Length; i++)
		{
			totalonelabel[i].text = DataManager.GetInstance().getOnePerMoeTotal((Personality)(i+1))+string.Empty;
		}
	}
	
	//打开上阵操作
	public void openupbattle()
	{
		if(!hasInit)
		{
			return;
		}
		// Opens the picker only if it is not already open. It puts focus on button 1 and registers
		// the picker with UIControl for remote navigation.
		if(!upbattleOperation.activeSelf)
		{
			upbattleOperation.GetComponent<ControlUITV>().SetInitChooseBtn(1);
			upbattleOperation.SetActive(true);
			UIControl.GetInstance().AddPanelUITV(upbattleOperation,null);
		}
	}
	
	//按键响应
	void OnClick(GameObject obj)
	{
		// Clicks are told apart by GameObject name, so the child names found in Init must stay
		// unchanged.
		if(obj.name == "RuleBtn")//规则
		{
			rulepanel.SetActive(true);
			UIControl.GetInstance().AddPanelUITV(rulepanel,null);
		}
		if(obj.name == "CloseBtn6")//规则
		{
			rulepanel.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(rulepanel);
		}
		//关闭上阵操作
		if(obj.name == "CloseBtn3")
		{
			// Hides the delta previews on close, so they do not show stale values the next time
			// the picker opens.
			if(totaloneAllobj!=null)
			{
				totaloneAllobj.SetActive(false);
			}
			for(int i=0; i<totaloneobj.Length; i++)
			{
				totaloneobj[i].SetActive(false);
			}
			upbattleOperation.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(upbattleOperation);
		}
		for(int j=1; j<=5; j++)//上阵操作
		{
			if(obj.name == "changeBtn0"+j)
			{
				if(totaloneAllobj!=null)
				{
					totaloneAllobj.SetActive(false);
				}
				for(int i=0; i<totaloneobj.Length; i++)
				{
					totaloneobj[i].SetActive(false);
				}
				// Slot j maps to zero-based position j-1. After the move, the lineup, the detail
				// view and the cat list are redrawn. Then the focus handler of the list's current
				// button fires again so its state matches the new lineup, and the list's operation
				// menu is hidden.
				DataManager.GetInstance().ChangeBattleMemberPos(CatListPanel.GetInstance().catinfo.id,j-1);
				upbattleOperation.SetActive(false);
				UIControl.GetInstance().ClosePanelUITV(upbattleOperation);
				RefreshBattleMember();
				RefreshCatDetail(CatListPanel.GetInstance().catinfo,CatListPanel.GetInstance().catsave);
				CatListPanel.GetInstance().ResetCats();
				TVBtn tvbtn = CatListPanel.GetInstance().transform.FindChild("Scroll View").GetComponent<ControlUITV>().nowBtn;
				if(tvbtn!=null && tvbtn.gameObject!=null && tvbtn.gameObject.activeSelf && tvbtn.tvonchoose != null)
				{
					tvbtn.tvonchoose(tvbtn);
				}
				CatListPanel.GetInstance().ChooseOperationActive(false);
				break;
			}
		}
	}
}
