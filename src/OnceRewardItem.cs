/*
 * Shows one row of the single top-up bonus list and claims its rewards. Init caches the row's
 * child widgets and hooks the button. Reset then fills in the price, up to three reward slots and
 * the button mode for an item id. The button label is the mode switch: "充值" opens payment, any
 * other text claims while iscan is set. After a claim, Get grants the rewards and Reset redraws
 * the row from the new counts. Init must run once, after transform is set and before any Reset.
 */
using UnityEngine;
using System.Collections.Generic;



public class OnceRewardItem
{
	/// <summary>
	/// Root of the row's widgets; Init looks up every child by name beneath it, so it must be
	/// assigned first.
	/// </summary>
	public Transform transform;


	/// <summary>
	/// Set only while the claimed count is below the claimable count; OnClick claims only when it
	/// is true.
	/// </summary>
	public bool iscan = false;



	/// <summary>
	/// Item id from the last Reset; it indexes the pay prop table at id - 1 and the claim-count
	/// lists at id - 3.
	/// </summary>
	private int thisid;
	private UILabel name;
	private UILabel cost;



	public UIButton btn;
	public UILabel suo;

	/// <summary>
	/// Rewards from the last Reset, kept so a click can grant them and redraw the row.
	/// </summary>
	private List<rewardInfo> rewardas = new List<rewardInfo>();
	/// <summary>
	/// Per-slot widgets; element k belongs to child jianglicon(k+1).
	/// </summary>
	private UILabel[] jianglicount = new UILabel[3];
	private UILabel[] propname = new UILabel[3];
	private UISprite[] jiangliicon = new UISprite[3];
	private UISprite[] jianglibg = new UISprite[3];
	private GameObject[] jiangliG = new GameObject[3];
	private UISprite[] quality = new UISprite[3];

	public void Init()
	{
		// A child missing from the prefab makes FindChild return null, and the chained
		// GetComponent call then throws.
		name = transform.FindChild("name").GetComponent<UILabel>();
		cost = transform.FindChild("name (1)").GetComponent<UILabel>();
		btn =  transform.FindChild("btn").GetComponent<UIButton>();
		suo = transform.FindChild("suo").GetComponent<UILabel>();
		// The handler is added with +=, so a second Init would run OnClick twice per click.
		btn.GetComponent<UIEventListener>().onClick += OnClick;

		for (int i = 0; i < 3; ++i)
		{
			jiangliG[i] = transform.FindChild("jianglicon" + (i + 1)).gameObject;

			jianglicount[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("jianglicount" + (i + 1)).GetComponent<UILabel>();

			jiangliicon[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("SpriteIcon").GetComponent<UISprite>();
			jianglibg[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("Sprite").GetComponent<UISprite>();
			propname[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("name").GetComponent<UILabel>();
			quality[i] = transform.FindChild("jianglicon" + (i + 1)).FindChild("quality").GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// Reset can be called again on the same row, because it hides every slot and resets the button
	/// before filling them in.
	/// </summary>
	public void Reset(List<rewardInfo> list, int id)
	{
		rewardas = list;
		thisid = id; 
		// The price key is the int parsed from prop[id - 1][1]. When the currency tag str[0] is
		// "RMB", str[1] is shown with 元; otherwise the preformatted str[2] is shown.
		string[] str = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().prop[id - 1][1]));
		if (str[0] == "RMB")
		{
			name.text = str[1] + "元";
		}
		else
		{
			name.text = str[2]; 
		}
		cost.text = "·单笔充值";



        int[] rewardtype = new int[list.Count];
        int[] id1 = new int[list.Count];
        int[] count = new int[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            rewardtype[i] = (int)(list[i].type);
            id1[i] = list[i].targetid;
            count[i] = list[i].count;
        }


		suo.gameObject.SetActive(true);






		int index = 0;

		// All slots are hidden first so unused ones stay off; with two rewards, jianglicon3
		// remains hidden.
		for (int i = 0; i < 3; i++)
		{
			jianglicount[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < 3; i++)
		{
			jiangliG[i].SetActive(false);
			jiangliicon[i].gameObject.SetActive(false);
		}


		for (int i = 0; i < 3; i++)
		{
			jianglibg[i].gameObject.SetActive(false);
		}


		// Only the first three rewards are shown, because index rises once per pass; with five
		// rewards the loop breaks at i = 3.
		for (int i = 0; i < rewardtype.Length; i++)
		{
			if (index > 2)
			{
				break;
			}

			// The arrow stays off unless the reward is a cat below max level.
			GameObject isactivearrow = transform.FindChild("jianglicon" + (i + 1) + "/arrow").gameObject;
			isactivearrow.SetActive(false);


            propname[index].text = GameManager.GetRewardTypeName((RewardType)rewardtype[i], id1[i]);


			jiangliG[i].SetActive(true);
			jianglibg[index].gameObject.SetActive(true);
			jianglicount[index].text = "" + count[i];


			jiangliicon[index].gameObject.SetActive(true);
			jianglicount[index].gameObject.SetActive(true);
			// Default layout for a plain item: right-aligned count, 64x64 icon and no quality
			// badge. The below-max cat branch overrides these.
			propname[index].transform.localPosition = new Vector3(-2, -50.58f);
			jianglicount[index].transform.localPosition = new Vector3(25, -19);
			jianglicount[index].pivot = UIWidget.Pivot.Right;
			jiangliicon[index].transform.GetComponent<UISprite>().width = 64;
			jiangliicon[index].transform.GetComponent<UISprite>().height = 64;
			quality[index].gameObject.SetActive(false);


            
            nguisprite ngs = new nguisprite();
			// Codes 3 to 7 pass the target id to the sprite lookup, the other listed codes pass 0,
			// and any unlisted code is cast straight to RewardType.
			if (rewardtype[i] == 0)//金鱼
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
			}
			else if (rewardtype[i] == 1)//银鱼
			{
                ngs = GameManager.GetRewardTypeSprite(RewardType.SILVERFISH, 0);
            }
			else if (rewardtype[i] == 2)//元宝
			{
                ngs = GameManager.GetRewardTypeSprite(RewardType.CAN, 0);
            }
			else if (rewardtype[i] == 3)//具体螺母
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.NUT, id1[i]);

                Nut nut = DataManager.GetInstance().getNutInfo(id1[i]);

				quality[index].gameObject.SetActive(true);
				// The badge sprite name is "level" followed by the quality in lower case.
				quality[index].spriteName = "level" + nut.quality.ToString().ToLower();
				quality[index].MakePixelPerfect();
				quality[index].transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
			}
			else if (rewardtype[i] == 4)//具体猫咪
			{
				CatSave save = DataManager.GetInstance().GetCatSave(id1[i]);
				CatInfo info = DataManager.GetInstance().GetCat(id1[i]);
				// A cat below max level is drawn as itself, with an arrow, a centred count under a
				// 58x58 icon and a quality badge.
				if (save.lv < GameManager.catmaxlevel)
				{//猫咪不满级
					jianglicount[index].pivot = UIWidget.Pivot.Center;
					jianglicount[index].transform.localPosition = new Vector3(10, -61.4f);
					propname[index].transform.localPosition = new Vector3(0, -43);

					isactivearrow.SetActive(true);

					ngs = GameManager.GetRewardTypeSprite(RewardType.CAT, id1[i]);
					jianglicount[index].text = "" + count[i];
					jiangliicon[index].gameObject.SetActive(true);
					jiangliicon[index].transform.GetComponent<UISprite>().width = 58;
					jiangliicon[index].transform.GetComponent<UISprite>().height = 58;
					quality[index].gameObject.SetActive(true);
					quality[index].spriteName = "level" + info.quality.ToString().ToLower();
					quality[index].MakePixelPerfect();
					quality[index].transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
				}
				else
				{//猫咪满了 金鱼干代替
					// A max-level cat is shown as dried goldfish. The amount comes from its
					// quality and count[i] is ignored, which matches what Get grants.
					ngs = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH, 0);
					jianglicount[index].text = "" + GameManager.getreturnGoldFishByQuality(info.quality);
					propname[index].text = "金鱼干";
				}
			}
			else if (rewardtype[i] == 5)//玩具
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY01, id1[i]);
			}
			else if (rewardtype[i] == 6)//玩具
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY02, id1[i]);
			}
			else if (rewardtype[i] == 7)//玩具
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY03, id1[i]);
			}
			else if (rewardtype[i] == 10)//体力票
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.REFRESHTICKET, 0);
			}
			else if (rewardtype[i] == 11)//藤蔓
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.ROPE, 0);
			}
			else if (rewardtype[i] == 12)//玩具碎片随机组
			{
				ngs = GameManager.GetRewardTypeSprite(RewardType.ACOUNTTOYGROUP, 0);
			}
			else
			{
                ngs = GameManager.GetRewardTypeSprite((RewardType)rewardtype[i], 0);
			}

			// Whichever branch ran, ngs supplies the atlas, icon, slot background and name colour.
			jiangliicon[index].atlas = GameManager.getAtlasByName(ngs.atlasname);
			jiangliicon[index].spriteName = ngs.spritename;
			jianglibg[index].spriteName = ngs.dispritename;
			propname[index].color = ngs.fontColor;

			index++;
		}

        // The row starts in recharge mode with the note hidden. It stays that way when the claim
        // list has no entry for this id, or when the claimed count exceeds the claimable one.
        btn.SetState(UIButtonColor.State.Normal, true);
        btn.GetComponent<BoxCollider>().enabled = true;
        btn.normalSprite = "anniu_1";
        suo.gameObject.SetActive(false);
        btn.transform.FindChild("Label").GetComponent<UILabel>().text = "充值";
        iscan = false;

        // The claim counts are comma-separated lists, one entry per item from id 3 on. For
        // example, id 5 reads entry 2, so a list with two or fewer entries returns here.
        if (DataManager.GetInstance().GetTakeSingleGoldFishGift().Split(',').Length <= id - 3)
        {
            return;
        }

        int numbersb = int.Parse(DataManager.GetInstance().GetTakeSingleGoldFishGift().Split(',')[id - 3]);
        int candtakenumbers = int.Parse(DataManager.GetInstance().GetCanTakeSingleGoldFish().Split(',')[id - 3]);
        // If fewer claims have been made than are allowed, the row switches to claim mode with
        // anniu_2 and 领取. The note shows the claim count, or is hidden at zero.
        if (numbersb < candtakenumbers)
        {
            btn.SetState(UIButtonColor.State.Normal, true);
            btn.GetComponent<BoxCollider>().enabled = true;
            iscan = true;
            suo.gameObject.SetActive(true);
            if (numbersb > 0)
                suo.text = "已领取" + numbersb + "次";
            else
            {
                suo.gameObject.SetActive(false);
            }
            btn.normalSprite = "anniu_2";
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = "领取";
        }
        else if (numbersb == candtakenumbers)
        {
            btn.SetState(UIButtonColor.State.Normal, true);
            btn.GetComponent<BoxCollider>().enabled = true;
            suo.gameObject.SetActive(true);
            btn.normalSprite = "anniu_1";
            iscan = false;
            if (numbersb > 0)
                suo.text = "已领取" + numbersb + "次";
            else
            {
                suo.gameObject.SetActive(false);
            }
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = "充值";
        }

	}


    private void OnClick(GameObject obj)
    {
        if (obj.name == "btn")
        {
            // The mode comes only from the label text that Reset writes, so both places must use
            // the same "充值" string.
            if (obj.transform.FindChild("Label").GetComponent<UILabel>().text != "充值")
            {
                if (iscan)
                {
                    // Get reads cat levels and grants first, then DataManager is updated, then
                    // Reset redraws. A cat just raised to max level therefore now shows as
                    // goldfish.
                    Get();
                    DataManager.GetInstance().BuyTakeSingleGoldFishGift(thisid - 2);
                    Reset(rewardas, thisid);

                    // The count is read again after Reset, so the note shows even if Reset took
                    // neither branch and left it hidden.
                    int numbersb = int.Parse(DataManager.GetInstance().GetTakeSingleGoldFishGift().Split(',')[thisid - 3]);
                    if (numbersb > 0)
                    {
                        suo.text = "已领取" + numbersb + "次";
                        suo.gameObject.SetActive(true);
                    }
                    JiangliPanel.GetInstance().RefRedInfo();
                }
            }
            else
            {
                // In recharge mode the click opens the pay panel on this item and switches to the
                // shop background music.
                PayPanel.GetInstance().Show(true);
                PayPanel.GetInstance().ChoosePayItem(thisid);


                SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs", 1f);
            }
        }
    }


	/// <summary>
	/// Grants the row's rewards. Each max-level cat becomes a goldfish reward with target 0, sized
	/// by its quality, whatever its count; other rewards pass through unchanged.
	/// </summary>
	public void Get()
	{
		List<rewardInfo> temp = new List<rewardInfo>();
		foreach(rewardInfo info in rewardas)
		{
			if (info.type == RewardType.CAT)
			{
				CatSave save = DataManager.GetInstance().GetCatSave(info.targetid);
				CatInfo info2 = DataManager.GetInstance().GetCat(info.targetid);
				if (save.lv < GameManager.catmaxlevel)
				{//猫咪不满级
					temp.Add(info);
				}
				else
				{//猫咪满了 金鱼干代替
					rewardInfo ri = new rewardInfo();
					ri.type = RewardType.GOLDFISH;
					ri.count =GameManager.getreturnGoldFishByQuality(info2.quality);
					ri.targetid = 0;
					temp.Add(ri);
				}
			}
			else
			{
				temp.Add(info);
			}
		}




		// The converted list is shown first and then each entry is granted, so the notice matches
		// what the player receives.
		NoticeRewardPanel.GetInstance().refresh(temp);
		foreach (rewardInfo info1 in temp)
		{
			DataManager.GetInstance().GetReward(info1.type, info1.targetid, info1.count);
		}
	}
}
