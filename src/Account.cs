/*
 * Keeps one player's saved state as public fields with no logic beyond initializers: counters,
 * flags, timestamps stored both as DateTime and as strings, and lists and dictionaries of ids. The
 * fields are public with no properties, so nothing here checks ranges or keeps related fields
 * consistent with each other.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using JsonFx.Json;

public class Account
{
    public string housename;
    public int vip;
    public int userid;
    public int recharge;
    //道具
    public int silverfish; //银鱼小鱼
    public int goldfish;//金鱼小鱼干
    //战斗阵容
    public string battlemember;
    /// <summary>
    /// Like every list and dictionary in this class, it is initialized inline, so a new Account has
    /// empty collections rather than null ones until something assigns null.
    /// </summary>
    public List<ToyInfo> randomToys = new List<ToyInfo>();//玩具随机位置
    //镜子
    public int can;
    /// <summary>
    /// brokenbell and bell are the only float fields in the class, so they keep fractional amounts
    /// where the other counters are whole numbers.
    /// </summary>
    public float brokenbell;
    public float bell;
    public int refreshticket;
    public string logintime;

    //启动界面签到
    public bool takedailyreward;
    public int dailyrewardday;
    //剧情
    public int currentlevel;
    public int currentworld;
    public string currentbossreward;

    //幸运玩具猫的次数
    public int toy01count;
    public int toy02count;
    public int toy03count;

    //牵绳
    public int rope;

    public int gardenLV;
    public int gardenExp;
    public List<int> gardenerList = new List<int>();
    public int gardenpiece;
    public int indoorscene;
    //抓猫数量
    public int playcatcount;
    //喂食时间
    public DateTime housetime;
    //玩耍时间
    public DateTime outsidetime;
    //小院礼物时间
    public DateTime housegifttime;
    //神秘商店时间
    public DateTime mysterytime;
    public int mysterycount;

    /// <summary>
    /// Unlike the DateTime fields, this time is kept as a string, so parsing and formatting are
    /// left to whatever reads or writes it.
    /// </summary>
    public string lastOnlineTime;
    public int firstday;
    public int totalgoldfish;
    public int eatnutcount;

    public string headicon;
    public int current7daycat;


    /// <summary>
    /// 闲置鱼竿鱼线上的坐标
    /// </summary>
    public List<int> fisherList = new List<int>();

    //技能随机
    public List<ToySkillInfo> randomtoyskill = new List<ToySkillInfo>();

    //引导
    public List<int> guideList = new List<int>();
    public List<int> eggList = new List<int>();

    public List<int> feedcount = new List<int>();
    /// <summary>
    /// A key that was never added is absent, so reading it through the indexer throws
    /// KeyNotFoundException; use ContainsKey or TryGetValue first.
    /// </summary>
    public Dictionary<int, List<int>> cleancountList = new Dictionary<int, List<int>>();
    public Dictionary<int, List<int>> resetcleancountList = new Dictionary<int, List<int>>();

    public List<int> LivenessTaken = new List<int>();

    //是否自动
    public bool autoEgg = true;


    /// <summary>
    /// Setting these to 0 gives the same value an int field gets by default.
    /// </summary>
    public int TopOrder = 0;

    public int FightTotalCount = 0;
    public int FightPeopleCount = 0;
    public int FightPeopleWinCount = 0;
    public int FightTakeReward01;
    public int FightTakeReward02;
    public int FightTakeReward03;
    public string FightWeekTime;
    public string Fight8pmTime;

    //转蛋
    public DateTime lastfreeeggtime;

    //音效设置
    public int soundon;
    public int musicon;

    //月卡
    public DateTime mouthcard;
    public int monthcount;
    public int supermonthcount;
    public DateTime supermouthcard;

    public DateTime weekcard;
    public DateTime superweekcard;

    //顶级排行榜
    public Dictionary<int, List<int>> levelRewardTakeDic = new Dictionary<int, List<int>>();
    /// <summary>
    /// Starts as an empty string rather than null, so string calls on it work before it is set,
    /// while the other string fields start null.
    /// </summary>
    public string uid = string.Empty;
    public int LocalRankPos;
    public int LocalTopTheme;
    public string LocalTopThemeTime;
    public string WXLoginAccount;
    public string WXLoginTime;
    public string TheFirstCharge;
    //团购，总消费
    public int totalmoney;

    //每日特惠
    public DateTime lastrefreshvipgifttime;
    public string vipgiftbuy;
    //重置神秘商店次数
    public int resetmystorycount;
    //首充
    public int takefirstmoneygift;
    //解锁小院
    public bool unlockgarden;
    //解锁小屋
    public bool unlockhouse;
    //解锁PK
    public bool unlockpk;
    //所有概念外活动 天猫
    public int totalgoldfishact;
    public string taketotalgoldfishgift;
    public string takesinglegoldfishgift;
    public string cantakesinglegoldfish;
    public string lastactivityid;

    //在线奖励记录
    public int onlinetime;
    public int onlinerewardtakecount;

    //抽蛋
    public int eggCount;
    public DateTime refreshHpTime;
    public int hp;
    public int resethpcount;

    //礼包 特大礼包half 一元礼包one
    public int buyGift01;
    public int buyGift02;

    public int eggticket;

    //七天签到
    public int sevenDayIndex;
    public string sevenDayTime;

    //随机送猫
    public bool unlockSend;

    /// <summary>
    /// Sets nothing, so each field without an initializer keeps its type default: 0, false, null or
    /// DateTime.MinValue.
    /// </summary>
    public Account() {}
}
