/*
 * Binds one achievement row. Init caches the child widgets by name and hooks the claim button.
 * Reset fills the name, icon, description and up to four rewards from an Achievement, then calls
 * SetJindu. SetJindu chooses between progress text, the claim button and the finished info marker,
 * using a counter that GetSwitchType picks by achievement type. Claiming records the take, grants
 * the rewards through Get, then either hides the row when it is the last achievement in the list
 * given to Reset or asks JiangliPanel to rebuild. transform must be set and Init called before
 * Reset.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

public class ChengjiuItem
{
	/// <summary>
	/// iscan is true while the claim button shows; isok is true once the row counts as finished.
	/// </summary>
	public bool iscan;
	public bool isok;
	public Transform transform;
	public int id;
	private UILabel name;
    private UILabel des;
	public UIButton btn;
	private Achievement dailymission;
	private UILabel jindu;
	private UISprite bg1;
	private UISprite icon;
	private GameObject info;
	/// <summary>
	/// achieves is the list passed to Reset; its last element is treated as the final achievement
	/// of the chain.
	/// </summary>
	private List<Achievement> achieves = new List<Achievement>();
	
	private UILabel[] jianglicount = new UILabel[4];
	private UISprite[] jiangliicon = new UISprite[4];

	public ChengjiuItem()
	{
	}
	public void Init()
	{
		transform.FindChild("btn").GetComponent<UIEventListener>().onClick += OnClick;
		for(int i=0; i<4; i++)
		{
			jianglicount[i] = transform.FindChild("jianglicount"+(i+1)).GetComponent<UILabel>();
			jiangliicon[i] = transform.FindChild("jianglicon"+(i+1)).GetComponent<UISprite>();
		}
		bg1 = transform.FindChild("bg1").GetComponent<UISprite>();
		icon = transform.FindChild("icon").GetComponent<UISprite>();
		name = transform.FindChild("name").GetComponent<UILabel>();
		des = transform.FindChild("des").GetComponent<UILabel>();
		btn = transform.FindChild("btn").GetComponent<UIButton>();
		jindu = transform.FindChild("jindu").GetComponent<UILabel>();
		info = transform.FindChild("info").gameObject;
	}
    public void Hide()
    {
        btn.gameObject.SetActive(false);
        iscan = false;
        isok = true;
        info.gameObject.SetActive(true);
        jindu.gameObject.SetActive(false);
    }
	public void Reset(Achievement d, List<Achievement> a)
    {
        dailymission = d;
        id = dailymission.type;
		achieves = a;
		name.text = d.name;
        icon.spriteName = d.image;
		icon.MakePixelPerfect();
		bg1.spriteName = JiangliPanel.GetInstance().GetBGname(d.quality);
		bg1.MakePixelPerfect();
		des.text = d.note1 + d.targetcount + d.note2;
		//物品
		for(int i=0; i<4; i++)
		{
			jianglicount[i].gameObject.SetActive(false);
		}
		for(int i=0; i<4; i++)
		{
			jiangliicon[i].gameObject.SetActive(false);
		}
		// rewardtype, targetid and count are parallel comma lists, and each i reads the same
		// position in all three.
		string[] type = d.rewardtype.Split(',');
		string[] tagid = d.targetid.Split(',');
		string[] count = d.count.Split(',');
		int iter = 0;
		for(int i=0; i<type.Length; i++)
		{
			nguisprite ngui = GameManager.GetRewardTypeSprite((RewardType)(int.Parse(type[i])),int.Parse(tagid[i]));
			jiangliicon[iter].atlas = GameManager.getAtlasByName(ngui.atlasname);
			jiangliicon[iter].spriteName = ngui.spritename;
			jianglicount[iter].text = "x"+count[i];
			jiangliicon[iter].gameObject.SetActive(true);
			jianglicount[iter].gameObject.SetActive(true);
			iter++;
		}
		
		SetJindu();
	}
	//获取切换情况
	public int GetSwitchType(Achievement a)
	{
		// Type 7 passes this row's targetcount to DataManager. Types outside 1-17 give 0.
		int count = 0;
		switch (a.type)
		{
		case 1:
			count = DataManager.GetInstance().GetOneFight(1);
			break;
		case 2:
			count = DataManager.GetInstance().GetOneFight(2);
			break;
		case 3:
			count = DataManager.GetInstance().GetOneFight(3);
			break;
		case 4:
			count = DataManager.GetInstance().GetOneFight(4);
			break;
		case 5:
			count = DataManager.GetInstance().GetOneFight(5);
			break;
		case 6:
			count = DataManager.GetInstance().GetOneFight(6);
			break;
		case 7:
			count = DataManager.GetInstance().GetEveryFight(dailymission.targetcount);
			break;
		case 8:
			count = DataManager.GetInstance().GetHaveCat();
			break;
		case 9:
			count = DataManager.GetInstance().GetHaveToy();
			break;
		case 10:
			count = DataManager.GetInstance().GetHaveFurn();
			break;
		case 11:
            count = DataManager.GetInstance().GetEatNumCount();
			break;
		case 12:
			count = DataManager.GetInstance().GetHaveGardenCat();
			break;
		case 13:
			count = DataManager.GetInstance().GetChanshi();
			break;
		case 14:
			count = DataManager.GetInstance().GetXizao();
			break;
		case 15:
			count = DataManager.GetInstance().GetWeishi();
			break;
		case 16:
			count = DataManager.GetInstance().GetFirstDay();
			break;
		case 17:
			count = DataManager.GetInstance().GetTotalGoldFish();
			break;
		}
		return count;
	}
	//设置进度
	public void SetJindu()
	{
		if(dailymission != null)
        {
            int targetcount = dailymission.targetcount;
            int currentcount = GetSwitchType(dailymission);

			// The finished state applies only when this row is the last achievement in achieves
			// and its save shows taken == 1. Earlier achievements are replaced through
			// JiangliPanel instead.
			if(achieves[achieves.Count-1].id == dailymission.id && DataManager.GetInstance().GetAchieveSave(dailymission.id).taken == 1)
            {
                jindu.gameObject.SetActive(false);
                info.gameObject.SetActive(true);
                isok = true;
                btn.gameObject.SetActive(false);
                iscan = false;
                return;
            }
            isok = false;
            info.gameObject.SetActive(false);
            //按钮
            if (targetcount <= currentcount)
            {
                btn.gameObject.SetActive(true);
                iscan = true;
                jindu.gameObject.SetActive(false);
            }
            else
            {
                jindu.gameObject.SetActive(true);
                jindu.text = "进度："+currentcount+"/"+targetcount;
                btn.gameObject.SetActive(false);
                iscan = false;
                info.gameObject.SetActive(false);
            }
        }
	}
	//设置进度
	public void SetJindu(int id)
	{
		// Unlike SetJindu(), this reads currentcount from the save rather than from GetSwitchType,
		// and it leaves info and isok unchanged.
		int targetcount = DataManager.GetInstance().GetAchieve(id).targetcount;
		int currentcount = DataManager.GetInstance().GetAchieveSave(id).currentcount;
		//按钮
		if(targetcount <= currentcount)
		{
			btn.gameObject.SetActive(true);
			iscan = true;
			jindu.gameObject.SetActive(false);
		}
		else
		{
            jindu.gameObject.SetActive(true);
			jindu.text = "进度："+currentcount+"/"+targetcount;
			btn.gameObject.SetActive(false);
			iscan = false;
		}
	}
	//按键响应
	void OnClick(GameObject obj)
	{
		if(obj.name == "btn")
        {
			// The take is recorded before Get grants the rewards.
			DataManager.GetInstance().AchieveBagTaken(dailymission.id);
            Get();
			//是最后一个
			if(achieves[achieves.Count-1].id == dailymission.id)
			{
                SetJindu();
				// For the last achievement, Hide runs after SetJindu and forces the finished look
				// whatever SetJindu chose.
				Hide();
			}
			else//重新刷新
			{
				JiangliPanel.GetInstance().ResetAchreve();
                SetJindu();
			}
            JiangliPanel.GetInstance().RefRedInfo();
        }
	}
	//领奖
	public void Get()
	{
		string[] type = dailymission.rewardtype.Split(',');
		string[] tagid = dailymission.targetid.Split(',');
		string[] count = dailymission.count.Split(',');
		List<rewardInfo> rewardinfos = new List<rewardInfo>();
		for (int i=0; i<type.Length; i++)
		{
			// Type 4 is a cat card. It is granted only while that cat is below catmaxlevel;
			// otherwise it is skipped and left out of the notice list.
			if(int.Parse(type[i])==4)//卡牌
			{
				//判断是否已经满级
				CatSave cs = DataManager.GetInstance().GetCatSave(int.Parse(tagid[i]));
				if(cs.lv<GameManager.catmaxlevel)//没满级
				{
					DataManager.GetInstance().GetReward(RewardType.CAT,int.Parse(tagid[i]),int.Parse(count[i]));
					//物品领取详情
					rewardInfo ri = new rewardInfo();
					ri.count = int.Parse(count[i]);
					ri.targetid = int.Parse(tagid[i]);
					ri.type = RewardType.CAT;
					rewardinfos.Add(ri);
				}
				continue;
			}
			DataManager.GetInstance().GetReward((RewardType)(int.Parse(type[i])),int.Parse(tagid[i]),int.Parse(count[i]));
			//物品领取详情
			rewardInfo ri1 = new rewardInfo();
			ri1.count = int.Parse(count[i]);
			ri1.targetid = int.Parse(tagid[i]);
			ri1.type = (RewardType)(int.Parse(type[i]));
			rewardinfos.Add(ri1);
		}
		// The notice panel lists only the rewards that were actually granted.
		NoticeRewardPanel.GetInstance().refresh(rewardinfos);
	}
}
