/*
 * One slot in the mystery shop, wrapping a Transform whose named children Init caches and whose
 * button it hooks to OnClick. Reset stores the Mystery and clears the bought state before filling
 * name, icon, count, price, quality frame and tag; RefInfo redraws and then re-applies the bought
 * state from the save. A purchase goes from OnClick through a confirm dialog to Yes, which
 * charges, grants the reward, marks the slot bought and advances a daily mission. The active state
 * of the "have" child is what marks a slot as bought.
 */
using UnityEngine;

public class MagicShopItem
{
	public Transform transform;
	private UISprite zhiliang1;
	private UISprite zhiliang2;
	private UISprite icon;
	private UISprite yigoumai;
	private UIButton changgebtn;
	private UILabel name;
	private UILabel cost;
	private UILabel count;
	private UILabel des;
	/// <summary>
	/// Set only by Reset; OnClick and Yes read its price and id, so Reset must run before the slot
	/// can be bought.
	/// </summary>
	private Mystery mystery;
	private UILabel yigoumailab;
	private UISprite jiantou;
	private GameObject bgbetter;
	private UISprite iconbg;
	private UISprite quality;

	public void Init()
	{
		zhiliang1 = transform.FindChild ("bg/zhiliang1").GetComponent<UISprite> ();
		zhiliang2 = transform.FindChild ("bg/zhiliang2").GetComponent<UISprite> ();
		icon = transform.FindChild ("icon").GetComponent<UISprite> ();
		yigoumailab = transform.FindChild ("yigoumailab").GetComponent<UILabel> ();
		name = transform.FindChild ("name").GetComponent<UILabel> ();
		count = transform.FindChild ("count").GetComponent<UILabel> ();
		des = transform.FindChild ("des").GetComponent<UILabel> ();
		changgebtn = transform.FindChild ("btn").GetComponent<UIButton> ();
		jiantou = transform.FindChild ("jiantou").GetComponent<UISprite> ();
		cost = transform.FindChild ("cost").GetComponent<UILabel> ();
		yigoumai = transform.FindChild ("yigoumai").GetComponent<UISprite> ();
		yigoumai.gameObject.SetActive (false);
		yigoumailab.gameObject.SetActive (false);
		iconbg = transform.FindChild ("iconbg").GetComponent<UISprite> ();
		quality = transform.FindChild ("quality").GetComponent<UISprite> ();
		bgbetter=transform.FindChild("bg (2)").gameObject;
		changgebtn.GetComponent<UIEventListener>().onClick+=OnClick;
	}
	
	/// <summary>
	/// Bought state: shows "have", which OnClick checks, swaps the price for the "已购买" label, and
	/// disables and hides the button.
	/// </summary>
	public void Hide()
	{
		transform.FindChild ("have").gameObject.SetActive (true);
		cost.gameObject.SetActive (false);
		yigoumailab.text = "已购买";
		yigoumailab.gameObject.SetActive (true);
		changgebtn.SetState (UIButtonColor.State.Disabled, true);
		changgebtn.gameObject.SetActive (false);

	}
	
	public void ShowInfo()
	{
		name.gameObject.SetActive (true);
		cost.gameObject.SetActive (true);
		icon.gameObject.SetActive (true);
		yigoumai.gameObject.SetActive (false);
		yigoumailab.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Unlike RefInfo, this clears "have" and re-shows the button, so a slot reused for a new item
	/// starts unbought.
	/// </summary>
	public void Reset(Mystery m)
	{
		transform.FindChild ("have").gameObject.SetActive (false);
		changgebtn.gameObject.SetActive (true);
		mystery = m;
		ShowInfo ();
		refreshinfo(m);
	}
	
	public void RefInfo(Mystery m)
	{
		MysterySave ms = DataManager.GetInstance ().GetMysterySave (m.id);
		ShowInfo ();
		refreshinfo(m);
		// A save with hasBuy == 1 puts the slot back into the bought state after the redraw.
		if(ms.hasBuy == 1)
		{
			Hide();
		}
	}
	
	private void refreshinfo(Mystery m)
	{
		// The frame and highlight are reset first because the checks below only switch them on.
		bgbetter.SetActive(false);
		zhiliang1.gameObject.SetActive (true);
		zhiliang2.gameObject.SetActive (false);
		MysterySave ss = DataManager.GetInstance ().GetMysterySave (m.id);
		nguisprite n = GameManager.GetRewardTypeSprite (m.rewardtype, ss.targetid);
		name.text=GameManager.GetRewardTypeName(m.rewardtype,ss.targetid);
		des.text=GameManager.GetMagicShopRewardDes(m.rewardtype,ss.targetid);
		count.gameObject.SetActive (true);
		iconbg.spriteName = n.dispritename;
		// Cats show an arrow, no count, and take their name from the cat's own data instead of the
		// generic reward name.
		if(m.rewardtype == RewardType.CAT)
		{
			jiantou.gameObject.SetActive(true);
			count.text=string.Empty;
			CatInfo c = DataManager.GetInstance().GetCat(ss.targetid);
			name.text=c.catname;
		}
		else
		{
			jiantou.gameObject.SetActive(false);
			count.text=string.Empty+(m.count);
		}

		//品質icon
		if(m.rewardtype == RewardType.CAT)
		{
			CatInfo c = DataManager.GetInstance().GetCat(ss.targetid);
			// Quality above 1 swaps to the second frame; for cats, 3 or more also shows the
			// highlight background. The quality sprite is "level" plus the lower-cased quality
			// enum name.
			if((int)c.quality>1)
			{
				zhiliang1.gameObject.SetActive (false);
				zhiliang2.gameObject.SetActive (true);
			}
			if((int)c.quality>=3)
			{
				bgbetter.SetActive(true);
			}
			quality.gameObject.SetActive(true);
			quality.spriteName="level"+c.quality.ToString().ToLower();
		}
		else if(m.rewardtype == RewardType.NUT)
		{
			Nut n1=DataManager.GetInstance().getNutInfo(ss.targetid);
			if((int)n1.quality>1)
			{
				zhiliang1.gameObject.SetActive (false);
				zhiliang2.gameObject.SetActive (true);
			}
			quality.gameObject.SetActive(true);
			quality.spriteName="level"+n1.quality.ToString().ToLower();
		}
		else
		{
			quality.gameObject.SetActive(false);
		}


		cost.text = string.Empty + m.price;
		icon.atlas = GameManager.getAtlasByName (n.atlasname);
		icon.spriteName = n.spritename;
		icon.MakePixelPerfect ();
		// Scale is set after MakePixelPerfect: 0.9 for cats and 1 for everything else.
		if(m.rewardtype == RewardType.CAT)
		{
			icon.transform.localScale=Vector3.one*0.9f;
		}
		else
		{
			icon.transform.localScale=Vector3.one*1f;
		}
		quality.MakePixelPerfect ();
		
		
		// Re-enables the button and its collider, since Hide may have disabled the button on an
		// earlier use of this slot.
		changgebtn.SetState (UIButtonColor.State.Normal, true);
		changgebtn.GetComponent<BoxCollider> ().enabled = true;
		transform.FindChild("biaoqian/Sprite_1").gameObject.SetActive(false);
		transform.FindChild("biaoqian/Sprite_2").gameObject.SetActive(false);
		transform.FindChild("biaoqian/Sprite_3").gameObject.SetActive(false);


		// Tag values 1 to 3 each show one sprite, and tag 1 also shows the highlight; any other
		// value shows no tag.
		if(m.BiaoQian==1)
		{
			transform.FindChild("biaoqian/Sprite_1").gameObject.SetActive(true);
			bgbetter.SetActive(true);
		}
		else if(m.BiaoQian==2)
		{
			transform.FindChild("biaoqian/Sprite_2").gameObject.SetActive(true);
		}else if(m.BiaoQian==3)
		{
			transform.FindChild("biaoqian/Sprite_3").gameObject.SetActive(true);
		
		}
	}

	void Yes()
	{
		// Money is checked again at confirm time; the save is read after BuyShop so the reward
		// uses its targetid.
		if(GameManager.IsMoneyEnough(CostType.GOLDFISH,mystery.price,true)==true)
		{
			DataManager.GetInstance().BuyShop(mystery.id);

			MysterySave ss = DataManager.GetInstance().GetMysterySave (mystery.id);
			if(mystery.rewardtype!=RewardType.CAT)
			{
				// Cat rewards skip this success notice.
				NoticePanel.GetInstance().Notice02("兑换成功");
			}
			DataManager.GetInstance().GetReward(mystery.rewardtype,ss.targetid,mystery.count);

			SoundManager.GetInstance().PlaySound("getsomething") ;
			Hide();
			// Only the first saved daily mission of type 19 is advanced by one, and the red points
			// are then recomputed.
			foreach(DailyBagSave a in DataManager.GetInstance().catsavedata.dailybagssave)
			{
				DailyMission d = DataManager.GetInstance().GetDailyMission(a.id);
				if(d.type==19)
				{
					DataManager.GetInstance().DailyCount(d.id,1);
					JiangliPanel.GetInstance().RefRedInfo();
					break;
				}
			}
		}
	}

	void OnClick(GameObject obj)
	{
		if(transform.FindChild("have").gameObject.activeSelf==true)
		{
			NoticePanel.GetInstance().Notice01("已经购买此商品");
		}
		else
		{
			if(GameManager.IsMoneyEnough(CostType.GOLDFISH,mystery.price,false)==true)
			{
				// The confirm dialog opens only when the player can afford the price; Yes runs
				// when it is accepted.
				NoticePanel.GetInstance().Notice04(Yes,null,"是否确认兑换此商品?",CostType.FREE,1);
			}
		}

	}
}
