/*
 * Shows a set of popup notices that live as children of this object: short toasts, cat cards with
 * a five-point attribute mesh, cost confirmations, reward cards, a sliding banner, minigame
 * results, and an exit dialog with a reward preview. Each Notice method first calls Init if
 * needed, which finds the child panels once and sends all their buttons to OnClick, which acts on
 * the button's name. Cat models come from OutSide's pool and are despawned from the same field
 * before the next spawn. Yes/no callbacks sit in shared fields until OnClick runs them, and queued
 * cat notices in noticeList are shown one at a time through checkNotice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GSDKUnityLib;

public class NoticePanel : PanelBase
{
	/// <summary>
	/// Guards Init so it runs once; the += subscriptions there would stack on a second run and fire
	/// OnClick more than once per click.
	/// </summary>
	public bool hasInit = false;
	/// <summary>
	/// Time.time when Notice01 last forwarded a message; it is updated only when a message is
	/// actually shown.
	/// </summary>
	private float lasttime = 0f;
	private GameObject notice02;
	private GameObject notice03;
	public GameObject notice04;
	public GameObject notice05;
	public GameObject notice06;
	/// <summary>
	/// One entry per child of NoticeOutGame/sevendayreward, in child order; NoticeExitGame indexes
	/// it by item slot 0 to 4.
	/// </summary>
	private List<itemRewardPanel> Day7itemList = new List<itemRewardPanel>();
	public GameObject notice07;
	/// <summary>
	/// Reward slot bound in Init to Notice06/Item and refreshed by Notice06.
	/// </summary>
	private itemRewardPanel itemreawrd = new itemRewardPanel();
	public GameObject noticegame01;
	public GameObject noticegame02;
	private GameObject noticehouse;
	private GameObject noticepk;
	private GameObject noticesend;
	public GameObject noticeOutGame;
	/// <summary>
	/// yesAction, noAction, buyscence and c are shared by the notice04 and exit dialogs; whichever
	/// call opened a dialog last owns them, and each opener nulls the yes callback it does not use.
	/// </summary>
	private Action yesAction;
	private Action noAction;
	private Action<int> buyscence;
	private int c;
	/// <summary>
	/// Queue of pending cat notices, consumed from index 0 by checkNotice.
	/// </summary>
	public List<noticecatlist> noticeList = new List<noticecatlist>();
	/// <summary>
	/// Six outline points: the first and last are the same top point, so the five attributes form a
	/// closed pentagon.
	/// </summary>
	private const int PointCout = 6;
	/// <summary>
	/// Five attribute values, measured against max (250) in ChangeMesh; Notice03 overwrites all
	/// five before each rebuild.
	/// </summary>
	public float[] _SliderValue = new float[] { 100, 100, 100, 100, 100 };
	private const float max = 250;
	/// <summary>
	/// catObj is shared by Notice03, Notice06, Notice07, NoticeGame01 and NoticeGame02; catObjHouse
	/// is used by the Notice05 overloads, and catObjHorse by the banner.
	/// </summary>
	private Transform catObj;
	private Transform catObjHouse;
	private Transform catObjHorse;
	/// <summary>
	/// The mesh object and its buffers are created once, on the first Notice03 call, and reused
	/// afterwards.
	/// </summary>
	private GameObject _MeshObj;
	private Vector3[] PointsPos;
	private MeshFilter _Mesh;
	private Vector3[] newVertices;
	private Vector2[] newUV;
	private int[] newTriangles;



	/// <summary>
	/// Single static instance, created when the class is initialized; GetInstance always returns
	/// this object.
	/// </summary>
	private static NoticePanel _instance = new NoticePanel();

	public static NoticePanel GetInstance()
	{
		return _instance;
	}

	public void Init()
	{
		// Marks the panel as initialized before the lookups run, so any later call returns here at
		// once.
		if (!hasInit)
			hasInit = true;
		else
			return;
		// Every lookup below uses a fixed child path, so each named child must exist under this
		// transform or FindChild yields null and the call throws.
		notice02 = transform.FindChild("Notice02").gameObject;
		transform.FindChild("Notice02/OkBtn").GetComponent<UIEventListener>().onClick += OnClick;
		notice03 = transform.FindChild("Notice03").gameObject;
		transform.FindChild("Notice03/OkBtn2").GetComponent<UIEventListener>().onClick += OnClick;
		notice04 = transform.FindChild("Notice04").gameObject;
		noticehouse = transform.FindChild("NoticeHouse").gameObject;
		noticehouse.transform.FindChild("OkBtn3").GetComponent<UIEventListener>().onClick += OnClick;
		noticepk = transform.FindChild("NoticePK").gameObject;
		noticepk.transform.FindChild("OkBtn7").GetComponent<UIEventListener>().onClick += OnClick;
		noticesend = transform.FindChild("NoticeSend").gameObject;
		noticesend.transform.FindChild("OkBtn11").GetComponent<UIEventListener>().onClick += OnClick;
		notice04.transform.FindChild("YesBtn").GetComponent<UIEventListener>().onClick += OnClick;
		notice04.transform.FindChild("NoBtn").GetComponent<UIEventListener>().onClick = OnClick;
		notice05 = transform.FindChild("Notice05").gameObject;
		transform.FindChild("Notice05/OkBtn4").GetComponent<UIEventListener>().onClick += OnClick;
		notice06 = transform.FindChild("Notice06").gameObject;
		transform.FindChild("Notice06/OkBtn5").GetComponent<UIEventListener>().onClick += OnClick;
		// The reward slot inside Notice06 is bound here, once, and only refreshed later.
		itemreawrd.Init(notice06.transform.FindChild("Item"));
		notice07 = transform.FindChild("Notice07").gameObject;
		transform.FindChild("Notice07/OkBtn6").GetComponent<UIEventListener>().onClick += OnClick;
		noticegame01 = transform.FindChild("NoticeGame01").gameObject;
		transform.FindChild("NoticeGame01/OkBtn8").GetComponent<UIEventListener>().onClick += OnClick;
		noticegame02 = transform.FindChild("NoticeGame02").gameObject;
		transform.FindChild("NoticeGame02/OkBtn10").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("NoticeCode/OkBtn9").GetComponent<UIEventListener>().onClick += OnClick;
		noticeOutGame = transform.FindChild("NoticeOutGame").gameObject;
		transform.FindChild("NoticeOutGame/YesExitBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("NoticeOutGame/NoExitBtn").GetComponent<UIEventListener>().onClick += OnClick;
		
		// Wraps each child of sevendayreward in its own itemRewardPanel, in hierarchy order, so
		// slot i of Day7itemList matches item0(i+1) only if the children are stored in that order.
		foreach (Transform t in noticeOutGame.transform.FindChild("sevendayreward").transform) {
			itemRewardPanel item = new itemRewardPanel();
			item.Init(t);
			Day7itemList.Add(item);
		}
	}

	public void Notice01(string s)
	{
		if (!hasInit)
			Init();
		// Throttles toasts: a message is forwarded only if more than 1.5 s passed since the last
		// shown one. For example, after a show at 10.0, a call at 11.0 is dropped and a call at
		// 11.6 is shown; dropped calls do not restart the window.
		if (Time.time - lasttime > 1.5f) {
			lasttime = Time.time;
			UIControl.GetInstance().InitNotice01(s);
		}
	}

	public void Notice02(string s)
	{
		if (!hasInit)
			Init();

        SoundManager.GetInstance().PlaySound("getsomething");

		notice02.SetActive(true);
		UIControl.GetInstance().AddPanelUITV(notice02);
		// GetComponentsInChildren also returns a UILabel on the Label object itself, so every
		// label in that subtree, shadow copies included, gets the same text.
		UILabel[] labelArray = notice02.transform.FindChild("Label").GetComponentsInChildren<UILabel>();

		foreach (UILabel label in labelArray) {
			label.GetComponent<UILabel>().text = s;
		}
	}

    /// <summary>
    /// Shows a cat's card: talk line, name in its quality color, saved level, quality badge,
    /// spawned model, personality, and a radar mesh built from showupdatemoe.
    /// </summary>
    public void Notice03(CatInfo info, bool sound)
	{
		if (!hasInit)
			Init();

        SoundManager.GetInstance().PlaySound("levelup");
		notice03.SetActive(true);

        UIControl.GetInstance().AddPanelUITV(notice03);
		// Reads housetalk[0], so every cat passed here needs at least one talk line.
		notice03.transform.FindChild("Say").FindChild("Label").GetComponent<UILabel>().text = info.housetalk[0];
		UILabel name = notice03.transform.FindChild("catname").GetComponent<UILabel>();
		name.text = info.catname;
		name.color = GameManager.GetQualityColor(info.quality);
		UISprite sprite = notice03.transform.FindChild("quality").GetComponent<UISprite>();
		notice03.transform.FindChild("Level2").GetComponent<UILabel>().text = "等级" + DataManager.GetInstance().GetCatSave(info.id).lv;
		sprite.spriteName = "level" + info.quality.ToString().ToLower();
		sprite.MakePixelPerfect();
		sprite.transform.localScale = Vector3.one * 0.8f;
		// Returns the previously shown model to the pool before spawning, so the shared catObj
		// field never leaks a spawned instance.
		if (catObj && OutSide.GetInstance().pool.IsSpawned(catObj)) {
			OutSide.GetInstance().pool.Despawn(catObj);
			catObj = null;
		}
		// Prefab name is "Cat0" followed by the id, so id 7 gives "Cat07" and id 43 gives
		// "Cat043".
		catObj = OutSide.GetInstance().pool.Spawn("Cat0" + info.id);
		catObj.transform.position = notice03.transform.FindChild("catPos").position;
		catObj.transform.parent = notice03.transform;
        catObj.transform.localScale = Vector3.one * 100;
		SkeletonAnimation lookPet = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		// Sorting order 13 draws the model above the panel's sprites.
		lookPet.GetComponent<Renderer>().sortingOrder = 13;
        // Cat 43 picks one of two animations with a 50/50 roll; every other cat loops its
        // tujiananim.
        if (info.id == 43)
            lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
        else 
		    lookPet.state.SetAnimation(0, info.tujiananim, true);
        if (sound)
		    SoundManager.GetInstance().PlaySound(info.soundname);
		// SS enables the ss badge; S and A enable s and hide ss; every other quality hides both.
		if (info.quality == CatQuality.SS) {
			notice03.transform.FindChild("ss").gameObject.SetActive(true);
		} else if (info.quality == CatQuality.S || info.quality == CatQuality.A) {
			notice03.transform.FindChild("s").gameObject.SetActive(true);
			notice03.transform.FindChild("ss").gameObject.SetActive(false);
		} else {
			notice03.transform.FindChild("s").gameObject.SetActive(false);
			notice03.transform.FindChild("ss").gameObject.SetActive(false);
		}
		notice03.transform.FindChild("personal").GetComponent<UILabel>().text = "(" + info.GetPersonality() + ")";
		if (_MeshObj == null) {
			// Outline in world space around this transform: top, upper right, lower right, lower
			// left, upper left, then top again. The offsets work out to about 166.67 (50/0.3),
			// 41.67 (25/0.6) and 104.17 (31.25/0.3).
			PointsPos = new Vector3[PointCout]{
				new Vector3(transform.position.x, transform.position.y + 50f / 0.3f, transform.position.z),
				new Vector3(transform.position.x + 50f / 0.3f, transform.position.y + 25 / 0.6f , transform.position.z),
				new Vector3(transform.position.x + 31.25f / 0.3f, transform.position.y - 50f / 0.3f, transform.position.z),
				new Vector3(transform.position.x - 31.25f / 0.3f, transform.position.y - 50f / 0.3f, transform.position.z),
				new Vector3(transform.position.x - 50f / 0.3f, transform.position.y + 25 / 0.6f , transform.position.z),
				new Vector3(transform.position.x, transform.position.y + 50f / 0.3f, transform.position.z)
			};

			// The mesh object sits under notice03 at the "center" child plus (-15, 10), at half
			// scale, with sorting order 13 and the material loaded from
			// Resources/Material/MeshMat.
			_MeshObj = new GameObject("_MeshObj");
			_MeshObj.transform.parent = notice03.transform;
			_MeshObj.transform.localPosition = notice03.transform.FindChild("center").localPosition+(new Vector3(-15f,10f));
			_MeshObj.transform.localScale = Vector3.one * 0.5f;
			_Mesh = _MeshObj.AddComponent<MeshFilter>();
			_Mesh.mesh = new Mesh();
			MeshRenderer _MeshRender = _MeshObj.AddComponent<MeshRenderer>();
			_MeshRender.sortingOrder = 13;
			_MeshRender.material = Resources.Load("Material/MeshMat") as Material;
		}
		//计算三角形顶点坐标

		for (int i = 0; i < 5; i++) {
			// Dividing by 1f makes the product float; a showupdatemoe of 0.5 gives 100, which
			// ChangeMesh draws at 100/250 = 0.4 of the way to its outer point, and 1.25 reaches
			// the full 250.
			_SliderValue[i] = info.showupdatemoe[i] / 1f * 200;
			notice03.transform.FindChild("attupLabel0" + (i + 1)).GetComponent<UILabel>().text = string.Empty;
		}
		// ChangeMesh only fills the buffers; ApplyMesh must follow to push them into the mesh.
		ChangeMesh();
		ApplyMesh();
	}

	/// <summary>
	/// Builds a six-vertex fan: vertex 0 is the center (the top point lowered by 166.67, which is
	/// this transform's y), and vertices 1 to 5 sit along the way to each outer point in proportion
	/// to _SliderValue / max. Vertices 3 and 4 interpolate from the center; vertices 2 and 5 take
	/// the x offset from PointsPos[0].x, and their y is the outer point's y times v/max. With the
	/// transform at the origin, point 1 is (166.67, 41.67), and v = 125 places vertex 2 at (83.33,
	/// 20.83).
	/// </summary>
	public void ChangeMesh()
	{
		newVertices = new Vector3[] { 
			PointsPos[0] - new Vector3(0, 50f / 0.3f),
			new Vector3(PointsPos[0].x, PointsPos[0].y - 50f / 0.3f + 50f / 0.3f * (_SliderValue[0] / max), PointsPos[0].z),
			new Vector3(
				PointsPos[0].x + (PointsPos[1].x - PointsPos[0].x) * _SliderValue[1] / max,
				(PointsPos[1].y) * _SliderValue[1] / max, 
				PointsPos[1].z
			),
			new Vector3(
				PointsPos[0].x + (PointsPos[2].x - PointsPos[0].x) * _SliderValue[2] / max,
				PointsPos[0].y - 50f / 0.3f + (PointsPos[2].y - (PointsPos[0].y - 50f / 0.3f)) * (_SliderValue[2] / max), 
				PointsPos[2].z
			),
			new Vector3(
				PointsPos[0].x + (PointsPos[3].x - PointsPos[0].x) * _SliderValue[3] / max,
				PointsPos[0].y - 50f / 0.3f + (PointsPos[3].y - (PointsPos[0].y - 50f / 0.3f)) * (_SliderValue[3] / max), 
				PointsPos[3].z
			),
			new Vector3(
				PointsPos[0].x + (PointsPos[4].x - PointsPos[0].x) * _SliderValue[4] / max,
				(PointsPos[4].y) * _SliderValue[4] / max, 
				PointsPos[4].z
			),
        };

		// Each entry is built as a two-argument Vector3 and converted to Vector2, so its UV is
		// (outer x scaled by v/max, outer z).
		newUV = new Vector2[] { 
			(Vector2)(PointsPos[0] - new Vector3(0, 50f / 0.3f)),
			new Vector3(PointsPos[0].x * _SliderValue[0] / max, PointsPos[0].z), 
			new Vector3(PointsPos[1].x * _SliderValue[1] / max, PointsPos[1].z),
			new Vector3(PointsPos[2].x * _SliderValue[2] / max, PointsPos[2].z), 
			new Vector3(PointsPos[3].x * _SliderValue[3] / max, PointsPos[3].z),
			new Vector3(PointsPos[4].x * _SliderValue[4] / max, PointsPos[4].z),
		};
		// Five triangles fan out from the center; the last one, 0-5-1, closes the shape back to
		// the first spoke.
		newTriangles = new int[] { 
			0, 1, 2,
			0, 2, 3,
			0, 3, 4,
			0, 4, 5,
			0, 5, 1
		};
	}

	/// <summary>
	/// Vertices are assigned before triangles so that the indices 0 to 5 are valid for the new
	/// vertex count. The first Notice03 call must have run beforehand to create _Mesh.
	/// </summary>
	public void ApplyMesh()
	{
		_Mesh.mesh.vertices = newVertices;
		_Mesh.mesh.uv = newUV;
		_Mesh.mesh.triangles = newTriangles;
	}

	/// <summary>
	/// Opens the confirm dialog with a plain yes callback; only one of yesAction and buyscence is
	/// ever set for this dialog.
	/// </summary>
	public void Notice04(Action yes, Action no, string talk, CostType type, int count)
	{
		if (!hasInit)
			Init();
		// The optional paydes hint is always hidden for this overload and is touched only if the
		// child exists.
		if(notice04.transform.FindChild("paydes")){
			notice04.transform.FindChild("paydes").gameObject.SetActive(false);
		}
		// Clears the int callback left by the other overload so that YesBtn cannot run a stale
		// one.
		buyscence = null;
		yesAction = yes;
		noAction = no;
		notice04.SetActive(true);
		UIControl.GetInstance().AddPanelUITV(GetInstance().notice04);
		UILabel label = notice04.transform.FindChild("Label").GetComponent<UILabel>();
		label.text = talk;
		UISprite sprite = notice04.transform.FindChild("cost").FindChild("icon").GetComponent<UISprite>();
		UILabel text = notice04.transform.FindChild("cost").FindChild("Label").GetComponent<UILabel>();

		// Cost type 0 means no cost row: the icon group is hidden and the text moves up to y 22.
		// Any other type shows the icon from GetPriceTypeSprite and the count, so 5 reads "X5",
		// with the text at y -6.
		if ((int)type == 0) {
			sprite.transform.parent.gameObject.SetActive(false);
			label.transform.localPosition = new Vector3(38f, 22f);
		} else {
			label.transform.localPosition = new Vector3(38f, -6f);
			sprite.transform.parent.gameObject.SetActive(true);
			nguisprite ss = GameManager.GetPriceTypeSprite(type);
			sprite.atlas = GameManager.getAtlasByName(ss.atlasname);
			sprite.spriteName = ss.spritename;
			text.text = "X" + count;
		}
        // Only this exact talk string switches ControlUITV's choice with (2,1) and shows the exit
        // child; any other text hides it.
        if (label.text == "是否确认退出游戏")
        {
            notice04.GetComponent<ControlUITV>().ChangeChooseBtn(2,1);
            notice04.transform.FindChild("exit").gameObject.SetActive(true);
        }
        else
        {
            notice04.transform.FindChild("exit").gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Overload whose yes callback takes an int: canshu is stored in c and passed back to yes when
	/// YesBtn is clicked.
	/// </summary>
	public void Notice04(Action<int> yes, int canshu, Action no, string talk, CostType type, int count)
	{

		if (!hasInit)
			Init();
		// Here paydes is shown when there is no cost (type 0) and hidden otherwise.
		if ((int)type == 0)
		{
			if (notice04.transform.FindChild("paydes"))
			{
				notice04.transform.FindChild("paydes").gameObject.SetActive(true);
			}
		}
		else
		{
			if (notice04.transform.FindChild("paydes"))
			{
				notice04.transform.FindChild("paydes").gameObject.SetActive(false);
			}
		}

        // Always hides the exit child, so a dialog opened earlier by the exit-text path does not
        // keep it visible.
        notice04.transform.FindChild("exit").gameObject.SetActive(false);
        
		// Nulls yesAction so that YesBtn runs only buyscence.
		yesAction = null;
		buyscence = yes;
		c = canshu;
		noAction = no;
		notice04.SetActive(true);
		UIControl.GetInstance().AddPanelUITV(GetInstance().notice04);
		UILabel label = notice04.transform.FindChild("Label").GetComponent<UILabel>();
		label.text = talk;
		UISprite sprite = notice04.transform.FindChild("cost").FindChild("icon").GetComponent<UISprite>();
		UILabel text = notice04.transform.FindChild("cost").FindChild("Label").GetComponent<UILabel>();

		if ((int)type == 0) {
			sprite.transform.parent.gameObject.SetActive(false);
			label.transform.localPosition = new Vector3(38f, 22f);
		} else {
			label.transform.localPosition = new Vector3(38f, -6f);
			sprite.transform.parent.gameObject.SetActive(true);
			nguisprite ss = GameManager.GetPriceTypeSprite(type);
			sprite.atlas = GameManager.getAtlasByName(ss.atlasname);
			sprite.spriteName = ss.spritename;
			text.text = "X" + count;
		}
	}

	/// <summary>
	/// Shows a cat on the notice05 panel with the given count and title; a cat id of 0 returns
	/// before anything is shown or played.
	/// </summary>
	public void Notice05(CatInfo info, int count, string title)
	{
		if (!hasInit)
			Init();

		if (info.id == 0)
			return;

		SoundManager.GetInstance().PlaySound("levelup");
		// notice06 is closed first so the two cat panels are never open together.
		if (notice06.activeSelf)
			notice06.SetActive(false);
		notice05.SetActive(true);

		UIControl.GetInstance().AddPanelUITV(notice05);
		notice05.transform.FindChild("Say").FindChild("Label").GetComponent<UILabel>().text = info.housetalk[0];
		notice05.transform.FindChild("count").GetComponent<UILabel>().text = string.Empty + count;
		notice05.transform.FindChild("title").GetComponent<UILabel>().text = title;
		// Label01 to Label05 are hidden and Label06 is shown, which is the reverse of the
		// Personality overload's choice.
		for (int i = 1; i <= 5; i++) {
			notice05.transform.FindChild("Label0" + i).gameObject.SetActive(false);
		}
		notice05.transform.FindChild("Label06").gameObject.SetActive(true);

		// catObjHouse is despawned but not nulled; the Spawn below replaces it right away.
		if (catObjHouse && OutSide.GetInstance().pool.IsSpawned(catObjHouse)) {
			OutSide.GetInstance().pool.Despawn(catObjHouse);
		}
		catObjHouse = OutSide.GetInstance().pool.Spawn("Cat0" + info.id);
		catObjHouse.transform.position = notice05.transform.FindChild("catPos").position;
		catObjHouse.transform.parent = notice05.transform;
		catObjHouse.transform.localScale = Vector3.one * 100;
		SkeletonAnimation lookPet = catObjHouse.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		// Sorting order 12 for this panel's model, one below the cards that use 13.
		lookPet.GetComponent<Renderer>().sortingOrder = 12;
        if (info.id == 43)
            lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
        else
		    lookPet.state.SetAnimation(0, info.tujiananim, true);
       
	}

	/// <summary>
	/// Same panel, but the fixed title is used and only the label whose index equals (int)person, 1
	/// to 6, is shown; a value outside 1 to 6 hides all six.
	/// </summary>
	public void Notice05(CatInfo info, Personality person, int count)
	{
		if (!hasInit)
			Init();

		if (info.id == 0)
			return;

		SoundManager.GetInstance().PlaySound("levelup");

		if (notice06.activeSelf)
			notice06.SetActive(false);
		notice05.SetActive(true);

		UIControl.GetInstance().AddPanelUITV(notice05);

        notice05.transform.FindChild("Say").FindChild("Label").GetComponent<UILabel>().text = info.housetalk[0];
		notice05.transform.FindChild("count").GetComponent<UILabel>().text = string.Empty + count;
		notice05.transform.FindChild("title").GetComponent<UILabel>().text = "减肥大作战";
		for (int i = 1; i <= 6; i++) {
			if (i == (int)person) {
				notice05.transform.FindChild("Label0" + i).gameObject.SetActive(true);
			} else {
				notice05.transform.FindChild("Label0" + i).gameObject.SetActive(false);
			}
		}
		
		if (catObjHouse && OutSide.GetInstance().pool.IsSpawned(catObjHouse)) {
			OutSide.GetInstance().pool.Despawn(catObjHouse);
		}
		catObjHouse = OutSide.GetInstance().pool.Spawn("Cat0" + info.id);
		catObjHouse.transform.position = notice05.transform.FindChild("catPos").position;
		catObjHouse.transform.parent = notice05.transform;
        catObjHouse.transform.localScale = Vector3.one * 100;
		SkeletonAnimation lookPet = catObjHouse.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		lookPet.GetComponent<Renderer>().sortingOrder = 12;
        if (info.id == 43)
            lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
        else
		    lookPet.state.SetAnimation(0, info.tujiananim, true);
       
	}

	/// <summary>
	/// Shows a reward card next to a cat and closes notice05 if it is open.
	/// </summary>
	public void Notice06(CatInfo info, rewardInfo reward)
	{
		if (!hasInit)
			Init();
		SoundManager.GetInstance().PlaySound("levelup");
		if (notice05.activeSelf)
			notice05.SetActive(false);
		notice06.SetActive(true);

		UIControl.GetInstance().AddPanelUITV(notice06);
		if (catObj && OutSide.GetInstance().pool.IsSpawned(catObj)) {
			OutSide.GetInstance().pool.Despawn(catObj);
		}
		catObj = OutSide.GetInstance().pool.Spawn("Cat0" + info.id);
		catObj.transform.position = notice06.transform.FindChild("catPos").position;
		catObj.transform.parent = notice06.transform;
		catObj.transform.localScale = Vector3.one * 100;
		SkeletonAnimation lookPet = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		lookPet.GetComponent<Renderer>().sortingOrder = 12;
        if (info.id == 43)
            lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
        else
		    lookPet.state.SetAnimation(0, info.tujiananim, true);
        
		// The sprite and name both come from the reward's type and target id; the false argument
		// is passed through to itemRewardPanel.Refresh.
		nguisprite sprite = GameManager.GetRewardTypeSprite(reward.type, reward.targetid);

		itemreawrd.Refresh(sprite, GameManager.GetRewardTypeName(reward.type, reward.targetid), reward.count, false);
	}

    /// <summary>
    /// Level-up card showing the level change oldlv to newlv and each attribute before and after.
    /// </summary>
    public void Notice07(CatInfo info, bool sound,int oldlv,int newlv)
	{
		if (!hasInit)
			Init();
        SoundManager.GetInstance().PlaySound("levelup");
		notice07.SetActive(true);

		UIControl.GetInstance().AddPanelUITV(notice07);
		notice07.transform.FindChild("Say").FindChild("Label").GetComponent<UILabel>().text = info.housetalk[0];
		UISprite sprite = notice07.transform.FindChild("quality").GetComponent<UISprite>();
		// Level2 under the card root shows the saved level, while Level1 and its own Level2 child
		// show oldlv and newlv.
		notice07.transform.FindChild("Level2").GetComponent<UILabel>().text = "等级" + DataManager.GetInstance().GetCatSave(info.id).lv;
		sprite.spriteName = "level" + info.quality.ToString().ToLower();
		sprite.MakePixelPerfect();
		sprite.transform.localScale = Vector3.one * 0.8f;
		if (catObj && OutSide.GetInstance().pool.IsSpawned(catObj)) {
			OutSide.GetInstance().pool.Despawn(catObj);
		}
        notice07.transform.FindChild("Level1").GetComponent<UILabel>().text = "等级"+oldlv;
        notice07.transform.FindChild("Level1").FindChild("Level2").GetComponent<UILabel>().text = "等级" + newlv;
        UILabel name = notice07.transform.FindChild("catname").GetComponent<UILabel>();
		name.text = info.catname;
		name.color = GameManager.GetQualityColor(info.quality);
		catObj = OutSide.GetInstance().pool.Spawn("Cat0" + info.id);
		catObj.transform.position = notice07.transform.FindChild("catPos").position;
		catObj.transform.parent = notice07.transform;
        catObj.transform.localScale = Vector3.one * 100;
		SkeletonAnimation lookPet = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		lookPet.GetComponent<Renderer>().sortingOrder = 13;
        if (info.id == 43)
            lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
        else
		    lookPet.state.SetAnimation(0, info.tujiananim, true);
        if (sound)
		    SoundManager.GetInstance().PlaySound(info.soundname);
       
		if (info.quality == CatQuality.SS) {
			notice07.transform.FindChild("ss").gameObject.SetActive(true);
		} else if (info.quality == CatQuality.S || info.quality == CatQuality.A) {
			notice07.transform.FindChild("s").gameObject.SetActive(true);
			notice07.transform.FindChild("ss").gameObject.SetActive(false);
		} else {
			notice07.transform.FindChild("s").gameObject.SetActive(false);
			notice07.transform.FindChild("ss").gameObject.SetActive(false);
		}
		notice07.transform.FindChild("personal").GetComponent<UILabel>().text = "(" + info.GetPersonality() + ")";
		for (int i = 0; i < 5; i++) {
			// Attribute at level L = startmoe + floor((L - 1) * updatemoe * moeLvAdd). With
			// startmoe 10, updatemoe 2 and moeLvAdd 1.5: level 3 gives 10 + floor(6) = 16, and
			// level 4 gives 10 + floor(9) = 19.
			notice07.transform.FindChild("att0" + (i + 1) + "a").GetComponent<UILabel>().text  = info.startmoe[i] + (Mathf.FloorToInt((oldlv-1) * info.updatemoe[i] * GameManager.moeLvAdd)) + string.Empty;
            notice07.transform.FindChild("att0" + (i + 1) + "b").GetComponent<UILabel>().text = info.startmoe[i] + (Mathf.FloorToInt((newlv - 1) * info.updatemoe[i] * GameManager.moeLvAdd)) + string.Empty;
		}
	}

	/// <summary>
	/// Plays the goods sound and shows the house notice; OkBtn3 closes it.
	/// </summary>
	public void NoticeHouse()
	{
		if (!hasInit)
			Init();
        SoundManager.GetInstance().PlaySound("getGoods");
		noticehouse.SetActive(true);

        UIControl.GetInstance().AddPanelUITV(noticehouse);
	}

	/// <summary>
	/// Plays the goods sound and shows the PK notice; OkBtn7 closes it and also calls
	/// JiangliPanel's RefTopRed.
	/// </summary>
	public void NoticePK()
	{
		if (!hasInit)
			Init();
        SoundManager.GetInstance().PlaySound("getGoods");
		noticepk.SetActive(true);

        UIControl.GetInstance().AddPanelUITV(noticepk);
	}

	/// <summary>
	/// Plays the goods sound and shows the send notice; OkBtn11 closes it.
	/// </summary>
	public void NoticeSend()
	{
		if (!hasInit)
			Init();
        SoundManager.GetInstance().PlaySound("getGoods");
		noticesend.SetActive(true);

        UIControl.GetInstance().AddPanelUITV(noticesend);
	}

	/// <summary>
	/// Slides a banner with text and an optional cat model. The cat is marked as appeared before
	/// the busy check, so it is marked even when the banner is skipped.
	/// </summary>
	public void NoticeHorse(string n, CatInfo c)
	{
		if (!hasInit)
			Init();
		
		//做标记
		if (c != null)
			DataManager.GetInstance().SetCatAppear(c.id);

		Transform NoticeHorse = transform.FindChild("NoticeHorse");
		TweenPosition tweenPos = NoticeHorse.GetComponent<TweenPosition>();
		// While the tween is still running, the new text is dropped rather than queued.
		if (tweenPos.enabled)
			return;
		UILabel label = NoticeHorse.FindChild("Label").GetComponent<UILabel>();
		label.text = n;

		// Restarts the slide from its start position for each message that is shown.
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();
		if (c != null) {
			
			if (catObjHorse && OutSide.GetInstance().pool.IsSpawned(catObjHorse))
				OutSide.GetInstance().pool.Despawn(catObjHorse);
			catObjHorse = OutSide.GetInstance().pool.Spawn("Cat0" + c.id);
			catObjHorse.transform.parent = NoticeHorse.transform;
			// Placed by local position under the banner so the model moves along with the tween;
			// its scale is 60 instead of the 100 used on the cards.
			catObjHorse.transform.localPosition = NoticeHorse.transform.FindChild("catPos").localPosition;
			catObjHorse.transform.localScale = Vector3.one * 60;
			
			SkeletonAnimation lookPet = catObjHorse.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
			lookPet.GetComponent<Renderer>().sortingOrder = 13;
			if (lookPet != null) {
                if (c.id == 43)
                    lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
                else 
				    lookPet.state.SetAnimation(0, c.tujiananim, true);
			}
		}
	}

	/// <summary>
	/// Shows a minigame result and grants a random attribute gain; wincount is out of 3 games.
	/// </summary>
	public void NoticeGame01(CatInfo info, int wincount)
	{
		if (!hasInit)
			Init();
		// Two or more wins count as a win; 0 or 1 shows the lose art and sound.
		if (wincount > 1) {
            SoundManager.GetInstance().PlaySound("win");
			noticegame01.transform.FindChild("win").gameObject.SetActive(true);
			noticegame01.transform.FindChild("lose").gameObject.SetActive(false);
		} else {
            SoundManager.GetInstance().PlaySound("lose");
			noticegame01.transform.FindChild("win").gameObject.SetActive(false);
			noticegame01.transform.FindChild("lose").gameObject.SetActive(true);
		}
		noticegame01.SetActive(true);

		UIControl.GetInstance().AddPanelUITV(noticegame01);
		noticegame01.transform.FindChild("Say").FindChild("Label").GetComponent<UILabel>().text = info.housetalk[0];
		UISprite sprite = noticegame01.transform.FindChild("quality").GetComponent<UISprite>();
		noticegame01.transform.FindChild("Level2").GetComponent<UILabel>().text = "等级" + DataManager.GetInstance().GetCatSave(info.id).lv;
		// Color-tagged text showing wincount wins and 3 - wincount losses, so 2 reads as 2 wins
		// and 1 loss.
		noticegame01.transform.FindChild("winLabel").GetComponent<UILabel>().text = "[28A725]" + wincount + "[5F412A]胜[CA0000]" + (3 - wincount) + "[5F412A]负";
		sprite.spriteName = "level" + info.quality.ToString().ToLower();
		sprite.MakePixelPerfect();
		sprite.transform.localScale = Vector3.one * 0.8f;
		if (catObj && OutSide.GetInstance().pool.IsSpawned(catObj)) {
			OutSide.GetInstance().pool.Despawn(catObj);
		}
		UILabel name = noticegame01.transform.FindChild("catname").GetComponent<UILabel>();
		name.text = info.catname;
		name.color = GameManager.GetQualityColor(info.quality);
		catObj = OutSide.GetInstance().pool.Spawn("Cat0" + info.id);
		catObj.transform.position = noticegame01.transform.FindChild("catPos").position;
		catObj.transform.parent = noticegame01.transform;
        catObj.transform.localScale = Vector3.one * 100;
		SkeletonAnimation lookPet = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		lookPet.GetComponent<Renderer>().sortingOrder = 13;
        if (info.id == 43)
            lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
        else
		    lookPet.state.SetAnimation(0, info.tujiananim, true);
        
		SoundManager.GetInstance().PlaySound(info.soundname);

		noticegame01.transform.FindChild("personal").GetComponent<UILabel>().text = "(" + info.GetPersonality() + ")";
		CatSave save = DataManager.GetInstance().GetCatSave(info.id);
		
		// randomCatsaveAdd picks which attribute grows, and NONE means no gain. Wins map to gains
		// 0→1, 1→1, 2→2 and 3→3; any other wincount leaves 0.
		Personality person = GameManager.randomCatsaveAdd(save);
		int count = 0;
		if (person != Personality.NONE) {
			if (wincount == 0)
				count = 1;
			else if (wincount == 1)
				count = 1;
			else if (wincount == 2)
				count = 2;
			else if (wincount == 3)
				count = 3;
			// Caps the gain at catmaxadd. For example, with catmaxadd 20 and a current value of
			// 19, a gain of 3 becomes 1.
			if (count + save.add[(int)person - 1] > GameManager.catmaxadd) {
				count = GameManager.catmaxadd - save.add[(int)person - 1];
			}
		}
		// Labels show the value before the gain, with the chosen slot suffixed "(+count)"; the
		// save is updated only afterwards by AddNutToCat.
		for (int i = 0; i < 5; i++) {
			if (person != Personality.NONE && i == ((int)person - 1))
				noticegame01.transform.FindChild("att0" + (i + 1) + "a").GetComponent<UILabel>().text = "[5F412AFF]" + save.add[i] + "[28A725FF]（+" + count + "）";
			else
				noticegame01.transform.FindChild("att0" + (i + 1) + "a").GetComponent<UILabel>().text = "[5F412AFF]" + save.add[i];
		}
		if (person != Personality.NONE)
			DataManager.GetInstance().AddNutToCat(save.id, person, count);
	}

	/// <summary>
	/// Shows gains that are already in the save: person and count are parallel lists, and each
	/// label shows the old value (save minus gain) plus the gain.
	/// </summary>
	public void NoticeGame02(CatInfo info, List<Personality> person, List<int> count)
	{

		if (!hasInit)
			Init();
		SoundManager.GetInstance().PlaySound("levelup");
		noticegame02.SetActive(true);

		UIControl.GetInstance().AddPanelUITV(noticegame02);
		noticegame02.transform.FindChild("Say").FindChild("Label").GetComponent<UILabel>().text = info.housetalk[0];
		UISprite sprite = noticegame02.transform.FindChild("quality").GetComponent<UISprite>();
		noticegame02.transform.FindChild("Level2").GetComponent<UILabel>().text = "等级" + DataManager.GetInstance().GetCatSave(info.id).lv;
		sprite.spriteName = "level" + info.quality.ToString().ToLower();
		sprite.MakePixelPerfect();
		sprite.transform.localScale = Vector3.one * 0.8f;
		if (catObj && OutSide.GetInstance().pool.IsSpawned(catObj)) {
			OutSide.GetInstance().pool.Despawn(catObj);
		}
		UILabel name = noticegame02.transform.FindChild("catname").GetComponent<UILabel>();
		name.text = info.catname;
		name.color = GameManager.GetQualityColor(info.quality);
		catObj = OutSide.GetInstance().pool.Spawn("Cat0" + info.id);
		catObj.transform.position = noticegame02.transform.FindChild("catPos").position;
		catObj.transform.parent = noticegame02.transform;
        catObj.transform.localScale = Vector3.one * 100;
		SkeletonAnimation lookPet = catObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
		lookPet.GetComponent<Renderer>().sortingOrder = 13;
        if (info.id == 43)
            lookPet.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);
        else
		    lookPet.state.SetAnimation(0, info.tujiananim, true);
       
		
		SoundManager.GetInstance().PlaySound(info.soundname);

		noticegame02.transform.FindChild("personal").GetComponent<UILabel>().text = "(" + info.GetPersonality() + ")";
		CatSave save = DataManager.GetInstance().GetCatSave(info.id);
		// Slots 1 to 6: the first five read save.add, and the sixth is favor. A slot matches when
		// a Personality's int value equals its number.
		for (int i = 0; i < 6; i++) {
			bool ishave = false;
			
			for (int j = 0; j < person.Count; j++) {
				if ((int)person[j] == (i + 1)) {
					ishave = true;
					// For RANDOM, the old favor wraps: info.favor is added until the value is not
					// negative. Save favor 2, gain 5 and cycle 10 give -3, then 7. info.favor must
					// be positive whenever the difference is negative.
					if (person[j] == Personality.RANDOM) {
						int newNum = save.favor - count[j];
						if (newNum < 0) {
							while (newNum < 0) {
								newNum += info.favor;
							}
						}
						noticegame02.transform.FindChild("att0" + (i + 1) + "a").GetComponent<UILabel>().text = "[5F412AFF]" + newNum + "[28A725FF]（+" + count[j] + "）";
					} else {
						int newNum = save.add[i] - count[j];
						noticegame02.transform.FindChild("att0" + (i + 1) + "a").GetComponent<UILabel>().text = "[5F412AFF]" + newNum + "[28A725FF]（+" + count[j] + "）";
					}
				}
			}
			// Slots with no gain show the plain current value.
			if (!ishave) {
				if (i == 5)
					noticegame02.transform.FindChild("att0" + (i + 1) + "a").GetComponent<UILabel>().text = "[5F412AFF]" + save.favor;
				else
					noticegame02.transform.FindChild("att0" + (i + 1) + "a").GetComponent<UILabel>().text = "[5F412AFF]" + save.add[i];
			}
		}
	}

	/// <summary>
	/// Shows the front queued notice and removes it; an empty queue does nothing. A level-up goes
	/// to Notice07, a non-empty gain list to NoticeGame02, and anything else to Notice03. The OK
	/// handlers call this again, so closing one opens the next.
	/// </summary>
	public void checkNotice()
	{
		if (noticeList.Count > 0) {
			if (noticeList[0].levelup) {
				Notice07(noticeList[0].c, true,noticeList[0].oldlv,noticeList[0].newlv);
			} else if (noticeList[0].personcountlist.Count > 0) {
				NoticeGame02(noticeList[0].c, noticeList[0].personlist, noticeList[0].personcountlist);
			} else {
				Notice03(noticeList[0].c, true);
			}
			noticeList.RemoveAt(0);
		}
	}
	
	public void NoticeCode(string s)
	{
		if (!hasInit)
			Init();
		
		// NoticeCode has no cached field, so it is found by path here and again when OkBtn9 is
		// clicked.
		GameObject obj = transform.FindChild("NoticeCode").gameObject;
		obj.SetActive(true);
		obj.transform.FindChild("Scroll View/content01").GetComponent<UILabel>().text = s;
		UIControl.GetInstance().AddPanelUITV(obj);
		// A fresh NoticeCodeScroll is bound to this panel's transform on every call, then Init and
		// showlabel(10) are called on it.
		NoticeCodeScroll nc = new NoticeCodeScroll();
		nc.transform = obj.transform;
		nc.Init();
		nc.showlabel(10);
	}
	
	/// <summary>
	/// Exit dialog: stores the callbacks, nulls buyscence so that only yesAction can run, and fills
	/// the reward preview.
	/// </summary>
	public void NoticeExitGame(Action yes, Action no)
	{
		if (!hasInit)
			Init();
		buyscence = null;
		yesAction = yes;
		noAction = no;
		noticeOutGame.SetActive(true);
		UIControl.GetInstance().AddPanelUITV(GetInstance().noticeOutGame);
        // Three named channels get ChangeChooseBtn(1); every other channel gets 2.
        if ( GSDKUnityLib.GSDK.Instance.GSDKChannelName == "tjltINTV"|| GSDK.Instance.GSDKChannelName == "tjltTV" || GSDK.Instance.GSDKChannelName == "cyberTV")
        {
			GetInstance().noticeOutGame.GetComponent<ControlUITV>().ChangeChooseBtn(1);
        }
        else
        {
			GetInstance().noticeOutGame.GetComponent<ControlUITV>().ChangeChooseBtn(2);
        }
		int newday = DataManager.GetInstance().catsavedata.account.sevenDayIndex;

		float pos1 = -290;
		float pos2 = -150;
		float pos3 = -10;
		float pos4 = 130;
		float pos5 = 270;
		// Row n-1 gives the x positions for n items, spaced 140 apart and centered on -10: one
		// item sits at -10, two at -80 and 60, three at -150, -10 and 130, and five run from -290
		// to 270.
		float[][] posArray = new float[5][]{
			new float[] { pos3},
			new float[] { pos2+70, pos3+70 },
			new float[] { pos2, pos3, pos4},
			new float[] { pos1+70, pos2+70, pos3+70 , pos4 + 70},
			new float[] { pos1, pos2, pos3, pos4, pos5 },
		};

		// Below day 7 the preview shows the configured gift for the current index, indexed by
		// day7gift, which equals newday here.
		if (newday < 7)
		{
			int day7gift = 0;
			if (newday == 0)
			{
				day7gift = 0;
			}
			else if (newday >= 7)
			{
				day7gift = 7;
			}
			else
			{
				day7gift = newday;
			}

			//接下来需要显示的日常奖励
			Day7Gift gift = null;
			if (day7gift < 7)
			{
				gift = DataManager.GetInstance().catdata.day7gifts[day7gift];
			}
			for (int i = 0; i < 5; i++)
			{
				GameObject obj2 = noticeOutGame.transform.FindChild("sevendayreward/item0" + (i + 1)).gameObject;
				// Slots beyond the gift's reward count are hidden, so at most five rewards are
				// shown.
				if (gift != null && i < gift.rewardList.Count)
				{
					obj2.SetActive(true);
					rewardInfo mail22 = gift.rewardList[i];
					nguisprite g1 = GameManager.GetRewardTypeSprite(mail22.type, mail22.targetid);
					// Cat rewards pass true as the fourth argument and all other reward types pass
					// false; apart from that the call is the same.
					if (mail22.type == RewardType.CAT)
					{
						CatInfo cc = DataManager.GetInstance().GetCat(mail22.targetid);
						int count1 = mail22.count;

						Day7itemList[i].RefreshWithLabelColor(g1,
						                                      GameManager.GetRewardTypeName(mail22.type, mail22.targetid),
						                                      count1, true, 0.8f, true, Color.clear);
						
					}
					else
					{
						Day7itemList[i].RefreshWithLabelColor(g1,
						                                      GameManager.GetRewardTypeName(mail22.type, mail22.targetid),
						                                      mail22.count, false, 0.8f, true, Color.clear);
						
					}
					// Picks the row by reward count, so a gift must have between 1 and 5 rewards
					// for posArray to have a matching row.
					float xpos1 = posArray[gift.rewardList.Count - 1][i];
					obj2.transform.localPosition = new Vector3(xpos1, obj2.transform.localPosition.y, obj2.transform.localPosition.z);
				}
				else
				{
					obj2.SetActive(false);
				}
			}
		}
		else
		{
			// From day 7 on, a fixed list alternates on the parity of the server's day of year:
			// even days give four entries and odd days give three. Each entry is {reward type,
			// target id, count}, read in that order below.
			List<int[]> rewardList = new List<int[]>();
			int dayOfWeek = GetSeverTime.GetInstance().GetTime().DayOfYear;
			if (dayOfWeek % 2 == 0)
			{
				rewardList.Add(new int[3] { 0, 0, 20 });
				rewardList.Add(new int[3] { 2, 0, 1 });
				rewardList.Add(new int[3] { 11, 0, 2 });
				rewardList.Add(new int[3] { 12, 0, 5 });
			}
			else
			{
				rewardList.Add(new int[3] { 0, 0, 20 });
				rewardList.Add(new int[3] { 1, 0, 10000 });
				rewardList.Add(new int[3] { 15, 0, 3 });
			}
			
			for (int i = 0; i < 5; i++)
			{
				GameObject obj2 = noticeOutGame.transform.FindChild("sevendayreward/item0" + (i + 1)).gameObject;
				if (rewardList.Count > i)
				{
					obj2.SetActive(true);
					int[] array = rewardList[i];
					nguisprite g1 = GameManager.GetRewardTypeSprite((RewardType)array[0], array[1]);
					Day7itemList[i].RefreshWithLabelColor(g1, GameManager.GetRewardTypeName((RewardType)array[0], array[1]), array[2], false, 0.8f, true, Color.clear);
					// Same centering as above, using the length of this fixed list.
					float xpos1 = posArray[rewardList.Count - 1][i];
					obj2.transform.localPosition = new Vector3(xpos1, obj2.transform.localPosition.y, obj2.transform.localPosition.z);
				}
				else
				{
					obj2.SetActive(false);
				}
			}
		}
	}

    /// <summary>
    /// Dispatches on the clicked object's name; each check is a separate if, and every name matches
    /// at most one of them.
    /// </summary>
    private void OnClick(GameObject obj)
	{
		if (obj.name == "OkBtn") {
			notice02.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(notice02);
		}
		// Closing the cat card returns its model to the pool, may re-show the buy-cat guide,
		// unpauses EggPanel, and then shows the next queued notice.
		if (obj.name == "OkBtn2") {
			notice03.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(notice03);
			if (catObj) {
				if (OutSide.GetInstance().pool.IsSpawned(catObj)) {
					OutSide.GetInstance().pool.Despawn(catObj);
				}
				catObj = null;
			}
			if (GuideBuyCatPanel.GetInstance() != null && Guide.GetInstance().getCurrentNormalGuide() == NormalGuideType.GuideBuyCat) {
				GuideBuyCatPanel.GetInstance().ShowHide();
			}
			EggPanel.GetInstance().pause = false;
			checkNotice();
		}
		if (obj.name == "OkBtn3") {
			noticehouse.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(noticehouse);
		}
		if (obj.name == "OkBtn7") {
			noticepk.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(noticepk);
			JiangliPanel.GetInstance().RefTopRed();
		}
		if (obj.name == "OkBtn11") {
			noticesend.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(noticesend);
		}
		// Closing the minigame result goes back to StonePanel's cat choice.
		if (obj.name == "OkBtn8") {
			noticegame01.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(noticegame01);
			StonePanel.GetInstance().showChooseCat(true);
		}
		if (obj.name == "OkBtn10") {
			noticegame02.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(noticegame02);
			checkNotice();
		}
		if (obj.name == "OkBtn4") {
			notice05.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(notice05);
			checkNotice();
		}
		if (obj.name == "OkBtn5") {
			notice06.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(notice06);
		}
		if (obj.name == "OkBtn6") {
			notice07.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(notice07);
			EggPanel.GetInstance().pause = false;
			checkNotice();
		}

		// The dialog is closed and hidden before the callbacks run, so a callback that opens
		// notice04 again leaves it visible. Only one of the two callbacks is non-null, depending
		// on which Notice04 overload opened the dialog.
		if (obj.name == "YesBtn") {
			UIControl.GetInstance().ClosePanelUITV(notice04);
			notice04.SetActive(false);
			if (yesAction != null) {
				yesAction();
			}
			if (buyscence != null) {
				buyscence(c);
			}
		}
		if (obj.name == "NoBtn") {
			UIControl.GetInstance().ClosePanelUITV(notice04);
			if (noAction != null) {
				noAction();
			}
			notice04.SetActive(false);
		}


		if (obj.name == "OkBtn9") {
			GameObject temp = transform.FindChild("NoticeCode").gameObject;
			UIControl.GetInstance().ClosePanelUITV(temp);
			temp.SetActive(false);
		}

		// Runs the stored callbacks first and hides the exit dialog afterwards.
		if (obj.name == "YesExitBtn") {
			UIControl.GetInstance().ClosePanelUITV(noticeOutGame);
			if (yesAction != null) {
				yesAction();
			}
			if (buyscence != null) {
				buyscence(c);
			}
			noticeOutGame.SetActive(false);
		}
		if (obj.name == "NoExitBtn") {
			UIControl.GetInstance().ClosePanelUITV(noticeOutGame);
			if (noAction != null) {
				noAction();
			}
			noticeOutGame.SetActive(false);
		}
	}
}
