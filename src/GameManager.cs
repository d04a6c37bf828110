using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
#if UNITY_EDITOR
using UnityEditor;
#endif
public class GameManager
{
    public static List<string> md5List=new List<string>();
    public static string platformID = "93";
    public static string platformStr =string.Empty;
    public static GameApplication application;
    public static ControlType touchtype;
    public static string persistendatapath;
    public static bool openData = true;
    public static bool HasSomething = false;
    public static KeyCode DPAD_CENTER=(KeyCode)10;
    public static bool isGuding = false;
    public static int catmaxadd = 9999;
    public static int catmaxlevel = 150;
    public static int moeTotalAdd = 10;
    public static int moeLvAdd = 100;
    public static GameMode gamemode = GameMode.OUTSIDE;
   
    public static List<int> toytargetList = new List<int>();

    public static List<int> selfposcatList = new List<int>();

    public static int randomSelfPosCat()
    {
        return selfposcatList[UnityEngine.Random.Range(0, selfposcatList.Count)];
    }
    public static bool isTargetToy(int id)
    {
        foreach (int i in GameManager.toytargetList)
        {
            if (i == id)
            {
                return true;
            }
        }
        return false;
    }
    public static Camera uicamera;

    public static Vector3 WorldToUI(Vector3 point)
    {
        if (uicamera && Camera.main.gameObject.activeSelf)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(point);
            Vector3 r  = uicamera.ScreenToWorldPoint(pos);
            r.z = 0;
            return r;
        }
        else
        {
            return Vector3.zero;
        }
    }
    public static float GetCatAddPersonalityEffect(CatQuality quality, int level)
    {
        switch (quality) {
            case CatQuality.C:
                return 1 + (level > 0?level-1:0) * 0.1f;
            case CatQuality.B:
                return 2 + (level > 0 ? level - 1 : 0) * 0.2f;
            case CatQuality.A:
                return 3 + (level > 0 ? level - 1 : 0) * 0.3f;
            case CatQuality.S:
                return 5 + (level > 0 ? level - 1 : 0) * 0.5f;
            case CatQuality.SS:
                return 12 + (level > 0 ? level - 1 : 0) * 0.8f;
            default:
                return 0;
        }
    }
    /// <summary>
    /// 获取价格类型sprite
    /// </summary>
    public static nguisprite GetPriceTypeSprite(CostType costtype)
    {
        nguisprite rt = new nguisprite();
        switch (costtype)
        {
            case CostType.GOLDFISH:
                rt.atlasname = "icon 1";
                rt.spritename = "jinyu";
                rt.dispritename = "C2";
                break;
            case CostType.SILVERFISH:
                rt.atlasname = "icon 1";
                rt.spritename = "yinyu";
                rt.dispritename = "C2";
                break;
            case CostType.CAN:
                rt.atlasname = "atlas 3";
                rt.spritename = "can";
                rt.dispritename = "C2";
                break;
            case CostType.REFRESHTICKET:
                rt.atlasname = "icon 1";
                rt.spritename = "refreshticket";
                rt.dispritename = "C2";
                break;
            case CostType.ROPE:
                rt.atlasname = "icon 2";
                rt.spritename = "item20";
                rt.dispritename = "C2";
                break;
		case CostType.HP:
			rt.atlasname="atlsa 1";
			rt.spritename="tili";
			rt.dispritename="C2";
			break;
		case CostType.EGGTICKET:
			rt.atlasname="icon 1";
			rt.spritename="zadanchui";
			rt.dispritename="C2";
			break;
        }
        return rt;
    }
    /// <summary>
    /// 获取神秘喵屋当前刷新价格
    /// </summary>
    public static int getrefreshGamePrice()
    {
        int count = DataManager.GetInstance().catsavedata.account.resethpcount;
        if (count == 0)
        {
            return 10;
        }
        else if (count == 1)
        {
            return 15;
        }
        else
        {
            return 20;
        }
    }
    /// <summary>
    /// 根据atlasname获取altas
    /// </summary>
    public static UIAtlas getAtlasByName(string n)
    {
        return Resources.Load("atlas/" + n, typeof(UIAtlas)) as UIAtlas;
    }
    /// <summary>
    /// 根据奖励获取名称
    /// </summary>
    public static string GetRewardTypeName(RewardType rewardtype, int targetid)
    {
        switch (rewardtype)
        {
            case RewardType.ACCOUNTTOY01:
                return "玩具鼠";
                break;
            case RewardType.ACCOUNTTOY02:
                return "毛线球";
                break;
            case RewardType.ACCOUNTTOY03:
                return "猫抓板";
                break;
            case RewardType.CAN:
                return "罐头";
                break;
            case RewardType.CAT:
                return "好感度";
                break;
            case RewardType.FURNITURE:
                return "家具";
                break;
            case RewardType.GOLDFISH:
                return "金鱼干";
                break;
            case RewardType.NUT:
                Nut n = DataManager.GetInstance().getNutInfo(targetid);
                return n.name;
                break;
            case RewardType.REFRESHTICKET:
                return "刷新券";
                break;
            case RewardType.ROPE:
                return "神奇糖果";
                break;
            case RewardType.SILVERFISH:
                return "银鱼干";
                break;
            case RewardType.TOY:
                return DataManager.GetInstance().GetToy(targetid).toyname;
                break;
            case RewardType.ACOUNTTOYGROUP:
                return "玩具组";
                break;
            case RewardType.RANDOMCATA:
                return "随机喵咪";
                break;
            case RewardType.EGGTICKET:
                return "砸蛋锤";
                break;
            case RewardType.FEVERUP:
			case RewardType.BEAUTIFULUP:
			case RewardType.CLEVERUP:
			case RewardType.CUTEUP:
			case RewardType.HANDSOMEUP:
			case RewardType.MEEKUP:
			return "属性";
                break;
        }
        return string.Empty;
    }
    public static nguisprite GetRewardTypeSprite(RewardType rewardtype, int targetid)
    {
        nguisprite rt = new nguisprite();
        rt.fontColor = new Color(95.0f / 255.0f, 65.0f / 255.0f, 42.0f / 255.0f);
        switch (rewardtype)
        {
            case RewardType.GOLDFISH:
                rt.atlasname = "icon 1";
                rt.spritename = "jinyu";
                rt.dispritename = "C2";
                break;
            case RewardType.SILVERFISH:
                rt.atlasname = "icon 1";
                rt.spritename = "yinyu";
                rt.dispritename = "C2";
                break;
            case RewardType.CAT:
                rt.atlasname = "icon 1";
                CatInfo ci = DataManager.GetInstance().GetCat(targetid);
                rt.spritename = ci.image;
                rt.dispritename = ci.quality + "2";
                break;
		case RewardType.FEVERUP:
		rt.atlasname = "icon 1";
		CatInfo fevercat = DataManager.GetInstance().GetCat(targetid);
		rt.spritename = fevercat.image;
		rt.dispritename = fevercat.quality + "2";
		break;
		case RewardType.BEAUTIFULUP:
		rt.atlasname = "icon 1";
		CatInfo beautifulcat = DataManager.GetInstance().GetCat(targetid);
		rt.spritename = beautifulcat.image;
		rt.dispritename = beautifulcat.quality + "2";
		break;
		case RewardType.CLEVERUP:
		rt.atlasname = "icon 1";
		CatInfo cleverupcat = DataManager.GetInstance().GetCat(targetid);
		rt.spritename = cleverupcat.image;
		rt.dispritename = cleverupcat.quality + "2";
		break;
		case RewardType.CUTEUP:
		rt.atlasname = "icon 1";
		CatInfo cuteupcat = DataManager.GetInstance().GetCat(targetid);
		rt.spritename = cuteupcat.image;
		rt.dispritename = cuteupcat.quality + "2";
		break;
		case RewardType.HANDSOMEUP:
		rt.atlasname = "icon 1";
		CatInfo handsupcat = DataManager.GetInstance().GetCat(targetid);
		rt.spritename = handsupcat.image;
		rt.dispritename = handsupcat.quality + "2";
		break;
		case RewardType.MEEKUP:
		rt.atlasname = "icon 1";
		CatInfo meekupcat = DataManager.GetInstance().GetCat(targetid);
		rt.spritename = meekupcat.image;
		rt.dispritename = meekupcat.quality + "2";
		break;
            case RewardType.CAN:
                rt.atlasname = "icon 1";
                rt.spritename = "can";
                rt.dispritename = "C2";
                break;
            case RewardType.ACCOUNTTOY01:
                rt.atlasname = "icon 1";
                rt.spritename = "item17";
                rt.dispritename = "C2";
                break;
            case RewardType.ACCOUNTTOY02:
                rt.atlasname = "icon 1";
                rt.spritename = "item18";
                rt.dispritename = "C2";
                break;
            case RewardType.ACCOUNTTOY03:
                rt.atlasname = "icon 1";
                rt.spritename = "item19";
                rt.dispritename = "C2";
                break;
            case RewardType.TOY:
                rt.atlasname = "fightlevel";
                ToyInfo ti = DataManager.GetInstance().GetToy(targetid);
                rt.spritename = ti.id < 10 ? "toy0" + ti.id : "toy" + ti.id;
                rt.dispritename = "C2";
                break;
            case RewardType.FURNITURE:
                rt.atlasname = "icon 1";
                FurnitureInfo fi = DataManager.GetInstance().GetFurniture(targetid);
                rt.spritename = fi.id < 10 ? "furniture0" + fi.id : "furniture" + fi.id;
                rt.dispritename = "C2";
                break;
            case RewardType.NUT:
                rt.atlasname = "icon 1";
                Nut n = DataManager.GetInstance().getNutInfo(targetid);
                rt.spritename = n.image;
                rt.dispritename = n.quality + "2";
                rt.fontColor = GetQualityColor(n.quality);
                break;
            case RewardType.REFRESHTICKET:
                rt.atlasname = "icon 1";
                rt.spritename = "refreshticket";
                rt.dispritename = "C2";
                break;
            case RewardType.ROPE:
                rt.atlasname = "icon 1";
                rt.spritename = "item20";
                rt.dispritename = "C2";
                break;
            case RewardType.ACOUNTTOYGROUP:
                rt.atlasname = "icon 1";
                rt.spritename = "item23";
                rt.dispritename = "C2";
                break;
            case RewardType.RANDOMCATA:
                rt.dispritename = "A";
                rt.atlasname = "atlas 8";
                rt.spritename = "wenhao";
                break;
            case RewardType.EGGTICKET:
                rt.atlasname = "icon 1";
                rt.spritename = "zadanchui";
                rt.dispritename = "C2";
                break;
        }
        return rt;
    }
    /// <summary>
    /// 奖励的描述
    /// </summary>
    public static string GetMagicShopRewardDes(RewardType rewardtype, int targetid)
    {
        string rt = string.Empty;
        string colorst = "[C67E00FF]";
        switch (rewardtype)
        {
            case RewardType.GOLDFISH:
                break;
			case RewardType.EGGTICKET:
			rt = colorst+"可以用来砸一次蛋";
			break;
            case RewardType.SILVERFISH:
                rt = colorst+"可以在农场消费";
                break;
            case RewardType.CAN:
                rt = colorst + "可以在互动中使用";
                break;
            case RewardType.NUT:
                Nut n = DataManager.GetInstance().getNutInfo(targetid);
                rt = colorst + n.note;
                if (n.randomX1 == n.randomX2)
                {
                    rt += n.randomX1;
                }
                else
                {
                    rt += n.randomX1 + "-" + n.randomX2;
                }
                break;
            case RewardType.CAT:
                CatInfo ci = DataManager.GetInstance().GetCat(targetid);
                rt += colorst+"好感度提升   " + ci.favor;
                break;
            case RewardType.ACCOUNTTOY01:
                rt = colorst + "升级猫咪羁绊道具之一";
                break;
            case RewardType.ACCOUNTTOY02:
                rt = colorst + "升级猫咪羁绊道具之一";
                break;
            case RewardType.ACCOUNTTOY03:
                rt = colorst + "升级猫咪羁绊道具之一";
                break;
            case RewardType.TOY:
                rt += colorst + "玩具" + DataManager.GetInstance().GetToy(targetid).toyname;
                break;
            case RewardType.FURNITURE:
                FurnitureInfo fi = DataManager.GetInstance().GetFurniture(targetid);
                rt += colorst + "家具" + fi.name;
                break;
            case RewardType.REFRESHTICKET:
                rt = colorst + "可以刷新神秘喵屋或者刷新玩具商店";
                break;
            case RewardType.ROPE:
                rt = colorst + "猫咪技能升级的必要道具";
                break;
            case RewardType.ACOUNTTOYGROUP:
                rt += colorst + "升级猫咪羁绊道具1组";
                break;
            case RewardType.RANDOMCATA:
                rt = colorst + "随机喵咪";
                break;
        }
        return rt;
    }
    /// <summary>
    /// 清除数量价格
    /// </summary>
    public static int GetBuyCleanCountPrice(int count)
    {
        return count / 2 * 5 + 5;
    }
    public static Color GetQualityColor(CatQuality quality)
    {
        switch (quality)
        {
            case CatQuality.C:
                return new Color(95.0f / 255.0f, 65.0f / 255.0f, 42.0f / 255.0f);
            case CatQuality.B:
                return new Color(74.0f / 255.0f, 143.0f / 255.0f, 23.0f / 255.0f);
            case CatQuality.A:
                return new Color(46.0f / 255.0f, 90.0f / 255.0f, 249.0f / 255.0f);
            case CatQuality.S:
                return new Color(214.0f / 255.0f, 83.0f / 255.0f, 251.0f / 255.0f);
            case CatQuality.SS:
                return new Color(213.0f / 255.0f, 97.0f / 255.0f, 6.0f / 255.0f);
            default:
                return new Color(95.0f / 255.0f, 65.0f / 255.0f, 42.0f / 255.0f);
        }
    }
	public static string GetPersonalityColor(Personality pl){
		switch(pl){
		case Personality.BEAUTIFUL:
			return "[F59277]";
			break;
		case Personality.CLEVER:
			return "[A7FF81]";
			break;
		case Personality.CUTE:
			return "[E791FA]";
			break;
		case Personality.HANDSOME:
			return "[96F2FA]";
			break;
		case Personality.MEEK:
			return "[FFFF91]";
			break;
		default:
			return string.Empty;
		}
	}
	public static Color GetPersonalityColor32(Personality pl){
		switch(pl){
		case Personality.BEAUTIFUL:
			return new Color(245f/255,146f/255,119f/255);
			break;
		case Personality.CLEVER:
			return new Color(167f/255,1f,129f/255);
			break;
		case Personality.CUTE:
			return new Color(231f/255,145f/255,250f/255);
			break;
		case Personality.HANDSOME:
			return new Color(150f/255,242f/255,250f/255);
			break;
		case Personality.MEEK:
			return new Color(1f,1f,145f/255);
			break;
		default:
				return Color.white;
		}
	}
	public static Color GetPersonalityColorEffect(Personality pl){
		switch(pl){
		case Personality.BEAUTIFUL:
			return new Color(210f/255,60f/255,60f/255);
			break;
		case Personality.CLEVER:
			return new Color(33f/255,154f/255,33f/255);
			break;
		case Personality.CUTE:
			return new Color(154f/255f,43f/255f,193f/255f);
			break;
		case Personality.HANDSOME:
			return new Color(22f/255f,128f/255f,182f/255f);
			break;
		case Personality.MEEK:
			return new Color(203f/255f,122f/255f,31f/255f);
			break;
		default:
			return Color.white;
		}
	}
	public static string GetChinesePersonality(Personality pl){
		switch(pl){
		case Personality.BEAUTIFUL:
			return "美丽";
			break;
		case Personality.CLEVER:
			return "聪明";
			break;
		case Personality.CUTE:
			return "可爱";
			break;
		case Personality.HANDSOME:
			return "帅气";
			break;
		case Personality.MEEK:
			return "温顺";
			break;
		default:
			return string.Empty;
		}
	}
    /// <summary>
    /// 检验并消费货币类型
    /// </summary>
    /// <param name="cost">是否执行消费</param>
    public static bool IsMoneyEnough(CostType ct, int count, bool cost = true)
    {
        switch (ct)
        {
            case CostType.FREE:
                return true;
		case CostType.EGGTICKET:
			if (DataManager.GetInstance ().catsavedata.account.eggticket >= count) {
				if (cost) {
					DataManager.GetInstance ().MinusEggTicket (count);
				}
				return true;
			} else {
				return false;
			}
			break;
            case CostType.CAN:
                if (DataManager.GetInstance().catsavedata.account.can >= count)
                {
                    if (cost)
                    {
                        DataManager.GetInstance().MinusCan(count);
                    }
                    return true;
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("罐头不足");
                    return false;
                }
                break;
            case CostType.GOLDFISH:
                if (DataManager.GetInstance().catsavedata.account.goldfish >= count)
                {
                    if (cost)
                    {
                        DataManager.GetInstance().MinusGoldFish(count);
                    }
                    return true;
                }
                else
                {
                    if (!isGuding)
                    {
                        if(GSDKpay.GetInstance().myShopList[0][0]=="001"){
                            PayPanel.GetInstance().RefSuperYueKaTime();
                            PayPanel.GetInstance().RefYuekeTime();
                        }else if(GSDKpay.GetInstance().myShopList[0][0]=="019"){
                            PayPanel.GetInstance().RefWeekCardTime();
                            PayPanel.GetInstance().RefSuperWeekCard();
                        }
                        PayPanel.GetInstance().Show(true);
						SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs",1f);
                        NoticePanel.GetInstance().Notice01("金鱼干不足");
                    }
                    return false;
                }
                break;
            case CostType.SILVERFISH:
                if (DataManager.GetInstance().catsavedata.account.silverfish >= count)
                {
                    if (cost)
                    {
                        DataManager.GetInstance().MinusSilverFish(count);
                    }
                    return true;
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("银鱼干不足,请前往神秘喵屋刷新兑换");
                    return false;
                }
                break;
            case CostType.REFRESHTICKET:
                if (DataManager.GetInstance().catsavedata.account.refreshticket >= count)
                {
                    if (cost)
                    {
                        DataManager.GetInstance().AddRefreshTicket(count * -1);
                    }
                    return true;
                }
                else
                {
                    if (cost)
                    {
                        NoticePanel.GetInstance().Notice01("刷新券不足");
                    }
                    return false;
                }
                break;
            case CostType.ROPE:
                if (DataManager.GetInstance().catsavedata.account.rope >= count)
                {
                    if (cost)
                    {
                        DataManager.GetInstance().catsavedata.account.rope-=count;
                        DataManager.GetInstance().AddToys();
                    }
                    return true;
                }
                else
                {
                    if (cost)
                    {
                        NoticePanel.GetInstance().Notice01("神秘糖果不足");
                    }
                    return false;
                }
                break;
        }
        return false;
    }
    public static int getreturnGoldFishByQuality(CatQuality quality)
    {
        switch (quality)
        {
            case CatQuality.C:
                return 10;
            case CatQuality.B:
                return 50;
            case CatQuality.A:
                return 108;
            case CatQuality.S:
                return 198;
            case CatQuality.SS:
                return 368;
            default:
                return 0;
        }
    }
    public static void SortCat(List<CatSave> catList)
    {
        for (int i = 0; i < catList.Count - 1; i++)
        {
            for (int j = 0; j < catList.Count - 1 - i; j++)
            {
                bool issort = false;
                CatInfo ci = DataManager.GetInstance().GetCat(catList[j].id);
                CatInfo cj = DataManager.GetInstance().GetCat(catList[j + 1].id);
                CatSave cs = DataManager.GetInstance().GetCatSave(catList[j].id);
                CatSave cs1 = DataManager.GetInstance().GetCatSave(catList[j + 1].id);
                bool onIi = DataManager.GetInstance().isOnBattle(ci.id);
                bool onIj = DataManager.GetInstance().isOnBattle(cj.id);
                bool favorj = catList[j].favor >= ci.favor;
                bool favorj1 = catList[j + 1].favor >= cj.favor;
                bool lvj = catList[j].lv > 0;
                bool lvj1 = catList[j + 1].lv > 0;
                if (!onIi && onIj)
                {
                    issort = true;
                }
                else if (!lvj && lvj1)
                {
                    if (onIi == onIj&&favorj==favorj1)
                    {
                        issort = true;
                    }
                }
                else if (!lvj && !lvj1)
                {
                    if (!cs.appear && cs1.appear)
                    {
                        issort = true;
                    }
                    else if (cs1.appear && cs.appear || !cs.appear && !cs1.appear)
                    {
                        if (ci.quality < cj.quality)
                        {
                            issort = true;
                        }
                    }
                }
                else if (ci.quality < cj.quality)
                {
                    if (onIi == onIj && lvj == lvj1)
                    {
                        issort = true;
                    }           
                }
                else if (ci.quality == cj.quality && onIi == onIj && lvj == lvj1)
                {
                    if (lvj)
                    {
                        if (catList[j].lv < catList[j + 1].lv)
                        {
                            issort = true;
                        }
                        else if (catList[j].lv == catList[j + 1].lv && ci.id > cj.id)
                        {
                            issort = true;
                        }
                    }
                    if (!lvj)
                    {
                        if (cs.favor < cs1.favor)
                        {
                            issort = true;
                        }
                    }
                }
                if (issort)
                {
                    CatSave temp = catList[j + 1];
                    catList[j + 1] = catList[j];
                    catList[j] = temp;
                }
            }
        }
    }
    public static void SortCatSend(List<CatSave> catList)
    {
        for (int i = 0; i < catList.Count - 1; i++)
        {
            for (int j = 0; j < catList.Count - 1 - i; j++)
            {
                bool issort = false;
                CatInfo ci = DataManager.GetInstance().GetCat(catList[j].id);
                CatInfo cj = DataManager.GetInstance().GetCat(catList[j + 1].id);
                CatSave cs = DataManager.GetInstance().GetCatSave(catList[j].id);
                CatSave cs1 = DataManager.GetInstance().GetCatSave(catList[j + 1].id);
                bool onIi = DataManager.GetInstance().isOnBattle(ci.id);
                bool onIj = DataManager.GetInstance().isOnBattle(cj.id);
                bool favorj = catList[j].favor >= ci.favor;
                bool favorj1 = catList[j + 1].favor >= cj.favor;
                bool sendingj = DataManager.GetInstance().isSendingCat(ci.id);
                bool sendingj1 = DataManager.GetInstance().isSendingCat(cj.id);
                bool lvj = catList[j].lv > 0;
                bool lvj1 = catList[j + 1].lv > 0;

                if ((sendingj&&!sendingj1)||(onIi&&!onIj))
                {
                    issort = true;
                }
                else if (sendingj == sendingj1 && onIi == onIj)
                {
                    if (ci.quality < cj.quality)
                    {
                        issort = true;
                    }
                }
                if (issort)
                {
                    CatSave temp = catList[j + 1];
                    catList[j + 1] = catList[j];
                    catList[j] = temp;
                }
            }
        }
    }
    public static void SortChengjiu(List<ChengjiuItem> catList)
    {
        for (int i = 0; i < catList.Count - 1; i++)
        {
            for (int j = 0; j < catList.Count - 1 - i; j++)
            {
                ChengjiuItem ci = catList[j];
                ChengjiuItem cj = catList[j + 1];
                bool isokij = ci.isok;
                bool isokij1 = cj.isok;
                bool issort = false;
                if (!ci.iscan && cj.iscan)
                {
                    issort = true;
                }
                else if (!ci.iscan)
                {
                    if (isokij && !isokij1)
                    {
                        issort = true;
                    }
                }
                if (issort)
                {
                    ChengjiuItem temp = catList[j + 1];
                    catList[j + 1] = catList[j];
                    catList[j] = temp;
                }
            }
        }
    }
    public static void SortNut(List<NutSave> catList)
    {
        for (int i = 0; i < catList.Count - 1; i++)
        {
            for (int j = 0; j < catList.Count - 1 - i; j++)
            {
                Nut ci = DataManager.GetInstance().getNutInfo(catList[j].id);
                Nut cj = DataManager.GetInstance().getNutInfo(catList[j + 1].id);
                bool issort = false;
                if (cj.personality == NutPersonality.FEVER)
                {
                    issort = true;
                }
                else if (ci.quality < cj.quality&&ci.personality!=NutPersonality.FEVER)
                {
                    issort = true;
                }
                else if (ci.quality == cj.quality && ci.id < cj.id&&ci.personality!=NutPersonality.FEVER)
                {
                    issort = true;
                }
                if (issort)
                {
                    NutSave temp = catList[j + 1];
                    catList[j + 1] = catList[j];
                    catList[j] = temp;
                }
            }
        }
    }
    public static void SortHouseCat(List<CatSave> catList)
    {
        for (int i = 0; i < catList.Count - 1; i++)
        {
            for (int j = 0; j < catList.Count - 1 - i; j++)
            {
                bool issort = false;
                CatInfo ci = DataManager.GetInstance().GetCat(catList[j].id);
                CatInfo cj = DataManager.GetInstance().GetCat(catList[j + 1].id);
                CatSave cs = DataManager.GetInstance().GetCatSave(catList[j].id);
                CatSave cs1 = DataManager.GetInstance().GetCatSave(catList[j + 1].id);
                bool onIi = DataManager.GetInstance().isOnBattle(ci.id);
                bool onIj = DataManager.GetInstance().isOnBattle(cj.id);
                bool favorj = catList[j].favor >= ci.favor;
                bool favorj1 = catList[j + 1].favor >= cj.favor;
                bool lvj = catList[j].lv > 0;
                bool lvj1 = catList[j + 1].lv > 0;
                if (!cs.putinscene && cs1.putinscene)
                {
                    issort = true;
                }
                else if (!cs.putinscene)
                {
                    if (!onIi && onIj)
                    {
                        issort = true;
                    }
                    else if (!favorj && favorj1)
                    {
                        if (onIi == onIj)
                        {
                            issort = true;
                        }
                    }
                    else if (!lvj && lvj1)
                    {
                        if (onIi == onIj && favorj == favorj1)
                        {
                            issort = true;
                        }
                    }
                    else if (ci.quality < cj.quality)
                    {
                        if (onIi == onIj && favorj == favorj1 && lvj == lvj1)
                        {
                            issort = true;
                        }
                    }
                    else if (ci.quality == cj.quality && onIi == onIj && favorj == favorj1 && lvj == lvj1)
                    {
                        if (lvj)
                        {
                            if (catList[j].lv < catList[j + 1].lv)
                            {
                                issort = true;
                            }
                            else if (catList[j].lv == catList[j + 1].lv && ci.id > cj.id)
                            {
                                issort = true;
                            }
                        }
                        if (!lvj)
                        {
                            if (ci.id > cj.id)
                            {
                                issort = true;
                            }
                        }
                    }
                }
                if (issort)
                {
                    CatSave temp = catList[j + 1];
                    catList[j + 1] = catList[j];
                    catList[j] = temp;
                }
            }
        }
    }
    public static List<CatBattle> SortBattleCat(List<CatBattle> catList, Personality personal)
    {
        List<CatBattle> list = new List<CatBattle>();
        for (int i = 0; i < catList.Count - 1; i++)
        {
            for (int j = 0; j < catList.Count - 1 - i; j++)
            {
                if (catList[j + 1].transform != null)
                {
                    if (catList[j].transform == null || catList[j].getMoeFinal(personal) > catList[j + 1].getMoeFinal(personal))
                    {
                        CatBattle temp = catList[j + 1];
                        catList[j + 1] = catList[j];
                        catList[j] = temp;
                    }
                }
            }
        }
        list = new List<CatBattle>(catList);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].transform == null)
            {
                list.RemoveAt(i);
            }
        }
        return list;
    }
    public static void SortOutsideCat(List<CatOutside> catList)
    {
        for (int i = 0; i < catList.Count - 1; i++)
        {
            for (int j = 0; j < catList.Count - 1 - i; j++)
            {
                CatInfo cj = catList[j].getCatInfo();
                CatInfo cj1 = catList[j + 1].getCatInfo();
                bool sortj = false;
                if (catList[j].hasfeed && !catList[j + 1].hasfeed)
                {
                    sortj = true;
                }
                else if(catList[j].hasfeed ==catList[j + 1].hasfeed )
                {
                    if (cj.quality < cj1.quality)
                    {
                        sortj = true;
                    }
                    else if (cj.quality == cj1.quality && cj.id < cj1.id)
                    {
                        sortj = true;
                    }
                }
                if (sortj)
                {
                    CatOutside temp = catList[j + 1];
                    catList[j + 1] = catList[j];
                    catList[j] = temp;
                }
            }
        }
    }
    //判断是否是新一天
    public static bool isDaySecond()
    {
        if (DataManager.GetInstance().catsavedata.account.logintime == "0")
        {
            return true;
        }
        DateTime local = GetSeverTime.GetInstance().GetTime();
        DateTime llastDay;
        DateTime.TryParse(DataManager.GetInstance().catsavedata.account.logintime, out llastDay);
        if (local.Year == llastDay.Year)
        {
            if (local.DayOfYear != llastDay.DayOfYear)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }
    //判断是否是新一天
    public static bool isDaySecond(DateTime last)
    {
        DateTime local = GetSeverTime.GetInstance().GetTime();
        DateTime llastDay =last;
        if (local.Year == llastDay.Year)
        {
            if (local.DayOfYear != llastDay.DayOfYear)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }
    public static string UploadSavedata()
    {
        JsonData rootjson = new JsonData();
        int goldfish = DataManager.GetInstance().catsavedata.account.goldfish;
        int silverfish = DataManager.GetInstance().catsavedata.account.silverfish;
        int can = DataManager.GetInstance().catsavedata.account.can;
        int viplv = DataManager.GetInstance().catsavedata.account.vip;
        int firstday = DataManager.GetInstance().catsavedata.account.firstday;
        string logintime = DataManager.GetInstance().catsavedata.account.logintime.ToString();
        string monthcard = DataManager.GetInstance().catsavedata.account.mouthcard.ToString();
        string supermonthcard = DataManager.GetInstance().catsavedata.account.supermouthcard.ToString();
        string weekcard = DataManager.GetInstance().catsavedata.account.weekcard.ToString();
        string superweekcard = DataManager.GetInstance().catsavedata.account.superweekcard.ToString();
        int refreshticket = DataManager.GetInstance().catsavedata.account.refreshticket;
        int toy01count = DataManager.GetInstance().catsavedata.account.toy01count;
        int toy02count = DataManager.GetInstance().catsavedata.account.toy02count;
        int toy03count = DataManager.GetInstance().catsavedata.account.toy03count;
        int rope = DataManager.GetInstance().catsavedata.account.rope;
        string wxid = DataManager.GetInstance().catsavedata.account.WXLoginAccount;
        JsonData account = new JsonData();
        account["goldfish"] = goldfish.ToString();
        account["silverfish"] = silverfish.ToString();
        account["can"] = can.ToString();
        account["viplv"] = viplv.ToString();
        account["totalday"] = firstday.ToString();
        account["logintime"] = logintime.ToString();
        account["monthcard"] = monthcard.ToString();
        account["supermonthcard"] = supermonthcard.ToString();
        account["weekcard"] = weekcard.ToString();
        account["superweekcard"] = superweekcard.ToString();
        account["refreshticket"] = refreshticket.ToString();
        account["accounttoy1"] = toy01count.ToString();
        account["accounttoy2"] = toy02count.ToString();
        account["accounttoy3"] = toy03count.ToString();
        account["rope"] = rope.ToString();
        account["wxAccount"] = wxid.ToString();
        rootjson["OtherData"] = account.ToJson();
        JsonData toyinfo = new JsonData();
        foreach (ToySave ts in DataManager.GetInstance().catsavedata.toysave)
        {
            toyinfo["Toy" + ts.id] = ts.lv > 0 ? "Y" : "N";
        }
        rootjson["toybag"] = toyinfo.ToJson();
        JsonData furinfo = new JsonData();
        foreach (FurnitureSave fs in DataManager.GetInstance().catsavedata.furnituresave)
        {
            furinfo["Fur" + fs.id] = fs.lv > 0 ? "Y" : "N";
        }
        rootjson["furniturebag"] = furinfo.ToJson();
        JsonData catinfos = new JsonData();
        int caty = 0;
        foreach (CatSave cs in DataManager.GetInstance().catsavedata.catssave)
        {
            caty++;
            JsonData cat = new JsonData();
            cat["catid"] = cs.id;
            cat["info"] = new JsonData();
            cat["info"]["lv"] = cs.lv;
            for (int i = 0; i < cs.add.Count; i++)
            {
                cat["info"]["add0" + (i + 1)] = cs.add[i];
            }
            cat["info"]["friendlv"] = cs.friendshiplevel;
            string skillstr = string.Empty;
            foreach (int i in cs.skillslevel)
            {
                skillstr += i+",";
            }
            if (skillstr.Length > 0)
            {
                skillstr = skillstr.Remove(skillstr.Length - 1, 1);
            }
            cat["info"]["skilllv"] = skillstr;
            catinfos["cat" + caty] =cat.ToJson();
        }
        rootjson["catbag"] = catinfos.ToJson();
        JsonData levelinfo = new JsonData();
        levelinfo["level"] = DataManager.GetInstance().GetLevelRecord();
        rootjson["leveljson"] = levelinfo.ToJson();
        JsonData nutinfos = new JsonData();
        int nuty = 0;
        foreach (NutSave ns in DataManager.GetInstance().catsavedata.nutssave)
        {
            nuty++;
            JsonData nut = new JsonData();
            nut["ID"]=ns.id;
            nut["Count"] = ns.count;
            nutinfos["nut" + nuty] = nut.ToJson();
        }
        rootjson["nutjson"] = nutinfos.ToJson();
        return rootjson.ToJson();
    }
    public struct PhpReward
    {
        public string p_id;
        public int m_id;
        public int c_id;
        public int dc_id;
        public int g_id;
        public int count;
        public string des;
        public rewardInfo reward;
    }
    public static List<PhpReward> getPhpReward(JsonData datastr, int type, bool NowGet)
    {
        string tag = "PhpReward";
        if (type == 1)
        {
            tag = "激活码兑换 ";
        }
        else if (type == 2)
        {
            tag = "活动 ";
        }
        List<PhpReward> list = new List<PhpReward>();
        if (datastr.Count > 0)
        {
            for (int i = 0; i < datastr.Count; i++)
            {
                string pid = datastr[i]["pid"].ToString();
                string pname = datastr[i]["pid_name"].ToString();
                string mid = datastr[i]["id"].ToString();
                string mname = datastr[i]["name"].ToString();
                string number = datastr[i]["number"].ToString();
                if (pid == "1")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id =(int)RewardType.GOLDFISH;
                        a.g_id = (int)RewardType.GOLDFISH + 1;
                        a.count = num;
                        a.des = "金鱼干X" + num;
                        a.reward.type =RewardType.GOLDFISH;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().AddGoldFish(num);
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "2")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.SILVERFISH;
                        a.g_id = (int)RewardType.SILVERFISH + 1;
                        a.count = num;
                        a.des = "银鱼干X" + num;
                        a.reward.type = RewardType.SILVERFISH;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().AddSilverFish(num);
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "3")
                {
                    int num;
                    if (int.TryParse(number,out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.CAN;
                        a.g_id = (int)RewardType.CAN + 1;
                        a.count = num;
                        a.des = "罐头X" + num;
                        a.reward.type = RewardType.CAN;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().AddCan(num);
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "4")
                {
                        string[] namestr = mname.Split(',');
                        if(namestr.Length>1&&!string.IsNullOrEmpty(namestr[1])){
                        int id; 
                        if(int.TryParse(namestr[1],out id)){
                        int num;
                        if (int.TryParse(number,out num))
                        {
                            if (id > 0 && id <=22)
                            {
                                PhpReward a = new PhpReward();
                                a.p_id = pid;
                                a.m_id = (int)RewardType.NUT;
                                a.c_id = id;
                                a.g_id = (int)RewardType.NUT + 1;
                                a.count = num;
                                a.des = DataManager.GetInstance().getNutInfo(id).name + "X" + num;
                                a.reward.type = RewardType.NUT;
                                a.reward.targetid = id;
                                a.reward.count = num;
                                list.Add(a);
                                if (NowGet)
                                {
                                    DataManager.GetInstance().AddNut(id, num);
                                }
                            }
                        }
                        else
                        {
                            Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                        }
                        }
                        else
                        {
                            Debug.LogError(tag + "解析错误pid=" + pid + ";namestr[1]=" + namestr[1]);
                        }
                    
                    }
                        else
                        {
                            Debug.LogError(tag + "解析错误pid=" + pid + ";name=" + mname);
                        }
                }
                else if (pid == "5")
                {
                        string[] numberstr = number.Split('!');
                        for (int j = 0; j < numberstr.Length; j++)
                        {
                            if (!string.IsNullOrEmpty(numberstr[j]))
                            {
                                string[] tempstr = numberstr[j].Split(',');
                                if (tempstr.Length > 1 && !string.IsNullOrEmpty(tempstr[1]))
                                {
                                    int personID;
                                    int num;
                                    if (int.TryParse(tempstr[0], out personID) && int.TryParse(tempstr[1], out num))
                                    {
                                        if (personID > 0 && personID <= 48)
                                        {
                                            PhpReward a = new PhpReward();
                                            a.p_id = pid;
                                            a.m_id = (int)RewardType.CAT;
                                            a.g_id = (int)RewardType.CAT + 1;
                                            a.c_id = personID;
                                            CatInfo cc = DataManager.GetInstance().GetCat(personID);
                                            a.count = cc.favor * num;
                                            a.des = DataManager.GetInstance().GetCat(personID).catname + "等级+" + num;
                                            a.reward.type = RewardType.CAT;
                                            a.reward.targetid = personID;
                                            a.reward.count = num;
                                            list.Add(a);
                                            if (NowGet)
                                            {
                                                DataManager.GetInstance().AddCatLevel(personID, num);
                                                House.GetInstance().RefreshInfo();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogError(tag + "解析错误pid=" + pid + ";numberstr[" + j + "]=" + numberstr[j]);
                                    }
                                }
                            }
                        }
                }
                else if (pid == "6")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.ACCOUNTTOY01;
                        a.g_id = (int)RewardType.ACCOUNTTOY01 + 1;
                        a.count = num;
                        a.des = "账户玩具1号X" + num;
                        a.reward.type = RewardType.ACCOUNTTOY01;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().catsavedata.account.toy01count += num;
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "7")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.ACCOUNTTOY02;
                        a.g_id = (int)RewardType.ACCOUNTTOY02 + 1;
                        a.count = num;
                        a.des = "账户玩具2号X" + num;
                        a.reward.type = RewardType.ACCOUNTTOY02;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().catsavedata.account.toy02count += num;
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "8")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.ACCOUNTTOY03;
                        a.g_id = (int)RewardType.ACCOUNTTOY03 + 1;
                        a.count = num;
                        a.des = "账户玩具3号X" + num;
                        a.reward.type = RewardType.ACCOUNTTOY03;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().catsavedata.account.toy03count += num;
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "9")
                {
                        string[] numberstr = number.Split('!');
                        for (int j = 0; j < numberstr.Length; j++)
                        {
                            if (!string.IsNullOrEmpty(numberstr[j]))
                            {
                                string[] tempstr = numberstr[j].Split(',');
                                if (tempstr.Length > 1 && !string.IsNullOrEmpty(tempstr[1]))
                                {
                                    int toyid;
                                    int num;
                                    if (int.TryParse(tempstr[0], out toyid) && int.TryParse(tempstr[1], out num))
                                    {
                                        if (toyid > 0 && toyid <=17)
                                        {
                                            PhpReward a = new PhpReward();
                                            a.p_id = pid;
                                            a.m_id =(int)RewardType.TOY;
                                            a.g_id = (int)RewardType.TOY + 1;
                                            a.c_id = toyid;
                                            a.count = num;
                                            a.des = "公园玩具ID" + toyid + "X" + num;
                                            a.reward.type =RewardType.NULL;
                                            list.Add(a);
                                            if (NowGet)
                                            {
                                                DataManager.GetInstance().SetToyLevel(toyid, num);
                                                OutSide.GetInstance().RefreshToy();
                                                BuyToyPanel.GetInstance().ResetToy(true);
                                                ToyPanel.GetInstance().ResetToys();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogError(tag + "解析错误pid=" + pid + ";numberstr[" + j + "]=" + numberstr[j]);
                                    }
                                }
                            }
                        }
                }
                else if (pid == "10")
                {
                        string[] numberstr = number.Split('!');
                        for (int j = 0; j < numberstr.Length; j++)
                        {
                            if (!string.IsNullOrEmpty(numberstr[j]))
                            {
                                string[] tempstr = numberstr[j].Split(',');
                                if (tempstr.Length > 1 && !string.IsNullOrEmpty(tempstr[1]))
                                {
                                    int id;
                                    int num;
                                    if (int.TryParse(tempstr[0], out id) && int.TryParse(tempstr[1], out num))
                                    {
                                        if (id > 0 && id <=18)
                                        {
                                            PhpReward a = new PhpReward();
                                            a.p_id = pid;
                                            a.m_id =(int)RewardType.FURNITURE;
                                            a.g_id =(int)RewardType.FURNITURE + 1;
                                            a.c_id =id;
                                            a.count = num;
                                            a.des = "猫宅家具ID" + id + "X" + num;
                                            a.reward.type = RewardType.FURNITURE;
                                            a.reward.targetid = id;
                                            a.reward.count = num;
                                            list.Add(a);
                                            if (NowGet)
                                            {
                                                DataManager.GetInstance().SetFurnitureLevel(id, num);
                                                House.GetInstance().RefreshFurniture(false, id);
                                                BuyFurniturePanel.GetInstance().ResetFurniture();
                                                DecorationPanel.GetInstance().RefreshFurniture();
                                                HouseOperationPanel.GetInstance().SetRedPointPutCat();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogError(tag + "解析错误pid=" + pid + ";numberstr[" + j + "]=" + numberstr[j]);
                                    }
                                }
                            }
                        }
                }
                else if (pid == "11")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.REFRESHTICKET;
                        a.g_id = (int)RewardType.REFRESHTICKET + 1;
                        a.count = num;
                        a.des = "刷新券X" + num;
                        a.reward.type = RewardType.REFRESHTICKET;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().AddRefreshTicket(num);
                        }
                    }
                    else
                    {
                        Debug.Log(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "12")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.ROPE;
                        a.g_id = (int)RewardType.ROPE + 1;
                        a.count = num;
                        a.des = "神秘糖果X" + num;
                        a.reward.type = RewardType.ROPE;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().catsavedata.account.rope += num;
                            DataManager.GetInstance().AddToys();
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "13")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = (int)RewardType.ACOUNTTOYGROUP;
                        a.g_id = (int)RewardType.ACOUNTTOYGROUP + 1;
                        a.count = num;
                        a.des = "玩具组X" + num;
                        a.reward.type = RewardType.ACOUNTTOYGROUP;
                        a.reward.count = num;
                        list.Add(a);
                        if (NowGet)
                        {
                            DataManager.GetInstance().catsavedata.account.toy01count += num;
                            DataManager.GetInstance().catsavedata.account.toy02count += num;
                            DataManager.GetInstance().catsavedata.account.toy03count += num;
                            DataManager.GetInstance().AddToys();
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "错误pid=" + pid + ";number=" + number);
                    }
                }
                    else if(pid=="17"||pid=="18"){
                    Debug.LogError(tag + "未解析的类型pid=" + pid);

                }
                else if (pid == "19")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        foreach (VIPInfo vi in DataManager.GetInstance().catdata.vips)
                        {
                            if (vi.id == num)
                            {
                                PhpReward a = new PhpReward();
                                a.p_id = pid;
                                a.m_id = 15;
                                a.count = num;
                                a.des = "VIP等级:" + num;
                                a.reward.type = RewardType.NULL;
                                list.Add(a);
                                if (NowGet)
                                {
                                    DataManager.GetInstance().SetTotalMoneyCountNoAdd(vi.money);
                                    DataManager.GetInstance().SetVIPLevel();
                                    ActivityPanel.GetInstance().viplv = DataManager.GetInstance().GetVIPLevel();
                                    AccountPanel.GetInstance().RefVipLevel();
                                    ActivityPanel.GetInstance().RefVipGift();
                                    ActivityPanel.GetInstance().RefActGiftFromdata();
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "20")//月卡或者周卡
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                       
                            PhpReward a = new PhpReward();
                            a.p_id = pid;
                            a.m_id = 16;
                            a.count = num;
                        if(GSDKpay.GetInstance().myShopList[0][0]=="001"){
                            
                            a.des = "月卡X" + num;
                        }else if(GSDKpay.GetInstance().myShopList[0][0]=="019"){
                            a.des = "周卡X" + num;
                        }
                            a.reward.type = RewardType.NULL;
                            list.Add(a);
                            if (NowGet)
                            {
                                for (int j = 0; j < num; j++)
                                {
                                    if(GSDKpay.GetInstance().myShopList[0][0]=="001"){
                                        DataManager.GetInstance().SetMouthCardEndTime();
                                    }else if(GSDKpay.GetInstance().myShopList[0][0]=="019"){
                                        DataManager.GetInstance().SetWeekCardEndTime();
                                    }
                                }
                                if(GSDKpay.GetInstance().myShopList[0][0]=="001"){
                                    PayPanel.GetInstance().RefSuperYueKaTime();
                                    PayPanel.GetInstance().RefYuekeTime();
                                }else if(GSDKpay.GetInstance().myShopList[0][0]=="019"){
                                    PayPanel.GetInstance().RefWeekCardTime();
                                    PayPanel.GetInstance().RefSuperWeekCard();
                                }
                                AccountPanel.GetInstance().RefYueKa();
                            }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误Pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "21")
                {
                    int num;
                    if (int.TryParse(number, out num))
                    {
                        PhpReward a = new PhpReward();
                        a.p_id = pid;
                        a.m_id = 17;
                        a.count = num;
                        a.des = "尊贵月卡X" + num;
                        a.reward.type = RewardType.NULL;
                        list.Add(a);
                        if (NowGet)
                        {
                            for (int j = 0; j < num; j++)
                            {
                                DataManager.GetInstance().SetSuperMonthCardEndTime();
                            }
                            if(GSDKpay.GetInstance().myShopList[0][0]=="001"){
                                PayPanel.GetInstance().RefSuperYueKaTime();
                                PayPanel.GetInstance().RefYuekeTime();
							}else if(GSDKpay.GetInstance().myShopList[0][0]=="019"){
								PayPanel.GetInstance().RefWeekCardTime();
		                        PayPanel.GetInstance().RefSuperWeekCard();
							}
							AccountPanel.GetInstance().RefYueKa();
                        }
                    }
                    else
                    {
                        Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
                    }
                }
                else if (pid == "22")
                {
                    string[] numberstr = number.Split('!');
                    for (int j = 0; j < numberstr.Length; j++)
                    {
                        if (!string.IsNullOrEmpty(numberstr[j]))
                        {
                            string[] tempstr = numberstr[j].Split(',');
                            if (tempstr.Length > 2 && !string.IsNullOrEmpty(tempstr[2]))
                            {
                                int catid;
                                int lv;
                                int moe;
                                if (int.TryParse(tempstr[0], out catid) && int.TryParse(tempstr[1], out lv) && int.TryParse(tempstr[2], out moe))
                                {
                                    if (catid > 0 && catid <= 48)
                                    {
                                        PhpReward a = new PhpReward();
                                        a.p_id = pid;
                                        a.m_id = 18;
                                        a.c_id = catid;
                                        a.dc_id = lv;
                                        a.count = moe;
                                        a.reward.type = RewardType.NULL;
                                        a.des = "猫咪果实属性" + DataManager.GetInstance().GetCat(catid).catname + GetChinesePersonality((Personality)lv) + "数值" + moe;
                                        list.Add(a);
                                        if (NowGet)
                                        {
                                            DataManager.GetInstance().SetNutToCat(catid, (Personality)lv, moe);
                                        }
                                    }
                                }
                                else
                                {
                                    Debug.LogError(tag + "解析错误pid=" + pid + ";numberstr[" + j + "]=" + numberstr[j]);
                                }
                            }
                        }
                    }
                }
                else if (pid == "23")
                {
                    string[] namestr = mname.Split(',');
                    if (namestr.Length > 1 && !string.IsNullOrEmpty(namestr[1]))
                    {
                        int cid;
                        if (int.TryParse(namestr[1], out cid))
                        {
                            if (cid > 0 && cid <= 6)
                            {
                                string[] numberstrr = number.Split(',');
                                Debug.Log("numberstr = " + numberstrr.Length);
                                for (int j = 0; j < numberstrr.Length; j++)
                                {
                                    Debug.Log("numberstr[j]=" + numberstrr[j]);
                                    int num;
                                    if (int.TryParse(numberstrr[j], out num))
                                    {
                                        PhpReward a = new PhpReward();
                                        a.p_id = pid;
                                        a.m_id = 19;
                                        a.c_id = cid;
                                        a.count = num;
                                        a.reward.type = RewardType.NULL;
                                        a.des = "关卡记录:" + num;
                                        list.Add(a);
                                        if (NowGet)
                                        {
                                            DataManager.GetInstance().SetFightLevel(num, (Personality)cid, 4);
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogError(tag + "解析错误pid=" + pid + ";numberstr[" + j + "]=" + numberstrr[j]);
                                    }
                                }
                            }
                            else
                            {
                                Debug.LogError(tag + "解析错误pid=" + pid + ";guankaID=" + cid);
                            }

                        }
                        else
                        {
                            Debug.LogError(tag + "解析错误pid=" + pid + ";name=" + mname);
                        }
                    }
                }
				else if (pid == "24")
				{
					int daynum;
					if(int.TryParse(number,out daynum)){
						PhpReward a = new PhpReward();
						a.p_id = pid;
						a.m_id = 20;
						a.count = daynum;
						a.reward.type =RewardType.NULL;
						a.des = "游戏累积天数" + daynum;
						list.Add(a);
						if (NowGet)
						{
							DataManager.GetInstance().SetFristDay(daynum);
						}
					}
					else
					{
						Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
					}
				}
				else if (pid == "51")
				{
					Debug.Log(tag + " 砸蛋锤：number=" + number);
					int num;
					if (int.TryParse(number,out num))
					{
						PhpReward a = new PhpReward();
						a.p_id = pid;
						a.m_id = 21;
						a.g_id = 16;
						a.count = num;
						a.reward.type = RewardType.EGGTICKET;
						a.des = "砸蛋锤" + num;
						list.Add(a);
						if (NowGet)
						{
							DataManager.GetInstance().AddEggTicket(num);
						}
					}else
					{
						Debug.LogError(tag + "解析错误pid=" + pid + ";number=" + number);
					}
				}
            }
        }
        return list;
    }
    public static void UseCode(JsonData codestr)
    {
        string show = string.Empty;
        List<PhpReward> list = new List<PhpReward>();
        list = getPhpReward(codestr, 1, true);
        for (int i = 0; i < list.Count; i++)
        {
            show += list[i].des + "\n";
        }
        if (show != string.Empty)
        {
            if(list.Count>1){
                PhpReward temp =list[0];
                if(temp.reward.type!=RewardType.NULL){
                    NoticePanel.GetInstance().NoticeCode(show);
                    return;
                }
            }
            List<rewardInfo> templist = new List<rewardInfo>();
            foreach(PhpReward pr in list){
                if(pr.reward.type!=RewardType.NULL){
                    templist.Add(pr.reward);
                }
            }
            NoticeRewardPanel.GetInstance().refresh(templist);
        }
    }
    public static int GetRandomByCatinfo(CatInfo ci)
    {
        return 100;
    }
    /// <summary>
    /// 记录交易字符串
    /// </summary>
    public static void RecordPayStr(GSDKUnityLib.Pay.PayInfo payInfo, GSDKUnityLib.Pay.PayResultInfo payResult)
    {
        if (GSDKpay.IsCheckOrder || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (payResult.OrderIDStr != string.Empty)
            {
                paystrInfo info = new paystrInfo();
                info.hasSendMessage = false;
                info.orderid = payResult.OrderIDStr;
                info.propid = payInfo.PropID;
                Debug.Log("记录订单号" + payResult.OrderIDStr + "订单字符串长度" + payResult.OrderIDStr.Length);
                DataManager.GetInstance().InsertPayStr(info);
            }
        }
    } 
    public static string GetItemByProID(string proid)
    {
        string rt = string.Empty;
        switch(proid){
        case "0100":
            rt="(1毛)测试";
            break;
            case "0001":
            rt="40个钻石(4元)";
            break;
            case "0002":
            rt="100个钻石(10元)";
            break;
            case "0003":
            rt="300个钻石(28元)";
            break;
            case "0004":
            rt="648个钻石(58元)";
            break;
            case "0005":
            rt="1688个钻石(128元)";
            break;
            case "0006":
            rt="40000个金币(4元)";
            break;
            case "0007":
            rt="100000个金币(10元)";
            break;
            case "0008":
            rt="300000个金币(30元)";
            break;
            case "0009":
            rt="648000个金币(58元)";
            break;
        }
        return rt;
    }
    public static string GetSpriteNameByBossID(int id)
    {
        switch (id)
        {
            case 1:
                return "boss001";
                break;
            case 2:
                return "boss002";
                break;
            case 3:
                return "cat402";
                break;
            case 4:
                return "boss003";
                break;
            case 5:
                return "boss004";
                break;
            default:
                return string.Empty;
        }
    }
    public static Personality randomCatsaveAdd(CatSave cs)
    {
        List<Personality> templist=new List<Personality>();
        for (int i = 0; i < cs.add.Count; i++)
        {
            if (cs.add[i] <catmaxadd)
            {
                templist.Add((Personality)(i+1));
            }
        }
        if (templist.Count > 0)
        {
            return templist[UnityEngine.Random.Range(0, templist.Count)];
        }
        else
        {
            return Personality.NONE;
        }
    }
    public static string getGameLevelTotal(int count)
    {
        if (count >= 100)
        {
            return "jinpai";
        }
        else if (count >= 50)
        {
            return "yinpai";
        }
        else if (count >= 10)
        {
            return "tongpai";
        }
        else
        {
            return "kongpai";
        }
    }
    public static string getGameLevelWin(int count)
    {
        if (count >= 100)
        {
            return "jinpai";
        }
        else if (count >= 50)
        {
            return "yinpai";
        }
        else if (count >= 10)
        {
            return "tongpai";
        }
        else
        {
            return "kongpai";
        }
    }
    public static int fightLv = 1;
    public static bool testmode = false;
    public static void SkipGuide()
    {
        if (NamePanel.GetInstance().transform)
        {
            UIControl.GetInstance().ChangeScenesUITVWaitTime("outsideUI", 0.1f);
            GameObject.Destroy(NamePanel.GetInstance().transform.gameObject);
            isGuding = false;
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideOuther);
        }
    }
    public static bool isMd5OK(string str)
    {
        foreach (string s in md5List)
        {
            if (s == str)
            {
                return true;
            }
        }
        return false;
    }
    public static int getSkillNeed(int lv)
    {
        switch (lv)
        {
            case 1:
                return 5;
            case 2:
                return 10;
            case 3:
                return 15;
            case 4:
                return 20;
            case 5:
                return 30;
            case 6:
                return 40;
            case 7:
                return 50;
            case 8:
                return 60;
            case 9:
                return 80;
            case 10:
                return 100;
            default:
                return 100;
        }
    }
    public static bool IsInternalNetworkPlatform;
    public static Personality CatCharacter;
    private static Dictionary<string, int> fw;
}
