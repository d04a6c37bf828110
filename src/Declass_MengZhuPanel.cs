/*
 * Drives a ten-row leaderboard panel and the row widget that draws each entry. MengZhuPanel builds
 * its rows lazily on the first Show or Init: it wires the close button, finds ten named child rows
 * under the scroll grid, stacks them 80 units apart and wraps each in a TopRankList set to type 1.
 * refreshList then maps dictionary keys 0 to 9 onto those rows and hides a row whose key is
 * absent. Each row's Reset fills the labels, medal images, team slots and portrait from one
 * OneRankData; type 0 rows instead carry a challenge button that forwards to
 * TopPanel.FightWithOther.
 */
using UnityEngine;
using System.Collections.Generic;

public class MengZhuPanel : PanelBase
{
	/// <summary>
	/// Guards Init so the handlers and rows are set up once; refreshList does nothing while this is
	/// still false.
	/// </summary>
	public bool hasInit = false;

	public override void Show(bool b)
	{
		// Init runs before base.Show so the rows exist by the time the panel becomes visible.
		if (!hasInit)
		{
			Init();
		}
		base.Show(b);
	}

	//面板状态单例
	private static MengZhuPanel _instance = new MengZhuPanel();

	public static MengZhuPanel GetInstance()
	{
		return _instance;
	}
	//初始化
	public void Init()
	{
		Debug.Log("MengZhuPanel ~~~~~~ init");
		// The flag is set before any wiring, so a second call returns here and the close button
		// never gets OnClick attached twice.
		if (!hasInit)
			hasInit = true;
		else
			return;

		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

		for (int i = 0; i < 10; i++)
		{
			// Rows are found by the names tenranklist_1 to tenranklist_10, and row i is placed at
			// y = 157 - 80*i, e.g. row 0 at 157 and row 9 at -563.
			GameObject rankShow = transform.FindChild("Scroll View/UIGrid/tenranklist_" + (i+1)).gameObject;
			TopRankList oneRank = new TopRankList();
			rankShow.transform.localPosition = new Vector3(0, 157 - 80 * i, 0);
			oneRank.transform = rankShow.transform;
			// Type 1 selects the team layout in TopRankList.Init: no challenge button, five cat
			// slots.
			oneRank.Init(1);
			tenTopList.Add(oneRank);
		}
	}

	/// <summary>
	/// After Init this holds ten rows whose list index equals the dictionary key refreshList reads
	/// for them.
	/// </summary>
	private List<TopRankList> tenTopList = new List<TopRankList>();
	
	public void refreshList(Dictionary<int, OneRankData> RankData)
	{
		if (!hasInit)
			return;
		for (int i = 0; i < tenTopList.Count; i++)
		{
			if(i > 9)
			{
				return;
			}
			OneRankData rankD;
			rankD = new OneRankData();
			// Row i shows entry key i; when the key is missing the row is hidden rather than left
			// with old data.
			if (RankData.TryGetValue(i,out rankD))
			{
				tenTopList[i].Show(true);
				// On the internal network platform, the entry whose rankPosition equals the
				// player's saved LocalRankPos is replaced by TopPanel's local copy of the player's
				// data before drawing.
				if (GameManager.IsInternalNetworkPlatform && DataManager.GetInstance().catsavedata.account.LocalRankPos == rankD.rankPosition )
				{
					rankD = TopPanel.GetInstance().getLocalMyData();
				}
				tenTopList[i].Reset(rankD);
			}
			else
			{
				tenTopList[i].Show(false);
			}
		}
	}

	private void OnClick(GameObject obj)
	{
		if (obj.name == "CloseBtn")
		{
			Show(false);
            UIControl.GetInstance().ClosePanelUITV(gameObject);
		}
	}


}

/// <summary>
/// One leaderboard row bound to an existing transform: Init looks up its child widgets once, and
/// Reset redraws them from a OneRankData.
/// </summary>
public class TopRankList  : PanelBase
{
	public OneRankData myRank;
	private UILabel rankingLabel;
	private UILabel nameLabel;
	private UILabel FightingLabel;
	private GameObject challengeBtn;
	private GameObject playerIcon;
	private GameObject chooseEffect;

	public int mylistindex = 0;
	/// <summary>
	/// 0 selects the challenge layout with a button and optional highlight; any other value selects
	/// the layout with five cat slots. Both layouts have the three medal images.
	/// </summary>
	public int mytype = 0;

	private GameObject[] catTeam = new GameObject[5];
	private GameObject[] rankImage = new GameObject[3];

	/// <summary>
	/// transform must already be assigned, and every child named here must exist except "choose".
	/// </summary>
	public void Init(int type)
	{
		mytype = type;
		if(mytype == 0)

		{
			challengeBtn = transform.FindChild("challengeBtn").gameObject;
			challengeBtn.transform.GetComponent<UIEventListener>().onClick += OnClick;
			rankImage[0] = transform.FindChild ("first").gameObject;
			rankImage[1] = transform.FindChild ("second").gameObject;
			rankImage[2] = transform.FindChild ("thirdly").gameObject;
			// The highlight child is optional; chooseEffect stays null when it is absent, which
			// setChallengeBtn checks.
			if(transform.FindChild("choose"))
			{
				chooseEffect = transform.FindChild("choose").gameObject;
			}
		}
		else
		{
			rankImage[0] = transform.FindChild ("first").gameObject;
			rankImage[1] = transform.FindChild ("second").gameObject;
			rankImage[2] = transform.FindChild ("thirdly").gameObject;
			for (int i = 0; i < 5; i++)
			{
				catTeam[i] = transform.FindChild("CatTeam/Cat_" + (i+1)).gameObject;
			}
		}
		rankingLabel = transform.FindChild("rankingLabel").GetComponent<UILabel>();
		nameLabel = transform.FindChild("nameLabel").GetComponent<UILabel>();
		FightingLabel = transform.FindChild("FightingLabel").GetComponent<UILabel>();
		playerIcon = transform.FindChild ("cat").gameObject;
	}


	public void Reset(OneRankData Rank)
	{
		myRank = Rank;
		rankingLabel.text = myRank.rankPosition.ToString();
		// Positions 1 to 3 get a medal image below instead of a number, so the label is cleared.
		if(myRank.rankPosition <= 3)
		{
			rankingLabel.text = string.Empty;
		}
		// With no nickname the row shows "ID:" followed by the account ID.
		if (myRank.nikName != null)
		{
			nameLabel.text = myRank.nikName.ToString();
		}
		else
		{
			nameLabel.text = "ID:" + Rank.accountID;
		}
		FightingLabel.text = myRank.totalPower;

		if(mytype == 0)
		{
			rankImage[0].SetActive(false);
			rankImage[1].SetActive(false);
			rankImage[2].SetActive(false);

			switch (myRank.rankPosition)
			{
			case 1:
				rankImage[0].SetActive(true);
				break;
			case 2:
				rankImage[1].SetActive(true);
				break;
			case 3:
				rankImage[2].SetActive(true);
				break;
			default:
				break;
			}
		}
		else
		{
			rankImage[0].SetActive(false);
			rankImage[1].SetActive(false);
			rankImage[2].SetActive(false);
			switch (myRank.rankPosition)
			{
			case 1:
				rankImage[0].SetActive(true);
				break;
			case 2:
				rankImage[1].SetActive(true);
				break;
			case 3:
				rankImage[2].SetActive(true);
				break;
			default:
				break;
			}
			

			for (int i = 0; i < 5; i++)
			{
				// Slot i is shown only if the team has a cat at i with a non-zero id and a level
				// above 0. Its frame sprite is the cat's quality name, and its badge is "level"
				// plus that name in lower case.
				if(i < Rank.catTeam.Count && Rank.catTeam[i].id != 0 && Rank.catTeam[i].lv > 0)
				{
					catTeam[i].SetActive(true);
					CatInfo ect = DataManager.GetInstance().GetCat(Rank.catTeam[i].id);
					string quality = ect.quality.ToString();
					catTeam[i].GetComponent<UISprite>().spriteName = quality;
					UISprite qua = catTeam[i].transform.FindChild("Sprite").GetComponent<UISprite>();
					qua.spriteName = "level" + quality.ToLower();
					qua.MakePixelPerfect();
					qua.transform.localScale = Vector3.one*0.8f;
					catTeam[i].transform.FindChild("icon").GetComponent<UISprite>().spriteName = ect.image;
					UILabel lvlab = catTeam[i].transform.FindChild("lvLabel").GetComponent<UILabel>();
					if(Rank.catTeam[i].lv > 0)
					{
						lvlab.text = "Lv" + Rank.catTeam[i].lv;
					}
					else
					{
						lvlab.text = string.Empty;
					}
					
				}
				else
				{
					catTeam[i].SetActive(false);	
				}
			}
		}
		
		// syq is 1/255, so colours are written as 0 to 255 channel values: 251, 15, 15 for the
		// player's own row and 97, 38, 0 for others.
		float syq = 0.003921569f;
		if (Rank.isMyself)
		{
			nameLabel.transform.GetComponent<UILabel>().color = new Color(251 * syq, 15 * syq, 15 * syq);
			// A player cannot challenge their own row.
			if(mytype == 0)
			{
				challengeBtn.SetActive(false);
			}
		}
		else
		{
			nameLabel.transform.GetComponent<UILabel>().color = new Color(97 * syq, 38 * syq, 0 * syq);
		}

		// Portrait order: own row uses the account head icon; otherwise the team cat with the
		// highest getOneCatMoeTotal (the earlier cat wins a tie, as the test is strict); otherwise
		// a non-empty photo. If none apply, the icon keeps its old sprite.
		if(Rank.isMyself)
		{
			playerIcon.transform.FindChild("icon").GetComponent<UISprite>().spriteName =  DataManager.GetInstance().catsavedata.account.headicon;
		}
		else if(Rank.catTeam.Count > 0)
		{
			CatSave hasCat = null;
			for (int i = 0; i < Rank.catTeam.Count; i++)
			{
				if(hasCat == null)
				{
					hasCat = Rank.catTeam[i];
				}
				else
				{
					int hasCatMoe = DataManager.GetInstance().getOneCatMoeTotal(Rank.catTeam[i]);
					if(hasCatMoe > DataManager.GetInstance().getOneCatMoeTotal(hasCat))
					{
						hasCat = Rank.catTeam[i];
					}
				}
			}
			CatInfo ci = DataManager.GetInstance().GetCat(hasCat.id);
			playerIcon.transform.FindChild("icon").GetComponent<UISprite>().spriteName = ci.image;
		}
		else if (!string.IsNullOrEmpty(Rank.photo))
		{
			playerIcon.transform.FindChild("icon").GetComponent<UISprite>().spriteName = Rank.photo;
		}
	}

	public void setListIndex(int index)
	{
		mylistindex = index;
	}

	/// <summary>
	/// Reads myRank whenever the button exists, so Reset must have run first; the button never
	/// shows on the player's own row, while the highlight simply follows vs.
	/// </summary>
	public void setChallengeBtn(bool vs)
	{
		if (challengeBtn != null)
		{
			if (!myRank.isMyself)
			{
				challengeBtn.SetActive(vs);
			}
			else
			{
				challengeBtn.SetActive(false);
			}

		}
		if (chooseEffect != null)
		{
			chooseEffect.SetActive(vs);
		}
	}

	private void OnClick(GameObject obj)
	{
		// The click only starts a fight while TopPanel is active in the hierarchy and the row is
		// someone else's.
		if (obj.name == "challengeBtn" && TopPanel.GetInstance().transform.gameObject.activeInHierarchy && !myRank.isMyself)
		{
			TopPanel.GetInstance().FightWithOther(myRank);
		}
	}
}
