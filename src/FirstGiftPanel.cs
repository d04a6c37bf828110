/*
 * Runs a three-offer gift panel: a first-charge reward claim, a gift bought through GSDKpay, and a
 * second gift bought through GSDKpay or, on the internal network platform, with goldfish. Refresh
 * calls Init once, which wires clicks, fills prices and centres the price rows, then restyles the
 * three buttons from account flags. TV navigation moves between item1..item3 through ControlUITV
 * and TVBtn callbacks, with nowChooseItem remembering the last item so backToItems can return to
 * it. OnClick dispatches on object names, and claims end by calling Refresh again.
 */
using UnityEngine;
using System.Collections.Generic;
using GSDKUnityLib;

public class FirstGiftPanel : PanelBase
{
	private Transform firstgift;
	private Transform gift01;
	private Transform gift02;
	/// <summary>
	/// Refresh checks this so that Init runs only once through that path, since each run of Init
	/// adds click handlers and moves the price rows.
	/// </summary>
	bool isInit = false;

	ControlUITV itemList;
	/// <summary>
	/// Last focused or clicked item; backToItems and itemTvOnUp do nothing while it is null.
	/// </summary>
	TVBtn nowChooseItem;
	List<TVBtn> itemArray = new List<TVBtn>();
	private static FirstGiftPanel _instance =new FirstGiftPanel();
	public static FirstGiftPanel GetInstance()
	{
		return _instance;
	}
	public void Init()
	{
		transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;


		firstgift = transform.FindChild("firstgift");
		firstgift.FindChild("btn").GetComponent<UIEventListener>().onClick += OnClick;

		gift01 = transform.FindChild("gift01");
		gift02 = transform.FindChild("gift02");

		isInit = true;
		transform.FindChild("gift01/btn1").GetComponent<UIEventListener>().onClick += OnClick;
		transform.FindChild("gift02/btn2").GetComponent<UIEventListener>().onClick += OnClick;

		initUITV();
		// Price comes from prop entry 14, or 16 on the internal platform; OnClick's btn1 branch
		// picks the same entry so its prompt matches this label.
		string[] price = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().prop[14][1]));

		// The quantity labels carry the counts of GetGift01AwardForInternal here (10, 20, 1) and
		// of GetGift01Award in the else branch (20, 50, 2).
		if (GameManager.IsInternalNetworkPlatform)
		{
			price = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().prop[16][1]));


			gift01.FindChild("item/Label (1)").GetComponent<UILabel>().text = "X10";
			gift01.FindChild("item (3)/Label (1)").GetComponent<UILabel>().text = "X20";
			gift01.FindChild("item (2)/Label (1)").GetComponent<UILabel>().text = "X1";
		}
		else
		{
			gift01.FindChild("item/Label (1)").GetComponent<UILabel>().text = "X20";
			gift01.FindChild("item (3)/Label (1)").GetComponent<UILabel>().text = "X50";
			gift01.FindChild("item (2)/Label (1)").GetComponent<UILabel>().text = "X2";

			gift01.FindChild("item/Label").GetComponent<UILabel>().text = GameManager.GetRewardTypeName(RewardType.NUT, 1);
			nguisprite tempspritename = new nguisprite();
			tempspritename = GameManager.GetRewardTypeSprite(RewardType.NUT, 1);
			gift01.FindChild("item/Sprite").GetComponent<UISprite>().atlas = GameManager.getAtlasByName(tempspritename.atlasname);
			gift01.FindChild("item/Sprite").GetComponent<UISprite>().spriteName = tempspritename.spritename;

		}


		GameObject parent = gift01.FindChild("Label_des").gameObject;
		UILabel priceLabel0 = parent.transform.FindChild("Label_4").GetComponent<UILabel>();
		UILabel priceLabel1 = parent.transform.FindChild("Label_5").GetComponent<UILabel>();

		// Element 0 of the price is tested against "RMB": RMB gets a fixed suffix, and any other
		// value is itself the suffix with "!" added.
		if (price[0] == "RMB")
		{
			priceLabel0.text = price[1];
			priceLabel1.text = "元!";
		}
		else
		{
			priceLabel0.text = price[1];
			priceLabel1.text = price[0] + "!";
		}

		// Each amount character past the first moves the suffix 31 right of 176.2, and each suffix
		// character past two adds 30 width; the row then shifts left by half of both, but only
		// when the amount has more than one character. Example: amount "30" with suffix "USD!"
		// puts the suffix at 207.2 and shifts the row left by 15.5 + 30 = 45.5.
		float moreWidth = 0f;
		if (priceLabel1.text.Length > 2)
		{
			moreWidth = 30f * (priceLabel1.text.Length - 2);
		}
		priceLabel1.transform.localPosition = new Vector2(176.2f + 31f * (priceLabel0.text.Length - 1), priceLabel1.transform.localPosition.y);
		if (priceLabel1.transform.localPosition.x > 176.2f)
		{
			parent.transform.localPosition = new Vector2(parent.transform.localPosition.x - (priceLabel1.transform.localPosition.x - 176.2f) / 2 - moreWidth / 2, parent.transform.localPosition.y);
		}


		// The internal platform shows the goldfish description and skips the price lookup;
		// elsewhere prop entry 15 prices gift 2, as in OnClick's cyberTV prompt.
		if (GameManager.IsInternalNetworkPlatform)
		{
			gift02.FindChild("Label_des").gameObject.SetActive(false);
			gift02.FindChild("Label_des_goldfish").gameObject.SetActive(true);
		}
		else
		{
			gift02.FindChild("Label_des").gameObject.SetActive(true);
			gift02.FindChild("Label_des_goldfish").gameObject.SetActive(false);

			string[] price2 = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().prop[15][1]));

			GameObject parent2 = gift02.FindChild("Label_des").gameObject;
			UILabel priceLabel2_0 = parent2.transform.FindChild("Label_2").GetComponent<UILabel>();
			UILabel priceLabel2_1 = parent2.transform.FindChild("Label_3").GetComponent<UILabel>();

			if (price2[0] == "RMB")
			{
				priceLabel2_0.text = price2[1];
				priceLabel2_1.text = "元";
			}
			else
			{
				priceLabel2_0.text = price2[1];
				priceLabel2_1.text = price2[0];
			}

			// Same centring with base 25.7, 20.7 per extra amount character and one free suffix
			// character; amount "12" with suffix "USD" puts the suffix at 46.4 and shifts the row
			// left by 10.35 + 30 = 40.35.
			float moreWidth2 = 0f;
			if (priceLabel2_1.text.Length > 1)
			{
				moreWidth2 = 30f * (priceLabel2_1.text.Length - 1);
			}
			priceLabel2_1.transform.localPosition = new Vector2(25.7f + 20.7f * (priceLabel2_0.text.Length - 1), priceLabel2_1.transform.localPosition.y);
			if (priceLabel2_1.transform.localPosition.x > 25.7f)
			{
				parent2.transform.localPosition = new Vector2(parent2.transform.localPosition.x - (priceLabel2_1.transform.localPosition.x - 25.7f) / 2 - moreWidth2 / 2, parent2.transform.localPosition.y);
			}
		}
	}
	/// <summary>
	/// Binds children item1..item3 to the TV focus and click callbacks and to touch clicks;
	/// itemArray is cleared first so its indices match the three children.
	/// </summary>
	void initUITV()
	{
		itemList = transform.GetComponent<ControlUITV>();
		itemList.upAction = itemTvOnUp;

		itemArray.Clear();
		for (int i = 0; i < 3; i++)
		{
			itemArray.Add(transform.FindChild("item" + (i + 1)).GetComponent<TVBtn>());
			itemArray[i].touchToOnClick = false;
			itemArray[i].tvonchoose = itemTvOnChoose;
			itemArray[i].tvonclick = itemTvOnClick;
			itemArray[i].transform.GetComponent<UIEventListener>().onClick += itemOnClick;
		}
	}
	/// <summary>
	/// Records the focused item, sends it an OnClick message and shows the "Sprite (1)" child on
	/// that item only.
	/// </summary>
	void itemTvOnChoose(System.Object obj)
	{
		nowChooseItem = (TVBtn)obj;
		nowChooseItem.gameObject.SendMessage("OnClick");
		for (int i = 0; i < itemArray.Count; i++)
		{
			if (nowChooseItem == itemArray[i])
			{
				itemArray[i].transform.FindChild("Sprite (1)").gameObject.SetActive(true);
			}
			else
			{
				itemArray[i].transform.FindChild("Sprite (1)").gameObject.SetActive(false);
			}
		}

	}
	void itemTvOnUp(System.Object obj)
	{
		if (nowChooseItem != null)
		{
			itemTvOnClick(nowChooseItem);
		}
	}
	/// <summary>
	/// Moves navigation into the first object in the item's UIToggledObjects.activate. A target
	/// without ControlUITV is ignored; otherwise its DefaultUITV, if set, takes focus, and its down
	/// and back actions return to this list through backToItems. Panels after this one are removed
	/// before the target is added.
	/// </summary>
	void itemTvOnClick(System.Object obj)
	{
		GameObject toPanel = ((TVBtn)obj).transform.GetComponent<UIToggledObjects>().activate[0];
		ControlUITV toControlUITV = null;
		if (toPanel.GetComponent<ControlUITV>() != null)
		{
			toControlUITV = toPanel.GetComponent<ControlUITV>();
		}
		else
		{
			return;
		}

		if (toControlUITV.DefaultUITV != null)
		{
			toControlUITV = toControlUITV.DefaultUITV;
		}

		toControlUITV.downAction = backToItems;
		toControlUITV.backAction = backToItems;

		UIControl.NowShowControlUITV.showChooseBtn(false);
		UIControl.GetInstance().DeleteAfterPanelUITV(transform.gameObject);
		UIControl.GetInstance().AddPanelUITV(toPanel);
	}
	/// <summary>
	/// Touch path: finds the item by GameObject name and acts only when it differs from the current
	/// choice, so tapping the same item again does nothing; the list panel is then re-added with
	/// the new choice focused.
	/// </summary>
	void itemOnClick(GameObject obj)
	{
		for (int i = 0; i < itemArray.Count; i++)
		{
			if (obj.name == itemArray[i].gameObject.name)
			{
				if (nowChooseItem == null || nowChooseItem != itemArray[i])
				{
					nowChooseItem = itemArray[i];
					UIControl.NowShowControlUITV.showChooseBtn(false);
					nowChooseItem.gameObject.SendMessage("OnClick");
					if (nowChooseItem.tvonclick != null)
					{
						UIControl.GetInstance().DeleteAfterPanelUITV(transform.gameObject);
						itemList.ChangeChooseBtn(nowChooseItem);
						UIControl.GetInstance().AddPanelUITV(itemList.gameObject);
					}
				}
			}
		}
	}
	/// <summary>
	/// Makes the last chosen item the list's initial button, closes that item's target panel and
	/// plays a move sound.
	/// </summary>
	void  backToItems(System.Object obj)//返回到道具界面
	{
		if (nowChooseItem != null)
		{
			GameObject defaultPanel = nowChooseItem.transform.GetComponent<UIToggledObjects>().activate[0];
			UIControl.NowShowControlUITV.showChooseBtn(false);
			itemList.SetInitChooseBtn(nowChooseItem);
			UIControl.GetInstance().ClosePanelUITV(defaultPanel);


			SoundManager.GetInstance().PlaySound("onMove");
		}
	}
	/// <summary>
	/// The red point needs a positive GetTotalMouth() and an untaken first gift, and is sent to two
	/// other panels. The first button has three states: zero GetTotalMouth() (a go-to-shop label,
	/// matching OnClick's shop branch), claimable, or claimed when account.takefirstmoneygift is 1.
	/// </summary>
	public void Refresh()
	{
		bool needShowRedPoint = DataManager.GetInstance().GetTotalMouth() > 0 && DataManager.GetInstance().GetTakeFirstMoneyGift() == 0;
		if (!isInit)
		{
			Init();
		}
		OutSideOperationPanel.GetInstance().RefreshRedPointFirst(needShowRedPoint);
		HouseOperationPanel.GetInstance().RefreshRedPointFirst(needShowRedPoint);
		if (DataManager.GetInstance().GetTotalMouth() > 0)
		{
			if (DataManager.GetInstance().catsavedata.account.takefirstmoneygift == 1)
			{
				firstgift.FindChild("btn").GetComponent<UISprite>().spriteName = "anniu04_02";
				firstgift.FindChild("btn").FindChild("Label").GetComponent<UILabel>().text = "已领取";
			}
			else
			{
				firstgift.FindChild("btn").GetComponent<UISprite>().spriteName = "anniu04";
				firstgift.FindChild("btn").FindChild("Label").GetComponent<UILabel>().text = "领取";
			}
		}
		else
		{
			firstgift.FindChild("btn").GetComponent<UISprite>().spriteName = "anniu04";
			firstgift.FindChild("btn").FindChild("Label").GetComponent<UILabel>().text = "立即前往";
		}

		// Once buyGift01 or buyGift02 is non-zero the button shows the bought style, and OnClick
		// ignores it.
		if (DataManager.GetInstance().catsavedata.account.buyGift01 == 0)
		{
			gift01.FindChild("btn1").FindChild("Label").GetComponent<UILabel>().text = "立即购买";
			gift01.FindChild("btn1").GetComponent<UISprite>().spriteName = "anniu04";
		}
		else
		{
			gift01.FindChild("btn1").FindChild("Label").GetComponent<UILabel>().text = "已购买";
			gift01.FindChild("btn1").GetComponent<UISprite>().spriteName = "anniu04_02";
		}

		if (DataManager.GetInstance().catsavedata.account.buyGift02 == 0)
		{
			gift02.FindChild("btn2").FindChild("Label").GetComponent<UILabel>().text = "购买";
			gift02.FindChild("btn2").GetComponent<UISprite>().spriteName = "anniu04";
		}
		else
		{
			gift02.FindChild("btn2").FindChild("Label").GetComponent<UILabel>().text = "已购买";
			gift02.FindChild("btn2").GetComponent<UISprite>().spriteName = "anniu04_02";
		}
	}

	/// <summary>
	/// NoticePanel confirmation callback; idx is the pay index given to Notice04 (15, 16 or 17
	/// here).
	/// </summary>
	public void PayYes(int idx)
	{
		GSDKpay.GetInstance().onpay(idx);
	}

	/// <summary>
	/// Names differ, so at most one branch acts. While the first gift is untaken, its button claims
	/// it when GetTotalMouth() is non-zero: the flag is set, the rewards are shown and granted one
	/// by one, and Refresh runs. Otherwise the button opens the pay panel, refreshing timers only
	/// for the first shop codes "001" or "019".
	/// </summary>
	void OnClick(GameObject obj)
	{
		if (obj.name == "btn" && DataManager.GetInstance().GetTakeFirstMoneyGift() == 0)
		{
			if (DataManager.GetInstance().GetTotalMouth() != 0)
			{
				DataManager.GetInstance().SetTakeFirstMoneyGift();
				List<rewardInfo> listRewardInfo = GetTakeFirstMoneyGiftAward();
				NoticeRewardPanel.GetInstance().refresh(listRewardInfo, "首充礼包");
				foreach (rewardInfo item in listRewardInfo)
				{
					DataManager.GetInstance().GetRewardGift(item.type, item.targetid, item.count);
				}

				Refresh();
			}
			else
			{
				if (GSDKpay.GetInstance().myShopList[0][0] == "001")
				{
					PayPanel.GetInstance().RefSuperYueKaTime();
					PayPanel.GetInstance().RefYuekeTime();
				}
				else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
				{
					PayPanel.GetInstance().RefWeekCardTime();
					PayPanel.GetInstance().RefSuperWeekCard();
				}

				PayPanel.GetInstance().transform.FindChild("propitems").GetComponent<ControlUITV>().SetInitChooseBtn();
				PayPanel.GetInstance().Show(true);
				SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs", 1);
			}
		}
		// Panels after this one are deleted before this one is closed.
		if (obj.name == "CloseBtn")
		{
			Show(false);
			UIControl.GetInstance().DeleteAfterPanelUITV(FirstGiftPanel.GetInstance().transform.gameObject);
			UIControl.GetInstance().ClosePanelUITV(FirstGiftPanel.GetInstance().transform.gameObject);
		}
		// On cyberTV a confirmation shows "￥" plus the amount for RMB, or price element 2
		// otherwise, before paying; other channels pay at once. Pay index is 17 on the internal
		// platform, else 15.
		if (obj.name == "btn1" && DataManager.GetInstance().catsavedata.account.buyGift01 == 0)
		{
			if (GSDK.Instance.GSDKChannelName == "cyberTV")
			{
				string[] price = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().prop[GameManager.IsInternalNetworkPlatform ? 16 : 14][1]));
				string _price = string.Empty;
				if (price[0] == "RMB")
				{
					_price = "￥" + price[1];
				}
				else
				{
					_price = price[2];
				}
				if (GameManager.IsInternalNetworkPlatform)
				{
					NoticePanel.GetInstance().Notice04(PayYes, 17, null, "确认花费 " + _price + " 购买\n每日礼包", CostType.FREE, 0);
				}
				else
				{
					NoticePanel.GetInstance().Notice04(PayYes, 15, null, "确认花费 " + _price + " 购买\n每日礼包", CostType.FREE, 0);
				}
			}
			else
			{
				if (GameManager.IsInternalNetworkPlatform)
				{
					GSDKpay.GetInstance().onpay(17);
				}
				else
				{
					GSDKpay.GetInstance().onpay(15);
				}
			}
		}
		// Internal platform: confirm a 2888 goldfish spend handled by buygift2yes. cyberTV:
		// confirm a price from prop entry 15, then pay index 16. Others pay index 16 at once.
		if (obj.name == "btn2" && DataManager.GetInstance().catsavedata.account.buyGift02 == 0)
		{
			if (GameManager.IsInternalNetworkPlatform)
			{
				NoticePanel.GetInstance().Notice04(buygift2yes, null, "是否确认购买每日礼包", CostType.GOLDFISH, 2888);
			}
			else if (GSDK.Instance.GSDKChannelName == "cyberTV")
			{

				string[] price2 = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().prop[15][1]));
				string _price2 = string.Empty;
				if (price2[0] == "RMB")
				{
					_price2 = "￥" + price2[1];
				}
				else
				{
					_price2 = price2[2];
				}
				NoticePanel.GetInstance().Notice04(PayYes, 16, null, "确认花费 " + _price2 + " 购买\n每日礼包", CostType.FREE, 0);
			}
			else
			{
				GSDKpay.GetInstance().onpay(16);
			}
		}
	}

	/// <summary>
	/// Only when IsMoneyEnough returns true is gift 2 marked bought, its rewards shown and granted,
	/// and the panel refreshed; otherwise nothing happens here.
	/// </summary>
	void buygift2yes()
	{
		if (GameManager.IsMoneyEnough(CostType.GOLDFISH, 2888, true))
		{
			DataManager.GetInstance().SetGift02(true);
			List<rewardInfo> listRewardInfo = FirstGiftPanel.GetInstance().GetGift02Award();
			NoticeRewardPanel.GetInstance().refresh(listRewardInfo, "豪华猫咪礼包");
			foreach (rewardInfo item in listRewardInfo)
			{
				DataManager.GetInstance().GetRewardGift(item.type, item.targetid, item.count);
			}

			FirstGiftPanel.GetInstance().Refresh();
		}
		else
		{

		}
	}

	/// <summary>
	/// Focus starts on the first offer not yet used: item1 while the first gift is untaken, else
	/// item2 while gift 1 is unbought, else item3 while gift 2 is unbought; with all done the
	/// choice is unchanged. itemList is fetched here when unset, so Show does not depend on Init
	/// having run.
	/// </summary>
	public override void Show(bool b)
	{
		base.Show(b);
		if (b == true)
		{
			if (!itemList)
			{
				itemList = transform.GetComponent<ControlUITV>();
			}
			if (DataManager.GetInstance().GetTakeFirstMoneyGift() == 0)
			{
				itemList.SetInitChooseBtn(transform.FindChild("item1").GetComponent<TVBtn>());
			}
			else if (DataManager.GetInstance().catsavedata.account.buyGift01 == 0)
			{
				itemList.SetInitChooseBtn(transform.FindChild("item2").GetComponent<TVBtn>());
			}
			else if (DataManager.GetInstance().catsavedata.account.buyGift02 == 0)
			{
				itemList.SetInitChooseBtn(transform.FindChild("item3").GetComponent<TVBtn>());
			}
		}
	}

	private List<rewardInfo> GetTakeFirstMoneyGiftAward()
	{
		List<rewardInfo> list = new List<rewardInfo>();
		rewardInfo info = new rewardInfo();
		info.type = RewardType.CAT;
		info.targetid = 11;
		info.count = 20;
		list.Add(info);

		info.type = RewardType.CAT;
		info.targetid = 28;
		info.count = 40;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.GOLDFISH;
		info.count = 20;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.ACOUNTTOYGROUP;
		info.count = 20;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.CAN;
		info.count = 5;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.NUT;
		info.targetid = 1;
		info.count = 20;
		list.Add(info);

		return list;
	}

	public List<rewardInfo> GetGift01Award()
	{
		List<rewardInfo> list = new List<rewardInfo>();
		rewardInfo info = new rewardInfo();

		info.type = RewardType.EGGTICKET;
		info.targetid = 0;
		info.count = 2;
		list.Add(info);
		info = new rewardInfo();
		info.type = RewardType.NUT;
		info.targetid = 1;
		info.count = 20;
		list.Add(info);
		info = new rewardInfo();
		info.type = RewardType.ROPE;
		info.count = 5;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.GOLDFISH;
		info.count = 50;
		list.Add(info);

		return list;
	}
	/// <summary>
	/// Same shape as GetGift01Award with smaller counts, and NUT targetid 20 instead of 1.
	/// </summary>
	public List<rewardInfo> GetGift01AwardForInternal()
	{
		List<rewardInfo> list = new List<rewardInfo>();
		rewardInfo info = new rewardInfo();

		info.type = RewardType.EGGTICKET;
		info.targetid = 0;
		info.count = 1;
		list.Add(info);
		info = new rewardInfo();
		info.type = RewardType.NUT;
		info.targetid = 20;
		info.count = 10;
		list.Add(info);
		info = new rewardInfo();
		info.type = RewardType.ROPE;
		info.count = 5;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.GOLDFISH;
		info.count = 20;
		list.Add(info);

		return list;
	}
	public List<rewardInfo> GetGift02Award()
	{
		List<rewardInfo> list = new List<rewardInfo>();
		rewardInfo info = new rewardInfo();

		info.type = RewardType.CAT;
		info.targetid = 25;
		info.count = 40;
		list.Add(info);

		info.type = RewardType.CAT;
		info.targetid = 30;
		info.count = 40;
		list.Add(info);

		info.type = RewardType.CAT;
		info.targetid = 37;
		info.count = 40;
		list.Add(info);

		info.type = RewardType.CAT;
		info.targetid = 29;
		info.count = 40;
		list.Add(info);

		info.type = RewardType.CAT;
		info.targetid = 24;
		info.count = 40;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.GOLDFISH;
		info.count = 100;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.ACOUNTTOYGROUP;
		info.count = 50;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.ROPE;
		info.count = 20;
		list.Add(info);

		info = new rewardInfo();
		info.type = RewardType.NUT;
		info.targetid = 1;
		info.count = 20;
		list.Add(info);

		return list;
	}
}
