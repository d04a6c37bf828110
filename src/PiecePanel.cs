/*
 * Handles the six garden plot buttons. A plot with a finished tree is harvested, a growing one
 * opens a speed-up confirmation priced from its tree, and an empty one opens the tree panel if the
 * plot has a gardener or the worker panel if not. The plot and price chosen on click are kept in
 * currentChoosePiece and currentchooseQuickCost for the yes button. Init is guarded by hasInit and
 * called from Show on first display.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiecePanel : PanelBase
{


	public bool hasInit = false;

	public GameObject speedupPanel;

	/// <summary>
	/// Speed-up price set by the last plot click and charged through yesBtn.
	/// </summary>
	private int currentchooseQuickCost;

	private static PiecePanel _instance =new PiecePanel();

	public static PiecePanel GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// 1-based plot of the last Piece click; it is 0 until the first click, which makes yesBtn do
	/// nothing.
	/// </summary>
	public int currentChoosePiece;

	/// <summary>
	/// Subscribes handlers only on the first call; later calls return right after the log line.
	/// </summary>
	public void Init()
	{
		Debug.Log("PiecePanel ~~~~~~~~~~~~~~~~~ init");
		if (!hasInit)
		{
			hasInit = true;
		}
		else
		{
			return;
		}
		speedupPanel = transform.FindChild("SpeedUpPanel").gameObject;
		speedupPanel.transform.FindChild("noBtn").GetComponent<UIEventListener>().onClick += OnClick;
		speedupPanel.transform.FindChild("yesBtn").GetComponent<UIEventListener>().onClick += OnClick;
		speedupPanel.transform.FindChild("CloseBtn2").GetComponent<UIEventListener>().onClick += OnClick;

		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

		for (int i = 0; i < 6; i++)
		{
			transform.FindChild("Piece" + (i + 1)).GetComponent<UIEventListener>().onClick += OnClick;
		}
	}

	public override void Show(bool b)
	{
		if (b && !hasInit)
		{
			Init();
		}

		base.Show(b);
	}

	public void Refresh()
	{
	}

	/// <summary>
	/// Harvest for plot 1, the same steps as shouhuo(0).
	/// </summary>
	public void ShouHuo()
	{

		DataManager.GetInstance().DeleteGardenSave(1);
		Garden.GetInstance().refreshgarden();

		GardenerInfo info = DataManager.GetInstance().getGardenerInfo(1, DataManager.GetInstance().catsavedata.account.gardenerList[0]);

		List<Nut> listNut = DataManager.GetInstance().getRandomNut(Garden.GetInstance().trees[0].getTreeInfo(), info);
		foreach (Nut item in listNut)
		{
			DataManager.GetInstance().AddNut(item.id, 1);
		}
		List<rewardInfo> listRewardInfo = new List<rewardInfo>();
		foreach (Nut nut in listNut)
		{
			bool bhas = false;
			for (int i = 0; i < listRewardInfo.Count; i++)
			{
				if (listRewardInfo[i].targetid == nut.id)
				{
					rewardInfo info2 = new rewardInfo();
					info2.type = RewardType.NUT;
					info2.count = listRewardInfo[i].count + 1;
					info2.targetid = nut.id;
					listRewardInfo[i] = info2;
					bhas = true;
				}
			}
			if (!bhas)
			{
				rewardInfo info3 = new rewardInfo();
				info3.type = RewardType.NUT;
				info3.count = 1;
				info3.targetid = nut.id;
				listRewardInfo.Add(info3);
				bhas = true;
			}

		}
		NoticeRewardPanel.GetInstance().refresh(listRewardInfo, "收获果实");


		GardenOperationPanel.GetInstance().SetRedPointPiece();
	}

	/// <summary>
	/// Harvests plot i+1, where i is 0-based: clears its save, refreshes the garden, rolls nuts
	/// from tree i with that plot's gardener, adds each nut singly, then merges them by id for the
	/// reward notice. For example, nuts with ids 3, 3, 5 show as 3 x2 and 5 x1.
	/// </summary>
	void shouhuo(int i)
	{

		DataManager.GetInstance().DeleteGardenSave(i + 1);
		Garden.GetInstance().refreshgarden();

		GardenerInfo info = DataManager.GetInstance().getGardenerInfo(i + 1, DataManager.GetInstance().catsavedata.account.gardenerList[i]);

		List<Nut> listNut = DataManager.GetInstance().getRandomNut(Garden.GetInstance().trees[i].getTreeInfo(), info);
		foreach (Nut item in listNut)
		{
			DataManager.GetInstance().AddNut(item.id, 1);
		}

		List<rewardInfo> listRewardInfo = new List<rewardInfo>();
		foreach (Nut nut in listNut)
		{
			bool bhas = false;
			for (int j = 0; j < listRewardInfo.Count; j++)
			{
				// A match rebuilds the entry with count + 1 and stores it back at the same index.
				if (listRewardInfo[j].targetid == nut.id)
				{
					rewardInfo info2 = new rewardInfo();
					info2.type = RewardType.NUT;
					info2.count = listRewardInfo[j].count + 1;
					info2.targetid = nut.id;
					listRewardInfo[j] = info2;
					bhas = true;
				}
			}
			if (!bhas)
			{
				rewardInfo info3 = new rewardInfo();
				info3.type = RewardType.NUT;
				info3.count = 1;
				info3.targetid = nut.id;
				listRewardInfo.Add(info3);
				bhas = true;
			}

		}
		NoticeRewardPanel.GetInstance().refresh(listRewardInfo, "收获果实");


		GardenOperationPanel.GetInstance().SetRedPointPiece();
	}

	public void OnClick(GameObject obj)
	{
		// Closing also hides the garden shadow, resets the highlight to 0 and calls the operation
		// menu's Up.
		if (obj.name == "CloseBtn")
		{

			Show(false);

			Garden.GetInstance().ShowShadow(false);
			UIControl.GetInstance().ClosePanelUITV(PiecePanel.GetInstance().transform.gameObject);
			Garden.GetInstance().SelcetHighLight(0);
			GardenOperationPanel.GetInstance().menu.Up();

		}
		// Closing the speed-up dialog keeps the selected plot and cost until the next plot click.
		if (obj.name == "CloseBtn2" || obj.name == "noBtn")
		{
			speedupPanel.SetActive(false);
			UIControl.GetInstance().ClosePanelUITV(speedupPanel);
		}
		if (obj.name == "yesBtn")
		{
			// Speed-up needs a selected plot. Only when IsMoneyEnough passes is the tree's time
			// changed and the dialog closed; otherwise a notice is shown.
			if (currentChoosePiece != 0)
			{
				if (GameManager.IsMoneyEnough(CostType.GOLDFISH, currentchooseQuickCost, true))
				{
					DataManager.GetInstance().ChangeTreeTime(currentChoosePiece);
					Garden.GetInstance().refreshgarden();
					speedupPanel.SetActive(false);
					UIControl.GetInstance().ClosePanelUITV(speedupPanel);
					SoundManager.GetInstance().PlaySound("onSure");
				}
				else
				{
					NoticePanel.GetInstance().Notice01("金鱼干不足");
				}
			}
		}

		for (int i = 0; i < 6; i++)
		{
			if (obj.name == "Piece" + (i + 1))
			{
				GardenSave save = DataManager.GetInstance().getGardenSave(i + 1);
				currentChoosePiece = i + 1;
				// A save.id of 0 marks an empty plot; a filled plot whose tree has no time left is
				// harvested at once.
				if (save.id != 0)
				{
					if (Garden.GetInstance().trees[i].lasttime.TotalSeconds <= 0)
					{
						shouhuo(i);
					}
					else
					{
						TreeInfo tree = DataManager.GetInstance().getTreeInfo(save.treeid);
						// Cost by price type: goldfish is half the price truncated (25 gives 12),
						// free is 10, and silverfish is price/5000 truncated with a floor of 2
						// (8000 gives 2, 20000 gives 4). Any other type keeps the cost from the
						// previous click.
						switch (tree.pricetype)
						{
							case CostType.GOLDFISH:
								currentchooseQuickCost = (int)((float)tree.price * 0.5f);
								break; 
							case CostType.FREE:
								currentchooseQuickCost = 10;
								break;
							case CostType.SILVERFISH:
								currentchooseQuickCost = (int)((float)tree.price / 5000);
								if (currentchooseQuickCost < 2)
								{
									currentchooseQuickCost = 2;
								}
								break;
						}
						speedupPanel.transform.FindChild("cost").FindChild("Label").GetComponent<UILabel>().text = "X" + currentchooseQuickCost;

						// With GameManager.isGuding set, the cost label is updated but the dialog
						// stays hidden.
						if(!GameManager.isGuding)
						{
							speedupPanel.SetActive(true);
							UIControl.GetInstance().AddPanelUITV(speedupPanel);
						}
					}

				}
				else
				{
					//如果还有种树人的时候，弹出种树人说明界面
					if (DataManager.GetInstance().catsavedata.account.gardenerList[i] > 0)
					{
						TreePanel.GetInstance().Show(true);
						TreePanel.GetInstance().ChooseFirst();
						UIControl.GetInstance().AddPanelUITV(TreePanel.GetInstance().transform.gameObject);

					}
					else//否则弹出种植人界面
					{
						WorkerPanel.GetInstance().Show(true);
						WorkerPanel.GetInstance().Refresh();
						UIControl.GetInstance().AddPanelUITV(WorkerPanel.GetInstance().transform.gameObject);
						WorkerPanel.GetInstance().RefreshSelectBtn(2, i + 1);
					}
				}
				// Names are unique, so the loop stops at the first matching plot.
				break;
			}
		}
	}
}
