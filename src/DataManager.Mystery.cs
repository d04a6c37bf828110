/*
 * Records purchases in the mystery shop and stores its refresh time and free-refresh count in the
 * save. A record is created lazily the first time an item is bought.
 */
using UnityEngine;
using System.Collections.Generic;

/// 神秘喵屋
public partial class DataManager
{
    /// 本期记录；还没有记录时按表中商品给出未购买的一条
    public MysterySave GetMysterySave(int id)
    {
        foreach (MysterySave s in catsavedata.mysterysave)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        MysterySave none = new MysterySave();
        none.id = id;
        // The new record's `targetid` is copied from the first matching `Mystery` row; with no
        // match it keeps its default.
        foreach (Mystery m in catdata.mysterys)
        {
            if (m.id == id)
            {
                none.targetid = m.targetid;
                break;
            }
        }
        return none;
    }

    public void BuyShop(int id)
    {
        MysterySave save = GetMysterySave(id);
        // A record made by `GetMysterySave` is not yet in the list, so it is added before `hasBuy`
        // is set; repeat buys reuse the listed record.
        if (!catsavedata.mysterysave.Contains(save))
        {
            catsavedata.mysterysave.Add(save);
        }
        save.hasBuy = 1;
        WriteSave("mysterysave");
    }

    public void SetMysteryTime()
    {
        catsavedata.account.mysterytime = GetSeverTime.GetInstance().GetTime();
        WriteSave("account");
    }

    /// 今日已用的免费刷新次数
    public void SetFreeMystroyCount(int count)
    {
        catsavedata.account.resetmystorycount = count;
        WriteSave("account");
    }
}
