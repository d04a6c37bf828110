/*
 * Plain, non-component view of one VIP gift row: up to three reward icons, a price, and a button
 * that either buys the gift for goldfish or opens the pay panel. The owner sets the transform
 * field before Init caches the children. Reset reads the VIPInfo's three comma-separated lists,
 * which run parallel by position, to fill the icons and pick the locked or buyable state. A button
 * click leads through a confirmation to PayYes, which grants the rewards through Get.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPGiftItem  {

	public Transform transform;
	UILabel [] jianglicount = new UILabel[3];
	UISprite[] jiangliicon = new UISprite[3];
	UILabel[] propname = new UILabel[3];
	UISprite[]	jianglibg = new UISprite[3];
	UISprite[] quality = new UISprite[3];
	UILabel name;
	UILabel cost;
	public UIButton btn;
	VIPInfo vip;
	/// <summary>
	/// True when the player's VIP level has reached this gift's id; Reset sets it.
	/// </summary>
	public bool iscan;
	public UILabel suo;
	public VIPGiftItem()
	{
		}
	/// <summary>
	/// Reward slots are the children jianglicon1 to jianglicon3, each holding a count, name,
	/// background, quality badge and arrow.
	/// </summary>
	public void Init() {
		name = transform.FindChild ("name").GetComponent<UILabel> ();
		cost = transform.FindChild ("price").GetComponent<UILabel> ();
		btn = transform.FindChild ("btn").GetComponent<UIButton> ();
		suo = transform.FindChild ("suo").GetComponent<UILabel> ();
		btn.GetComponent<UIEventListener> ().onClick += OnClick;
		for (int i=0;i<3;i++) {
						jianglicount [i] = transform.FindChild ("jianglicon"+(i+1)).FindChild ("jianglicount"+(i+1)).GetComponent<UILabel> ();
			jiangliicon[i] = transform.FindChild ("jianglicon"+(i+1)).GetComponent<UISprite>();
			jianglibg [i] = transform.FindChild ("jianglicon"+(i+1)).FindChild ("Sprite").GetComponent<UISprite> ();
			propname[i] = transform.FindChild ("jianglicon"+(i+1)).FindChild ("name").GetComponent<UILabel>();
			quality[i]=transform.FindChild ("jianglicon"+(i+1)).FindChild ("quality").GetComponent<UISprite>();
				}
	}
	public void Reset(VIPInfo v) {
		vip = v;
		name.text = "VIP"+v.id;
		cost.text = ""+v.price+"金鱼干";
		// rewardtype, targetid and count are parallel lists; rewardtype "0,2" with count "500,3"
		// fills two slots and leaves the third hidden. targetid and count need at least as many
		// entries as rewardtype, or indexing throws.
		string[] reward = v.rewardtype.Split (',');
		string[] reward1 = v.targetid.Split (',');
		string[] reward2 = v.count.Split (',');
		// j advances once per loop pass, so it always equals i here.
		int j = 0;  
		for (int i=0;i<3;i++) {
						jianglicount [i].gameObject.SetActive (false);
				}
		for (int i=0;i<3;i++) {
			jiangliicon[i].gameObject.SetActive (false);
				}
		for (int i=0;i<3;i++) {
			jianglibg [i].gameObject.SetActive (false);
				}
		suo.gameObject.SetActive (false);
		// Only the first three entries are shown; later ones are skipped here.
		for (int i=0;i<reward.Length;i++) {
			if(i>2)
				break;
			GameObject arrow = transform.FindChild("jianglicon"+(i+1)+"/arrow").gameObject;
			arrow.SetActive(false);
			propname[j].text = GameManager.GetRewardTypeName((RewardType)(int.Parse (reward[i])),int.Parse(reward1[i]));
			jianglibg[j].gameObject.SetActive(true);
			jianglicount[j].text = ""+reward2[i];
			jiangliicon[j].gameObject.SetActive(true);
			jianglicount[j].gameObject.SetActive(true);
			// Layout is reset for every slot before the type branches, because the cat branch
			// moves these widgets and a slot reused for another type must be put back.
			propname[j].transform.localPosition = new Vector3(-2,-50.58f);
			jianglicount[j].transform.localPosition = new Vector3(25,-19);
			jianglicount[j].pivot = UIWidget.Pivot.Right;
			jiangliicon[j].gameObject.transform.GetComponent<UISprite>().width = 64;
			jiangliicon[j].gameObject.transform.GetComponent<UISprite>().height = 64;
			quality[j].gameObject.SetActive(false);
			nguisprite sprite;
			sprite = new nguisprite();
				if(int.Parse(reward[i])==0)
				{
				sprite = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH,0);
			}else if(int.Parse(reward[i])==1)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.SILVERFISH,0);
			}
			else if(int.Parse(reward[i])==2)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.CAN,0);
			}
			else if(int.Parse(reward[i])==3)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.NUT,int.Parse(reward1[i]));
				Nut n=DataManager.GetInstance().getNutInfo(int.Parse(reward1[i]));
				quality[j].gameObject.SetActive(true);
				quality[j].spriteName="level"+n.quality.ToString().ToLower();
				quality[j].MakePixelPerfect();
				quality[j].transform.localScale = new Vector3(0.6f,0.6f,1);
			}
			else if(int.Parse(reward[i])==4)
			{
				// A cat below the max level shows as itself, with an arrow and a quality badge. A
				// maxed cat shows as the goldfish it turns into, with the amount taken from its
				// quality, matching what Get grants.
				CatSave cs=DataManager.GetInstance().GetCatSave(int.Parse(reward1[i]));
				CatInfo c = DataManager.GetInstance().GetCat(int.Parse (reward1[i]));
				if(cs.lv<GameManager.catmaxlevel){
					jianglicount[j].pivot=UIWidget.Pivot.Center;
					jianglicount[j].transform.localPosition = new Vector3(10,-63.4f);
					propname[j].transform.localPosition = new Vector3(0,-43);
					arrow.SetActive(true);
					sprite = GameManager.GetRewardTypeSprite(RewardType.CAT,int.Parse(reward1[i]));
					jianglicount[j].text = ""+reward2[i];
					jiangliicon[j].gameObject.SetActive(true);
					jiangliicon[j].gameObject.transform.GetComponent<UISprite>().width = 58;
					jiangliicon[j].gameObject.transform.GetComponent<UISprite>().height = 58;
					quality[j].gameObject.SetActive(true);
					quality[j].spriteName="level"+c.quality.ToString().ToLower();
					quality[j].MakePixelPerfect();
					quality[j].transform.localScale = new Vector3(0.6f,0.6f,1);
						}
				else{
					sprite = GameManager.GetRewardTypeSprite(RewardType.GOLDFISH,0);
					jianglicount[j].text = ""+GameManager.getreturnGoldFishByQuality(c.quality);
					propname[j].text = "金鱼干";
				}
			}
				else if(int.Parse(reward[i])==5)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY01,int.Parse(reward1[i]));
			}
			else if(int.Parse(reward[i])==6)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY02,int.Parse(reward1[i]));
			}
			else if(int.Parse(reward[i])==7)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.ACCOUNTTOY03,int.Parse(reward1[i]));
			}
			else if(int.Parse(reward[i])==10)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.REFRESHTICKET,0);
			}
			else if(int.Parse(reward[i])==11)
			{
				sprite = GameManager.GetRewardTypeSprite(RewardType.ROPE,0);
			} else if (int.Parse (reward [i]) == 12) {
				sprite = GameManager.GetRewardTypeSprite (RewardType.ACOUNTTOYGROUP, 0);
			}else {
				sprite = GameManager.GetRewardTypeSprite((RewardType)(int.Parse (reward[i])),0);
			}
				jiangliicon[j].atlas=GameManager.getAtlasByName(sprite.atlasname);
			jiangliicon[j].spriteName = sprite.spritename;
			jianglibg[j].spriteName = sprite.dispritename;
			propname[j].color = sprite.fontColor;
			j++;
		}
		// Locked while the VIP level is below the gift's id: level 2 with gift 3 gives 2 <= 2, so
		// the button reads 充值 and the lock label shows.
		if (DataManager.GetInstance ().GetVIPLevel () <= vip.id - 1) {
			btn.SetState(UIButtonColor.State.Normal,true);
			btn.GetComponent<BoxCollider>().enabled = true;
			btn.transform.FindChild ("Label").GetComponent<UILabel>().text = "充值";
			btn.normalSprite = "anniu_1";
			suo.text = "VIP"+vip.id+"解锁";
			suo.gameObject.SetActive(true);
			iscan = false;
		} else {
			btn.SetState(UIButtonColor.State.Normal,true);
			btn.transform.FindChild("Label").GetComponent<UILabel>().text = "立即购买";
			btn.normalSprite = "anniu_2";
			btn.GetComponent<BoxCollider>().enabled = true;
			btn.gameObject.SetActive(true);
			iscan = true;
				}
		}
	public void Get()
	{
		// Unlike Reset, which shows only the first three entries, this grants every entry.
		string[] reward = vip.rewardtype.Split (',');
		string[] reward1 = vip.targetid.Split (',');
		string[] reward2 = vip.count.Split (',');
		List<rewardInfo> list = new List<rewardInfo>();
		for (int i=0;i<reward.Length;i++) {
			// Cat levels are read before any reward is granted, so a cat earlier in this same list
			// does not change the choice.
			if((RewardType)int.Parse(reward[i])==RewardType.CAT)
			{
					CatSave cs=DataManager.GetInstance().GetCatSave(int.Parse(reward1[i]));
					if(cs.lv<GameManager.catmaxlevel){
						rewardInfo r = new rewardInfo();
						r.count = int.Parse(reward2[i]);
						r.targetid = int.Parse(reward1[i]);
						r.type = RewardType.CAT;
						list.Add(r);
							}
					else{
						CatInfo c = DataManager.GetInstance().GetCat(int.Parse(reward1[i]));
						rewardInfo r = new rewardInfo();
						r.count = GameManager.getreturnGoldFishByQuality(c.quality);
						r.targetid = 0;
						r.type = RewardType.GOLDFISH;
						list.Add(r);
					}
						}
			else{
			rewardInfo r = new rewardInfo();
			r.count = int.Parse(reward2[i]);
			r.targetid = int.Parse(reward1[i]);
			r.type = (RewardType)int.Parse(reward[i]);
			list.Add(r);
					}
				}
	// The reward notice gets the list before DataManager grants each entry.
	NoticeRewardPanel.GetInstance().refresh(list);
		foreach (rewardInfo r in list) {
			DataManager.GetInstance().GetRewardGift(r.type,r.targetid,r.count);
		}
	}
	void PayYes()
	{
		// Get runs before BuyVIPGift records the purchase; the activity and reward panels refresh
		// afterwards.
		if (GameManager.IsMoneyEnough (CostType.GOLDFISH, vip.price, true)) {
			Get();
			DataManager.GetInstance ().BuyVIPGift(vip.id);
			ActivityPanel.GetInstance().RefVipGift();
			JiangliPanel.GetInstance().RefRedInfo();
						}
	}
	void OnClick (GameObject obj)
	{
		if (obj.name == "btn") {
			// The branch is picked by the button's label text, which Reset sets to 充值 for locked
			// gifts.
			if(obj.transform.FindChild("Label").GetComponent<UILabel>().text!="充值")
			{
				// Goldfish are checked before the confirmation opens, and PayYes checks again with
				// the other flag once the player confirms.
				if(!GameManager.IsMoneyEnough(CostType.GOLDFISH,vip.price,false))
					return ;
				NoticePanel.GetInstance().Notice04(PayYes,null,"是否确认购买",CostType.GOLDFISH,vip.price);
			}
			else{
				// Locked gifts open the pay panel and switch the background music.
				PayPanel.GetInstance().Show(true);
				SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs",1.0f);
				}
		}
	
	}

}
