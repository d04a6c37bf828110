/*
 * Reads and updates the VIP, card, first-charge and order fields of the saved account, writing the
 * "account" or "paystrList" save after each change. Card purchases go through ExtendCard, which
 * reads server time. Flag strings such as first-charge and VIP gift purchases are comma-separated
 * "0"/"1" lists indexed from 1. SetVIPLevel derives the level from totalmoney, so it reflects only
 * money added before it runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// VIP、月卡周卡、首充、充值记录
public partial class DataManager
{
    public int GetVIPLevel()
    {
        return catsavedata.account.vip;
    }

    /// 按累计充值（元）对照 VIP 表重算等级
    public void SetVIPLevel()
    {
        int lv = 0;
        foreach (VIPInfo vi in catdata.vips)
        {
            // The VIP table need not be sorted, because the highest id whose threshold is reached
            // wins. For example, rows (id 1, 6) and (id 2, 30) with a total of 10 give level 1.
            // Below every threshold the level stays 0.
            if (catsavedata.account.totalmoney >= vi.money && vi.id > lv)
            {
                lv = vi.id;
            }
        }
        catsavedata.account.vip = lv;
        WriteSave("account");
    }

    public VIPInfo GetVipInfo(int index)
    {
        return catdata.vips[index];
    }

    /// 每级 VIP 每日可砸金蛋数
    public int GetMaxGoldEgg(int viplv)
    {
        return viplv;
    }

    public void SetTotalMoneyCount(int rmb)
    {
        catsavedata.account.totalmoney += rmb;
        WriteSave("account");
    }

    public void SetTotalMoneyCountNoAdd(int rmb)
    {
        catsavedata.account.totalmoney = rmb;
        WriteSave("account");
    }

    /// 累计充值，金鱼干计（1 元 = 10）
    public int GetTotalMouth()
    {
        // Example: a total of 12 returns 120.
        return catsavedata.account.totalmoney * 10;
    }

    //月卡周卡：到期时间 DateTime 默认值为从未购买
    public DateTime GetMouthCardTime()
    {
        return catsavedata.account.mouthcard;
    }

    public DateTime GetSuperMonthCatdTime()
    {
        return catsavedata.account.supermouthcard;
    }

    public DateTime GetWeekCardTime()
    {
        return catsavedata.account.weekcard;
    }

    public DateTime GetSuperWeekCardTime()
    {
        return catsavedata.account.superweekcard;
    }

    /// 续期从 max(现在, 到期) 起算；可领次数同样续上（卡已过期则重计）
    DateTime ExtendCard(DateTime end, int days, ref int count)
    {
        DateTime now = GetSeverTime.GetInstance().GetTime();
        // Example: a month card ending in 10 days with 10 claims left ends 40 days from now with
        // 40 claims. One that expired yesterday restarts from now, with its count reset to 0 and
        // then raised to 30.
        if (end < now)
        {
            end = now;
            count = 0;
        }
        count += days;
        return end.AddDays(days);
    }

    public void SetMouthCardEndTime()
    {
        catsavedata.account.mouthcard = ExtendCard(catsavedata.account.mouthcard, 30, ref catsavedata.account.monthcount);
        WriteSave("account");
    }

    public void SetSuperMonthCardEndTime()
    {
        catsavedata.account.supermouthcard = ExtendCard(catsavedata.account.supermouthcard, 30, ref catsavedata.account.supermonthcount);
        WriteSave("account");
    }

    //周卡与月卡共用可领次数
    public void SetWeekCardEndTime()
    {
        catsavedata.account.weekcard = ExtendCard(catsavedata.account.weekcard, 7, ref catsavedata.account.monthcount);
        WriteSave("account");
    }

    public void SetSuperWeekCardEndTime()
    {
        catsavedata.account.superweekcard = ExtendCard(catsavedata.account.superweekcard, 7, ref catsavedata.account.supermonthcount);
        WriteSave("account");
    }

    public void SetmonthCount(int count)
    {
        catsavedata.account.monthcount = count;
        WriteSave("account");
    }

    public void SetsupermonthCount(int count)
    {
        catsavedata.account.supermonthcount = count;
        WriteSave("account");
    }

    //首充：TheFirstCharge 每个商品一位，"1" 为已首充
    public void BuyTheFirstCharge(int propid)
    {
        List<string> list = new List<string>();
        if (!string.IsNullOrEmpty(catsavedata.account.TheFirstCharge))
        {
            list.AddRange(catsavedata.account.TheFirstCharge.Split(','));
        }
        // Pads with "0" up to propid entries and keeps longer lists, so propid starts at 1. For
        // example, propid 3 on an empty string gives "0,0,1".
        while (list.Count < propid)
        {
            list.Add("0");
        }
        list[propid - 1] = "1";
        catsavedata.account.TheFirstCharge = string.Join(",", list.ToArray());
        WriteSave("account");
    }

    public void ReTheFirstCharge(string str)
    {
        catsavedata.account.TheFirstCharge = str;
        WriteSave("account");
    }

    public int GetTakeFirstMoneyGift()
    {
        return catsavedata.account.takefirstmoneygift;
    }

    public void SetTakeFirstMoneyGift()
    {
        catsavedata.account.takefirstmoneygift = 1;
        WriteSave("account");
    }

    public void SetGift01(bool buy)
    {
        catsavedata.account.buyGift01 = buy ? 1 : 0;
        WriteSave("account");
    }

    public void SetGift02(bool buy)
    {
        catsavedata.account.buyGift02 = buy ? 1 : 0;
        WriteSave("account");
    }

    //充值订单记录
    public void InsertPayStr(paystrInfo info)
    {
        catsavedata.paystrList.Add(info);
        WriteSave("paystrList");
    }

    public void DeletePayStr(string orderid)
    {
        catsavedata.paystrList.RemoveAll(p => p.orderid == orderid);
        WriteSave("paystrList");
    }

    public void UpdatePayStatus(string orderid, bool sending)
    {
        // Every record with the order id is updated, and the save is written even when none match.
        foreach (paystrInfo p in catsavedata.paystrList)
        {
            if (p.orderid == orderid)
            {
                p.hasSendMessage = sending;
            }
        }
        WriteSave("paystrList");
    }

    public void UpdatePayStr(string orderid, int add)
    {
        foreach (paystrInfo p in catsavedata.paystrList)
        {
            if (p.orderid == orderid)
            {
                p.count += add;
            }
        }
        WriteSave("paystrList");
    }

    //VIP 每日特惠礼包：vipgiftbuy 每级一位，"1" 为已买
    public void BuyVIPGift(int vipid)
    {
        string[] buy = GetVIPGiftBuy().Split(',');
        // vipid is 1-based. The list's length comes from the stored string, or from the VIP table
        // size when nothing is stored yet.
        buy[vipid - 1] = "1";
        catsavedata.account.vipgiftbuy = string.Join(",", buy);
        WriteSave("account");
    }

    public string GetVIPGiftBuy()
    {
        if (string.IsNullOrEmpty(catsavedata.account.vipgiftbuy))
        {
            return ZeroList(catdata.vips.Count);
        }
        return catsavedata.account.vipgiftbuy;
    }

    public void SetVIPGiftBuy()
    {
        catsavedata.account.vipgiftbuy = ZeroList(catdata.vips.Count);
        WriteSave("account");
    }

    public DateTime GetLaetRefVIPGiftTime()
    {
        return catsavedata.account.lastrefreshvipgifttime;
    }

    public void SetLastRefVIPgiftTime(DateTime time)
    {
        catsavedata.account.lastrefreshvipgifttime = time;
        WriteSave("account");
    }

    /// 特惠礼包每周一 0 点刷新（界面倒计时到下周一）：本周还没刷新过时记下本次刷新时间并返回 true
    public bool IsRefLastVip(DateTime now)
    {
        // ((int)DayOfWeek + 6) % 7 is the number of days since Monday (Sunday 0 gives 6, Monday 1
        // gives 0), so the bound is this week's Monday at 0:00; on a Wednesday it is two days
        // back. A refresh stored at or after that bound means this week is already done.
        if (catsavedata.account.lastrefreshvipgifttime >= now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7)))
        {
            return false;
        }
        // Storing now makes later calls in the same week return false. This call also writes the
        // account save.
        SetLastRefVIPgiftTime(now);
        return true;
    }

    static string ZeroList(int n)
    {
        string[] zero = new string[n];
        for (int i = 0; i < n; i++)
        {
            zero[i] = "0";
        }
        // Example: n = 3 gives "0,0,0".
        return string.Join(",", zero);
    }
}
