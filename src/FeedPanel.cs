/*
 * Runs the care panel for one cat. Refresh loads the cat's save, spawns its model and fills four
 * option slots with needs of the chosen type. OnClick then charges the picked option, counts the
 * interaction and daily missions, and starts waitClose. waitClose plays hearts and applies the
 * affection gain through DataManager. It waits until Update's tick-by-tick count of showfavor and
 * showlv reaches the saved values, then announces adoption or a level up and closes. The panel is
 * a lazily built singleton: Init must run before its fields are used, and hasupdate blocks a
 * second paid option until the next Refresh.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;
using System.Collections.Generic;

public class FeedPanel : PanelBase
{
	/// <summary>
	/// Set on the first Init call so later calls return at once; ShowOption and
	/// RefreshFavor(CatSave) do nothing while it is false.
	/// </summary>
	public bool hasInit;

	GameObject catObj;
	int id;
	CatOutside catoutside;
	CatInfo catinfo;
	CatSave catsave;
	/// <summary>
	/// Needs shown in the four slots, index-aligned with feedoption and feedcontents; OnClick reads
	/// each slot's cost and gain from here.
	/// </summary>
	List<CatNeed>  currentCatNeedList = new List<CatNeed>();

	Transform[] feedoption = new Transform[4];
	FeedContent[] feedcontents = new FeedContent[4];
	UISlider favorSlider;
	UILabel favorLabel;
	UISprite qualitySprite;
	UILabel nameLabel;
	UILabel lvLabel;
	UILabel talkLabel;
	UILabel noteLabel;
	GameObject heart;
	UILabel playcountLabel;


	/// <summary>
	/// Displayed favor and level, which Update steps toward catsave's values; Refresh sets them
	/// equal to the save so nothing animates until the save changes.
	/// </summary>
	int showfavor = 0;
	int showlv = 0;
	//动画数据
	private float timecounting = 0;
	private bool hasupdate=false;//是否更新过本次显示

	Transform heartpos;

	private MonoComponent mono;
	private static FeedPanel _instance;

	public FeedPanel ()
	{

	}

	public static FeedPanel GetInstance ()
	{

		if (_instance == null) {
			_instance = new FeedPanel ();
		}

		return _instance;
	}


	public void Init ()
	{

		if (!hasInit) {
			hasInit = true;
		} else {
			return;
		}

		// Builds the prefab only when no transform is attached, first destroying a leftover clone
		// under OutSideOperationPanel so just one copy exists.
		if (transform == null) {  
			Transform tmp = OutSideOperationPanel.GetInstance ().transform;

			if (tmp.FindChild ("FeedPanel(Clone)")) {
				Object.Destroy (tmp.FindChild ("FeedPanel(Clone)").gameObject);  
			}
			GameObject tmp2 = Object.Instantiate (Resources.Load ("Prefabs/UI/OutSideOperation/FeedPanel"), tmp) as GameObject;
			tmp2.transform.localPosition = new Vector3 (0, 0, 0 - 1321);
			tmp2.transform.localScale = new Vector3 (1, 1, 1);
			transform = tmp2.transform;
		}
		mono = transform.GetComponent<MonoComponent> ();
		// Routes the MonoComponent's per-frame callback to Update, which drives the favor
		// count-up; the same component also runs waitClose and is stopped by CloseThisPanel.
		mono.OnUpdate = Update;
		transform.FindChild ("CloseBtn").GetComponent<UIEventListener> ().onClick += OnClick;
		for (int i = 0; i < feedcontents.Length; i++) {
			// Slot children are named Option01 to Option04; OnClick matches the clicked object's
			// name against the same pattern.
			Transform op = transform.FindChild ("Option0" + (i + 1));
			feedoption [i] = op;
			op.GetComponent<UIEventListener> ().onClick += OnClick;

			feedcontents [i].nameLabel = op.FindChild ("nameLabel").GetComponent<UILabel> ();
			feedcontents [i].upLabel = op.FindChild ("upLabel").GetComponent<UILabel> ();
			feedcontents [i].costSprite = op.FindChild ("costSprite").GetComponent<UISprite> ();
			feedcontents [i].costLabel = op.FindChild ("costLabel").GetComponent<UILabel> ();
			feedcontents [i].iconSprite = op.FindChild ("icon").GetComponent<UISprite> ();
		}
		heart = transform.FindChild ("heart").gameObject;
		favorSlider = transform.FindChild ("Favor").GetComponent<UISlider> ();
		favorLabel = transform.FindChild ("Favor").FindChild ("Label").GetComponent<UILabel> ();
		qualitySprite = transform.FindChild ("quality").GetComponent<UISprite> ();
		nameLabel = transform.FindChild ("nameLabel").GetComponent<UILabel> ();
		lvLabel = transform.FindChild ("lvLabel").GetComponent<UILabel> ();
		talkLabel = transform.FindChild ("Say").FindChild ("Label").GetComponent<UILabel> ();
		playcountLabel = transform.FindChild ("playcatcount").GetComponent<UILabel> ();
		noteLabel = transform.FindChild ("noteLabel").GetComponent<UILabel> ();

		heartpos = transform.FindChild ("heartPos");
	}

	public override void Show (bool b)
	{
		if (b && !hasInit) {	
			Init ();	
		}

		base.Show (b);
	}

	public void CloseThisPanel ()
	{
		Show (false);
		UIControl.GetInstance ().ClosePanelUITV (GetInstance ().transform.gameObject);

		mono.StopAllCoroutines ();
	}

	/// <summary>
	/// Every 0.05 s of accumulated Time.deltaTime, moves the displayed values one point toward the
	/// save. While the shown level is below the saved one, favor climbs to catinfo.favor, then
	/// rolls over to the next level at 0; after that it climbs to catsave.favor. Example: cap 100,
	/// shown level 1 at 98, save level 2 at 3: ticks show 99, then level 2 at 0, then 1, 2, 3 and
	/// stop.
	/// </summary>
	void Update (float timesincestartup)
	{
		if (timecounting > 0.05f) {
			if (catsave != null && catsave.id != 0) {
				if (showlv < catsave.lv) {
					showfavor++;
					if (showfavor >= catinfo.favor) {
						showlv++;
						showfavor = 0;
					}

					RefreshFavor ();
				} else if (showfavor < catsave.favor) {
					showfavor++;

					RefreshFavor ();
				}
			}

			timecounting = 0f;
		}


		timecounting += Time.deltaTime;
	}


	void OnClick (GameObject obj)
	{
		if (obj.name == "CloseBtn") {
			CloseThisPanel ();
		}

		// Each pass checks one slot; if the panel was already used or no cat is set, the first
		// pass logs and leaves the loop.
		for (int i = 0; i < feedcontents.Length; i++) {
			if (!hasupdate && catinfo != null) {
				if (obj.name == "Option0" + (i + 1)) {
					bool couldClick = false;

					// A slot the player cannot afford does nothing, and the panel stays open for
					// another choice.
					if (GameManager.IsMoneyEnough (currentCatNeedList [i].costtype, currentCatNeedList [i].costcount, true)) {
						couldClick = true;
					}


					if (couldClick) {
						//日常任务
						CatNeedType tmp = (CatNeedType)currentCatNeedList [i].id;
						// Counts the first daily mission in the player's bag whose type matches
						// this need (6 for FOOD, 8 for SHIT, 7 for SHOWER), then records the need
						// through DataManager.
						switch (tmp) {
						case CatNeedType.FOOD:
							foreach (DailyBagSave item in DataManager.GetInstance().catsavedata.dailybagssave) {
								DailyMission di = DataManager.GetInstance ().GetDailyMission (item.id);
								if (di.type == 6) {
									DataManager.GetInstance ().DailyCount (di.id);
									break;
								}
							}
							DataManager.GetInstance ().SetWeishi ();
							break;
						case CatNeedType.SHIT:
							foreach (DailyBagSave item in DataManager.GetInstance().catsavedata.dailybagssave) {
								DailyMission di = DataManager.GetInstance ().GetDailyMission (item.id);
								if (di.type == 8) {
									DataManager.GetInstance ().DailyCount (di.id);
									break;
								}
							}
							DataManager.GetInstance ().SetChanshi ();
							break;
						case CatNeedType.SHOWER:
							foreach (DailyBagSave item in DataManager.GetInstance().catsavedata.dailybagssave) {
								DailyMission di = DataManager.GetInstance ().GetDailyMission (item.id);
								if (di.type == 7) {
									DataManager.GetInstance ().DailyCount (di.id);
									break;
								}
							}
							DataManager.GetInstance ().SetXizao ();
							break;
						}
						// Marks the panel as used so further option clicks are ignored until
						// Refresh clears the flag, and tells the outside cat it has been served.
						hasupdate = true;

						catoutside.hasfeed = true;

						catoutside.DestroyUI ();

						// Adds one to today's interaction count and rewrites the counter label
						// with the same colour markup Refresh uses.
						DataManager.GetInstance ().SetplaycatCount (DataManager.GetInstance ().catsavedata.account.playcatcount + 1);
						playcountLabel.text = "[5F412A]今日喵咪互动次数：[3E87A9]" + DataManager.GetInstance ().catsavedata.account.playcatcount + "[5F412A]/" + DataManager.GetInstance ().getMaxPlayCatCount ();
						OutSide.GetInstance ().RefreshCatState ();
						ChooseCatPanel.GetInstance().RefreshState();

						int upnum = 0;
						// The gain is either a single number or a range "min,max". Random.Range
						// excludes its integer upper bound, so max+1 makes the range inclusive;
						// for example, "5,10" yields 5 to 10.
						string[] tmpup = currentCatNeedList [i].up.Split (',');
						if (tmpup.Length > 1) {
							upnum = UnityEngine.Random.Range (int.Parse (tmpup [0]), int.Parse (tmpup [1]) + 1);
						} else {
							upnum = int.Parse (currentCatNeedList [i].up);
						}

						// Hides the options and the close controls while the reward plays.
						ShowOption (false);


						mono.StartCoroutine (waitClose (upnum, obj.transform.localPosition));

						OutSide.GetInstance ().resetrefreshneedtimer ();

						JiangliPanel.GetInstance().RefRedInfo();

						// Every successful interaction also counts one toward the first type-17
						// daily mission, after the need-specific one above.
						foreach (DailyBagSave item in DataManager.GetInstance().catsavedata.dailybagssave) {
							DailyMission di = DataManager.GetInstance ().GetDailyMission (item.id);
							if (di.type == 17) {
								DataManager.GetInstance ().DailyCount (di.id, 1);
								JiangliPanel.GetInstance().RefRedInfo();
								break;
							}
						}
					}
				}
			} else {
				UnityEngine.Debug.Log("喂养过了||没有选中猫");
				break;
			}
		}
	}

	/// <summary>
	/// Plays the reward for a gain of count starting from the clicked slot's position, then closes
	/// the panel. Key control is switched off at the start and switched back on in whichever branch
	/// closes the panel.
	/// </summary>
	public IEnumerator waitClose (int count, Vector3 pos)
	{
		UIControl.CanResponseKeyControlUITV = false;

		// One heart per point every 0.07 s, but any gain above 10 shows 15 hearts; for example, 8
		// gives 8 hearts and 12 gives 15.
		for (int i = 0; i < (count > 10 ? 15 : count); i++) {
			UIControl.GetInstance ().InitHerat (transform, pos + new Vector3 (UnityEngine.Random.Range (-50f, 50f), UnityEngine.Random.Range (-30f, 30f)), heartpos.position);
			yield return new WaitForSeconds (0.07f);
		}
		yield return new WaitForSeconds (2f);


		// The level is read before AddCatFavor changes the save; a true result with a prior level
		// of 0 means the cat has just been adopted.
		int lv = catsave.lv;
		bool newcat = false;
		bool lvup = false;

		if (DataManager.GetInstance ().AddCatFavor (catinfo.id, count)) {
			lvup = true;

			if (lv == 0) {
				newcat = true;
			}
			//界面调用数值激活升级
			UIControl.GetInstance ().InitLevelUp (transform, catObj.transform.position);

			RefreshFavor ();
		}

		UIControl.GetInstance ().InitAddFavor (transform, catObj.transform.position, "好感度+" + count);


		Transform catobj = catObj.transform;

		SkeletonAnimation skeletonanimation = catobj.FindChild ("Skeleton").GetComponent<SkeletonAnimation> ();
		skeletonanimation.state.SetAnimation (0, "action06", false);
		skeletonanimation.state.AddAnimation (0, DataManager.GetInstance ().GetCat (id).tujiananim, true, 1.5f);

		skeletonanimation = heart.transform.FindChild ("New SkeletonRenderer").GetComponent<SkeletonAnimation> ();
		skeletonanimation.state.SetAnimation (0, "eat2", false);

		//动画是否完成标记
		while (catsave != null && (showfavor < catsave.favor || showlv < catsave.lv)) {
			// Waits frame by frame until Update has counted showfavor and showlv up to the new
			// save values.
			yield return new WaitForFixedUpdate ();
		}

		// Adoption shows the new name and refreshes the cat list before its notice, and a level up
		// shows the old and new level; otherwise only the sound plays and the panel closes two
		// seconds later.
		if (newcat) {
			SoundManager.GetInstance ().PlaySound (catinfo.soundname);
			nameLabel.text = catsave.name;
			CatListPanel.GetInstance ().ResetCats ();

			yield return new WaitForSeconds (1f);
			NoticePanel.GetInstance ().Notice03 (catinfo, false);
			CloseThisPanel();
			UIControl.CanResponseKeyControlUITV = true;
		} else if (lvup) {
			NoticePanel.GetInstance ().Notice07 (catinfo, true, lv, catsave.lv);
			CloseThisPanel();
			UIControl.CanResponseKeyControlUITV = true;
		} else {
			SoundManager.GetInstance ().PlaySound (catinfo.soundname);
		}
		yield return new WaitForSeconds (1.0f);

		yield return new WaitForSeconds (1.0f);
		if (!newcat && !lvup) {
			CloseThisPanel ();
			UIControl.CanResponseKeyControlUITV = true;
		}
	}

	public void ShowOption (bool b)
	{
		if (!hasInit) {
			return;
		}
		foreach (var item in feedoption) {
			item.gameObject.SetActive (b);
		}
		ShowControl (b);
	}

	void RefreshFavor ()
	{
		// Draws the animated values; unlike the overload below, it always shows the level and
		// never the max-level text.
		favorSlider.value = showfavor / (float)catinfo.favor;
		favorLabel.text = showfavor + "/" + catinfo.favor;

		lvLabel.text = "等级" + showlv;
	}

	/// <summary>
	/// Draws the saved favor against the cap of the cat last passed to Refresh, and shows 满级 once
	/// the level reaches GameManager.catmaxlevel.
	/// </summary>
	public void RefreshFavor (CatSave catsave)
	{
		if (!hasInit) {
			return;
		}
		favorSlider.value = catsave.favor / (float)catinfo.favor;

		if (catsave.lv < GameManager.catmaxlevel) {
			favorLabel.text = catsave.favor + "/" + catinfo.favor;
		} else {
			favorLabel.text = "满级";
		}
	}

	void ShowControl (bool b)
	{
		transform.FindChild ("ControlNoteFEEDING").gameObject.SetActive (b);
		transform.FindChild ("CloseBtn").gameObject.SetActive (b);
	}

	/// <summary>
	/// Prepares the panel for cat ci and need type cnt, keeping cos so a successful feed can mark
	/// it and remove its UI. Builds the panel on first use, and registers it for TV key navigation
	/// only when it was hidden and GameManager.isGuding is false.
	/// </summary>
	public void Refresh (CatInfo ci, CatNeedType cnt, CatOutside cos)
	{
		if (!hasInit) {
			Init ();
		}

		id = ci.id;
		catoutside = cos;
		hasupdate = false;
		if (!transform.gameObject.activeSelf) {
			Show (true);
		if(!GameManager.isGuding)	{
			UIControl.GetInstance ().AddPanelUITV (GetInstance ().transform.gameObject);
		}
		}

		ShowOption (true);
		currentCatNeedList.Clear ();

		catsave = DataManager.GetInstance ().GetCatSave (ci.id);
		catinfo = ci;

	

		qualitySprite.spriteName = "level" + ci.quality.ToString().ToLower();
		qualitySprite.MakePixelPerfect ();
		favorSlider.value = catsave.favor / (float)ci.favor;

		if (catsave.lv < GameManager.catmaxlevel) {
			favorLabel.text = catsave.favor + "/" + ci.favor;
		} else {
			favorLabel.text = "满级";
		}

		// Level 0 means not yet adopted: the name stays hidden, and filling the affection bar
		// adopts the cat.
		if (catsave.lv == 0) {
			lvLabel.text = "未领养";
			nameLabel.text = "???";
			noteLabel.text = "好感度升满时领养此猫咪";
		} else {
			lvLabel.text = "等级" + catsave.lv;
			nameLabel.text = catsave.name;
			noteLabel.text = "好感度升满时提高此猫咪等级";
		}

		showlv = catsave.lv;
		showfavor = catsave.favor;

		playcountLabel.text = "[5F412A]今日喵咪互动次数：[3E87A9]" + DataManager.GetInstance().catsavedata.account.playcatcount + "[5F412A]/" + DataManager.GetInstance().getMaxPlayCatCount();


		// Returns the previous model to the shared OutSide pool before spawning the one named Cat0
		// plus the cat id.
		if (catObj && OutSide.GetInstance ().pool.IsSpawned (catObj.transform)) {
			OutSide.GetInstance ().pool.Despawn (catObj.transform);
		}

		catObj = OutSide.GetInstance ().pool.Spawn ("Cat0" + catinfo.id).gameObject;

		catObj.transform.position = transform.FindChild ("catPos").position;
		catObj.transform.parent = transform;
		catObj.transform.localScale = Vector3.one * 110;


		SkeletonAnimation skeletonanimation =catObj.transform.FindChild ("Skeleton").GetComponent<SkeletonAnimation> ();
		skeletonanimation.state.SetAnimation (0, catinfo.tujiananim, true);
		skeletonanimation.GetComponent<Renderer> ().sortingOrder = 7;


		for (int i = 0; i < feedcontents.Length; i++) {
			// Slot i holds the need of type cnt with index i+1. Names and talk lines are drawn at
			// random from the need's lists, and the talk label keeps the last slot's line because
			// each pass overwrites it.
			CatNeed cn = DataManager.GetInstance ().GetCatNeed (cnt, i + 1);
			currentCatNeedList.Add (cn);
			feedcontents [i].nameLabel.text = cn.namelist [UnityEngine.Random.Range (0, cn.namelist.Count)];
			string[] tmp = cn.up.Split (',');
			if (tmp.Length > 1) {
				feedcontents [i].upLabel.text = (int.Parse (tmp [0])) + "~" + (int.Parse (tmp [1]));
			} else {
				feedcontents [i].upLabel.text = (int.Parse (cn.up)) + "" + "";
			}

			feedcontents [i].iconSprite.spriteName = cn.NeedImage;
			feedcontents [i].iconSprite.MakePixelPerfect ();
			feedcontents[i].iconSprite.transform.localScale=Vector3.one*0.7f;

			// Free needs hide the currency icon; the others look up the atlas and sprite for their
			// cost type.
			if (cn.costtype == CostType.FREE) {
				feedcontents [i].costSprite.enabled = false;
				feedcontents [i].costLabel.text = "免费";
			} else {
				nguisprite tmp2 = GameManager.GetPriceTypeSprite (cn.costtype);
				feedcontents[i].costSprite.atlas = GameManager.getAtlasByName(tmp2.atlasname);
				feedcontents [i].costSprite.spriteName = tmp2.spritename;
				feedcontents [i].costLabel.text = "X" + cn.costcount;
			}



			talkLabel.text = cn.talklist [UnityEngine.Random.Range (0, cn.talklist.Count)];
		}
	}
}
