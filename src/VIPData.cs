/*
 * Answers VIP-tier and card questions for display and reward code, reading tier rows, card expiry
 * times and counters from DataManager, prices from GSDKpay and the current time from GetSeverTime.
 * Level lookups read row level-1 of the VIP table, and level 0 means no tier. The reward methods
 * build a new rewardInfo list from fixed counts on each call, so callers may change the result.
 * Card checks compare a stored expiry against server time, and an expiry equal to now still counts
 * as active.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPData
{
    /// <summary>
    /// Eagerly created single instance; the class holds no state of its own, so every query reads
    /// DataManager and the other singletons live.
    /// </summary>
    private static VIPData _instance = new VIPData();
    public static VIPData GetInstance()
    {
        return _instance;
    }
    public List<string> GetDataByVIPLv(int lv)
    {
        // Only levels 1 to 15 are accepted; anything else gives null, not an empty list, so
        // callers must check for null.
        if (lv <= 0 || lv > 15)
        {
            return null;
        }
        List<string> data = new List<string>();
        // Levels are 1-based and the VIP table is 0-based, so level 3 reads row 2.
        VIPInfo info = DataManager.GetInstance().GetVipInfo(lv-1);
        string showmoney;
        // The tier's money field is multiplied by 100 before the price lookup; e.g. a value of 30
        // is passed as 3000.
        string[] money = GSDKpay.GetInstance().GetGsdkPrice(info.money * 100);
        // When the first element of the returned array is "RMB" the amount in element 1 gets a
        // yuan suffix; otherwise element 2 is shown as it is.
        if (money[0] == "RMB")
        {
            showmoney = money[1] + "元";
        }
        else
        {
            showmoney = money[2];
        }
        // The bracketed hex codes are color tags and [-] closes the most recent one, so each line
        // alternates label and highlighted value colors. The first line, with the recharge total,
        // is always present.
        data.Add("[5F412A]累积充值[28A725]" + showmoney + "[5F412A]可升级至VIP" + lv + "");
        // Each benefit line is added only when its value is positive, so a tier with no extras
        // gives a one-line list.
        if (info.resetclean > 0)
        {
            data.Add("[5F412A]每日重置扫荡次数[28A725]" + info.resetclean + "[-]次[-]");
        }
        if (info.resetmystery > 0)
        {
            data.Add("[5F412A]每日免费刷新神秘喵屋[28A725]" + info.resetmystery + "[-]次[-]");
        }
        if (info.fisherup > 0 )
        {
            data.Add("[5F412A]增加渔夫猫离线存储量[28A725]" + info.fisherup + "[-]%[-]");
        }
        if (info.farmerup > 0)
        {
            data.Add("[5F412A]农夫猫种植加速[28A725]" + info.farmerup + "[-]%[-]");
        }
            
        return data;
    }
    public int[] GetLibaoByVIPLv(int lv)
    {
        if (lv <= 0 || lv > 15)
        {
            return null;
        }
        // Six copies of the level itself, e.g. level 4 gives {4,4,4,4,4,4}; the range check
        // matches GetDataByVIPLv.
        return new int[] { lv, lv, lv, lv, lv, lv };
    }
    /// <summary>
    /// Each of the four card reward methods returns one GOLDFISH entry with a fixed count: 250
    /// here, 500 in the next two and 100 in BuyYueka.
    /// </summary>
    public List<rewardInfo> YuekaAward()
    {
        List<rewardInfo> award = new List<rewardInfo>();
        rewardInfo tempaward;
        tempaward = new rewardInfo();
        tempaward.type = RewardType.GOLDFISH;
        tempaward.count = 250;
        award.Add(tempaward);
        return award;
    }
    public List<rewardInfo> ZhongshenkaAward()
    {
        List<rewardInfo> award = new List<rewardInfo>();
        rewardInfo tempaward;
        tempaward = new rewardInfo();
        tempaward.type = RewardType.GOLDFISH;
        tempaward.count = 500;
        award.Add(tempaward);
        return award;
    }
    public List<rewardInfo> BuyZhongshnka()
    {
        List<rewardInfo> award = new List<rewardInfo>();
        rewardInfo tempaward;
        tempaward = new rewardInfo();
        tempaward.type = RewardType.GOLDFISH;
        tempaward.count = 500;
        award.Add(tempaward);
        return award;
    }
    public List<rewardInfo> BuyYueka()
    {
        List<rewardInfo> award = new List<rewardInfo>();
        rewardInfo tempaward;
        tempaward = new rewardInfo();
        tempaward.type = RewardType.GOLDFISH;
        tempaward.count = 100;
        award.Add(tempaward);
        return award;
    }
    /// <summary>
    /// Only 0 is treated as no tier; any other value reads row l-1 of the VIP table. GetFarmerUp,
    /// GetResetClean and GetResetMystery follow the same pattern for their fields.
    /// </summary>
    public int GetFisherUp(int l)
    {
        if (l == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(l - 1);
        return info.fisherup;
    }
    public int GetFarmerUp(int l)
    {
        if (l == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(l - 1);
        return info.farmerup;
    }
    public int GetResetClean(int l)
    {
        if (l == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(l - 1);
        return info.resetclean;
    }
    public int GetEggMax(int l)
    {
        // Unlike the other per-level getters, the level is passed through unchanged with no zero
        // check, so DataManager decides what each level, including 0, means.
        return DataManager.GetInstance().GetMaxGoldEgg(l);
    }
    public int GetResetMystery(int l)
    {
        if (l == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(l - 1);
        return info.resetmystery;
    }
    //当前
    public int GetFisherUpCurrent()
    {
        // The level is read twice, once for the zero check and once for the index; the three other
        // Current getters do the same with their own fields.
        if (DataManager.GetInstance().GetVIPLevel() == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(DataManager.GetInstance().GetVIPLevel() - 1);
        return info.fisherup;
    }
    public int GetFarmerUpCurrent()
    {
        if (DataManager.GetInstance().GetVIPLevel() == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(DataManager.GetInstance().GetVIPLevel() - 1);
        return info.farmerup;
    }
    public int GetResetCleanCurrent()
    {
        if (DataManager.GetInstance().GetVIPLevel() == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(DataManager.GetInstance().GetVIPLevel() - 1);
        return info.resetclean;
    }
    public int GetResetMysteryCurrent()
    {
        if (DataManager.GetInstance().GetVIPLevel() == 0)
        {
            return 0;
        }
        VIPInfo info = DataManager.GetInstance().GetVipInfo(DataManager.GetInstance().GetVIPLevel() - 1);
        return info.resetmystery;
    }
    /// <summary>
    /// The first field of the first shop-list entry chooses which pair of cards is checked: "001"
    /// checks the month cards and "019" the week cards. Any other value, or two expired cards,
    /// gives 0.
    /// </summary>
    public int AddCount()
    {
        int l = 0;
        if ( GSDKpay.GetInstance().myShopList[0][0] == "001")
        {
            // An active normal card adds 4 and an active super card adds 8, so both together give
            // 12.
            if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime())
            {
                l += 4;
            }
            if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime())
            {
                l += 8;
            }
        }
        else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
        {
            if (DataManager.GetInstance().GetWeekCardTime() >= GetSeverTime.GetInstance().GetTime())
            {
                l += 4;
            }
            if (DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime())
            {
                l += 8;
            }
        }
        return l;
    }
    /// <summary>
    /// Uses the same shop-list choice as AddCount but only asks whether at least one card of the
    /// chosen pair is active.
    /// </summary>
    public bool IsReset()
    {
        bool reset = false;
        if (GSDKpay.GetInstance().myShopList[0][0] == "001")
        {
            if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime() || DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime())
            {
                reset = true;
            }
        }
        else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
        {
            if (DataManager.GetInstance().GetWeekCardTime() >= GetSeverTime.GetInstance().GetTime() || DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime())
            {
                reset = true;
            }
        }
        return reset;
    }
    /// <summary>
    /// Checks are tried in order and the first match wins. Each needs an unexpired card and a
    /// positive counter, and the two week-card checks read the same monthcount and supermonthcount
    /// counters as the month cards. The shop list is not consulted here.
    /// </summary>
    public bool isMonthCardOrSuperCard()
    {
        if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
        {
            return true;
        }
        else if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
        {
            return true;
        }
        else if (DataManager.GetInstance().GetWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
        {
            return true;
        }
        else if (DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The super month card needs both an unexpired time and a positive supermonthcount; the super
    /// week card counts from its expiry time alone.
    /// </summary>
    public bool isSuperCard()
    {
        if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
        {
            return true;
        }
        else if (DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime())
        {
            return true;
        }
       
        return false;
    }
    /// <summary>
    /// Buckets the total into steps of 100: 0 to 99 gives 1, 250 gives 3, and 500 or more gives 6.
    /// A negative total matches no branch and returns 0.
    /// </summary>
    public int GetActLevel()
    {
        int lv = 0;
        int count = DataManager.GetInstance().GetTotalGoldFishAct();
        if (count >= 0 && count < 100)
        {
            lv = 1;
        }
        else if (count >= 100 && count < 200)
        {
            lv = 2;
        }
        else if (count >= 200 && count < 300)
        {
            lv = 3;
        }
        else if (count >= 300 && count < 400)
        {
            lv = 4;
        }
        else if (count >= 400 && count < 500)
        {
            lv = 5;
        }
        else if (count >= 500)
        {
            lv = 6;
        }
        return lv;
    }
    /// <summary>
    /// Ids 1 to 6 give 100, 200, 500, 1000, 2000 and 3000; any other id returns 0.
    /// </summary>
    public int RetActLevel(int id)
    {
        int count = 0;
        switch (id)
        {
            case 1:count = 100;
                break;
            case 2: count = 200;
                break;
            case 3: count = 500;
                break;
            case 4: count = 1000;
                break;
            case 5: count = 2000;
                break;
            case 6: count = 3000;
                break;
        }
        return count;
    }
    /// <summary>
    /// Levels 1 to 6 each give three entries in the same order: ACOUNTTOYGROUP with count 5+5*lv,
    /// CAN with count lv+2, and NUT with target 21 and count lv. E.g. level 3 gives 20, 5 and 3.
    /// Any other level gives an empty list.
    /// </summary>
    public List<rewardInfo> GetActAwardBuy(int lv)
    {
        List<rewardInfo> award = new List<rewardInfo>();
        switch (lv)
        {
            // Each case declares its own uniquely named locals because all switch sections share
            // one scope in C#.
            case 1: rewardInfo tempaward;
                tempaward = new rewardInfo();
                tempaward.type = RewardType.ACOUNTTOYGROUP;
                tempaward.targetid = 0;
                tempaward.count = 10;
                rewardInfo tempaward1;
                tempaward1 = new rewardInfo();
                tempaward1.type = RewardType.CAN;
                tempaward1.targetid = 0;
                tempaward1.count = 3;
                rewardInfo tempaward2;
                tempaward2 = new rewardInfo();
                tempaward2.type = RewardType.NUT;
                tempaward2.targetid = 21;
                tempaward2.count = 1;
                award.Add(tempaward);
                award.Add(tempaward1);
                award.Add(tempaward2);
                break;
            case 2: rewardInfo tempaward3;
                tempaward3 = new rewardInfo();
                tempaward3.type = RewardType.ACOUNTTOYGROUP;
                tempaward3.targetid = 0;
                tempaward3.count = 15;
                rewardInfo tempaward4;
                tempaward4 = new rewardInfo();
                tempaward4.type = RewardType.CAN;
                tempaward4.targetid = 0;
                tempaward4.count = 4;
                rewardInfo tempaward5;
                tempaward5 = new rewardInfo();
                tempaward5.type = RewardType.NUT;
                tempaward5.targetid = 21;
                tempaward5.count = 2;
                award.Add(tempaward3);
                award.Add(tempaward4);
                award.Add(tempaward5);
                break;
            case 3: rewardInfo tempaward6;
                tempaward6 = new rewardInfo();
                tempaward6.type = RewardType.ACOUNTTOYGROUP;
                tempaward6.targetid = 0;
                tempaward6.count = 20;
                rewardInfo tempaward7;
                tempaward7 = new rewardInfo();
                tempaward7.type = RewardType.CAN;
                tempaward7.targetid = 0;
                tempaward7.count = 5;
                rewardInfo tempaward8;
                tempaward8 = new rewardInfo();
                tempaward8.type = RewardType.NUT;
                tempaward8.targetid = 21;
                tempaward8.count = 3;
                award.Add(tempaward6);
                award.Add(tempaward7);
                award.Add(tempaward8);
                break;
            case 4: rewardInfo tempaward9;
                tempaward9 = new rewardInfo();
                tempaward9.type = RewardType.ACOUNTTOYGROUP;
                tempaward9.targetid = 0;
                tempaward9.count = 25;
                rewardInfo tempaward10;
                tempaward10 = new rewardInfo();
                tempaward10.type = RewardType.CAN;
                tempaward10.targetid = 0;
                tempaward10.count = 6;
                rewardInfo tempaward11;
                tempaward11 = new rewardInfo();
                tempaward11.type = RewardType.NUT;
                tempaward11.targetid = 21;
                tempaward11.count = 4;
                award.Add(tempaward9);
                award.Add(tempaward10);
                award.Add(tempaward11);
                break;
            case 5: rewardInfo tempaward12;
                tempaward12 = new rewardInfo();
                tempaward12.type = RewardType.ACOUNTTOYGROUP;
                tempaward12.targetid = 0;
                tempaward12.count = 30;
                rewardInfo tempaward13;
                tempaward13 = new rewardInfo();
                tempaward13.type = RewardType.CAN;
                tempaward13.targetid = 0;
                tempaward13.count = 7;
                rewardInfo tempaward14;
                tempaward14 = new rewardInfo();
                tempaward14.type = RewardType.NUT;
                tempaward14.targetid = 21;
                tempaward14.count = 5;
                award.Add(tempaward12);
                award.Add(tempaward13);
                award.Add(tempaward14);
                break;
            case 6: rewardInfo tempaward15;
                tempaward15 = new rewardInfo();
                tempaward15.type = RewardType.ACOUNTTOYGROUP;
                tempaward15.targetid = 0;
                tempaward15.count = 35;
                rewardInfo tempaward16;
                tempaward16 = new rewardInfo();
                tempaward16.type = RewardType.CAN;
                tempaward16.targetid = 0;
                tempaward16.count = 8;
                rewardInfo tempaward17;
                tempaward17 = new rewardInfo();
                tempaward17.type = RewardType.NUT;
                tempaward17.targetid = 21;
                tempaward17.count = 6;
                award.Add(tempaward15);
                award.Add(tempaward16);
                award.Add(tempaward17);
                break;
        }
        return award;
    }
    /// <summary>
    /// Ids 1 to 6 give 68, 98, 198, 328, 648 and 1280; any other id returns 0.
    /// </summary>
    public int RetOnceLevel(int id)
    {
        int count = 0;
        switch (id)
        {
            case 1:
                count = 68;
                break;
            case 2:
                count = 98;
                break;
            case 3:
                count = 198;
                break;
            case 4:
                count = 328;
                break;
            case 5:
                count = 648;
                break;
            case 6:
                count = 1280;
                break;
        }
        return count;
    }
    /// <summary>
    /// Each level gives three entries in a fixed order: a CAT entry, a NUT entry, then
    /// ACOUNTTOYGROUP with count 5+5*lv up to level 6. Levels outside 1 to 11 give an empty list.
    /// </summary>
    public List<rewardInfo> GetOncetAwardBuy(int lv)
    {
        List<rewardInfo> award = new List<rewardInfo>();
        switch (lv)
        {
            case 1: rewardInfo tempaward;
                tempaward = new rewardInfo();
                // Level 1 gives CAT target 1 with count 30 and NUT target 2 with count 5; the
                // targets and counts change per level, e.g. level 5 uses CAT 46 and NUT 19.
                tempaward.type = RewardType.CAT;
                tempaward.targetid = 1;
                tempaward.count = 30;

                rewardInfo tempaward1;
                tempaward1 = new rewardInfo();
                tempaward1.type = RewardType.NUT;
                tempaward1.targetid = 2;
                tempaward1.count = 5;

                rewardInfo tempaward2;
                tempaward2 = new rewardInfo();
                tempaward2.type = RewardType.ACOUNTTOYGROUP;
                tempaward2.targetid = 0;
                tempaward2.count = 10;

                award.Add(tempaward); award.Add(tempaward1); award.Add(tempaward2); break;
            case 2: rewardInfo tempaward3;
                tempaward3 = new rewardInfo();
                tempaward3.type = RewardType.CAT;
                tempaward3.targetid = 11;
                tempaward3.count = 50;

                rewardInfo tempaward4;
                tempaward4 = new rewardInfo();
                tempaward4.type = RewardType.NUT;
                tempaward4.targetid = 2;
                tempaward4.count = 10;

                rewardInfo tempaward5;
                tempaward5 = new rewardInfo();
                tempaward5.type = RewardType.ACOUNTTOYGROUP;
                tempaward5.targetid = 0;
                tempaward5.count = 15;

                award.Add(tempaward3); award.Add(tempaward4); award.Add(tempaward5); break;
            case 3: rewardInfo tempaward6;
                tempaward6 = new rewardInfo();
                tempaward6.type = RewardType.CAT;
                tempaward6.targetid = 23;
                tempaward6.count = 80;

                rewardInfo tempaward7;
                tempaward7 = new rewardInfo();
                tempaward7.type = RewardType.NUT;
                tempaward7.targetid = 3;
                tempaward7.count = 5;

                rewardInfo tempaward8;
                tempaward8 = new rewardInfo();
                tempaward8.type = RewardType.ACOUNTTOYGROUP;
                tempaward8.targetid = 0;
                tempaward8.count = 20;


                award.Add(tempaward6); award.Add(tempaward7); award.Add(tempaward8); break;
            case 4: rewardInfo tempaward9;
                tempaward9 = new rewardInfo();
                tempaward9.type = RewardType.CAT;
                tempaward9.targetid = 33;
                tempaward9.count = 100;

                rewardInfo tempaward10;
                tempaward10 = new rewardInfo();
                tempaward10.type = RewardType.NUT;
                tempaward10.targetid = 3;
                tempaward10.count = 10;

                rewardInfo tempaward11;
                tempaward11 = new rewardInfo();
                tempaward11.type = RewardType.ACOUNTTOYGROUP;
                tempaward11.targetid = 0;
                tempaward11.count = 25;

                award.Add(tempaward9); award.Add(tempaward10); award.Add(tempaward11); break;
            case 5: rewardInfo tempaward12;
                tempaward12 = new rewardInfo();
                tempaward12.type = RewardType.CAT;
                tempaward12.targetid = 46;
                tempaward12.count = 150;

                rewardInfo tempaward13;
                tempaward13 = new rewardInfo();
                tempaward13.type = RewardType.NUT;
                tempaward13.targetid = 19;
                tempaward13.count = 5;

                rewardInfo tempaward14;
                tempaward14 = new rewardInfo();
                tempaward14.type = RewardType.ACOUNTTOYGROUP;
                tempaward14.targetid = 0;
                tempaward14.count = 30;

                award.Add(tempaward12); award.Add(tempaward13); award.Add(tempaward14); break;
            case 6: rewardInfo tempaward15;
                tempaward15 = new rewardInfo();
                tempaward15.type = RewardType.CAT;
                tempaward15.targetid = 43;
                tempaward15.count = 200;

                rewardInfo tempaward16;
                tempaward16 = new rewardInfo();
                tempaward16.type = RewardType.NUT;
                tempaward16.targetid = 19;
                tempaward16.count = 10;

                rewardInfo tempaward17;
                tempaward17 = new rewardInfo();
                tempaward17.type = RewardType.ACOUNTTOYGROUP;
                tempaward17.targetid = 0;
                tempaward17.count = 35;

                award.Add(tempaward15); award.Add(tempaward16); award.Add(tempaward17); break;
            // Levels 7 to 11 repeat level 6 exactly: CAT 43 with count 200, NUT 19 with count 10,
            // and 35 ACOUNTTOYGROUP.
            case 7: rewardInfo tempaward18;
                tempaward18 = new rewardInfo();
                tempaward18.type = RewardType.CAT;
                tempaward18.targetid = 43;
                tempaward18.count = 200;

                rewardInfo tempaward19;
                tempaward19 = new rewardInfo();
                tempaward19.type = RewardType.NUT;
                tempaward19.targetid = 19;
                tempaward19.count = 10;

                rewardInfo tempaward20;
                tempaward20 = new rewardInfo();
                tempaward20.type = RewardType.ACOUNTTOYGROUP;
                tempaward20.targetid = 0;
                tempaward20.count = 35;

                award.Add(tempaward18); award.Add(tempaward19); award.Add(tempaward20); break;
            case 8: rewardInfo tempaward21;
                tempaward21 = new rewardInfo();
                tempaward21.type = RewardType.CAT;
                tempaward21.targetid = 43;
                tempaward21.count = 200;

                rewardInfo tempaward22;
                tempaward22 = new rewardInfo();
                tempaward22.type = RewardType.NUT;
                tempaward22.targetid = 19;
                tempaward22.count = 10;

                rewardInfo tempaward23;
                tempaward23 = new rewardInfo();
                tempaward23.type = RewardType.ACOUNTTOYGROUP;
                tempaward23.targetid = 0;
                tempaward23.count = 35;

                award.Add(tempaward21); award.Add(tempaward22); award.Add(tempaward23); break;
            case 9: rewardInfo tempaward24;
                tempaward24 = new rewardInfo();
                tempaward24.type = RewardType.CAT;
                tempaward24.targetid = 43;
                tempaward24.count = 200;

                rewardInfo tempaward25;
                tempaward25 = new rewardInfo();
                tempaward25.type = RewardType.NUT;
                tempaward25.targetid = 19;
                tempaward25.count = 10;

                rewardInfo tempaward26;
                tempaward26 = new rewardInfo();
                tempaward26.type = RewardType.ACOUNTTOYGROUP;
                tempaward26.targetid = 0;
                tempaward26.count = 35;

                award.Add(tempaward24); award.Add(tempaward25); award.Add(tempaward26); break;
            case 10: rewardInfo tempaward27;
                tempaward27 = new rewardInfo();
                tempaward27.type = RewardType.CAT;
                tempaward27.targetid = 43;
                tempaward27.count = 200;

                rewardInfo tempaward28;
                tempaward28 = new rewardInfo();
                tempaward28.type = RewardType.NUT;
                tempaward28.targetid = 19;
                tempaward28.count = 10;

                rewardInfo tempaward29;
                tempaward29 = new rewardInfo();
                tempaward29.type = RewardType.ACOUNTTOYGROUP;
                tempaward29.targetid = 0;
                tempaward29.count = 35;

                award.Add(tempaward27); award.Add(tempaward28); award.Add(tempaward29); break;
            case 11: rewardInfo tempaward30;
                tempaward30 = new rewardInfo();
                tempaward30.type = RewardType.CAT;
                tempaward30.targetid = 43;
                tempaward30.count = 200;

                rewardInfo tempaward31;
                tempaward31 = new rewardInfo();
                tempaward31.type = RewardType.NUT;
                tempaward31.targetid = 19;
                tempaward31.count = 10;

                rewardInfo tempaward32;
                tempaward32 = new rewardInfo();
                tempaward32.type = RewardType.ACOUNTTOYGROUP;
                tempaward32.targetid = 0;
                tempaward32.count = 35;

                award.Add(tempaward30); award.Add(tempaward31); award.Add(tempaward32); break;
        }
        return award;
    }
}
