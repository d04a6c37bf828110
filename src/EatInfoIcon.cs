/*
 * Drives one fruit row in the feeding panel. Init caches the row's child widgets and routes clicks
 * from the row and its eat-once, eat-ten and eat-all buttons to OnClick, and Reset fills the row
 * from a saved nut and its static Nut data. An eat request goes through eatcount, which rolls a
 * value per fruit and refuses if the cat's target stat is already capped. It then trims the count
 * with checkCanEatNum, consumes the nuts through DataManager, shows gain labels via get, and
 * refreshes the panel state held on the EatInfoPanel singleton. Init must run before Reset or
 * OnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class EatInfoIcon
{
	UILabel	name;
	UILabel	count;
	UILabel	des;
	UISprite	icon;
	public Transform transform;	
	UILabel	random;
	UISprite	iconbg;
	/// <summary>
	/// ns is the save entry last passed to Reset; nut is the static data for its id, read by every
	/// eat path.
	/// </summary>
	NutSave	ns;
	Nut	nut;
	public UIButton	btn;
	UIButton	btnonce;
	UIButton	btnten;
	UIButton	btnall;
	public void Init()
	{
		// Init needs transform to be set first; InitFruit assigns it before calling Init.
		transform.GetComponent<UIEventListener>().onClick	+=	OnClick;
		name	=	transform.FindChild("name").GetComponent<UILabel>();
		count	=	transform.FindChild("count").GetComponent<UILabel>();
		des	=	transform.FindChild("des").GetComponent<UILabel>();
		icon	=transform.FindChild("icon").GetComponent<UISprite>();
		btn	=	transform.FindChild("btn").GetComponent<UIButton>();
		random	=	transform.FindChild("random").GetComponent<UILabel>();
		iconbg	=	transform.FindChild("bg").GetComponent<UISprite>();
		btn.GetComponent<UIEventListener>().onClick	+=	OnClick;

		btnonce	=	transform.FindChild("ChoosePanel/btnonce").GetComponent<UIButton>();
		btnten	=	transform.FindChild("ChoosePanel/btnten").GetComponent<UIButton>();
		btnall	=	transform.FindChild("ChoosePanel/btnall").GetComponent<UIButton>();

		btnonce.GetComponent<UIEventListener>().onClick	+=	OnClick;
		btnten.GetComponent<UIEventListener>().onClick	+=	OnClick;
		btnall.GetComponent<UIEventListener>().onClick	+=	OnClick;
	}
	/// <summary>
	/// Runs when the row is created and again after each eat while nuts remain, so it overwrites
	/// every field it shows.
	/// </summary>
	public	void	Reset(NutSave nutsave)
	{
		nguisprite	ngui	=	GameManager.GetRewardTypeSprite(RewardType.NUT,nutsave.id);
		nut	=	DataManager.GetInstance().getNutInfo(nutsave.id);
		ns	=	nutsave;
		name.text	=	nut.name;
		name.color		=	ngui.fontColor;
		count.text	=	nutsave.count.ToString();
		icon.spriteName	=	ngui.spritename;
		icon.MakePixelPerfect();
		icon.transform.localScale	=	Vector3.one * 0.8f;
		des.text	=	nut.note;
		// A fixed gain shows as one number, otherwise the inclusive roll range is shown, e.g. 3
		// and 5 give "3-5".
		if(nut.randomX1	==	nut.randomX2)
		{
			random.text	=	nut.randomX1	+	string.Empty;	
		}
		else
		{
			random.text	=	nut.randomX1 + @"-" + nut.randomX2;	
		}
		iconbg.spriteName	=	ngui.dispritename;
	}
	public	void	OnClick(GameObject	obj)
	{
		// Dispatches by GameObject name. The row root is named after its prefab with Unity's
		// "(Clone)" suffix, so a click on the row opens its choose panel through EatInfoPanel.
		if(obj.name	==	@"Fruit(Clone)")
		{
			EatInfoPanel.GetInstance().tvonclick(transform.GetComponent<TVBtn>());
		}
		else
		if(obj.name	==	@"btnonce")
		{
			eatcount(1);
		}
		else
		if(obj.name	==	@"btnten")
		{
			eatcount(10);
		}
		else
		if(obj.name	==	@"btnall")
		{

			// Eat-all asks DataManager for the current stock of this nut and requests that many.
			int	count	=	DataManager.GetInstance().GetCountNut(nut.id);
			eatcount(count);
		}
	}
	/// <summary>
	/// Returns how many of the rolls, taken in order, the cat can still absorb before the relevant
	/// cap. It simulates on local copies, and only the RANDOM branch writes back, by reassigning
	/// IndexArr entries. Personalities outside the handled branches return 0.
	/// </summary>
	int	checkCanEatNum(int[] randomArr,int[]	IndexArr)
	{
		int all = 0;
		//先判断是否可以吃下去,加入到UI
		if(nut.personality	==	NutPersonality.FEVER)
		{
			int lv =  EatInfoPanel.GetInstance().catsave.lv;
			int favorexp = EatInfoPanel.GetInstance().catsave.favor;
			CatInfo catinfo = DataManager.GetInstance().GetCat(EatInfoPanel.GetInstance().catsave.id);
			// Replays favor gains against the threshold catinfo.favor and stops once the simulated
			// level reaches the max. Example: level one below max, favor 8, threshold 10, rolls 1,
			// 2, 5. Favor goes to 9, then to 11, which levels up to max with 1 left over, and the
			// third roll breaks, giving 2.
			for (int i = 0; i < randomArr.Length; i++) {
				if(lv >= GameManager.catmaxlevel)
				{
					break;	
				}
				favorexp +=	randomArr[i];
				if(favorexp >= catinfo.favor)
				{
					favorexp -= catinfo.favor;
					if(lv < GameManager.catmaxlevel)
					{
						lv++;
					}
				}
				all++;
			}
			
		}	
		else if(nut.personality	==	NutPersonality.BEAUTIFUL
				||nut.personality	==	NutPersonality.CLEVER
				||nut.personality	==	NutPersonality.CUTE
				||nut.personality	==	NutPersonality.HANDSOME
				||nut.personality	==	NutPersonality.MEEK
			)
		{
			// Room left in this stat's add slot; the slot index is the personality value minus
			// one.
			int	canEat		=	GameManager.catmaxadd	-	EatInfoPanel.GetInstance().catsave.add[(int)nut.personality-1];
			int	tryEat		=	0;
			for(int i = 0; i < randomArr.Length ; i++)
			{
				// A roll is accepted while the running total is still below the room, so the last
				// accepted roll may overshoot. Example: room 5 and rolls 3, 3, 3 accept two rolls
				// (total 6) and return 2.
				if(tryEat < canEat)
				{
					tryEat		+= randomArr[i];
					all++;
				}
				else
				{
					break;
				}
			}
		}
		else if(nut.personality	==	NutPersonality.RANDOM)
		{
			// Slots 0-4 whose add is still below catmaxadd.
			List<int> canIndex = new List<int>();
			for(int i = 0 ; i < 5 ; i++)
			{
				if(EatInfoPanel.GetInstance().catsave.add[i]	<	GameManager.catmaxadd)
				{
					canIndex.Add(i);
				}
			}
			
			int	[]	tryadd		=	new int[5];
			if(canIndex.Count >0)
			{
				for(int i = 0; i < randomArr.Length ; i++)
				{
					// IndexArr holds the slot that eatcount pre-picked for each roll.
					int	Index		=	IndexArr[i];
					int	currentEat	=	tryadd[Index];
					int	canEat		=	GameManager.catmaxadd	-	EatInfoPanel.GetInstance().catsave.add[Index];
					if(currentEat < canEat)
					{
						tryadd[Index]		+= randomArr[i];
						all++;
					}
					else
					{
						//这个属性给换了
						int	canChange	=	-1;
						// When the pre-picked slot is full in this simulation, the roll moves to
						// the first other open slot with room left. IndexArr is rewritten, so get
						// and AddNutToCatNum see the moved slot; with no such slot, counting
						// stops.
						for(int h = 0 ; h < canIndex.Count; h++)
						{
							if(canIndex[h] != Index)
							{
								if(GameManager.catmaxadd	-	EatInfoPanel.GetInstance().catsave.add[canIndex[h]]	>	tryadd[canIndex[h]])
								{
									canChange = canIndex[h];
									break;
								}	
							}							
						}
						if(canChange	>=	0)
						{
							IndexArr[i] = canChange;
							tryadd[canChange]		+= randomArr[i];
							all++;
						}
						else
						{
							break;
						}
					}
				}
			}
		}
		else if(nut.personality	==	NutPersonality.ALL)
		{
			// Tracks only the slot with the most room left (the first one on ties, since the
			// comparison is strict) and accepts rolls until that slot's simulated total reaches
			// its room.
			int[]	tryadd		=	new int[5];
			int Index = -1;
			int canEat =	-1;
			//属性可吃数量
			for(int i = 0 ; i < 5 ; i++)
			{
				int	currentCanEat	=	GameManager.catmaxadd	-	EatInfoPanel.GetInstance().catsave.add[i];
				if(currentCanEat > canEat)
				{
					Index = i;
					canEat = currentCanEat;	
				}
			}
			for(int j = 0 ; j < randomArr.Length ; j ++)
			{
				if(tryadd[Index]	<	canEat)
				{
					tryadd[Index]		+= randomArr[j];
					all++;
				}
				else
				{
					break;							
				}
			}
		}
		return all;
	}
	/// <summary>
	/// count is the requested number of fruits. The arrays are sized for it before trimming, and
	/// only the first eaten entries are used later.
	/// </summary>
	void	eatcount(int	count)
	{

		int[]	indexArr	=	new int[count];	
		int[]	randomArr	=	new int[count];		
		for (int i = 0; i < randomArr.Length; i++) {
			// Unity's integer Random.Range excludes its upper bound, so the +1 makes each roll
			// span randomX1 to randomX2 inclusive.
			randomArr[i]	=	Random.Range(nut.randomX1,nut.randomX2	+	1);
		}
		//判断是否可以吃
		bool canEat	=	false;

		int	all	=	0;
		string	str	=	string.Empty;
		// Pre-check: when no roll could be absorbed at all, it refuses with a notice naming the
		// capped stat.
		if(nut.personality	==	NutPersonality.FEVER)
		{
			//加好感度
			if(EatInfoPanel.GetInstance().catsave.lv	<	GameManager.catmaxlevel)
			{
				canEat = true;
			}
			else
			{
				str = "好感度已达上限";
			}

		}
		else if(nut.personality	==	NutPersonality.BEAUTIFUL
			||nut.personality	==	NutPersonality.CLEVER
			||nut.personality	==	NutPersonality.CUTE
			||nut.personality	==	NutPersonality.HANDSOME
			||nut.personality	==	NutPersonality.MEEK
			)
		{
			//加属性
			if(EatInfoPanel.GetInstance().catsave.add[(int)nut.personality-1]	<	GameManager.catmaxadd)
			{
				canEat = true;
			}
			else
			{
				if(nut.personality	==	NutPersonality.BEAUTIFUL)
				{
					str	=	@"美丽属性已达上限";
				}
				else
				if(nut.personality	==	NutPersonality.CLEVER)
				{
					str	=	@"聪明属性已达上限";
				}
				else
				if(nut.personality	==	NutPersonality.CUTE)
				{
					str	=	@"可爱属性已达上限";
				}
				else
				if(nut.personality	==	NutPersonality.HANDSOME)
				{
					str	=	@"帅气属性已达上限";
				}
				else
				if(nut.personality	==	NutPersonality.MEEK)
				{
					str	=	@"温顺属性已达上限";
				}
			}
		}
		else if(nut.personality	==	NutPersonality.RANDOM)
		{
			List<int> canIndex = new List<int>();
			for(int i = 0 ; i < 5 ; i++)
			{
				if(EatInfoPanel.GetInstance().catsave.add[i]	<	GameManager.catmaxadd)
				{
					canIndex.Add(i);
				}
			}

			if(canIndex.Count >0)
			{
				for(int i = 0; i < indexArr.Length ; i++)
				{
					// Each fruit gets a random open slot; checkCanEatNum may move it later.
					int	index	=	Random.Range(0,canIndex.Count);
					indexArr[i]	=	canIndex[index];
				}
				canEat	=	true;
			}
			else
			{
				canEat	=	false;
				str		=	@"全属性已达上限";
			}
		}
		else if(nut.personality	==	NutPersonality.ALL)
		{
			// ALL is allowed if any one of the five slots is below the cap.
			for(int i = 0; i < 5 ; i++)
			{
				if(EatInfoPanel.GetInstance().catsave.add[i]	<	GameManager.catmaxadd)
				{
					canEat = true;
					break;
				}
			}
			if(!canEat)
			{
				str		=	@"全属性已达上限";
			}
		}
		if(!canEat)
		{
			NoticePanel.GetInstance().Notice01(str);
			return;
		}		
		//计算是否可以吃下count个,小于的话count被修改
		all	=	checkCanEatNum(randomArr,indexArr);

		// Trims the request to what checkCanEatNum accepted, e.g. ten requested with only four
		// fitting gives four.
		if(all < count)
		{
			count = all;
		}

		// Removes the previous eat's effect objects before new ones are spawned.
		EatInfoPanel.GetInstance().ClearUIList();
		// Level before eating, compared after AddNutToCatNum to detect a level-up.
		int	currentFever = EatInfoPanel.GetInstance().catsave.lv;

		// mineat is the count DataManager reports as removed from stock; it, not count, drives get
		// and AddNutToCatNum. Zero means nothing was consumed.
		int mineat	=	DataManager.GetInstance().MinusNutNum(ns.id,count);
		if(mineat	==	0)
		{
			NoticePanel.GetInstance().Notice01("未拥有该果实");
			return;		
		}
		get(indexArr,randomArr,mineat);
		DataManager.GetInstance().AddNutToCatNum(EatInfoPanel.GetInstance().catsave.id,
		                                      nut,randomArr,indexArr,mineat);
		//刷新列表
		if(DataManager.GetInstance().GetCountNut(nut.id)	>	0)
		{
			Reset(DataManager.GetInstance().getNutSave(nut.id));
		}
		else
		{
			EatInfoPanel.GetInstance().colseChoosePanel( transform.FindChild("ChoosePanel").GetComponent<ControlUITV>());
			EatInfoPanel.GetInstance().RefreshFruit();	
		}
		Transform dor	=	EatInfoPanel.GetInstance().heart.transform;

		SkeletonAnimation	skelanim	=	dor.FindChild("New SkeletonRenderer").GetComponent<SkeletonAnimation>();

		// Plays the one-shot eat animation on the heart, then the cat's reaction, and queues its
		// looping idle animation after a 1.5 second delay.
		skelanim.state.SetAnimation(0,"eat2",false);
		
		Transform	cat	=	EatInfoPanel.GetInstance().catpos.GetChild(0);
		
		SkeletonAnimation	skelanim2	=	cat.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		
		skelanim2.state.SetAnimation(0,"action06",false);
		CatInfo ci	=	DataManager.GetInstance().GetCat(EatInfoPanel.GetInstance().catsave.id);
		skelanim2.state.AddAnimation(0,ci.tujiananim,true,1.5f);
		// The voice clip plays only when CatListPanel allows it.
		if(CatListPanel.GetInstance().canVoice())
		{
			SoundManager.GetInstance().PlaySound(ci.soundname);
		}
		CatSave catsave	=	DataManager.GetInstance().GetCatSave(EatInfoPanel.GetInstance().catsave.id);

		int	currentFever1	=	catsave.lv;	

 

		// A changed level spawns the level-up effect, registered in uiEffect so the next eat
		// removes it.
		if(currentFever != currentFever1)
		{

			GameObject lvup	=	Resources.Load("Prefabs/UI/LevelUp") as GameObject;
			GameObject lvupeffect	=	GameObject.Instantiate(lvup) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(lvupeffect);
			lvupeffect.transform.parent	=	EatInfoPanel.GetInstance().infopos;
			lvupeffect.transform.localPosition	=	new Vector3(0,1,0);
			lvupeffect.transform.localScale	=	new Vector3(0.01f,0.01f,0.01f);
		}
		CatInfo	catinfo	=	DataManager.GetInstance().GetCat(EatInfoPanel.GetInstance().catsave.id);
		CatSave	cs	=	EatInfoPanel.GetInstance().catsave;
		// Redraws the stat labels and the total from the cat save held by the panel.
		EatInfoPanel.GetInstance().RefreshCatDetai(catinfo,cs);

		EatInfoPanel.GetInstance().menglizhi.text	=	DataManager.GetInstance().getCatMoeTotal(cs)	+	string.Empty;
	}
 
	/// <summary>
	/// Shows floating gain labels for the first count rolls. Favor and single-stat nuts get one
	/// label with the summed value; RANDOM gets one label per slot that gained.
	/// </summary>
	void	get(int[] indexArr,int[] randomArr,int	count)
	{
		int	all	=	0;
		for (int i = 0; i < count; i++) {
			all	+=	randomArr[i];
		}

		if(nut.personality	==	NutPersonality.FEVER)
		{
			GameObject aobj	=	Resources.Load("Prefabs/UI/AddFavor") as GameObject;
			GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(tobj)	;
			tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	@"好感度+"	+	all;
			tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;
			tobj.transform.localPosition	=	Vector3.zero	+	Vector3.up	*	0.3f;
			tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		}
		else if(nut.personality	==	NutPersonality.BEAUTIFUL)
		{
			GameObject aobj	=	Resources.Load("Prefabs/UI/AddMeili") as GameObject;
			GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(tobj);
			tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	@"美丽+"	+	all;	
			tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;
			tobj.transform.localPosition	=	Vector3.zero;
			tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
			

		}
		else if(nut.personality	==	NutPersonality.CLEVER)
		{
			GameObject aobj	=	Resources.Load("Prefabs/UI/AddCongming") as GameObject;
			GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(tobj);
			tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	@"聪明+"	+	all;	
			tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;
			tobj.transform.localPosition	=	Vector3.zero;
			tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);

		}
		else if(nut.personality	==	NutPersonality.CUTE)
		{
			GameObject aobj	=	Resources.Load("Prefabs/UI/AddKeai") as GameObject;
			GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(tobj);
			tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	@"可爱+"	+	all;	
			tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;	
			tobj.transform.localPosition	=	Vector3.zero;
			tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);

		}
		else if(nut.personality	==	NutPersonality.HANDSOME)
		{
			GameObject aobj	=	Resources.Load("Prefabs/UI/AddShuaiqi") as GameObject;
			GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(tobj);
			tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	@"帅气+"	+	all;	
			tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;
			tobj.transform.localPosition	=	Vector3.zero;
			tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);

		}
		else if(nut.personality	==	NutPersonality.MEEK)
		{
			GameObject aobj	=	Resources.Load("Prefabs/UI/AddWenshun") as GameObject;
			GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(tobj);
			tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	@"温顺+"	+	all;	
			tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;
			tobj.transform.localPosition	=	Vector3.zero;
			tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);

		}
		else if(nut.personality	==	NutPersonality.RANDOM)
		{
			// Sums the rolls per slot using the possibly rewritten indexArr; the slot order
			// matches the prefabs picked below.
			int []	arr	=	new int[5];
			for(int i = 0; i < count ; i++)
			{
				if(indexArr[i]	==	0)
				{
					arr[0]	+=	randomArr[i];
				}
				if(indexArr[i]	==	1)
				{
					arr[1]	+=	randomArr[i];
				}
				if(indexArr[i]	==	2)
				{
					arr[2]	+=	randomArr[i];
				}
				if(indexArr[i]	==	3)
				{
					arr[3]	+=	randomArr[i];
				}
				if(indexArr[i]	==	4)
				{
					arr[4]	+=	randomArr[i];
				}
			}
			// y counts the labels shown so far, so each further label sits 0.5 lower; e.g. gains
			// in slots 0 and 3 place labels at 0 and -0.5.
			int	y	=	0;
			for (int i = 0; i < arr.Length; i++) {
				if(arr[i]	>	0)
				{
					string	model	=	string.Empty;
					string	textat	=	string.Empty;
					switch(i)
					{
					case 0:
						model	=	@"AddMeili";
						textat	=	@"美丽";
						break;
					case 1:
						model	=	@"AddCongming";
						textat	=	@"聪明";
						break;
					case 2:
						model	=	@"AddKeai";
						textat	=	@"可爱";
						break;
					case 3:
						model	=	@"AddShuaiqi";
						textat	=	@"帅气";
						break;
					case 4:
						model	=	@"AddWenshun";
						textat	=	@"温顺";
						break;
					}
					GameObject aobj	=	Resources.Load("Prefabs/UI/"+model) as GameObject;
					GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
					tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	textat	+	@"+"	+	arr[i];	
					tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;
					tobj.transform.localPosition	=	new Vector3(0,y	*	-0.5f,0);
					tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
					
					TweenPosition	tp	=	tobj.GetComponent<TweenPosition>();
					// Setting the tween's from and to both to the stacked position keeps the
					// prefab's TweenPosition from moving the label off its row.
					tp.from	=	tobj.transform.localPosition;
					tp.to	=	tobj.transform.localPosition;
					EatInfoPanel.GetInstance().uiEffect.Add(tobj);
					y++;
				}
			}
		}
		else if(nut.personality	==	NutPersonality.ALL)
		{
			GameObject aobj	=	Resources.Load("Prefabs/UI/AddAll") as GameObject;
			GameObject tobj	=	GameObject.Instantiate(aobj) as GameObject;
			EatInfoPanel.GetInstance().uiEffect.Add(tobj);
			tobj.transform.FindChild("Label").GetComponent<UILabel>().text	=	@"全属性+"	+	all;	
			tobj.transform.parent	=	EatInfoPanel.GetInstance().infopos;
			tobj.transform.localPosition	=	Vector3.zero;
			tobj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);

		}
	}
}
