/*
 * Runs the indoor cat room as one shared object. It shows one of four scenes, lays out furniture
 * from saved data and seats each placed cat in one of three kinds of place: a matching free
 * furniture, a cat-specific spot, or one of six default spots per scene. RemoveCat frees those
 * places again. Init must run after transform is assigned: it hooks Update into the scene's update
 * component, then calls RefreshHouse, RefreshFurniture, RefreshHouseCat and DelHead in that order,
 * because cats claim seats from the furniture list built just before. Placement state is split
 * between this class (havefurns, hasVec, the per-scene spot lists) and PutCatPanel (catobj,
 * hascat), and RemoveCat undoes what AddCat or RefreshHouseCat recorded. On timers, Update makes
 * random cats talk and, once a gift cooldown has passed, rolls for an item gift or a favor event
 * using percentages that are rebuilt from the shown furniture.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class House
{
	/// <summary>
	/// Created when the class is first used; every caller reaches the same object through
	/// GetInstance, so all lists below are game-wide shared state.
	/// </summary>
	private static House _instance = new House();

	public bool isqueding;

	private DateTime mubiaotime;

	public DateTime jiangli;

	/// <summary>
	/// Every furniture object found under transform, built once by RefreshFurniture in the order of
	/// catdata.furnitures. Other methods index it as furnitures[id - 1], so they rely on furniture
	/// ids running 1, 2, 3 and so on in that order.
	/// </summary>
	public List<Furniture> furnitures = new List<Furniture>();

	/// <summary>
	/// Root of the room hierarchy. It must be set before Init, which looks up the scene and
	/// furniture children under it, and every spawned cat is parented to it.
	/// </summary>
	public Transform transform;

	/// <summary>
	/// The four scene roots in order, so scenelist[0] is scene01 and RefreshHouse maps a 1-based
	/// scene number n to index n - 1.
	/// </summary>
	private List<GameObject> scenelist = new List<GameObject>();

	/// <summary>
	/// Count of owned furniture shown in the current scene, rebuilt by RefreshFurniture or
	/// RefreshFurnitureChooseHouse; FunCount instead counts owned furniture across all scenes.
	/// </summary>
	public int FunrNum;

	private MonoComponent mono;

	private DateTime starttime;

	/// <summary>
	/// Percent chance that a gift's count is doubled, read by Update against Random.Range(0, 100);
	/// reset to 0 and raised by each shown furniture's addCatFindDoubleItemProbability.
	/// </summary>
	public int issonglitwo;

	/// <summary>
	/// Master switch for Update; while false, no talk, gift or favor rolls happen.
	/// </summary>
	public bool IsUpdate = true;

	/// <summary>
	/// Time.realtimeSinceStartup at the last talk, compared with jiange to space talks out.
	/// </summary>
	private float timer;

	/// <summary>
	/// Free default spots for each scene, six per scene after Init. A default-spot placement
	/// removes the chosen spot, and RemoveCat adds it back.
	/// </summary>
	public List<Transform> scenepos1 = new List<Transform>();

	public List<Transform> scenepos2 = new List<Transform>();

	public List<Transform> scenepos3 = new List<Transform>();

	public List<Transform> scenepos4 = new List<Transform>();

	/// <summary>
	/// Default spots in use, one record per seated cat: furniture id 0, catid set to the cat and
	/// transform set to the spot. RemoveCat finds the record by catid and returns the spot to the
	/// matching scenepos list.
	/// </summary>
	public List<Furniture> scenehaspos1 = new List<Furniture>();

	public List<Furniture> scenehaspos2 = new List<Furniture>();

	public List<Furniture> scenehaspos3 = new List<Furniture>();

	public List<Furniture> scenehaspos4 = new List<Furniture>();

	/// <summary>
	/// Cats seated on default spots, per scene. These are kept out of PutCatPanel.catobj, which
	/// holds cats seated on furniture or on cat-specific spots.
	/// </summary>
	public List<HouseCat> scene1cat = new List<HouseCat>();

	public List<HouseCat> scene2cat = new List<HouseCat>();

	public List<HouseCat> scene3cat = new List<HouseCat>();

	public List<HouseCat> scene4cat = new List<HouseCat>();

	/// <summary>
	/// Owned, shown furniture that holds no cat. Placement moves an entry to PutCatPanel.hascat,
	/// and RemoveCat moves it back with catid 0.
	/// </summary>
	public List<Furniture> havefurns = new List<Furniture>();

	public int time = 1;

	/// <summary>
	/// World points taken by cat-specific spots. A new spot counts as taken if it lies within
	/// distance 1 of any point stored here.
	/// </summary>
	public List<Vector3> hasVec = new List<Vector3>();

	public bool once = true;

	public bool isongli;

	public bool ishaogan;

	/// <summary>
	/// Seconds between talk attempts in Update; RefreshFurnitureChooseHouse sets it back to 8.
	/// </summary>
	private float jiange = 8f;

	/// <summary>
	/// Percent chance per gift check that a cat brings an item: 15 plus each shown furniture's
	/// addCatFindItemProbability.
	/// </summary>
	public int songdaoju = 15;

	/// <summary>
	/// Percent chance of the favor event when the item roll fails: 15 plus each shown furniture's
	/// addCatFavorProbability.
	/// </summary>
	public int hangandu = 15;

	/// <summary>
	/// Ids of owned furniture shown in the current scene, used to sum the percentage bonuses above.
	/// </summary>
	public List<int> furnid = new List<int>();

	public static House GetInstance()
	{
		return House._instance;
	}

	public void Clear()
	{
	}

	/// <summary>
	/// Picks a random seated cat and, only when its t object is inactive and hasfeed is true, shows
	/// one random line from that cat's housetalk list.
	/// </summary>
	public void RandomSay()
	{
		int catid = this.RandomCat();
		HouseCat houstCAt = HouseChooseCatPanel.GetInstance().GetHoustCAt(catid);
		if (!houstCAt.t.activeSelf && houstCAt.hasfeed)
		{
			CatInfo cat = DataManager.GetInstance().GetCat(catid);
			// housetalk must not be empty: Random.Range(0, 0) returns 0, and indexing an empty
			// list throws.
			string texts = cat.housetalk[UnityEngine.Random.Range(0, cat.housetalk.Count)];
			houstCAt.DropPlaceholder();
			// Side of the text depends on where the cat stands: a cat at local x -6 gets the text
			// at head + (1, 1) via InitSayHouse2, while a cat at x 0 gets it at head + (-1, 1) via
			// InitSayHouse.
			if (houstCAt.transform.localPosition.x < -5f)
			{
				houstCAt.t = UIControl.GetInstance().InitSayHouse2(houstCAt.transform.FindChild("head").position + new Vector3(1f, 1f, 0f), texts);
			}
			else
			{
				houstCAt.t = UIControl.GetInstance().InitSayHouse(houstCAt.transform.FindChild("head").position + new Vector3(-1f, 1f, 0f), texts);
			}
		}
	}

	/// <summary>
	/// Called every frame through mono.OnUpdate, which Init assigns. Nothing happens unless
	/// IsUpdate is set and at least one seated cat exists.
	/// </summary>
	public void Update(float sincestartup)
	{
		if (this.IsUpdate)
		{
			if (this.RandomCat() != 0)
			{
				// With jiange at 8, a talk is tried at most once every 8 real seconds. The timer
				// restarts even when RandomSay shows nothing.
				if (Time.realtimeSinceStartup - this.timer >= this.jiange)
				{
					this.timer = Time.realtimeSinceStartup;
					this.RandomSay();
				}
				// The gift check runs only once the server time is at least 4 minutes past the
				// saved housegifttime and UIControl.CanExitGame is true.
				if (GetSeverTime.GetInstance().GetTime() >= DataManager.GetInstance().catsavedata.account.housegifttime.AddMinutes(4.0) && UIControl.CanExitGame)
				{
					// SetHouseGiftTime(0) is called before any roll, so it runs whether or not a
					// reward follows; a gift or favor event that goes through calls it again with
					// 30.
					DataManager.GetInstance().SetHouseGiftTime(0);
					// Random.Range(0, 100) yields 0 to 99, so the gift branch fires with songdaoju
					// percent. The favor roll is reached only when this roll fails: with both
					// values at 15, the favor event happens in 85% × 15% = 12.75% of checks.
					if (UnityEngine.Random.Range(0, 100) < this.songdaoju)
					{
						int catid = this.RandomCat();
						if (catid != 0)
						{
							CatInfo cat = DataManager.GetInstance().GetCat(catid);
							CatGiftInfo gift = new CatGiftInfo();
							// The gift pool depends on the cat's quality, from qualityzero for C
							// up to qualityfour for SS. Any other quality keeps the empty
							// CatGiftInfo created above, and each pool must be non-empty for its
							// index roll.
							switch (cat.quality)
							{
							case CatQuality.C:
								gift = DataManager.GetInstance().catdata.qualityzero[UnityEngine.Random.Range(0, DataManager.GetInstance().catdata.qualityzero.Count)];
								break;
							case CatQuality.B:
								gift = DataManager.GetInstance().catdata.qualityone[UnityEngine.Random.Range(0, DataManager.GetInstance().catdata.qualityone.Count)];
								break;
							case CatQuality.A:
								gift = DataManager.GetInstance().catdata.qualitytwo[UnityEngine.Random.Range(0, DataManager.GetInstance().catdata.qualitytwo.Count)];
								break;
							case CatQuality.S:
								gift = DataManager.GetInstance().catdata.qualitythree[UnityEngine.Random.Range(0, DataManager.GetInstance().catdata.qualitythree.Count)];
								break;
							case CatQuality.SS:
								gift = DataManager.GetInstance().catdata.qualityfour[UnityEngine.Random.Range(0, DataManager.GetInstance().catdata.qualityfour.Count)];
								break;
							}
							bool istwo = false;
							// With issonglitwo at its reset value of 0, no roll from 0 to 99 is
							// below it, so doubling needs furniture bonuses.
							if (UnityEngine.Random.Range(0, 100) < this.issonglitwo)
							{
								istwo = true;
							}
							this.Songli(catid, gift, istwo);
							DataManager.GetInstance().SetHouseGiftTime(30);
						}
					}
					else if (UnityEngine.Random.Range(0, 100) < this.hangandu)
					{
						// Only cats below catmaxlevel are eligible. A result of 0 means none, and
						// then neither Manzu nor the second cooldown call runs.
						int catid = this.RandomCatAddFavor();
						if (catid != 0)
						{
							this.Manzu(catid, 10);
							DataManager.GetInstance().SetHouseGiftTime(30);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Regenerates cat needs: it first removes every existing need head, then gives each furniture
	/// cat and each default-spot cat of the current scene a random chance of a new need, and
	/// finally refreshes the choose-cat red point.
	/// </summary>
	public void CreateHead()
	{
		// Furniture cats: when a cat's catneedpanel transform is already gone, hasfeed stays true
		// and only a log line is written. The scene loops below clear hasfeed before checking the
		// transform.
		for (int i = 0; i < PutCatPanel.GetInstance().catobj.Count; i++)
		{
			if (PutCatPanel.GetInstance().catobj[i].hasfeed)
			{
				if (PutCatPanel.GetInstance().catobj[i].catneedpanel.transform)
				{
					PutCatPanel.GetInstance().catobj[i].hasfeed = false;
					UnityEngine.Object.Destroy(PutCatPanel.GetInstance().catobj[i].catneedpanel.transform.gameObject);
				}
				else
				{
					UnityEngine.Debug.Log("头像没了");
				}
			}
		}
		// Only the current indoor scene's default-spot cats are touched; lists for other scenes
		// keep their state.
		switch (DataManager.GetInstance().catsavedata.account.indoorscene)
		{
		case 1:
			if (House.GetInstance().scene1cat.Count > 0)
			{
				for (int k = 0; k < House.GetInstance().scene1cat.Count; k++)
				{
					if (House.GetInstance().scene1cat[k].hasfeed)
					{
						House.GetInstance().scene1cat[k].hasfeed = false;
						if (House.GetInstance().scene1cat[k].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene1cat[k].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		case 2:
			if (House.GetInstance().scene2cat.Count > 0)
			{
				for (int l = 0; l < House.GetInstance().scene2cat.Count; l++)
				{
					if (House.GetInstance().scene2cat[l].hasfeed)
					{
						House.GetInstance().scene2cat[l].hasfeed = false;
						if (House.GetInstance().scene2cat[l].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene2cat[l].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		case 3:
			if (House.GetInstance().scene3cat.Count > 0)
			{
				for (int m = 0; m < House.GetInstance().scene3cat.Count; m++)
				{
					if (House.GetInstance().scene3cat[m].hasfeed)
					{
						House.GetInstance().scene3cat[m].hasfeed = false;
						if (House.GetInstance().scene3cat[m].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene3cat[m].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		case 4:
			if (House.GetInstance().scene4cat.Count > 0)
			{
				for (int n = 0; n < House.GetInstance().scene4cat.Count; n++)
				{
					if (House.GetInstance().scene4cat[n].hasfeed)
					{
						House.GetInstance().scene4cat[n].hasfeed = false;
						if (House.GetInstance().scene4cat[n].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene4cat[n].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		}
		if (PutCatPanel.GetInstance().catobj.Count > 0)
		{
			for (int i = 0; i < PutCatPanel.GetInstance().catobj.Count; i++)
			{
				// GetRandomByCatinfo gives a percentage. Random.Range(1, 101) yields 1 to 100, so
				// a chance of 30 matches 30 of the 100 values, 0 never matches and 100 always
				// does.
				int chance = GameManager.GetRandomByCatinfo(PutCatPanel.GetInstance().catobj[i].getCatInfo());
				if (UnityEngine.Random.Range(1, 101) <= chance)
				{
					// The integer Range excludes its upper bound, so the need type is cast from 1,
					// 2 or 3.
					PutCatPanel.GetInstance().catobj[i].RefNeed((CatNeedType)UnityEngine.Random.Range(1, 4));
				}
			}
		}
		// Same roll for the current scene's default-spot cats. The count check only guards the
		// loop, which would run zero times anyway.
		switch (DataManager.GetInstance().catsavedata.account.indoorscene)
		{
		case 1:
			if (House.GetInstance().scene1cat.Count > 0)
			{
				for (int i = 0; i < House.GetInstance().scene1cat.Count; i++)
				{
					int chance = GameManager.GetRandomByCatinfo(this.scene1cat[i].getCatInfo());
					if (UnityEngine.Random.Range(1, 101) <= chance)
					{
						House.GetInstance().scene1cat[i].RefNeed((CatNeedType)UnityEngine.Random.Range(1, 4));
					}
				}
			}
			break;
		case 2:
			if (House.GetInstance().scene2cat.Count > 0)
			{
				for (int i = 0; i < House.GetInstance().scene2cat.Count; i++)
				{
					int chance = GameManager.GetRandomByCatinfo(this.scene2cat[i].getCatInfo());
					if (UnityEngine.Random.Range(1, 101) <= chance)
					{
						House.GetInstance().scene2cat[i].RefNeed((CatNeedType)UnityEngine.Random.Range(1, 4));
					}
				}
			}
			break;
		case 3:
			if (House.GetInstance().scene3cat.Count > 0)
			{
				for (int i = 0; i < House.GetInstance().scene3cat.Count; i++)
				{
					int chance = GameManager.GetRandomByCatinfo(this.scene3cat[i].getCatInfo());
					if (UnityEngine.Random.Range(1, 101) <= chance)
					{
						House.GetInstance().scene3cat[i].RefNeed((CatNeedType)UnityEngine.Random.Range(1, 4));
					}
				}
			}
			break;
		case 4:
			if (House.GetInstance().scene4cat.Count > 0)
			{
				for (int i = 0; i < House.GetInstance().scene4cat.Count; i++)
				{
					int chance = GameManager.GetRandomByCatinfo(this.scene4cat[i].getCatInfo());
					if (UnityEngine.Random.Range(1, 101) <= chance)
					{
						House.GetInstance().scene4cat[i].RefNeed((CatNeedType)UnityEngine.Random.Range(1, 4));
					}
				}
			}
			break;
		}
		HouseOperationPanel.GetInstance().SetRedPointChooseCat();
	}

	/// <summary>
	/// Removes every need head, from furniture cats and from the current scene's default-spot cats,
	/// without rolling new needs. Init calls it last, so a freshly built room starts with no heads.
	/// </summary>
	public void DelHead()
	{
		if (PutCatPanel.GetInstance().catobj.Count > 0)
		{
			for (int i = 0; i < PutCatPanel.GetInstance().catobj.Count; i++)
			{
				if (PutCatPanel.GetInstance().catobj[i].hasfeed)
				{
					PutCatPanel.GetInstance().catobj[i].hasfeed = false;
					if (PutCatPanel.GetInstance().catobj[i].catneedpanel.transform)
					{
						UnityEngine.Object.Destroy(PutCatPanel.GetInstance().catobj[i].catneedpanel.transform.gameObject);
					}
				}
			}
		}
		// Cats in other scenes' lists are left as they are; only the active scene is cleared.
		switch (DataManager.GetInstance().catsavedata.account.indoorscene)
		{
		case 1:
			if (House.GetInstance().scene1cat.Count > 0)
			{
				for (int j = 0; j < House.GetInstance().scene1cat.Count; j++)
				{
					if (House.GetInstance().scene1cat[j].hasfeed)
					{
						House.GetInstance().scene1cat[j].hasfeed = false;
						if (House.GetInstance().scene1cat[j].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene1cat[j].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		case 2:
			if (House.GetInstance().scene2cat.Count > 0)
			{
				for (int k = 0; k < House.GetInstance().scene2cat.Count; k++)
				{
					if (House.GetInstance().scene2cat[k].hasfeed)
					{
						House.GetInstance().scene2cat[k].hasfeed = false;
						if (House.GetInstance().scene2cat[k].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene2cat[k].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		case 3:
			if (House.GetInstance().scene3cat.Count > 0)
			{
				for (int l = 0; l < House.GetInstance().scene3cat.Count; l++)
				{
					if (House.GetInstance().scene3cat[l].hasfeed)
					{
						House.GetInstance().scene3cat[l].hasfeed = false;
						if (House.GetInstance().scene3cat[l].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene3cat[l].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		case 4:
			if (House.GetInstance().scene4cat.Count > 0)
			{
				for (int m = 0; m < House.GetInstance().scene4cat.Count; m++)
				{
					if (House.GetInstance().scene4cat[m].hasfeed)
					{
						House.GetInstance().scene4cat[m].hasfeed = false;
						if (House.GetInstance().scene4cat[m].catneedpanel.transform)
						{
							UnityEngine.Object.Destroy(House.GetInstance().scene4cat[m].catneedpanel.transform.gameObject);
						}
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Shows a notice with a fixed value of 10. The num argument only reaches GetRewardGift, which
	/// is skipped once the cat's saved level has reached catmaxlevel.
	/// </summary>
	public void Manzu(int catid, int num)
	{
		NoticePanel.GetInstance().Notice05(DataManager.GetInstance().GetCat(catid), 10, "猫宅事件");
		if (DataManager.GetInstance().GetCatSave(catid).lv < GameManager.catmaxlevel)
		{
			DataManager.GetInstance().GetRewardGift(RewardType.CAT, catid, num);
		}
	}

	/// <summary>
	/// Turns a configured gift into a reward and grants it through GetReward, then shows the notice
	/// for the giving cat. A count of 3 becomes 6 when istwo is true.
	/// </summary>
	public void Songli(int catid, CatGiftInfo cgi, bool istwo)
	{
		global::rewardInfo rewardInfo = new global::rewardInfo();
		rewardInfo.type = (RewardType)cgi.rewardtype;
		rewardInfo.count = cgi.count * ((!istwo) ? 1 : 2);
		rewardInfo.targetid = cgi.targetid;
		DataManager.GetInstance().GetReward(rewardInfo.type, rewardInfo.targetid, rewardInfo.count);
		NoticePanel.GetInstance().Notice06(DataManager.GetInstance().GetCat(catid), rewardInfo);
	}

	/// <summary>
	/// Uniform pick among cats with lv &gt; 0 that are marked putinscene. Returns 0 when there are
	/// none, and Update and RandomSay treat 0 as no cat.
	/// </summary>
	public int RandomCat()
	{
		int result = 0;
		List<int> list = new List<int>();
		list.Clear();
		foreach (CatSave item in DataManager.GetInstance().catsavedata.catssave)
		{
			if (item.lv > 0)
			{
				if (item.putinscene)
				{
					list.Add(item.id);
				}
			}
		}
		if (list.Count > 0)
		{
			result = list[UnityEngine.Random.Range(0, list.Count)];
		}
		return result;
	}

	/// <summary>
	/// Same pick as RandomCat, but it also excludes cats already at catmaxlevel, matching the level
	/// check in Manzu.
	/// </summary>
	public int RandomCatAddFavor()
	{
		int result = 0;
		List<int> list = new List<int>();
		list.Clear();
		foreach (CatSave item in DataManager.GetInstance().catsavedata.catssave)
		{
			if (item.lv > 0)
			{
				if (item.putinscene)
				{
					if (item.lv < GameManager.catmaxlevel)
					{
						list.Add(item.id);
					}
				}
			}
		}
		if (list.Count > 0)
		{
			result = list[UnityEngine.Random.Range(0, list.Count)];
		}
		return result;
	}

	/// <summary>
	/// One-time setup. transform must already be assigned, and the component lookup assumes a
	/// MonoComponent on it.
	/// </summary>
	public void Init()
	{
		this.mono = this.transform.GetComponent<MonoComponent>();
		this.mono.OnUpdate = this.Update;
		// Expects children scene01 to scene04, each holding defaultpos with children named 1 to 6,
		// which gives 24 default spots in all.
		for (int i = 0; i < 4; i++)
		{
			this.scenelist.Add(this.transform.FindChild("scene0" + (i + 1)).gameObject);
			for (int j = 0; j < 6; j++)
			{
				if (i == 0)
				{
					this.scenepos1.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
				}
				if (i == 1)
				{
					this.scenepos2.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
				}
				if (i == 2)
				{
					this.scenepos3.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
				}
				if (i == 3)
				{
					this.scenepos4.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
				}
			}
		}
		// Order matters: furniture must be listed in havefurns before RefreshHouseCat lets cats
		// claim it, and DelHead then clears any need heads.
		this.RefreshHouse(DataManager.GetInstance().catsavedata.account.indoorscene);
		this.RefreshFurniture(true, 0);
		this.RefreshHouseCat(false);
		this.DelHead();
	}

	/// <summary>
	/// Adds back any of the six default spots per scene that is missing from its scene's list. The
	/// Contains check keeps spots that are still listed from being added twice.
	/// </summary>
	public void Initpos()
	{
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 6; j++)
			{
				if (i == 0)
				{
					if (!this.scenepos1.Contains(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString())))
					{
						this.scenepos1.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
					}
				}
				if (i == 1)
				{
					if (!this.scenepos2.Contains(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString())))
					{
						this.scenepos2.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
					}
				}
				if (i == 2)
				{
					if (!this.scenepos3.Contains(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString())))
					{
						this.scenepos3.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
					}
				}
				if (i == 3)
				{
					if (!this.scenepos4.Contains(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString())))
					{
						this.scenepos4.Add(this.transform.FindChild("scene0" + (i + 1)).FindChild("defaultpos").FindChild((j + 1).ToString()));
					}
				}
			}
		}
	}

	/// <summary>
	/// Activates only the scene whose 1-based number equals idx. For example, idx 2 shows
	/// scenelist[1] and hides the rest, and a value outside 1 to 4 hides all four.
	/// </summary>
	public void RefreshHouse(int idx)
	{
		for (int i = 0; i < this.scenelist.Count; i++)
		{
			if (i + 1 == idx)
			{
				this.scenelist[i].SetActive(true);
			}
			else
			{
				this.scenelist[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Re-lays the furniture after the indoor scene changes. It moves every furniture to its
	/// position for the new scene, rebuilds the list of shown furniture and resets talk timing and
	/// all percentages.
	/// </summary>
	public void RefreshFurnitureChooseHouse()
	{
		for (int i = 0; i < this.furnitures.Count; i++)
		{
			float[] pos = new float[2];
			// Takes the position for furniture id i + 1, so it relies on furnitures[i] having id i
			// + 1.
			string scenePosStr = DataManager.GetInstance().GetFurnitureScenePosStr(i + 1, DataManager.GetInstance().GetIndoorScene());
			string[] xy = scenePosStr.Split(',');
			// The position string is "x,y", parsed with the invariant culture so a decimal point
			// works under any device locale; for example "1.5,-2" becomes (1.5, -2, 0).
			pos[0] = float.Parse(xy[0], CultureInfo.InvariantCulture);
			pos[1] = float.Parse(xy[1], CultureInfo.InvariantCulture);
			Vector3 localPosition = Vector3.zero;
			localPosition = new Vector3(pos[0], pos[1]);
			this.furnitures[i].transform.position = localPosition;
		}
		// Rebuilds havefurns from every shown owned furniture without consulting
		// PutCatPanel.hascat.
		this.havefurns.Clear();
		this.furnid.Clear();
		foreach (FurnitureSave item in DataManager.GetInstance().catsavedata.furnituresave)
		{
			if (item.lv > 0 && this.IsShow(item))
			{
				this.furnitures[item.id - 1].Show(true);
				this.havefurns.Add(this.furnitures[item.id - 1]);
				this.furnid.Add(item.id);
			}
			else
			{
				this.furnitures[item.id - 1].Show(false);
			}
		}
		this.FunrNum = this.havefurns.Count;
		// Base values before bonuses. For example, two shown furniture each adding 5 to
		// addCatFindItemProbability give songdaoju 15 + 5 + 5 = 25.
		this.jiange = 8f;
		this.songdaoju = 15;
		this.issonglitwo = 0;
		this.hangandu = 15;
		foreach (int fid in this.furnid)
		{
			FurnitureInfo furniture = DataManager.GetInstance().GetFurniture(fid);
			this.hangandu += furniture.addCatFavorProbability;
			this.issonglitwo += furniture.addCatFindDoubleItemProbability;
			this.songdaoju += furniture.addCatFindItemProbability;
		}
	}

	/// <summary>
	/// Places every cat whose save has lv &gt; 0 and putinscene set; b is passed through and, when
	/// true, makes each placement call SetHouseTime.
	/// </summary>
	public void RefreshHouseCat(bool b)
	{
		foreach (CatSave item in DataManager.GetInstance().catsavedata.catssave)
		{
			if (item.lv > 0)
			{
				if (item.putinscene)
				{
					this.RefreshHouseCat(item, b);
				}
			}
		}
	}

	/// <summary>
	/// For each seated cat, finds its icon panel in PutCatPanel by id and shows its info and the
	/// duihao mark.
	/// </summary>
	public void RefreshInfo()
	{
		foreach (CatSave item in DataManager.GetInstance().catsavedata.catssave)
		{
			if (item.lv > 0)
			{
				if (item.putinscene)
				{
					for (int i = 0; i < PutCatPanel.GetInstance().caticonpanelList.Count; i++)
					{
						if (PutCatPanel.GetInstance().caticonpanelList[i].id == item.id)
						{
							PutCatPanel.GetInstance().caticonpanelList[i].ShowInfo(true);
							PutCatPanel.GetInstance().caticonpanelList[i].duihao.gameObject.SetActive(true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts owned furniture, meaning lv &gt; 0, in every scene, unlike FunrNum, which counts only
	/// furniture shown in the current scene.
	/// </summary>
	public int FunCount()
	{
		int count = 0;
		for (int i = 0; i < DataManager.GetInstance().catsavedata.furnituresave.Count; i++)
		{
			if (DataManager.GetInstance().catsavedata.furnituresave[i].lv > 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Seats one saved cat in three stages. First it tries a free furniture whose config lists the
	/// cat. Failing that, it tries one spot from the cat's own list. Failing that too, it takes a
	/// random default spot. Cats placed by the first two stages go into PutCatPanel.catobj, and
	/// default-spot cats go into the scene's cat list.
	/// </summary>
	public void RefreshHouseCat(CatSave cs, bool b)
	{
		if (cs.putinscene)
		{
			// The pool key is "Cat0" followed by the id, so id 12 spawns "Cat012".
			Transform cattrans = OutSide.GetInstance().pool.Spawn("Cat0" + cs.id);
			cattrans.gameObject.SetActive(true);
			cattrans.parent = this.transform;
			cattrans.localScale = Vector3.one;
			if (b)
			{
				DataManager.GetInstance().SetHouseTime();
			}
			HouseCat houseCat = new HouseCat();
			houseCat.transform = cattrans;
			houseCat.id = cs.id;
			houseCat.Init();
			houseCat.SetSortingOrder(1);
			for (int i = 0; i < PutCatPanel.GetInstance().caticonpanelList.Count; i++)
			{
				if (PutCatPanel.GetInstance().caticonpanelList[i].id == cs.id)
				{
					PutCatPanel.GetInstance().caticonpanelList[i].ShowInfo(true);
				}
			}
			// Works on a copy so rejected candidates can be dropped without touching havefurns.
			List<Furniture> nowlise = new List<Furniture>();
			House.GetInstance().havefurns.ForEach(delegate(Furniture i)
			{
				nowlise.Add(i);
			});
			if (nowlise.Count > 0)
			{
				// The loop ends either with a break after a claim, which leaves the claimed entry
				// in nowlise so the list is non-empty, or when every candidate has been rejected.
				// Later stages read nowlise.Count == 0 as a failed stage one.
				while (nowlise.Count > 0)
				{
					int index = UnityEngine.Random.Range(0, nowlise.Count);
					Furniture frun = nowlise[index];
					// A furniture qualifies when its config lists this cat and it has a seat child
					// for the current scene, as reported by Have.
					if (DataManager.GetInstance().GetFurniture(frun.id).cats.Contains(cs.id) && this.Have(frun) != null)
					{
						frun.catid = cs.id;
						// Claiming moves the furniture from havefurns to PutCatPanel.hascat with
						// catid set, which is how IsHasFrun, IsFurn and RemoveCat find it.
						this.havefurns.Remove(frun);
						PutCatPanel.GetInstance().hascat.Add(frun);
						// Each scene uses its own seat child: catpos for scene 1, and catpos2 to
						// catpos4 for the others.
						switch (DataManager.GetInstance().catsavedata.account.indoorscene)
						{
						case 1:
							cattrans.transform.position = frun.transform.FindChild("catpos").transform.position;
							break;
						case 2:
							cattrans.transform.position = frun.transform.FindChild("catpos2").transform.position;
							break;
						case 3:
							cattrans.transform.position = frun.transform.FindChild("catpos3").transform.position;
							break;
						case 4:
							cattrans.transform.position = frun.transform.FindChild("catpos4").transform.position;
							break;
						}
						cattrans.parent = this.transform;
						List<string> anims = DataManager.GetInstance().GetFurniture(frun.id).anims;
						if (anims.Count > 0)
						{
							string anim = anims[UnityEngine.Random.Range(0, anims.Count)];
							houseCat.SetAnimation(anim, true);
						}
						// isteshucat false tells RemoveCat's first pass that this cat holds
						// furniture and that there is no hasVec point to release.
						houseCat.isteshucat = false;
						PutCatPanel.GetInstance().catobj.Add(houseCat);
						break;
					}
					nowlise.Remove(frun);
				}
			}
			bool placed = false;
			CatInfo cat = DataManager.GetInstance().GetCat(cs.id);
			// Stage two runs only when no furniture took the cat and the cat has a mustfurnitures
			// list.
			if (nowlise.Count == 0 && cat.mustfurnitures.Count > 0)
			{
				List<int> mustfurn = new List<int>();
				cat.mustfurnitures.ForEach(delegate(int i)
				{
					mustfurn.Add(i);
				});
				while (mustfurn.Count > 0)
				{
					int index = UnityEngine.Random.Range(0, mustfurn.Count);
					int fid = mustfurn[index];
					if (fid != 0)
					{
						// A listed furniture is skipped when another cat already holds it or when
						// it is not among the free shown furniture. If every id is skipped, the
						// loop ends with placed false.
						if (this.IsHasFrun(fid) || !this.IsFurn(fid))
						{
							mustfurn.Remove(fid);
							continue;
						}
						List<Vector3> vecs = new List<Vector3>();
						Debug.Log("h" + fid);
						// selfposHouseDic must hold an entry for the current scene, with its
						// points parallel to mustfurnitures. For example, with mustfurnitures [5,
						// 9], furniture 9 uses vecs[1].
						cat.selfposHouseDic.TryGetValue(DataManager.GetInstance().catsavedata.account.indoorscene, out vecs);
						Vector3 pos = vecs[cat.mustfurnitures.IndexOf(fid)];
						bool free = true;
						// Point (2, 0) is taken if hasVec holds (2.8, 0), since the distance 0.8
						// is not more than 1.
						foreach (Vector3 item in this.hasVec)
						{
							if (Vector3.Distance(item, pos) <= 1f)
							{
								free = false;
								break;
							}
						}
						if (!this.hasVec.Contains(pos) && free)
						{
							placed = true;
							this.hasVec.Add(pos);
							// IsFurn passed above, so this search finds the owned furniture with
							// that id and marks it with this cat.
							Furniture furniture = new Furniture();
							foreach (Furniture havefurn in this.havefurns)
							{
								if (havefurn.id == fid)
								{
									furniture = havefurn;
									furniture.id = fid;
									furniture.catid = cs.id;
									furniture.transform = havefurn.transform;
									break;
								}
							}
							PutCatPanel.GetInstance().hascat.Add(furniture);
							// The break right after Remove ends the foreach before the changed
							// list would be enumerated again, which would throw.
							foreach (Furniture havefurn in this.havefurns)
							{
								if (havefurn.id == fid)
								{
									this.havefurns.Remove(havefurn);
									break;
								}
							}
							cattrans.transform.position = pos;
							cattrans.parent = this.transform;
							if (cat.furnituresAnim.Count > 0)
							{
								string anim = cat.furnituresAnim[UnityEngine.Random.Range(0, cat.furnituresAnim.Count)];
								houseCat.SetAnimation(anim, true);
							}
							placed = true;
							houseCat.isteshucat = true;
							cattrans.gameObject.SetActive(true);
							PutCatPanel.GetInstance().catobj.Add(houseCat);
						}
						else
						{
							placed = false;
						}
						// Only the first candidate that is not skipped is tried. If its spot is
						// taken, placed stays false and stage three seats the cat.
						break;
					}
					// A 0 entry in mustfurnitures means a spot tied to no furniture. The cat sits
					// on the point listed for that entry, and vect records it so RemoveCat can
					// free the point.
					List<Vector3> selfvecs = new List<Vector3>();
					Debug.Log("h" + fid);
					cat.selfposHouseDic.TryGetValue(DataManager.GetInstance().catsavedata.account.indoorscene, out selfvecs);
					Vector3 selfpos = selfvecs[cat.mustfurnitures.IndexOf(fid)];
					bool selffree = true;
					foreach (Vector3 vec in this.hasVec)
					{
						if (Vector3.Distance(vec, selfpos) <= 1f)
						{
							selffree = false;
							break;
						}
					}
					if (!this.hasVec.Contains(selfpos) && selffree)
					{
						placed = true;
						this.hasVec.Add(selfpos);
						cattrans.transform.position = selfpos;
						cattrans.parent = this.transform;
						if (cat.furnituresAnim.Count > 0)
						{
							string anim = cat.furnituresAnim[UnityEngine.Random.Range(0, cat.furnituresAnim.Count)];
							houseCat.SetAnimation(anim, true);
						}
						placed = true;
						cattrans.gameObject.SetActive(true);
						houseCat.isteshucat = true;
						houseCat.vect = selfpos;
						PutCatPanel.GetInstance().catobj.Add(houseCat);
					}
					else
					{
						placed = false;
					}
					break;
				}
			}
			// Stage three, used when neither earlier stage placed the cat. The chosen scene list
			// must still hold a free spot, and each placement removes one of its six.
			if (!placed && nowlise.Count == 0)
			{
				switch (DataManager.GetInstance().catsavedata.account.indoorscene)
				{
				case 1:
				{
					int index = UnityEngine.Random.Range(0, House.GetInstance().scenepos1.Count);
					Debug.Log("scenepos1" + House.GetInstance().scenepos1.Count);
					Debug.Log(index + "  suiji zhi ");
					cattrans.transform.position = House.GetInstance().scenepos1[index].position;
					cattrans.parent = this.transform;
					Transform spot = House.GetInstance().scenepos1[index];
					Debug.Log("家具没找到场景坐标编号" + spot.name);
					Furniture furniture = new Furniture();
					furniture.id = 0;
					furniture.catid = cs.id;
					furniture.transform = House.GetInstance().scenepos1[index];
					House.GetInstance().scenepos1.Remove(spot);
					House.GetInstance().scenehaspos1.Add(furniture);
					House.GetInstance().scene1cat.Add(houseCat);
					break;
				}
				case 2:
				{
					int index = UnityEngine.Random.Range(0, House.GetInstance().scenepos2.Count);
					Debug.Log("scenepos2" + House.GetInstance().scenepos2.Count);
					Debug.Log(index + "  suiji zhi ");
					cattrans.transform.position = House.GetInstance().scenepos2[index].position;
					cattrans.parent = this.transform;
					Transform spot = House.GetInstance().scenepos2[index];
					Debug.Log("家具没找到场景坐标编号" + spot.name);
					Furniture furniture = new Furniture();
					furniture.id = 0;
					furniture.catid = cs.id;
					furniture.transform = House.GetInstance().scenepos2[index];
					House.GetInstance().scenepos2.Remove(spot);
					House.GetInstance().scenehaspos2.Add(furniture);
					House.GetInstance().scene2cat.Add(houseCat);
					break;
				}
				case 3:
				{
					int index = UnityEngine.Random.Range(0, House.GetInstance().scenepos3.Count);
					Debug.Log("scenepos1" + House.GetInstance().scenepos3.Count);
					Debug.Log(index + "  suiji zhi ");
					cattrans.transform.position = House.GetInstance().scenepos3[index].position;
					cattrans.parent = this.transform;
					Transform spot = House.GetInstance().scenepos3[index];
					Debug.Log("家具没找到场景坐标编号" + spot.name);
					Furniture furniture = new Furniture();
					furniture.id = 0;
					furniture.catid = cs.id;
					furniture.transform = House.GetInstance().scenepos3[index];
					House.GetInstance().scenepos3.Remove(spot);
					House.GetInstance().scenehaspos3.Add(furniture);
					House.GetInstance().scene3cat.Add(houseCat);
					break;
				}
				case 4:
				{
					int index = UnityEngine.Random.Range(0, House.GetInstance().scenepos4.Count);
					Debug.Log("scenepos1" + House.GetInstance().scenepos4.Count);
					Debug.Log(index + "  suiji zhi ");
					cattrans.transform.position = House.GetInstance().scenepos4[index].position;
					cattrans.parent = this.transform;
					Transform spot = House.GetInstance().scenepos4[index];
					Debug.Log("家具没找到场景坐标编号" + spot.name);
					Furniture furniture = new Furniture();
					furniture.id = 0;
					furniture.catid = cs.id;
					furniture.transform = House.GetInstance().scenepos4[index];
					House.GetInstance().scenepos4.Remove(spot);
					House.GetInstance().scenehaspos4.Add(furniture);
					House.GetInstance().scene4cat.Add(houseCat);
					break;
				}
				}
				// A default-spot cat animates from the cat's own furnituresAnim list, not from a
				// furniture's anims.
				if (cat.furnituresAnim.Count > 0)
				{
					string anim = cat.furnituresAnim[UnityEngine.Random.Range(0, cat.furnituresAnim.Count)];
					houseCat.SetAnimation(anim, true);
				}
			}
		}
	}

	/// <summary>
	/// Returns the furniture's seat child for the current scene: catpos for scene 1 and catpos2 to
	/// catpos4 for the others. It returns null for a scene outside 1 to 4, and placement treats
	/// null as no seat.
	/// </summary>
	public Transform Have(Furniture f)
	{
		Debug.Log("报错ID" + f.transform);
		switch (DataManager.GetInstance().catsavedata.account.indoorscene)
		{
		case 1:
			return f.transform.FindChild("catpos");
		case 2:
			return f.transform.FindChild("catpos2");
		case 3:
			return f.transform.FindChild("catpos3");
		case 4:
			return f.transform.FindChild("catpos4");
		default:
			return null;
		}
	}

	/// <summary>
	/// Seats a newly placed cat using the same three stages as RefreshHouseCat, with a few
	/// differences. It always calls SetHouseTime, does not check putinscene, and does not update
	/// the icon panels. It also activates the cat object at each placement, since nothing activates
	/// it earlier.
	/// </summary>
	public void AddCat(CatSave cs)
	{
		Transform cattrans = OutSide.GetInstance().pool.Spawn("Cat0" + cs.id);
		HouseCat houseCat = new HouseCat();
		DataManager.GetInstance().SetHouseTime();
		cattrans.parent = this.transform;
		houseCat.transform = cattrans;
		cattrans.localScale = Vector3.one;
		houseCat.id = cs.id;
		houseCat.Init();
		houseCat.SetSortingOrder(1);
		List<Furniture> nowlise = new List<Furniture>();
		this.havefurns.ForEach(delegate(Furniture i)
		{
			nowlise.Add(i);
		});
		foreach (Vector3 item in this.hasVec)
		{
			Debug.Log("add qian  Vector" + item);
		}
		// Stage one: a free furniture that lists this cat and has a seat for the current scene,
		// moved from havefurns to hascat on success.
		if (nowlise.Count > 0)
		{
			while (nowlise.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, nowlise.Count);
				Furniture frun = nowlise[index];
				if (DataManager.GetInstance().GetFurniture(frun.id).cats.Contains(cs.id) && this.Have(frun) != null)
				{
					Debug.Log("在家具中找到");
					frun.catid = cs.id;
					Debug.Log("家具id" + frun.id);
					PutCatPanel.GetInstance().hascat.Add(frun);
					this.havefurns.Remove(frun);
					switch (DataManager.GetInstance().catsavedata.account.indoorscene)
					{
					case 1:
						cattrans.transform.position = frun.transform.FindChild("catpos").transform.position;
						break;
					case 2:
						cattrans.transform.position = frun.transform.FindChild("catpos2").transform.position;
						break;
					case 3:
						cattrans.transform.position = frun.transform.FindChild("catpos3").transform.position;
						break;
					case 4:
						cattrans.transform.position = frun.transform.FindChild("catpos4").transform.position;
						break;
					}
					cattrans.gameObject.SetActive(true);
					cattrans.parent = this.transform;
					List<string> anims = DataManager.GetInstance().GetFurniture(frun.id).anims;
					if (anims.Count > 0)
					{
						string anim = anims[UnityEngine.Random.Range(0, anims.Count)];
						houseCat.SetAnimation(anim, true);
					}
					houseCat.isteshucat = false;
					PutCatPanel.GetInstance().catobj.Add(houseCat);
					break;
				}
				nowlise.Remove(frun);
			}
		}
		bool placed = false;
		CatInfo cat = DataManager.GetInstance().GetCat(cs.id);
		// Stage two: one candidate from mustfurnitures, skipping ids that are held or not free.
		// Its point comes from selfposHouseDic at the id's index and must be at least distance 1
		// clear of every hasVec point.
		if (nowlise.Count == 0 && cat.mustfurnitures.Count > 0)
		{
			List<int> mustfurn = new List<int>();
			cat.mustfurnitures.ForEach(delegate(int i)
			{
				mustfurn.Add(i);
			});
			while (mustfurn.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, mustfurn.Count);
				int fid = mustfurn[index];
				if (fid != 0)
				{
					if (this.IsHasFrun(fid) || !this.IsFurn(fid))
					{
						mustfurn.Remove(fid);
						continue;
					}
					List<Vector3> vecs = new List<Vector3>();
					Debug.Log("h" + fid);
					cat.selfposHouseDic.TryGetValue(DataManager.GetInstance().catsavedata.account.indoorscene, out vecs);
					Vector3 pos = vecs[cat.mustfurnitures.IndexOf(fid)];
					bool free = true;
					foreach (Vector3 item in this.hasVec)
					{
						if (Vector3.Distance(item, pos) <= 1f)
						{
							free = false;
							break;
						}
					}
					if (!this.hasVec.Contains(pos) && free)
					{
						placed = true;
						this.hasVec.Add(pos);
						Furniture furniture = new Furniture();
						foreach (Furniture havefurn in this.havefurns)
						{
							if (havefurn.id == fid)
							{
								furniture = havefurn;
								furniture.id = fid;
								furniture.catid = cs.id;
								furniture.transform = havefurn.transform;
								break;
							}
						}
						PutCatPanel.GetInstance().hascat.Add(furniture);
						foreach (Furniture havefurn in this.havefurns)
						{
							if (havefurn.id == fid)
							{
								this.havefurns.Remove(havefurn);
								break;
							}
						}
						cattrans.transform.position = pos;
						cattrans.parent = this.transform;
						if (cat.furnituresAnim.Count > 0)
						{
							string anim = cat.furnituresAnim[UnityEngine.Random.Range(0, cat.furnituresAnim.Count)];
							houseCat.SetAnimation(anim, true);
						}
						placed = true;
						houseCat.isteshucat = true;
						Debug.Log("Vec" + pos);
						cattrans.gameObject.SetActive(true);
						PutCatPanel.GetInstance().catobj.Add(houseCat);
					}
					else
					{
						placed = false;
					}
					break;
				}
				// Reached for a 0 entry. Unlike the furniture path, this sets vect, which is how
				// RemoveCat's third pass recognizes the cat.
				List<Vector3> selfvecs = new List<Vector3>();
				cat.selfposHouseDic.TryGetValue(DataManager.GetInstance().catsavedata.account.indoorscene, out selfvecs);
				Vector3 selfpos = selfvecs[cat.mustfurnitures.IndexOf(fid)];
				bool selffree = true;
				foreach (Vector3 vec in this.hasVec)
				{
					if (Vector3.Distance(vec, selfpos) <= 1f)
					{
						selffree = false;
						break;
					}
				}
				if (!this.hasVec.Contains(selfpos) && selffree)
				{
					this.hasVec.Add(selfpos);
					cattrans.transform.position = selfpos;
					cattrans.parent = this.transform;
					if (cat.furnituresAnim.Count > 0)
					{
						string anim = cat.furnituresAnim[UnityEngine.Random.Range(0, cat.furnituresAnim.Count)];
						houseCat.SetAnimation(anim, true);
					}
					placed = true;
					cattrans.gameObject.SetActive(true);
					houseCat.isteshucat = true;
					houseCat.vect = selfpos;
					PutCatPanel.GetInstance().catobj.Add(houseCat);
				}
				else
				{
					placed = false;
				}
				break;
			}
		}
		// Stage three takes a random free default spot of the current scene and records it in the
		// matching scenehaspos and scene cat lists.
		if (!placed && nowlise.Count == 0)
		{
			switch (DataManager.GetInstance().catsavedata.account.indoorscene)
			{
			case 1:
			{
				int index = UnityEngine.Random.Range(0, this.scenepos1.Count);
				Debug.Log("scenepos1" + this.scenepos1.Count);
				Debug.Log(index + "  suiji zhi ");
				cattrans.transform.position = this.scenepos1[index].position;
				cattrans.parent = this.transform;
				cattrans.gameObject.SetActive(true);
				Transform spot = this.scenepos1[index];
				Debug.Log("家具没找到场景坐标编号" + spot.name);
				Furniture furniture = new Furniture();
				furniture.id = 0;
				furniture.catid = cs.id;
				furniture.transform = this.scenepos1[index];
				this.scenepos1.Remove(spot);
				this.scenehaspos1.Add(furniture);
				this.scene1cat.Add(houseCat);
				break;
			}
			case 2:
			{
				int index = UnityEngine.Random.Range(0, this.scenepos2.Count);
				Debug.Log("scenepos2" + this.scenepos2.Count);
				Debug.Log(index + "  suiji zhi ");
				cattrans.transform.position = this.scenepos2[index].position;
				cattrans.parent = this.transform;
				cattrans.gameObject.SetActive(true);
				Transform spot = this.scenepos2[index];
				Debug.Log("家具没找到场景坐标编号" + spot.name);
				Furniture furniture = new Furniture();
				furniture.id = 0;
				furniture.catid = cs.id;
				furniture.transform = this.scenepos2[index];
				this.scenepos2.Remove(spot);
				this.scenehaspos2.Add(furniture);
				this.scene2cat.Add(houseCat);
				break;
			}
			case 3:
			{
				int index = UnityEngine.Random.Range(0, this.scenepos3.Count);
				Debug.Log("scenepos1" + this.scenepos3.Count);
				Debug.Log(index + "  suiji zhi ");
				cattrans.transform.position = this.scenepos3[index].position;
				cattrans.parent = this.transform;
				cattrans.gameObject.SetActive(true);
				Transform spot = this.scenepos3[index];
				Debug.Log("家具没找到场景坐标编号" + spot.name);
				Furniture furniture = new Furniture();
				furniture.id = 0;
				furniture.catid = cs.id;
				furniture.transform = this.scenepos3[index];
				this.scenepos3.Remove(spot);
				this.scenehaspos3.Add(furniture);
				this.scene3cat.Add(houseCat);
				break;
			}
			case 4:
			{
				int index = UnityEngine.Random.Range(0, this.scenepos4.Count);
				Debug.Log("scenepos1" + this.scenepos4.Count);
				Debug.Log(index + "  suiji zhi ");
				cattrans.transform.position = this.scenepos4[index].position;
				cattrans.parent = this.transform;
				cattrans.gameObject.SetActive(true);
				Transform spot = this.scenepos4[index];
				Debug.Log("家具没找到场景坐标编号" + spot.name);
				Furniture furniture = new Furniture();
				furniture.id = 0;
				furniture.catid = cs.id;
				furniture.transform = this.scenepos4[index];
				this.scenepos4.Remove(spot);
				this.scenehaspos4.Add(furniture);
				this.scene4cat.Add(houseCat);
				break;
			}
			}
			if (cat.furnituresAnim.Count > 0)
			{
				string anim = cat.furnituresAnim[UnityEngine.Random.Range(0, cat.furnituresAnim.Count)];
				houseCat.SetAnimation(anim, true);
			}
		}
		foreach (Vector3 vec in this.hasVec)
		{
			Debug.Log("add hou  Vector" + vec);
		}
	}

	/// <summary>
	/// Returns the free shown furniture whose id equals h, or null when none is free.
	/// </summary>
	public Furniture RetFrun(int h)
	{
		foreach (Furniture havefurn in this.havefurns)
		{
			if (havefurn.id == h)
			{
				Debug.Log("sssssssssssss");
				return havefurn;
			}
		}
		return null;
	}

	/// <summary>
	/// True when some cat already holds the furniture with this id, that is, when it is listed in
	/// PutCatPanel.hascat.
	/// </summary>
	public bool IsHasFrun(int id)
	{
		bool result = false;
		for (int i = 0; i < PutCatPanel.GetInstance().hascat.Count; i++)
		{
			Furniture furniture = PutCatPanel.GetInstance().hascat[i];
			if (furniture.id == id)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// True when the furniture with this id is shown, owned and free, that is, when it is still in
	/// havefurns.
	/// </summary>
	public bool IsFurn(int id)
	{
		bool result = false;
		for (int i = 0; i < this.havefurns.Count; i++)
		{
			Furniture furniture = this.havefurns[i];
			if (furniture.id == id)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Removes every instance of cat id from the room in four passes, each returning what the
	/// matching placement took. Each pass despawns the transform if the pool still counts it as
	/// spawned, hides it, destroys its UI when hasfeed is set and drops it from its list.
	/// </summary>
	public void RemoveCat(int id)
	{
		foreach (Vector3 vec in this.hasVec)
		{
			Debug.Log("remove qian  Vector" + vec);
		}
		// Pass one, furniture cats: each hascat entry with this catid goes back to havefurns with
		// catid 0.
		for (int i = 0; i < PutCatPanel.GetInstance().catobj.Count; i++)
		{
			if (PutCatPanel.GetInstance().catobj[i].id == id)
			{
				if (!PutCatPanel.GetInstance().catobj[i].isteshucat)
				{
					if (OutSide.GetInstance().pool.IsSpawned(PutCatPanel.GetInstance().catobj[i].transform))
					{
						OutSide.GetInstance().pool.Despawn(PutCatPanel.GetInstance().catobj[i].transform);
					}
					if (PutCatPanel.GetInstance().hascat.Count > 0)
					{
						for (int j = 0; j < PutCatPanel.GetInstance().hascat.Count; j++)
						{
							if (PutCatPanel.GetInstance().hascat[j].catid == id)
							{
								Furniture furniture = PutCatPanel.GetInstance().hascat[j];
								PutCatPanel.GetInstance().hascat.Remove(furniture);
								furniture.catid = 0;
								House.GetInstance().havefurns.Add(furniture);
							}
						}
					}
					PutCatPanel.GetInstance().catobj[i].transform.gameObject.SetActive(false);
					HouseCat houseCat = PutCatPanel.GetInstance().catobj[i];
					if (houseCat.hasfeed)
					{
						houseCat.DestroyUI();
					}
					PutCatPanel.GetInstance().catobj.Remove(houseCat);
				}
			}
		}
		// Pass two covers cats on a mustfurnitures spot tied to a furniture, which have isteshucat
		// set and vect never assigned. They free both the furniture and the hasVec point.
		for (int k = 0; k < PutCatPanel.GetInstance().catobj.Count; k++)
		{
			if (PutCatPanel.GetInstance().catobj[k].id == id && PutCatPanel.GetInstance().catobj[k].isteshucat && PutCatPanel.GetInstance().catobj[k].vect == Vector3.zero)
			{
				if (OutSide.GetInstance().pool.IsSpawned(PutCatPanel.GetInstance().catobj[k].transform))
				{
					OutSide.GetInstance().pool.Despawn(PutCatPanel.GetInstance().catobj[k].transform);
				}
				if (PutCatPanel.GetInstance().hascat.Count > 0)
				{
					for (int l = 0; l < PutCatPanel.GetInstance().hascat.Count; l++)
					{
						if (PutCatPanel.GetInstance().hascat[l].catid == id)
						{
							Furniture furniture = PutCatPanel.GetInstance().hascat[l];
							PutCatPanel.GetInstance().hascat.Remove(furniture);
							furniture.catid = 0;
							// The hasVec point is found by the cat's current position, which stage
							// two set to exactly that point.
							this.hasVec.Remove(PutCatPanel.GetInstance().catobj[k].transform.position);
							House.GetInstance().havefurns.Add(furniture);
						}
					}
				}
				PutCatPanel.GetInstance().catobj[k].transform.gameObject.SetActive(false);
				HouseCat houseCat = PutCatPanel.GetInstance().catobj[k];
				if (houseCat.hasfeed)
				{
					houseCat.DestroyUI();
				}
				PutCatPanel.GetInstance().catobj.Remove(houseCat);
			}
		}
		// Pass three covers cats on a 0-entry spot: only the hasVec point recorded in vect is
		// freed, since no furniture was claimed.
		for (int m = 0; m < PutCatPanel.GetInstance().catobj.Count; m++)
		{
			if (PutCatPanel.GetInstance().catobj[m].id == id && PutCatPanel.GetInstance().catobj[m].isteshucat && PutCatPanel.GetInstance().catobj[m].vect != Vector3.zero)
			{
				if (OutSide.GetInstance().pool.IsSpawned(PutCatPanel.GetInstance().catobj[m].transform))
				{
					OutSide.GetInstance().pool.Despawn(PutCatPanel.GetInstance().catobj[m].transform);
				}
				this.hasVec.Remove(PutCatPanel.GetInstance().catobj[m].vect);
				PutCatPanel.GetInstance().catobj[m].transform.gameObject.SetActive(false);
				HouseCat houseCat = PutCatPanel.GetInstance().catobj[m];
				if (houseCat.hasfeed)
				{
					houseCat.DestroyUI();
				}
				PutCatPanel.GetInstance().catobj.Remove(houseCat);
			}
		}
		// Pass four covers default-spot cats of the current scene: the spot record goes back to
		// the matching scenepos list.
		switch (DataManager.GetInstance().catsavedata.account.indoorscene)
		{
		case 1:
			for (int i = 0; i < House.GetInstance().scene1cat.Count; i++)
			{
				if (House.GetInstance().scene1cat[i].id == id)
				{
					if (OutSide.GetInstance().pool.IsSpawned(House.GetInstance().scene1cat[i].transform))
					{
						OutSide.GetInstance().pool.Despawn(House.GetInstance().scene1cat[i].transform);
					}
					if (House.GetInstance().scenehaspos1.Count > 0)
					{
						for (int j = 0; j < House.GetInstance().scenehaspos1.Count; j++)
						{
							if (House.GetInstance().scenehaspos1[j].catid == id)
							{
								Furniture furniture = House.GetInstance().scenehaspos1[j];
								House.GetInstance().scenehaspos1.Remove(furniture);
								furniture.catid = 0;
								House.GetInstance().scenepos1.Add(furniture.transform);
							}
						}
					}
					House.GetInstance().scene1cat[i].transform.gameObject.SetActive(false);
					HouseCat houseCat = House.GetInstance().scene1cat[i];
					if (houseCat.hasfeed)
					{
						houseCat.DestroyUI();
					}
					House.GetInstance().scene1cat.Remove(houseCat);
				}
			}
			break;
		case 2:
			for (int i = 0; i < House.GetInstance().scene2cat.Count; i++)
			{
				if (House.GetInstance().scene2cat[i].id == id)
				{
					if (OutSide.GetInstance().pool.IsSpawned(House.GetInstance().scene2cat[i].transform))
					{
						OutSide.GetInstance().pool.Despawn(House.GetInstance().scene2cat[i].transform);
					}
					if (House.GetInstance().scenehaspos2.Count > 0)
					{
						for (int j = 0; j < House.GetInstance().scenehaspos2.Count; j++)
						{
							if (House.GetInstance().scenehaspos2[j].catid == id)
							{
								Furniture furniture = House.GetInstance().scenehaspos2[j];
								House.GetInstance().scenehaspos2.Remove(furniture);
								furniture.catid = 0;
								House.GetInstance().scenepos2.Add(furniture.transform);
							}
						}
					}
					House.GetInstance().scene2cat[i].transform.gameObject.SetActive(false);
					HouseCat houseCat = House.GetInstance().scene2cat[i];
					if (houseCat.hasfeed)
					{
						houseCat.DestroyUI();
					}
					House.GetInstance().scene2cat.Remove(houseCat);
				}
			}
			break;
		case 3:
			for (int i = 0; i < House.GetInstance().scene3cat.Count; i++)
			{
				if (House.GetInstance().scene3cat[i].id == id)
				{
					if (OutSide.GetInstance().pool.IsSpawned(House.GetInstance().scene3cat[i].transform))
					{
						OutSide.GetInstance().pool.Despawn(House.GetInstance().scene3cat[i].transform);
					}
					if (House.GetInstance().scenehaspos3.Count > 0)
					{
						for (int j = 0; j < House.GetInstance().scenehaspos3.Count; j++)
						{
							if (House.GetInstance().scenehaspos3[j].catid == id)
							{
								Furniture furniture = House.GetInstance().scenehaspos3[j];
								House.GetInstance().scenehaspos3.Remove(furniture);
								furniture.catid = 0;
								House.GetInstance().scenepos3.Add(furniture.transform);
							}
						}
					}
					House.GetInstance().scene3cat[i].transform.gameObject.SetActive(false);
					HouseCat houseCat = House.GetInstance().scene3cat[i];
					if (houseCat.hasfeed)
					{
						houseCat.DestroyUI();
					}
					House.GetInstance().scene3cat.Remove(houseCat);
				}
			}
			break;
		case 4:
			for (int i = 0; i < House.GetInstance().scene4cat.Count; i++)
			{
				if (House.GetInstance().scene4cat[i].id == id)
				{
					if (OutSide.GetInstance().pool.IsSpawned(House.GetInstance().scene4cat[i].transform))
					{
						OutSide.GetInstance().pool.Despawn(House.GetInstance().scene4cat[i].transform);
					}
					if (House.GetInstance().scenehaspos4.Count > 0)
					{
						for (int j = 0; j < House.GetInstance().scenehaspos4.Count; j++)
						{
							if (House.GetInstance().scenehaspos4[j].catid == id)
							{
								Furniture furniture = House.GetInstance().scenehaspos4[j];
								House.GetInstance().scenehaspos4.Remove(furniture);
								furniture.catid = 0;
								House.GetInstance().scenepos4.Add(furniture.transform);
							}
						}
					}
					House.GetInstance().scene4cat[i].transform.gameObject.SetActive(false);
					HouseCat houseCat = House.GetInstance().scene4cat[i];
					if (houseCat.hasfeed)
					{
						houseCat.DestroyUI();
					}
					House.GetInstance().scene4cat.Remove(houseCat);
				}
			}
			break;
		}
		foreach (Vector3 vec in this.hasVec)
		{
			Debug.Log("remove hou  Vector" + vec);
		}
	}

	/// <summary>
	/// Builds the furniture list on first use, then updates visibility, havefurns, FunrNum and the
	/// percentages for the current scene. With reset, havefurns is rebuilt from all shown owned
	/// furniture; without it, only the furniture whose id equals id is added, so furniture held by
	/// cats stays out.
	/// </summary>
	public void RefreshFurniture(bool reset, int id)
	{
		if (this.furnitures.Count == 0)
		{
			foreach (FurnitureInfo furniture in DataManager.GetInstance().catdata.furnitures)
			{
				// Each configured furniture is looked up as a child named "Furniture0" plus its
				// id, so id 3 means "Furniture03".
				GameObject gameObject = this.transform.FindChild("Furniture0" + furniture.id).gameObject;
				if ((bool)gameObject)
				{
					float[] pos = new float[2];
					// Initial placement uses the same "x,y" invariant-culture format as
					// RefreshFurnitureChooseHouse.
					string scenePosStr = DataManager.GetInstance().GetFurnitureScenePosStr(furniture.id, DataManager.GetInstance().GetIndoorScene());
					string[] xy = scenePosStr.Split(',');
					pos[0] = float.Parse(xy[0], CultureInfo.InvariantCulture);
					pos[1] = float.Parse(xy[1], CultureInfo.InvariantCulture);
					Vector3 localPosition = Vector3.zero;
					localPosition = new Vector3(pos[0], pos[1]);
					gameObject.transform.position = localPosition;
					Furniture furn = new Furniture();
					furn.id = furniture.id;
					furn.transform = gameObject.transform;
					furn.catid = 0;
					this.furnitures.Add(furn);
				}
				else
				{
					Debug.LogError("少东西咯");
				}
			}
		}
		if (reset)
		{
			this.havefurns.Clear();
		}
		this.FunrNum = 0;
		this.furnid.Clear();
		foreach (FurnitureSave item in DataManager.GetInstance().catsavedata.furnituresave)
		{
			if (item.lv > 0 && this.IsShow(item))
			{
				this.furnitures[item.id - 1].Show(true);
				if (reset)
				{
					this.havefurns.Add(this.furnitures[item.id - 1]);
				}
				this.furnid.Add(item.id);
				this.FunrNum++;
				// With reset false, this is how one newly shown furniture, such as a fresh
				// purchase, becomes free for cats. Init passes reset true with id 0.
				if (item.id == id)
				{
					this.havefurns.Add(this.furnitures[item.id - 1]);
				}
			}
			else
			{
				this.furnitures[item.id - 1].Show(false);
			}
		}
		// Recomputed from base 15, 0 and 15 plus the bonuses of every shown furniture. jiange is
		// not touched here.
		this.songdaoju = 15;
		this.issonglitwo = 0;
		this.hangandu = 15;
		foreach (int fid in this.furnid)
		{
			FurnitureInfo furniture = DataManager.GetInstance().GetFurniture(fid);
			this.hangandu += furniture.addCatFavorProbability;
			this.issonglitwo += furniture.addCatFindDoubleItemProbability;
			this.songdaoju += furniture.addCatFindItemProbability;
		}
	}

	/// <summary>
	/// True when the save's furniture is configured for scene 0, meaning every scene, or for the
	/// current indoor scene. For example, a furniture with scene 2 shows only while GetIndoorScene
	/// returns 2, and an id missing from catdata gives false.
	/// </summary>
	public bool IsShow(FurnitureSave f)
	{
		for (int i = 0; i < DataManager.GetInstance().catdata.furnitures.Count; i++)
		{
			if (f.id == DataManager.GetInstance().catdata.furnitures[i].id)
			{
				if (DataManager.GetInstance().catdata.furnitures[i].scene == 0)
				{
					return true;
				}
				if (DataManager.GetInstance().catdata.furnitures[i].scene == DataManager.GetInstance().GetIndoorScene())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the id - 1 indexing rule of furnitures, so id 1 reads furnitures[0]; the list must
	/// already be built by RefreshFurniture.
	/// </summary>
	public Vector3 getFurniturePos(int id)
	{
		return this.furnitures[id - 1].transform.position;
	}
}
