/*
 * Builds and drives the reward panel, which has two tabs (item1 and item2), a scroll list of 17
 * achievement entries under content2, and the red-point badges on buttons in other panels. Init
 * must run first: it caches the tab toggles, title label, scrollbar and list items that
 * RefRedInfo, RefAchieveJindu and Sort index into. RefRedInfo clears every badge it owns, then
 * turns each back on from its own source: achievements, activity rewards, one-off rewards, VIP
 * gifts, daily missions, seven-day login and the online timer. Because badges are only switched on
 * after that clear, a shared badge such as the activities button shows when any one source asks
 * for it. The private callbacks move focus between this panel's ControlUITV and the content a tab
 * opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class JiangliPanel : PanelBase
{
	private static JiangliPanel _instance = new JiangliPanel();

	private UIToggle toggle1;
	private UIToggle toggle2;
	private GameObject scrollbar;
	private UILabel name;

	/// <summary>
	/// One wrapper per list slot, filled by Init in scene order and reordered in place by Sort;
	/// ResetAchreve and RefAchieveJindu reach slots by index 0 to 16.
	/// </summary>
	public List<ChengjiuItem> chengjiu = new List<ChengjiuItem> ();

	ControlUITV content2TVUI;

	private List<TVBtn> jiangliBtn = new List<TVBtn>();

	public bool activityRedPoint = false;

	/// <summary>
	/// Tab button last chosen or clicked; backTojiangli and jiangliOnRight do nothing while it is
	/// null.
	/// </summary>
	private TVBtn nowChooseItem;

	/// <summary>
	/// Filled by RandomDailyMission; inttype holds the mission types already in ret so no two picks
	/// share a type.
	/// </summary>
	public List<DailyMission> ret=new List<DailyMission>();
	public List<int> inttype=new List<int>();

	public static JiangliPanel GetInstance()
	{
		return _instance ;
	}

	/// <summary>
	/// Badge for activity item6 is shown only when the account's online time equals the current
	/// reward's needtime exactly, e.g. needtime 300 with onlinetime 300 shows it, 299 or 301 hides
	/// it; needtime 0 always hides it.
	/// </summary>
	public void RefRedOnline()
	{
		OnlineRewardInfo onlineinfo = DataManager.GetInstance().getCurrentOnlineReward();
		if(onlineinfo.needtime==0)
		{
			ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item6/redpoint").gameObject.SetActive(false);
		}else{
			int nowtime=DataManager.GetInstance().catsavedata.account.onlinetime;
			if(nowtime==onlineinfo.needtime)
			{
				// The outside and house activity badges are only switched on here, never off,
				// since other sources also light them.
				ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item6/redpoint").gameObject.SetActive(true);
				OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(true);
				HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(true);
			}
			else
			{
				ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item6/redpoint").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sets item6 directly to b, but the shared activity badges are only raised when b is true, so
	/// a false value cannot hide a badge another source turned on.
	/// </summary>
	public void RefRedOnline(bool b)
	{
		ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item6/redpoint").gameObject.SetActive(b);
		if(b==true)
		{
			OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(b);
			HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(b);
		}
		
	}

	/// <summary>
	/// Re-evaluates TopRewardPanel before reading hasReward; while pk is locked the badges stay off
	/// whatever the reward state is. Each badge is looked up and skipped when its child is absent.
	/// </summary>
	public void RefTopRed()
	{
		TopRewardPanel.GetInstance().RefHasReward();
		bool naxt = TopRewardPanel.GetInstance().hasReward;

		if(DataManager.GetInstance().catsavedata.account.unlockpk==false)
		{
			naxt=false;
		}


		if(naxt)
		{
			if(OutSideOperationPanel.GetInstance().TopBtn.transform.FindChild("redpoint")!=null)
			{
				OutSideOperationPanel.GetInstance().TopBtn.transform.FindChild("redpoint").gameObject.SetActive(true);
			}
			if(HouseOperationPanel.GetInstance().transform.FindChild("movement/TopBtn/redpoint")!=null)
			{
				HouseOperationPanel.GetInstance().transform.FindChild("movement/TopBtn/redpoint").gameObject.SetActive(true);
			}
			if(TopPanel.GetInstance().transform.FindChild("OtherBtn/jianglibtn/redpoint")!=null)
			{
				TopPanel.GetInstance().transform.FindChild("OtherBtn/jianglibtn/redpoint").gameObject.SetActive(true);
			}
		}
		else
		{
			if(OutSideOperationPanel.GetInstance().TopBtn.transform.FindChild("redpoint")!=null)
			{
				OutSideOperationPanel.GetInstance().TopBtn.transform.FindChild("redpoint").gameObject.SetActive(false);
			}
			if(HouseOperationPanel.GetInstance().transform.FindChild("movement/TopBtn/redpoint")!=null)
			{
				HouseOperationPanel.GetInstance().transform.FindChild("movement/TopBtn/redpoint").gameObject.SetActive(false);
			}
			if(TopPanel.GetInstance().transform.FindChild("OtherBtn/jianglibtn/redpoint")!=null)
			{
				TopPanel.GetInstance().transform.FindChild("OtherBtn/jianglibtn/redpoint").gameObject.SetActive(false);
			}
		}
	}

	public void RefRedInfo()
	{
		// Achievement progress is refreshed first because the chengjiu loop below reads each
		// item's iscan.
		RefAchieveJindu();
		RefTopRed();
		bool red1 = false;
		bool red2 = false;
		bool red3 = false;
		bool red4=false;
		bool redhas=false;
		bool redvip=false;
		(GetInstance ().toggle1.transform.FindChild ("redpoint")).gameObject.SetActive (false);
		(GetInstance ().toggle2.transform.FindChild ("redpoint")).gameObject.SetActive (false);
		
		ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item4/redpoint").gameObject.SetActive(false);
		ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item5/redpoint").gameObject.SetActive(false);
		ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item2/redpoint").gameObject.SetActive(false);
		OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(false);
		OutSideOperationPanel.GetInstance().jianglibtn.transform.FindChild("redpoint").gameObject.SetActive(false);
		HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(false);
		HouseOperationPanel.GetInstance().transform.FindChild("movement/JiangliBtn/redpoint").gameObject.SetActive(false);
		ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item1/redpoint").gameObject.SetActive(false);

		// Called after the clear so that the online timer can raise the shared activity badges
		// too.
		RefRedOnline();

		// The first claimable achievement is enough; its badge goes on the second tab and on both
		// jiangli buttons.
		foreach (ChengjiuItem item in chengjiu) 
		{
			if(item.iscan==true)
			{
				red1=true;
				break;
			}
		}
		if(red1==true)
		{
			(toggle2.transform.FindChild ("redpoint")).gameObject.SetActive (true);
			OutSideOperationPanel.GetInstance().jianglibtn.transform.FindChild("redpoint").gameObject.SetActive(true);
			HouseOperationPanel.GetInstance().transform.FindChild("movement/JiangliBtn/redpoint").gameObject.SetActive(true);
		}

		// Activity and one-off rewards are checked only while their activities are flagged as
		// running.
		if(ActivityPanel.GetInstance().IsActReward==true)
		{

			foreach (ActRewardItem item in ActivityPanel.GetInstance().actrewards) 
			{
				if(item.iscan==true)
				{
					red2=true;
					break;
				}
			}
			if(red2==true)
			{
				ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item4/redpoint").gameObject.SetActive(true);
				OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(true);
				HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(true);
			}
		}

		if(ActivityPanel.GetInstance().IsOnceReward==true)
		{
			foreach (OnceRewardItem item in ActivityPanel.GetInstance().oncerewards) 
			{
				if(item.iscan==true)
				{
					red3=true;
					break;
				}
			}
			if(red3==true)
			{
				ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item5/redpoint").gameObject.SetActive(true);
				OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(true);
				HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(true);
			}
		}

		foreach (VIPGiftItem item in ActivityPanel.GetInstance().vipgifts) 
		{
			if(item.iscan==true)
			{
				redvip=true;
				break;
			}
		}
		if(redvip==true)
		{
			ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item2/redpoint").gameObject.SetActive(true);
		}


		// A daily mission counts as claimable when its reward is not yet taken (taken == 0) and
		// its progress has reached the target, e.g. currentcount 5 with targetcount 5.
		for(int i=0;i<DataManager.GetInstance().catsavedata.dailybagssave.Count;i++)
		{
			DailyMission d=DataManager.GetInstance().GetDailyMission(DataManager.GetInstance().catsavedata.dailybagssave[i].id);
			if(DataManager.GetInstance().catsavedata.dailybagssave[i].taken==0)
			{
				if(DataManager.GetInstance().catsavedata.dailybagssave[i].currentcount>=d.targetcount)
				{
					red4=true;
					OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(true);
					HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(true);
					break;
				}
			}
		}
		// Set from red4 itself rather than from the clear above, so item3 ends correct whether or
		// not a mission was found.
		ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item3/redpoint").gameObject.SetActive(red4);

		if(sevenDayLoginActivity.GetInstance().canGet==true)
		{
			redhas=true;
			ActivityPanel.GetInstance().transform.FindChild("Scroll View/UIGrid/item1/redpoint").gameObject.SetActive(true);
			OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(true);
			HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(true);
		}

		// Extra flag that other code can set to force the activity badges on.
		if(activityRedPoint==true)
		{
			OutSideOperationPanel.GetInstance().huodongbtn.transform.FindChild("redpoint").gameObject.SetActive(true);
			HouseOperationPanel.GetInstance().transform.FindChild("ActivitiesBtn/redpoint").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Maps 1 to 4 to sprite names, e.g. 1 gives "task004" and 4 gives "task001"; any other value
	/// returns an empty string.
	/// </summary>
	public string GetBGname(int i)
	{
		string name=string.Empty;
		switch (i) 
		{
		case 1:
			name="task004";
				break;
		case 2:
			name="task002";
				break;
		case 3:
			name="task003";
			break;
		case 4:
			name="task001";
			break;
		default:
			break;
		}
		return name;
	}

	public void Init()
	{
		(transform.FindChild ("CloseBtn")).GetComponent<UIEventListener>().onClick+=OnClick;
		(transform.FindChild ("item1")).GetComponent<UIEventListener>().onClick+=OnClick;
		(transform.FindChild ("item2")).GetComponent<UIEventListener>().onClick+=OnClick;
		toggle1 = (transform.FindChild ("item1")).GetComponent<UIToggle> ();
		toggle2 = (transform.FindChild ("item2")).GetComponent<UIToggle> ();
		scrollbar = transform.FindChild ("Contents/content2/scrollbar").gameObject;
		name = transform.FindChild ("Label").GetComponent<UILabel> ();
		
		Transform content1 = transform.FindChild ("Contents").FindChild ("content1");
		Transform content2 = transform.FindChild ("Contents").FindChild ("content2");
		Transform cdox= content2.FindChild("Scroll View").FindChild("UIGrid");
		// Slots are found by their scene names "item1 (1)" to "item1 (17)", so the count must
		// match the children under UIGrid.
		for(int i=0;i<17;i++)
		{
			
			ChengjiuItem ssm=new ChengjiuItem();
			ssm.transform=cdox.FindChild("item1 ("+(i+1)+")");

			// Lays slots out 168 units apart from y 151.08, e.g. i = 2 gives -184.92; Sort later
			// overwrites these positions.
			ssm.transform.localPosition=new Vector3(ssm.transform.localPosition.x,151.08f-168f*i,ssm.transform.localPosition.z);
			ssm.Init();

			// Each slot's TVBtn is marked as inside a scroll view and passes its click on to the
			// slot's "btn" child.
			TVBtn tvssm=ssm.transform.GetComponent<TVBtn>();
			tvssm.isScrollViewBTN =true;
			tvssm.OnClickToOtherBtn=(ssm.transform.FindChild("btn")).gameObject;
			chengjiu.Add(ssm);
		}
		
		content2TVUI = content2.FindChild("Scroll View").GetComponent<ControlUITV> ();

	}

	public override void Show(bool b)
	{
		base.Show (b);
	}

	/// <summary>
	/// Hooks the two tab buttons into the TV navigation: pressing right opens the chosen tab's
	/// content, and choosing a tab acts like clicking it.
	/// </summary>
	void initUITV()
	{
		//右侧导航到的方法
		transform.GetComponent<ControlUITV>().rightAction = jiangliOnRight;
		
		for (int i=0; i<2; i++) 
		{
			TVBtn tvbtn = transform.FindChild("item"+(i+1)).GetComponent<TVBtn>();
			tvbtn.touchToOnClick =false;
			tvbtn.tvonclick = jiangliOnClick;
			tvbtn.tvonchoose = jiangliOnChoose;
			
			//防止UITV闪动
			tvbtn.transform.GetComponent<UIEventListener>().onClick+=ListOnClick;
			
			jiangliBtn.Add(tvbtn);
		}
	}

	void jiangliOnRight(object obj)
	{
		if(nowChooseItem!=null)
		{
			jiangliOnClick (nowChooseItem);
		}
	}
	
	void jiangliOnClick(object obj)
	{
		// The first object in the tab's UIToggledObjects activate list is the content it opens;
		// nothing happens when that slot is null.
		GameObject go = ((TVBtn)obj).transform.GetComponent<UIToggledObjects> ().activate [0];
		if (go == null) 
		{
			return ;
		}
		ControlUITV tempControlUITV = null;
		if(go.GetComponent<ControlUITV>() != null)
		{
			tempControlUITV = go.GetComponent<ControlUITV>();
		}
		if(tempControlUITV != null)
		{
			// Left and back on the opened content both return to this panel through backTojiangli.
			tempControlUITV.leftAction = backTojiangli;
			tempControlUITV.backAction = backTojiangli;
			
			//黄色符号出现
			if(go.transform.FindChild("choose")!=null)
			{
				go.transform.FindChild("choose").gameObject.SetActive(true); 
			}
			
			UIControl.NowShowControlUITV.showChooseBtn(false);
			// When the content has a DefaultUITV, that one also gets the return actions and is the
			// one given focus and told to select button 1.
			if(tempControlUITV.DefaultUITV != null)
			{
				tempControlUITV.DefaultUITV.backAction = backTojiangli;
				tempControlUITV.DefaultUITV.leftAction = backTojiangli;
				tempControlUITV = tempControlUITV.DefaultUITV;
			}
			UIControl.GetInstance().ChangeTopPanelUITV(go,null);
			tempControlUITV.ChangeChooseBtn(1);
		}
	}
	
	void jiangliOnChoose(object obj)
	{
		nowChooseItem = (TVBtn)obj;
		
		//为了区分选择还是点击,注意不要发生混淆,此处不需要加入黄色icon
		//如果是通过TVBtn选择的话,调用该TVBtn的OnClick方法
		((TVBtn)obj).gameObject.SendMessage ("OnClick");	
	}

	/// <summary>
	/// Reverses jiangliOnClick: hides the "choose" marker on the chosen tab's content, hands focus
	/// back to this panel and plays the move sound.
	/// </summary>
	void backTojiangli(object obj)
	{
		if(nowChooseItem!=null)
		{
			GameObject go = ((TVBtn)nowChooseItem).transform.GetComponent<UIToggledObjects> ().activate [0];
			if(go.transform.FindChild("choose")!=null)
			{
				go.transform.FindChild("choose").gameObject.SetActive(false); 
			}
			UIControl.NowShowControlUITV.showChooseBtn(false);
			UIControl.GetInstance().ChangeTopPanelUITV(this.transform.gameObject,null);
			
			//音效
			SoundManager.GetInstance().PlaySound("onMove");
		}
	}
	
	/// <summary>
	/// Tab buttons are matched to the clicked object by name.
	/// </summary>
	void ListOnClick(UnityEngine.Object obj)
	{
		for(int i=0;i<jiangliBtn.Count;i++)
		{
			if(obj.name==jiangliBtn[i].gameObject.name)
			{
				nowChooseItem = jiangliBtn[i];
				
				//判断是否UITV无缝衔接
				//两者都不为NULL且当前按钮大的UITV不是该UITV,且该UITV是Cat无缝衔接
				if(UIControl.NowShowControlUITV!=null && UIControl.NowShowControlUITV!= transform.GetComponent<ControlUITV>() && UIControl.NowShowControlUITV.gameObject.name!= "OutSideUI" && UIControl.NowShowControlUITV.gameObject.name!= "HouseUI")
				{
					UIControl.NowShowControlUITV.showChooseBtn(false);
					transform.GetComponent<ControlUITV>().SetInitChooseBtn(nowChooseItem);
					UIControl.GetInstance().ChangeTopPanelUITV(transform.gameObject,null);
					foreach(TVBtn tt in jiangliBtn)
					{
						if(tt != nowChooseItem)
						{
							(tt.transform.FindChild("choose")).gameObject.SetActive(false);
						}
						else
						{
							(tt.transform.FindChild("choose")).gameObject.SetActive(true);
						}
					}
				}
				else if(UIControl.NowShowControlUITV!=null && UIControl.NowShowControlUITV== transform.GetComponent<ControlUITV>()&& transform.GetComponent<ControlUITV>().nowBtn!=nowChooseItem)
				{
					transform.GetComponent<ControlUITV>().ChangeChooseBtn(nowChooseItem);
				}
			}
		}
	}

	/// <summary>
	/// First tab titles the panel "任务" and hides the scrollbar, which belongs to the achievement
	/// list in content2.
	/// </summary>
	public void TogChange1()
	{
		name.text="任务";
		scrollbar.gameObject.SetActive(false);
	}
	
	public void TogChange2()
	{
		name.text="成就";
		scrollbar.gameObject.SetActive(true);
	}

	/// <summary>
	/// Draws random entries from the daily mission table until three have been kept, skipping
	/// repeats and types already used; the loop ends only once three different types have been
	/// drawn.
	/// </summary>
	public void RandomDailyMission()
	{
		ret.Clear ();
		inttype.Clear ();

		//将其中三个任务挑选出来
		while(ret.Count<3)
			{
				int r=Random.Range(0,DataManager.GetInstance().catdata.dailymissons.Count);
				DailyMission d=DataManager.GetInstance().catdata.dailymissons[r];
				if(!inttype.Contains(d.type)&&!ret.Contains(d))
				{
					inttype.Add(d.type);
					ret.Add(d);
				}
			}
	}

	/// <summary>
	/// Updates progress on the 17 slots and reorders them, so chengjiu must already hold 17 items
	/// from Init.
	/// </summary>
	public void RefAchieveJindu()
	{
		for(int i=0;i<17;i++)
		{
			chengjiu[i].SetJindu();
		}
		Sort();
	}

	public void Sort()
	{
		// GameManager.SortChengjiu sets the order; positions are then reassigned by index at
		// 166-unit steps, e.g. index 0 at y 172, index 1 at 6, index 2 at -160.
		GameManager.SortChengjiu(chengjiu);
		TVBtn[] tvbtns = new TVBtn[chengjiu.Count];
		for(int i=0;i<chengjiu.Count;i++)
		{
			chengjiu[i].transform.localPosition=new Vector3(0,172-i*166,-279);
			tvbtns[i]=chengjiu[i].transform.GetComponent<TVBtn>();
			tvbtns[i].isScrollViewBTN=true;
			tvbtns[i].OnClickToOtherBtn=(chengjiu[i].transform.FindChild("btn")).gameObject;
		}
		// The button table is rebuilt from the new order; the focused button's IndexX and IndexY
		// are kept when one is focused, otherwise focus starts at 0, 0.
		if(content2TVUI.nowBtn!=null)
		{
			content2TVUI.refreshButtonsTable(tvbtns,chengjiu.Count,1,0,content2TVUI.nowBtn.IndexX,content2TVUI.nowBtn.IndexY);
		}
		else
		{
			content2TVUI.refreshButtonsTable(tvbtns,chengjiu.Count,1,0,0,0);
		}
	}
	
	/// <summary>
	/// Slot i shows the achievement chain stored under key i + 1: the first entry whose save has
	/// taken == 0, or the last entry when all are taken. E.g. with a chain [a, b, c] where only a
	/// is taken, the slot is reset to b.
	/// </summary>
	public void ResetAchreve()
	{
		for(int i=0;i<17;i++)
		{
			 List<Achievement> l=new List<Achievement>();
			DataManager.GetInstance().catdata.dicdailymission.TryGetValue(i+1,out l);
			bool haves=false;
			for(int j=0;j<l.Count;j++)
			{

				AchieveBagSave sss=DataManager.GetInstance().GetAchieveSave(l[j].id);
				if(sss.taken==0)
				{
					haves=true;
					chengjiu[i].Reset(DataManager.GetInstance().GetAchieve(l[j].id),l);
					break;
				}
			}
			if(haves==false)
			{
				chengjiu[i].Reset(DataManager.GetInstance().GetAchieve(l[l.Count-1].id),l);
			}
		}
		Sort();
	}

	/// <summary>
	/// Close hides the panel and removes its ControlUITV; the tab buttons only switch the content2
	/// list off (item1) or on (item2).
	/// </summary>
	void OnClick(GameObject obj)
	{
		if(obj.name=="CloseBtn")
		{
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
		}
		if(obj.name=="item1")
		{
			(transform.FindChild ("Contents/content2")).gameObject.SetActive(false);
		}
		else if(obj.name=="item2")
		{
			(transform.FindChild ("Contents/content2")).gameObject.SetActive(true);
		}
	}
}
