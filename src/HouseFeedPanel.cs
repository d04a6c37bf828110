/*
 * Runs the feeding dialog for one cat. After Show(true), Refresh spawns the cat model, fills four
 * need options for a need type and keeps the cat's save and info. Choosing an affordable option
 * counts daily missions and clears the scene cat's pending need. It then hides the options while
 * the waitClose coroutine plays hearts, adds favor and closes. Update, hooked through
 * MonoComponent, steps the displayed favor and level toward the saved values, and waitClose waits
 * for that display to catch up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
public class HouseFeedPanel : PanelBase
{
	public bool hasInit;
	GameObject catObj;
	HouseCat catoutside;
	CatInfo catinfo;
	CatSave catsave;
	UISlider favorSlider;
	UILabel favorLabel;
	UISprite qualitySprite;
	UILabel nameLabel;
	UILabel lvLabel;
	UILabel talkLabel;
	GameObject heart;
	/// <summary>
	/// The on-screen favor and level, which lag behind catsave while the bar animates.
	/// </summary>
	int showfavor;
	int showlv;
	float timecounting;
	bool hasupdate;
	Transform heartpos;
	List<CatNeed> currentCatNeedList = new List<CatNeed>();
	/// <summary>
	/// Slot i of feedoption, feedcontents and currentCatNeedList all describe the object named
	/// Option0 followed by i + 1.
	/// </summary>
	Transform[] feedoption = new Transform[4];
	FeedContent[] feedcontents = new FeedContent[4];
	MonoComponent mono;
	static HouseFeedPanel _instance = new HouseFeedPanel() ;
	
	public static HouseFeedPanel GetInstance()
	{
		return _instance;
	}
	public void Init()
	{
		Debug.Log("HouseFeedPanel ~~~~~~~~~~~~~~~~~~~~~ init");
		if(!hasInit)hasInit = true;
		else return;

		// MonoComponent supplies the per-frame Update call and hosts this panel's coroutines.
		mono = transform.GetComponent<MonoComponent>();
		mono.OnUpdate = Update;
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

		
		for(int i = 0;i<feedcontents.Length;i++)
		{
			Transform t = transform.FindChild("Option0" + (i+1));
			feedoption[i] = t;
			t.GetComponent<UIEventListener>().onClick += OnClick;
			// FeedContent is a struct, so its fields are set on the array element in place;
			// setting a local copy would leave the array unchanged.
			feedcontents[i].nameLabel = t.FindChild("nameLabel").GetComponent<UILabel>();
			feedcontents[i].upLabel = t.FindChild("upLabel").GetComponent<UILabel>();
			feedcontents[i].costSprite = t.FindChild("costSprite").GetComponent<UISprite>();
			feedcontents[i].costLabel = t.FindChild("costLabel").GetComponent<UILabel>();
			feedcontents[i].iconSprite = t.FindChild("icon").GetComponent<UISprite>();
		}
		heart = transform.FindChild("heart").gameObject;
		favorSlider = transform.FindChild("Favor").GetComponent<UISlider>();
		favorLabel = transform.FindChild("Favor/Label").GetComponent<UILabel>();
		qualitySprite = transform.FindChild("quality").GetComponent<UISprite>();
		nameLabel = transform.FindChild("nameLabel").GetComponent<UILabel>();
		lvLabel = transform.FindChild("lvLabel").GetComponent<UILabel>();
		talkLabel = transform.FindChild("Say/Label").GetComponent<UILabel>();
		heartpos = transform.FindChild("heartPos");

	}

	public override void Show (bool b)
	{
		if(b && !hasInit)Init();
		base.Show (b);
	}


	// Update is called once per frame
	void Update (float timesincestartup) {
		// About every 0.05 s the display gains one point. Below the saved level it counts to the
		// cat's favor cap and rolls into the next level. Example: cap 10, showing lv 2 with 8,
		// saved lv 3 with 4: it shows 9, then lv 3 at 0, then 1 to 4 and stops.
		if(timecounting > 0.05f){
			if(catsave != null && catsave.id != 0){
				if(showlv < catsave.lv){
					showfavor++;
					if(showfavor == catinfo.favor){
						showlv++;
						showfavor = 0;
					}
					RefreshFavor();
				}else if(showfavor < catsave.favor){
					showfavor++;
					RefreshFavor();
				}
			}
			timecounting = 0;
		}
		timecounting += Time.deltaTime;
	}

	void OnClick (GameObject obj)
	{
		
		if(obj.name == "CloseBtn"){
			transform.gameObject.SetActive(false);
			// Stopping coroutines here also ends any running waitClose.
			mono.StopAllCoroutines();
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
		}
		for(int i = 0;i<feedcontents.Length;i++)
		{
			// Once the cat has been fed in this showing, or no cat is loaded, the loop breaks on
			// its first pass, so option clicks are ignored until the next Refresh.
			if(!hasupdate && catinfo != null){
				if(obj.name == "Option0" + (i+1)){
					bool isenough = false;
					// An option goes through only when GameManager.IsMoneyEnough accepts its cost
					// type and count.
					if(GameManager.IsMoneyEnough(currentCatNeedList[i].costtype ,currentCatNeedList[i].costcount,true)){
						isenough = true;
					}
					if(isenough){
						// The need id is read as a CatNeedType. FOOD, SHIT and SHOWER count the
						// first daily mission of type 6, 8 or 7 and call the matching DataManager
						// setter.
						CatNeedType cnt = (CatNeedType)currentCatNeedList[i].id;
						switch(cnt){
							case CatNeedType.FOOD:
							foreach(DailyBagSave dbs in DataManager.GetInstance().catsavedata.dailybagssave){
								DailyMission dm = DataManager.GetInstance().GetDailyMission(dbs.id);
								if(dm.type == 6){
									DataManager.GetInstance().DailyCount(dm.id);
									break;
								}
							}
							DataManager.GetInstance().SetWeishi();
							break;
							case CatNeedType.SHIT:
							foreach(DailyBagSave dbs in DataManager.GetInstance().catsavedata.dailybagssave){
								DailyMission dm = DataManager.GetInstance().GetDailyMission(dbs.id);
								if(dm.type == 8){
									DataManager.GetInstance().DailyCount(dm.id);
									break;
								}
							}
							DataManager.GetInstance().SetChanshi();
							break;
							case CatNeedType.SHOWER:
							foreach(DailyBagSave dbs in DataManager.GetInstance().catsavedata.dailybagssave){
								DailyMission dm = DataManager.GetInstance().GetDailyMission(dbs.id);
								if(dm.type == 7){
									DataManager.GetInstance().DailyCount(dm.id);
									break;
								}
							}
							DataManager.GetInstance().SetXizao();
							break;
						}
						// hasupdate blocks a second choice. The scene cat's need flag and its UI
						// are cleared, and the chooser's red dots are redrawn.
						hasupdate = true;
						catoutside.hasfeed = false;
						
						catoutside.DestroyUI();
						HouseChooseCatPanel.GetInstance().RefreshState();
						int tempcount = 0;
						// "3,5" gives 3, 4 or 5, because the upper bound is raised by one for the
						// exclusive int Random.Range. A single value such as "4" gives exactly 4.
						string[] upstr = currentCatNeedList[i].up.Split(',');
						if(upstr.Length > 1){
							tempcount = Random.Range(int.Parse(upstr[0]),int.Parse(upstr[1])+1);
						}else{
							tempcount = int.Parse(currentCatNeedList[i].up);
						}
						// Hiding the options, close button and control note keeps the dialog from
						// being closed or reused while waitClose runs.
						ShowOption(false);
						mono.StartCoroutine(waitClose(tempcount,obj.transform.localPosition ));
						JiangliPanel.GetInstance().RefRedInfo();
						// Each successful feeding also adds one to the first daily mission of type
						// 17.
						foreach(DailyBagSave dbs in DataManager.GetInstance().catsavedata.dailybagssave){
							DailyMission dm = DataManager.GetInstance().GetDailyMission(dbs.id);
							if(dm.type == 17){
								DataManager.GetInstance().DailyCount(dm.id,1);
								JiangliPanel.GetInstance().RefRedInfo();
								break;
							}
						}
					}
				}
			}else{Debug.Log("喂养过了||没有选中猫");
				break;}
		}

	}

	/// <summary>
	/// Blocks remote key input until one of the close paths below turns it back on. One heart
	/// spawns every 0.1 s: count of them up to 10, and 15 when count is above 10 (12 gives 15).
	/// </summary>
	IEnumerator waitClose(int count,Vector3 pos)
	{
		UIControl.CanResponseKeyControlUITV = false;
		int i = 0;
		while(i < (count > 10 ? 15 : count)){
			UIControl.GetInstance().InitHerat(transform,pos + new Vector3(Random.Range(-50f,50f),Random.Range(-30f,30f)),heartpos.position);
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		yield return new WaitForSeconds(2f);
		// The old level is kept so the level-up notice can show old and new levels.
		int lv = catsave.lv;
		bool lvup = false;

		// A true result from AddCatFavor is treated as a level-up.
		if(DataManager.GetInstance().AddCatFavor(catinfo.id,count)){
			lvup = true;
			UIControl.GetInstance().InitLevelUp(transform,catObj.transform.position);
		}
		UIControl.GetInstance().InitAddFavor(transform,catObj.transform.position,"好感度+" + count);
		Transform cattrasform = catObj.transform;
		Spine.Unity.SkeletonAnimation skeletonanimation = cattrasform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		// The cat plays action06 once, then loops its regular animation after 1.5 s.
		skeletonanimation.state.SetAnimation(0,"action06",false);
		skeletonanimation.state.AddAnimation(0, catinfo.tujiananim,true,1.5f);
		
		skeletonanimation = heart.transform.FindChild("New SkeletonRenderer").GetComponent<SkeletonAnimation>();
		skeletonanimation.state.SetAnimation(0,"eat2",false);


		if(catsave != null){
			// Waits until Update's animated counters reach the saved favor and level, so the bar
			// finishes filling first.
			while(showfavor < catsave.favor || showlv < catsave.lv){
				yield return new WaitForFixedUpdate();
			}
		}
		
		// On a level-up the notice shows and the dialog closes at once; otherwise the cat's sound
		// plays and the dialog closes 2 s later.
		if(lvup){
			NoticePanel.GetInstance().Notice07(catinfo,false,lv,catsave.lv);
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
			UIControl.CanResponseKeyControlUITV = true;
		}else{
			SoundManager.GetInstance().PlaySound(catinfo.soundname);
		}
		yield return new WaitForSeconds(2f);
		if(!lvup){
			Show(false);
			UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
			UIControl.CanResponseKeyControlUITV = true;
		}
		
	}


	void ShowOption(bool b)
	{
		foreach(Transform t in feedoption)
		{
			t.gameObject.SetActive(b);
		}
		ShowControl(b);
	}

	/// <summary>
	/// Draws the animated values; favor 7 with a cap of 10 sets the slider to 0.7.
	/// </summary>
	void RefreshFavor(){
		favorSlider.value = (float)showfavor / (float)catinfo.favor;
		favorLabel.text = showfavor + "/" + catinfo.favor;
		lvLabel.text = "等级" + showlv;
	}

	/// <summary>
	/// Shows the given save's favor directly and leaves the level label as it is; catinfo must
	/// already be set by Refresh.
	/// </summary>
	public void RefreshFavor(CatSave catsave){
		favorSlider.value = (float)catsave.favor / (float)catinfo.favor;
		favorLabel.text = catsave.favor + "/" + catinfo.favor;
	}

	void ShowControl(bool b){
		transform.FindChild("ControlNoteFEEDING").gameObject.SetActive(b);
		transform.FindChild("CloseBtn").gameObject.SetActive(b);
	}

	public void Refresh(CatInfo ci,CatNeedType cnt,HouseCat cos)
	{
		// Ignored until Init has run, so Show(true) must come first. The counters start at the
		// saved values, so no animation plays when the dialog opens.
		if(!hasInit)return;
		ShowOption(true);

		catoutside = cos;
		hasupdate = false;
		transform.gameObject.SetActive(true);
		currentCatNeedList.Clear();
		catsave = DataManager.GetInstance().GetCatSave(ci.id);
		catinfo = ci;
		qualitySprite.spriteName = "level" + ci.quality.ToString().ToLower();
		qualitySprite.MakePixelPerfect();
		favorSlider.value = (float)catsave.favor / (float)ci.favor;
		favorLabel.text = catsave.favor + "/" + ci.favor;
		nameLabel.text = catsave.name;
		lvLabel.text = "等级" + catsave.lv;
		showfavor = catsave.favor;
		showlv = catsave.lv;
		// The previous model goes back to OutSide's pool before this cat's model, named Cat0 plus
		// its id, is spawned at catPos and parented to the panel.
		if(catObj && OutSide.GetInstance().pool.IsSpawned(catObj.transform)){
			OutSide.GetInstance().pool.Despawn(catObj.transform);
		}
		catObj = OutSide.GetInstance().pool.Spawn("Cat0" + catinfo.id).gameObject;
		catObj.transform.position = transform.FindChild("catPos").position;
		catObj.transform.parent = transform;

		catObj.transform.localScale = Vector3.one * 110f;
		SkeletonAnimation skeletonanimation = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		skeletonanimation.state.SetAnimation(0,catinfo.tujiananim,true);
		skeletonanimation.GetComponent<Renderer>().sortingOrder = 7;
		for(int i = 0; i < feedcontents.Length; i++){
			// Option i shows need level i + 1 of the given type. Cost type 0 hides the currency
			// icon and shows the free text.
			CatNeed tempCn = DataManager.GetInstance().GetCatNeed(cnt,i+1);

			currentCatNeedList.Add(tempCn);
			feedcontents[i].nameLabel.text = tempCn.namelist[Random.Range(0,tempCn.namelist.Count)];
			string[] upstrs = tempCn.up.Split(',');
			if(upstrs.Length > 1){
				feedcontents[i].upLabel.text = (int.Parse(upstrs[0])) + "~" + (int.Parse(upstrs[1]));
			}else{
				feedcontents[i].upLabel.text = (int.Parse(tempCn.up)) + "";
			}
			feedcontents[i].iconSprite.spriteName = tempCn.NeedImage;
			feedcontents[i].iconSprite.MakePixelPerfect();
			feedcontents[i].iconSprite.transform.localScale = Vector3.one * 0.7f;
			if(tempCn.costtype == 0){
				feedcontents[i].costSprite.enabled = false;
				feedcontents[i].costLabel.text = "免费";
			}else{
				nguisprite ns = GameManager.GetPriceTypeSprite(tempCn.costtype);
				feedcontents[i].costSprite.atlas = GameManager.getAtlasByName(ns.atlasname);
				feedcontents[i].costSprite.spriteName = ns.spritename;
				feedcontents[i].costLabel.text = "X" + tempCn.costcount;
			}
			// talkLabel is rewritten on every pass, so the text that remains comes from the fourth
			// option's talk list.
			talkLabel.text = tempCn.talklist[Random.Range(0,tempCn.talklist.Count)];
		}
	}
}
/// <summary>
/// Widget references for one feed option row, filled in by Init.
/// </summary>
public struct FeedContent
{
	public UILabel nameLabel;
	public UILabel upLabel;
	public UISprite costSprite;
	public UILabel costLabel;
	public UISprite iconSprite;
}
