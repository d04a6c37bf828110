/*
 * Builds the garden screen's control layer. Init wires the five buttons under "movement" to one
 * click handler, creates a TreeUI for each owned plot, and points the worker, tree, put-tree and
 * plot sub-panel singletons at their child transforms. OnClick then dispatches by button name,
 * opening a sub-panel and handing it remote focus. Init must run first, because menu, treesui and
 * the sub-panel transforms are set only there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class GardenOperationPanel : PanelBase {
	public MovementMenu menu;
	private GameApplication gameapplication;
	public bool hasInit = false;

	public List<TreeUI> treesui = new List<TreeUI>();

	public GardenOperationPanel() : base()
	{
	}

	/// <summary>
	/// Created eagerly with the class, so GetInstance always returns this one object; its transform
	/// must be assigned before Init reads child nodes.
	/// </summary>
	private static GardenOperationPanel _instance = new GardenOperationPanel();

	public static GardenOperationPanel GetInstance()
	{
		return _instance;
	}

	public void Init(GameApplication application)
	{
		Debug.Log("GardenOperationPanel ~~~~~~~~~~~~~~~~~~ init");
		// Init runs once: a second call returns here, so no handler is added twice (a repeated +=
		// would make one click call OnClick twice).
		if (hasInit == false) {
			hasInit = true;
		} else {
			return;
		}
		this.gameapplication = application;
		this.menu = transform.FindChild("movement").GetComponent<MovementMenu>();
		transform.FindChild("movement").FindChild("PayBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("movement").FindChild("WorkerBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("movement").FindChild("TreeBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("movement").FindChild("PieceBtn").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("movement").FindChild("ChangeSceneBtn").GetComponent<UIEventListener>().onClick += OnClick;

		// One widget per plot in the account save: with gardenpiece 3, children "TreeUI01" to
		// "TreeUI03" are looked up.
		for (int i = 0; i < DataManager.GetInstance().catsavedata.account.gardenpiece; i++) {
			TreeUI tui = new TreeUI();
			tui.transform = transform.FindChild("TreeUI0" + (i + 1));
			tui.Init();
			treesui.Add(tui);
		}
		WorkerPanel.GetInstance().transform = transform.FindChild("WorkerPanel");
		TreePanel.GetInstance().transform = transform.FindChild("TreePanel");
		PutTreePanel.GetInstance().transform = transform.FindChild("PutTreePanel");
		PiecePanel.GetInstance().transform = transform.FindChild("PiecePanel");
	}

	public void SetRedPointPiece(){
		bool canop = false;
		// Tree i pairs with garden save i+1. The red point shows when any plot has a nonzero save
		// id and no time left (TotalSeconds zero or negative); with no trees it is hidden.
		for (int i = 0; i < Garden.GetInstance().trees.Count; i++) {
			GardenSave gardensave = DataManager.GetInstance ().getGardenSave (i + 1);

			if(gardensave.id != 0 && !(Garden.GetInstance ().trees [i].lasttime.TotalSeconds > 0)){
				canop = true;
				break;
			}
		}

		transform.FindChild ("movement").FindChild ("PieceBtn").FindChild("redpoint").gameObject.SetActive(canop);
	}

	public void PutTree(TreeInfo ti){
		GardenOperationPanel.GetInstance ().menu.Down ();
		TreePanel.GetInstance ().Show (false);
		PutTreePanel.GetInstance ().Show (true);
		// During a guide the remote focus is left where the guide put it.
		if(!GameManager.isGuding)
			UIControl.GetInstance ().ChangeTopPanelUITV (PutTreePanel.GetInstance ().transform.GetComponent<ControlUITV> ().gameObject,null);
		PutTreePanel.GetInstance ().RefreshPiece ();
		PutTreePanel.GetInstance ().Refresh (ti);
	}

	private void OnClick(GameObject obj)
	{
		// Each branch matches a distinct name, so at most one runs per click, and none while the
		// menu can't act.
		if (!menu.canDO ()) {
			return;
		}
		if (obj.name == "ChangeSceneBtn") {
			ChangeScenePanel.GetInstance ().Refersh (GameMode.GARDEN);
		}
		if (obj.name == "WorkerBtn") {
			WorkerPanel.GetInstance ().Show (true);
			WorkerPanel.GetInstance ().Refresh ();
			WorkerPanel.GetInstance ().choosefirst ();
			UIControl.GetInstance ().AddPanelUITV (WorkerPanel.GetInstance ().transform.gameObject,null);
		}
		if (obj.name == "TreeBtn") {
			TreeBtn ();
		}
		if (obj.name == "PieceBtn") {
			PiecePanel.GetInstance ().Show (true);
			PiecePanel.GetInstance ().Refresh ();
			Garden.GetInstance ().ShowShadow (true);

			UIControl.GetInstance ().AddPanelUITV (PiecePanel.GetInstance ().transform.gameObject, null);
			menu.Down ();
		}
		if (obj.name == "PayBtn") {
			// The first field of the first shop entry decides which pair of card timers is
			// refreshed; any other value refreshes neither before the panel opens.
			if (GSDKpay.GetInstance ().myShopList [0] [0] == "001") {
				PayPanel.GetInstance ().RefSuperYueKaTime ();
				PayPanel.GetInstance ().RefYuekeTime ();
			} else if (GSDKpay.GetInstance ().myShopList [0] [0] == "019") {
				PayPanel.GetInstance ().RefWeekCardTime ();
				PayPanel.GetInstance ().RefSuperWeekCard ();
			}
			PayPanel.GetInstance ().transform.FindChild("propitems").GetComponent<ControlUITV>().SetInitChooseBtn();
			PayPanel.GetInstance ().Show (true);
			SoundManager.GetInstance ().SetBackgroundMusic ("shopAndEggs", 1.0F);
		}
	}

	/// <summary>
	/// Unlike the plot branch, this leaves the movement menu up.
	/// </summary>
	public void TreeBtn(){
		TreePanel.GetInstance ().Show (true);
		TreePanel.GetInstance ().ChooseFirst ();
		UIControl.GetInstance ().AddPanelUITV (TreePanel.GetInstance ().transform.gameObject,null);
	}
}
