/*
 * Plain data rows for the game's static tables (cats, skills, toys, furniture, fight levels,
 * rewards, shop and send missions) and CatData, which holds one list of each row type. The rows
 * are public fields with little logic. FisherInfo and GardenerInfo have copy constructors, CatInfo
 * can join its personality names and look up toy animations, and randomInterval tests a half-open
 * range. CatBattle reads CatInfo and CatSkillInfo: battleanims, personalityList, skillList,
 * nomagic, addrandom, targetnum and add.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every list is created empty, so code can iterate a table before it is filled without a null
/// check.
/// </summary>
public class CatData
{
    public List<Tips> tips = new List<Tips>();
    public List<TreeInfo> treesinfo = new List<TreeInfo>();
    public List<GardenerInfo> gardenersinfo = new List<GardenerInfo>();
    public List<FisherInfo> fishersinfo = new List<FisherInfo>();
    public List<CatInfo> catsinfo = new List<CatInfo>();
    public List<CatNeed> catsneed = new List<CatNeed>();
    public List<CatFriendShip> catsfriendship = new List<CatFriendShip>();
    public List<ToyInfo> toysinfo = new List<ToyInfo>();
    public List<FurnitureInfo> furnitures = new List<FurnitureInfo>();
    public List<CatSkillInfo> catskillsinfo = new List<CatSkillInfo>();
    public List<ToySkillInfo> toyskillsinfo = new List<ToySkillInfo>();
    public List<FightLevelInfo> fightlevelsinfo = new List<FightLevelInfo>();
    public List<Nut> nutsinfo = new List<Nut>();
    public List<DailyRewardInfo> dailyrewards = new List<DailyRewardInfo>();
    public List<Mystery> mysterys = new List<Mystery>();
    public List<LuckyInfo> luckys = new List<LuckyInfo>();
    public List<DailyMission> dailymissons = new List<DailyMission>();
    public List<Achievement> achievements = new List<Achievement>();
    /// <summary>
    /// Groups Achievement rows under an int key, apart from the flat achievements list.
    /// </summary>
    public Dictionary<int, List<Achievement>> dicdailymission = new Dictionary<int, List<Achievement>>();
    public List<Scene> scenes = new List<Scene>();
    public List<RankReward> rankrewards = new List<RankReward>();
    public List<VIPInfo> vips = new List<VIPInfo>();
    /// <summary>
    /// Gift rows are kept in five lists named for quality zero to four; each CatGiftInfo also
    /// stores its own int quality.
    /// </summary>
    public List<CatGiftInfo> qualityzero = new List<CatGiftInfo>();
    public List<CatGiftInfo> qualityone = new List<CatGiftInfo>();
    public List<CatGiftInfo> qualitytwo = new List<CatGiftInfo>();
    public List<CatGiftInfo> qualitythree = new List<CatGiftInfo>();
    public List<CatGiftInfo> qualityfour = new List<CatGiftInfo>();
    public List<LiveNess> liveness = new List<LiveNess>();
    public List<OnlineRewardInfo> onlinerewards = new List<OnlineRewardInfo>();
    public List<LevelRewardInfo> levelrewards = new List<LevelRewardInfo>();
    public List<Day7Gift> day7gifts = new List<Day7Gift>();
    /// <summary>
    /// A list of names, kept as plain strings.
    /// </summary>
    public List<string> shieldName = new List<string>();
    public List<SendInfo> sends = new List<SendInfo>();
};
//Send
public class SendInfo
{
    /// <summary>
    /// A send mission: it asks for needqualitycount members of needquality and needpersonalitycount
    /// of needpersonality, from membercount members in all.
    /// </summary>
    public int id;
    public int missiontype;
    public CatQuality needquality;//需求品质
    public int needqualitycount;
    public Personality needpersonality;//需求性格
    public int needpersonalitycount;
    public string describe;
    public int membercount;
    /// <summary>
    /// Rewards are kept in three separate tiers, C, B and A, each a list of rewardInfo.
    /// </summary>
    public List<rewardInfo> rewardListC = new List<rewardInfo>();
    public List<rewardInfo> rewardListB = new List<rewardInfo>();
    public List<rewardInfo> rewardListA = new List<rewardInfo>();
    public int needtime;
    public int needlv;
    /// <summary>
    /// Holds a level apart from needlv; both are plain ints.
    /// </summary>
    public int lv;//需求等级
};
//7天彩蛋
public class Day7Gift
{
    /// <summary>
    /// One list of rewards per instance, with no id field.
    /// </summary>
    public List<rewardInfo> rewardList = new List<rewardInfo>();
}
//彩蛋数据
public class LuckyInfo
{
    /// <summary>
    /// eggid is separate from the row's own id, so several rows can share one eggid.
    /// </summary>
    public int eggid;
    public int id;
    public RewardType rewardtype;
    public int count;
    public int random;
    public CatQuality quality;
}
//每日祝福
public class CatGiftInfo
{
    /// <summary>
    /// rewardtype is a plain int here, while LuckyInfo and Mystery use the RewardType enum.
    /// </summary>
    public int rewardtype;
    public int targetid;
    public int count;
    public int quality;
};
//冒险
public class FightLevelInfo
{
    public int id;
    public int lv;
    /// <summary>
    /// catList holds whole CatInfo rows rather than ids, while the other lists hold ints or
    /// strings.
    /// </summary>
    public List<CatInfo> catList = new List<CatInfo>();
    public List<int> friendshiplevel = new List<int>();
    public List<int> level = new List<int>();
    public List<string> skilllvList = new List<string>();
    /// <summary>
    /// Drops use the same rewardInfo rows as the send and day-7 rewards.
    /// </summary>
    public List<rewardInfo> dropList = new List<rewardInfo>();
    public string name;
    public Personality personality;
};
//渔夫
public class FisherInfo
{
    /// <summary>
    /// The empty constructor leaves every field at its default.
    /// </summary>
    public FisherInfo()
    {
    }
    /// <summary>
    /// Copies every field by hand, so any field added to FisherInfo must also be added here or
    /// copies will lose it.
    /// </summary>
    public FisherInfo(FisherInfo fisherinfo)
    {
        id = fisherinfo.id;
        level = fisherinfo.level;
        crital = fisherinfo.crital;
        add = fisherinfo.add;
        sleep = fisherinfo.sleep;
        pricetype = fisherinfo.pricetype;
        price = fisherinfo.price;
        maxlevel = fisherinfo.maxlevel;
        name = fisherinfo.name;
        note = fisherinfo.note;
    }
    public int id;
    public int level;
    /// <summary>
    /// Spelled "crital"; the copy constructor uses the same name.
    /// </summary>
    public int crital;
    public int add;
    public int sleep;
    public CostType pricetype;
    public int price;
    public int maxlevel;
    public string name;
    public string note;
};
public class GardenerInfo
{
    public GardenerInfo()
    {
    }
    /// <summary>
    /// Copies field by field like the FisherInfo one; a new field has to be added here too.
    /// </summary>
    public GardenerInfo(GardenerInfo gardenerinfo)
    {
        id = gardenerinfo.id;
        level = gardenerinfo.level;
        sleep = gardenerinfo.sleep;
        speed = gardenerinfo.speed;
        pricetype = gardenerinfo.pricetype;
        price = gardenerinfo.price;
        maxlevel = gardenerinfo.maxlevel;
        name = gardenerinfo.name;
        note = gardenerinfo.note;
    }
    public int id;
    public int level;
    public int sleep;
    /// <summary>
    /// speed is the only float; the other numbers are ints.
    /// </summary>
    public float speed;
    public CostType pricetype;
    public int price;
    public int maxlevel;
    public string name;
    public string note;
};
public class TreeInfo
{
    public int id;
    public CostType pricetype;
    public int price;
    public int needtime;
    public string name;
    public string note;
    public string image;
    /// <summary>
    /// Three separate lists: counts as ints, personalities as enums and qualities as ints.
    /// </summary>
    public List<int> randomcount = new List<int>();
    public List<Personality> randPersonality = new List<Personality>();
    public List<int> randQuality = new List<int>();
    public CatQuality quality;
};
public class CatInfo
{
    public int id;/*编号*/
    public string catname;/*名称*/
    public string note;/*介绍*/
    public CatQuality quality;/*品质*/
    /// <summary>
    /// CatBattle.isMainPersonality checks this list, and a match gives the 1.5 moe factor in
    /// getMoeFinal.
    /// </summary>
    public List<Personality> personalityList = new List<Personality>();/*性格*/
    /// <summary>
    /// CatBattle reads these ids in order, and a skill at index i unlocks at cat level i * 10.
    /// </summary>
    public List<int> skillList = new List<int>();
    public List<int> startmoe = new List<int>();/*属性值*/
    public List<float> updatemoe = new List<float>();/*属性上升值*/
    public List<float> showupdatemoe = new List<float>();/*属性上升显示值*/
    public List<string> toyanims = new List<string>();/*玩具动画状态*/
    /// <summary>
    /// CatBattle.Init picks one entry at random, so the list needs at least one entry.
    /// </summary>
    public List<string> battleanims = new List<string>();/*战斗动画状态*/
    public List<string> outsidetalk = new List<string>();/*室外对话*/
    public List<string> housetalk = new List<string>();/*室内对话*/
    public List<string> randomtalk = new List<string>();
    public List<Vector3> selfpos = new List<Vector3>();/*自己家的位置*/
    public List<int> mustfurnitures = new List<int>();/*必须有猫窝才触发聊天选项*/
    /// <summary>
    /// Positions grouped under an int key, beside the flat selfpos list.
    /// </summary>
    public Dictionary<int, List<Vector3>> selfposHouseDic = new Dictionary<int, List<Vector3>>();
    public List<string> furnituresAnim = new List<string>();/*家具的动画状态*/
    public string image;/*半身像*/
    public int maxlevel;/*等級上限*/
    public int favor;/*标记猫开始亲密度*/
    /// <summary>
    /// A plain int weight, like the appearweight fields on ToyInfo and ToySkillInfo.
    /// </summary>
    public int appearweight;
    public int toyid;/*玩具编号*/
    public bool hidetoy;
    public string soundname;/*声音文件名*/
    public string battletalk;
    public string tujiananim;
    public int musttoy;/*需求某类型玩具*/
    public int mustcatnum;/*需求猫数量*/
    public Personality mustpersonality;
    public int mustpersonalitynum;
    public int mustsamepersonalitynum;
    public string sound;
    public bool open;

    public float offsetY;
    /// <summary>
    /// Spelled "mirrow"; a bool beside offsetY.
    /// </summary>
    public bool mirrow;
    /// <summary>
    /// Joins the display name of each personality with a space, then drops the trailing space: two
    /// personalities give "A B" rather than "A B ". An empty list gives the empty string.
    /// </summary>
    public string GetPersonality()
    {
        string result = string.Empty;
        foreach (Personality pers in personalityList)
            result += GameManager.GetChinesePersonality(pers) + " ";
        if (result.Length > 1)
            result = result.Remove(result.Length - 1, 1);
        return result;
    }
    /// <summary>
    /// Checks only toyanims, not battleanims or furnituresAnim, using an exact string match.
    /// </summary>
    public bool haveAnim(string anim)
    {
        foreach (string each in toyanims)
        {
            if (each == anim)
                return true;
        }
        return false;
    }
};
public class CatNeed
{
    public int id;
    public int level;
    public List<string> namelist = new List<string>();
    /// <summary>
    /// Starts as "item15" unless the loader overwrites it.
    /// </summary>
    public string NeedImage = "item15";
    public string up;
    public CostType costtype;
    public int costcount;
    public List<string> talklist = new List<string>();
    public string ImageName;
};
public class CatSkillInfo
{
    public int id;/*编号*/
    public string skillname;/*技能名*/
    public CatSkillFunc skillfunc;
    public int maxlevel;
    public string image;/*图片名称*/
    public string note1;/*介绍1*/
    public string note2;/*介绍2*/
    public string tujiannote;
    /// <summary>
    /// CatBattle.getCaptain uses only skills whose targetnum is 5.
    /// </summary>
    public int targetnum;
    public int beautiful;
    public int clever;
    public int cute;
    public int handsome;
    public int meek;
    public int random;
    /// <summary>
    /// Per-level increment: CatBattle multiplies it by the saved skill level and adds it to nomagic
    /// or addrandom.
    /// </summary>
    public float add;
    public int nomagic;
    public int addrandom;
    public int addall;
    public CatQuality quality;
};
public class ToyInfo
{
    public int id;//编号
    public string toyname;//名称
    public string note;
    public int appearweight;
    public string scenepos;
    public int price;
    public CatQuality quality;
    public List<string> anims = new List<string>();
    /// <summary>
    /// Two int lists, cats and showcats, kept apart.
    /// </summary>
    public List<int> cats = new List<int>();
    public List<int> showcats = new List<int>();
};
public class ToySkillInfo
{
    public int id;//编号
    public string skillname;
    public string note;
    public ToySkillFunc skillfunc;
    public int appearweight;
    public int maxlevel;
};
public class Nut
{
    public int id;
    public string name;
    public CatQuality quality;
    /// <summary>
    /// Two int bounds, stored as fields rather than as a randomInterval.
    /// </summary>
    public int randomX1;
    public int randomX2;
    public string note;
    public string image;
    public NutPersonality personality;
};
public class levelinfo
{
    public int id;/*编号*/
    public List<int> appearcats = new List<int>();
    public int scene;
    public string image;
    /// <summary>
    /// Large amounts are held as CatNum rather than int.
    /// </summary>
    public CatNum Hp;
    public CatNum Silver;
    public bool boss;
};
//神秘商店
public class Mystery
{
    public int id;//编号
    public RewardType rewardtype;
    public int targetid;
    public int count;
    public int price;
    /// <summary>
    /// Spelled "quailty", an int rather than CatQuality.
    /// </summary>
    public int quailty;
    public int BiaoQian;
};
//铲屎官
public class ShoveshitMan
{
    public int id;//编号
    public string name;
    public string note;
    public string image;
    public List<int> skillList = new List<int>();
    /// <summary>
    /// Unlock cost and loyal are CatNum values, so they can exceed the int range.
    /// </summary>
    public CatNum unlockCost;
    public CatNum loyal;
    public int maxlevel;
};
//技能
public class ShoveShitManSkill
{
    public int id;
    public string name;
    public ShoveShitManSkillFunc func;
    public int unlocklevel;
    public string image;
    public CatNum costsilver; 
    public int effectnum;
    public string note;
};
//主动技能
public class ShoveShitManActiveSkill
{
    public int id;
    /// <summary>
    /// Links by an int id; no object reference is kept.
    /// </summary>
    public int targetshitmanID;
    public int unlocklevel;
    public int cd;
    public ShoveShitManActiveSkillFunc func;
    public string name;
    public string note;
};
//友谊
public class CatFriendShip
{
    public int id;//编号
    public int level;
    public string name;
    public int addpercent;
    public int cost;
};
//家具
public class FurnitureInfo
{
    public int id;//编号
    public string name;
    public string note;
    public CatQuality quality;
    public string scenepos;
    public int scene;
    public int price;
    public FurnitureSkillFunc func;
    public int maxlevel;
    /// <summary>
    /// Three separate int probability values for the furniture's effects.
    /// </summary>
    public int addCatFindItemProbability;
    public int addCatFindDoubleItemProbability;
    public int addCatFavorProbability;
    public List<string> anims = new List<string>();
    public List<int> cats = new List<int>();
};
public struct randomInterval
{
    /// <summary>
    /// Half-open range: x1 is included and x2 is excluded.
    /// </summary>
    public int x1;
    public int x2;

    public bool isIn(int num)
    {
        // With x1 = 3 and x2 = 5, 3 and 4 pass and 5 fails; when x1 >= x2, including the default 0
        // and 0, nothing passes.
        if (num >= x1 && num < x2)
            return true;
        return false;
    }
}
public class RankReward
{
    public int id;
    public int TargetRank;
    /// <summary>
    /// Rewards are three separate int lists rather than rewardInfo rows.
    /// </summary>
    public List<int> RewardType = new List<int>();
    public List<int> TargetID = new List<int>();
    public List<int> Count = new List<int>();
}
