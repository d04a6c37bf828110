/*
 * Holds the in-game shop catalogue, runs purchases through the GSDK payment SDK and grants the
 * goods when a payment succeeds. Init sets the platform flags, picks a product list and builds
 * myShopList from rows of the shared prop table with GetShopList. onpay fills the single reused
 * payinfo, locks further taps with cancontrol and starts the SDK payment. On success it calls
 * BuySuccess, which reads the row for the paid ID and updates save data and panels. A prop ID is
 * both the row's key string and one more than its row index, so lookups by number and by string
 * reach the same row.
 */
using System;
using UnityEngine;
using GSDKUnityLib;
using GSDKUnityLib.Pay;
using System.Collections.Generic;

public class GSDKpay
{
    /// <summary>
    /// Created when the type is first used; every caller of GetInstance shares this one object with
    /// its payinfo, cancontrol and myShopList.
    /// </summary>
    private static GSDKpay _instance = new GSDKpay();

    /// <summary>
    /// Init sets this to true when the SDK channel name is in its list; nothing in this class
    /// resets it.
    /// </summary>
    public static bool IsCheckOrder = false;
    /// <summary>
    /// When true, getpayinfo charges 10 instead of the table price, and on operator builds onpay
    /// grants the goods through BuySuccess without calling the SDK.
    /// </summary>
    private static bool openTestPay = false;

    private static Dictionary<string, int> eu;
    /// <summary>
    /// These defaults last only until onpay copies the saved account user ID into UserID and
    /// UserAccount; ServerID is never reassigned here.
    /// </summary>
    public static string UserID = "1212";
    public static string ServerID = "1";
    public static string UserAccount = "1212";
    /// <summary>
    /// True on the internal network platform; it selects propIDList2 and the operator bonus rules
    /// in GetShopList.
    /// </summary>
    public static bool isOperator = false;
    public static GSDKpay GetInstance()
    {    
        return _instance;
    }

    /// <summary>
    /// One PayInfo is reused for every purchase; getpayinfo overwrites it, and both the SDK
    /// callback and returnCheckOrder read whatever it holds at that moment.
    /// </summary>
    private PayInfo payinfo = new PayInfo();

    /// <summary>
    /// One-shot listener: onpay invokes it after the SDK result and then sets it to null, so
    /// setpayCallback must be called again before each purchase that needs it.
    /// </summary>
    public System.Action<PayResultInfo> payCallback;

    //点击锁，在支付回调中设定为true
    private bool cancontrol = true;

    //我的商品
    public string[][] myShopList = new string[8][];
    /// <summary>
    /// Each list holds 1-based row numbers into prop; the first two entries are card products,
    /// which IsFirstChargeID and GetIdInMyShopList skip by starting at position 2.
    /// </summary>
    private int[] propIDList1 = { 1, 2, 3, 4, 14, 5, 6, 7 };
    private int[] propIDList3 = { 19, 20, 3, 4, 14, 5, 6, 7 };
    private int[] propIDList2 = { 19, 20, 3, 9, 18, 10 };

    /// <summary>
    /// Each row holds [0] the prop ID, [1] the price in hundredths of a yuan, [2] the name, [3] the
    /// description, [4] the gold fish count, [5] the bonus text, [6] the bonus count and [7] a
    /// percent label. Row n-1 holds ID n; for example row 4 is "005" at 9800, so getpayinfo(5)
    /// charges 9800 and BuySuccess grants 980 plus 80. GetShopList overwrites [5] and [6] in place.
    /// </summary>
    public string[][] prop = {
        new string[] { "001", "2500", "月卡", "购买后立即获得150金鱼干\n连续30天每天登录领取50金鱼干", "150", "0", "0", String.Empty },
        new string[] { "002", "5000", "尊贵月卡", "购买后立即获得300金鱼干\n连续30天每天登录领取100金鱼干", "300", "0", "0", String.Empty },
        new string[] { "003", "600", "金鱼干x60", "60金鱼干", "60", "0", "0" ,"10%"},
        new string[] { "004", "3000", "金鱼干x300", "300金鱼干", "300", "0", "0", String.Empty},
        new string[] { "005", "9800", "金鱼干x980", "980金鱼干", "980", "80金鱼干", "80", "8%"},
        new string[] { "006", "19800", "金鱼干x1980", "1980金鱼干", "1980", "200金鱼干", "200", "10%" },
        new string[] { "007", "32800", "金鱼干x3280", "3280金鱼干", "3280", "500金鱼干", "500" , "15%"},
        new string[] { "008", "64800", "金鱼干x6480", "6480金鱼干", "6480", "1300金鱼干","1300" , "10%"},
        new string[] { "009", "1000", "金鱼干x100", "100金鱼干", "100", "0", "0", "10%" },
        new string[] { "010", "2000", "金鱼干x200", "200金鱼干", "200", "30金鱼干","30" , "15%"},
        new string[] { "011", "3000", "金鱼干x300", "300金鱼干", "300", "0", "0" ,"10%"},
        new string[] { "012", "5000", "金鱼干x500", "500金鱼干", "500", "0", "0", "10%" },
        new string[] { "013", "100", "金鱼干x10", "10金鱼干", "10", "0", "0" ,"10%"},
        new string[] { "014", "6800", "金鱼干x680", "680金鱼干", "680", "35金鱼干", "35" , "5%"},
        new string[] { "015", "500", "每日礼包", "每日礼包一份", "0", "0", "0" ,String.Empty},
        new string[] { "016", "5800", "S猫咪大礼包", "S猫咪大礼包一份", "0", "0", "0" ,String.Empty},
        new string[] { "017", "200", "超值礼包", "超超值限时礼包一份", "0", "0", "0" ,String.Empty},
        new string[] { "018", "1500", "金鱼干X150", "150金鱼干", "150", "15金鱼干", "15" , "10%"},
        new string[] { "019", "800", "周卡", "购买后立即获得50金鱼干\n连续7天每天登录领取40金鱼干", "50", "0", "0", String.Empty }, 
        new string[] { "020", "1500", "尊贵周卡", "购买后立即获得100金鱼干\n连续30天每天登录领取80金鱼干", "100", "0", "0", String.Empty }, 
    };
        
    /// <summary>
    /// Must run before any purchase: it sets IsCheckOrder and isOperator, builds myShopList and
    /// registers returnCheckOrder with the SDK.
    /// </summary>
    public void Init()
    {
        Debug.Log("GSDKChannelName:" + GSDK.Instance.GSDKChannelName);
        string[] name = { "youguTV", "a17TV", "xiaoyTV", "hisenseTV", "coocaaTV", "PPTV", "tclTV", "sfTV", "zhixiangTV", "hwTV", "citicTV", "putaoTV", "dawanTV", "canTV", "dbTV", "eGameTV", "cwszTV", "meizuTV", "wjTV", "domyTV", "netctrTV","miTV","leTV","tykjTV"};

        for(int i = 0; i < name.Length; ++i) {
            if (name[i] == GSDK.Instance.GSDKChannelName) {
                IsCheckOrder = true;
                break;
            }
        }
        // isOperator has to be set before GetShopList below, because GetPropList and the bonus
        // rules read it.
        if (GameManager.IsInternalNetworkPlatform) {
            isOperator = true;
        }

        GetShopList();

        GSDK.Instance.SetReturnCheckOrder(returnCheckOrder);
    }

    /// <summary>
    /// The SDK calls this with an order ID. Null or empty IDs are ignored; any other ID is recorded
    /// together with the shared payinfo, which holds the product getpayinfo prepared last.
    /// </summary>
    public void returnCheckOrder(string checkorder)
    {
        Debug.Log("gsdkpay returnCheckOrder:"+checkorder);
        if (!string.IsNullOrEmpty(checkorder))
        {
            PayResultInfo temp = new PayResultInfo();
            temp.OrderIDStr = checkorder;
            GameManager.RecordPayStr(payinfo, temp);
        }
    }

    /**
    *   获取特定点数数值和币种
    *   <p>参数：</p>
    *   点数数值
    *   <p>返回值：</p>
    *   获取币种，支付金额，支付结果在SDK返回结果数组中
    */
    public string[] GetGsdkPrice(int rmb)
    {    
        // The result is {currency, amount, amount with currency label}. When the exchange name is
        // "Currency", 2500 gives {"RMB", "25", "25元RMB"}; otherwise the SDK supplies the name and
        // converts the price.
        string[] ret = new string[3]{string.Empty,string.Empty,string.Empty};
        if(GSDK.Instance.GetExchangeName()=="Currency"){
            ret[0] = "RMB";
            ret[1] = (rmb/100f).ToString();
            ret[2] = ret[1]+"元"+ret[0];
        }else{
            ret[0] = GSDK.Instance.GetExchangeName();
            ret[1] = GSDK.Instance.GetExchangePrice(rmb).ToString();
            ret[2] = ret[1]+ret[0];
        }
        return ret;
    }  

    /// <summary>
    /// Operator builds use propIDList2; otherwise one specific channel name gets propIDList3 and
    /// every other channel gets propIDList1.
    /// </summary>
    public int[] GetPropList(){
        int[] proplist;
        if(!isOperator){
            if(GSDK.Instance.GSDKChannelName == "tjltTV")
            {
                proplist = propIDList3;
            }
            else{
                proplist = propIDList1;
            }
        }else{
            proplist = propIDList2;
        }
        return proplist;
    }

    /// <summary>
    /// id is the 1-based row number in prop, not a myShopList position, so getpayinfo(14) fills row
    /// "014" at 6800. An id outside 1..20 throws from the array index. The method returns the
    /// shared payinfo itself.
    /// </summary>
    public PayInfo getpayinfo(int id)
    {
        payinfo.PropID = prop[id - 1][0];
        payinfo.PriceInCurrency = long.Parse(prop[id - 1][1]);
        if(openTestPay)
            payinfo.PriceInCurrency = 10;
        payinfo.PropName = prop[id - 1][2];
        payinfo.PropDesc = prop[id - 1][3];
        payinfo.UserID = UserID;
        payinfo.ServerID = ServerID;
        payinfo.UserAccount = UserAccount;
        return payinfo;
    }

    /// <summary>
    /// Parses the ID of row id-1 and indexes again with it; because ID n sits in row n-1, both
    /// reach the same row, so id 6 returns 1980.
    /// </summary>
    public int getGoldfish(int id)
    {
        string proid = prop[id - 1][0];
        string[] _prop = prop[int.Parse(proid)-1];
        int count = int.Parse(_prop[4]);
        return count;
    }

    public bool hasGetShopList = false;

    /// <summary>
    /// Writes into prop itself: rows in the chosen list lose their bonus in [5] and [6] unless they
    /// are allowed one. myShopList holds references to those same rows, so BuySuccess later reads
    /// the zeroed bonus too.
    /// </summary>
    public void GetShopList()
    {


        int[] proplist = GetPropList();
        myShopList = new string[proplist.Length][];
        for (int i = 0; i < proplist.Length; ++i)
        {
            if(!isOperator){
                // Non-operator builds keep bonuses only on 005, 006, 007 and 014; with
                // propIDList1, rows 003 and 004 are zeroed and 014 keeps 35.
                if (prop[proplist[i] - 1][0] != "007" && prop[proplist[i] - 1][0] != "006" && prop[proplist[i] - 1][0] != "005" && prop[proplist[i] - 1][0] != "014"){
                    prop[proplist[i] - 1][5] = "0";
                    prop[proplist[i] - 1][6] = "0";
                }
            }else{
                // Operator builds keep bonuses only on 010 and 018.
                if (prop[proplist[i] - 1][0] != "010" && prop[proplist[i] - 1][0] != "018")
                {
                    prop[proplist[i] - 1][5] = "0";
                    prop[proplist[i] - 1][6] = "0";
                }
            }
            myShopList[i] = prop[proplist[i] - 1];
        }
        hasGetShopList = true;
    }
    //查找这个propid在myShopList中的下标
    public int getInListIndex(string propid)
    {
        // Returns the 1-based position, or 0 when the ID is absent; with propIDList1, "014" sits
        // at index 4 and yields 5. A non-numeric propid throws from int.Parse.
        int id = int.Parse(propid);
        for (int i = 0; i < myShopList.GetLength(0); ++i)
        {
            if (int.Parse(myShopList[i][0])==id)
            {
                return (i + 1);
            }

        }
        return 0;
    }

    public bool IsFirstChargeID(int propID)
    {
        // Only positions 2 and later can match, so the two card products at the head of the list
        // never count; with propIDList1, 3 gives true and 1 gives false. IDs missing from the
        // current list also give false.
        bool ret = false;
        for (int i = 0; i < myShopList.GetLength(0); ++i)
        {
            if (i>1 && int.Parse(myShopList[i][0]) == propID)
            {
                return true;
            }

        }
        return ret;
    }

    public int GetIdInMyShopList(int money)
    {
        // money is in whole yuan and is scaled by 100 to compare with column [1]. The first match
        // from position 2 on returns its 1-based position, otherwise 0. With propIDList2, 15 skips
        // 020 at position 1 and returns 5 for 018.
        int id = 0;
        for (int i = 2; i < myShopList.GetLength(0); ++i)
        {
            if( money*100 == int.Parse(myShopList[i][1]))
            {
                id = i + 1;
                break;
            }
        }
        return id;
    }
        
    public void setpayCallback(System.Action<PayResultInfo> Callback)
    {
        payCallback = Callback;
    }

    /// <summary>
    /// propID is a row number in prop, as for getpayinfo. cancontrol blocks a second tap while a
    /// payment is pending, and two channel names bypass that lock. The lock is released in the SDK
    /// callback or, on the test path, right after BuySuccess.
    /// </summary>
    public void onpay(int propID)
    {
        if (GameManager.IsInternalNetworkPlatform){
            LocalActivityData.GetInstance().GetLocalActivity();//检测是否有运营活动
        }
        if (cancontrol || GSDK.Instance.GSDKChannelName == "leTV" || GSDK.Instance.GSDKChannelName == "miTV")
        {
            cancontrol = false;
            // Both identifiers come from the saved account before getpayinfo copies them into
            // payinfo.
            UserID = DataManager.GetInstance().catsavedata.account.userid.ToString();
            UserAccount = DataManager.GetInstance().catsavedata.account.userid.ToString();
            getpayinfo(propID);

            if (isOperator && openTestPay) {              
                BuySuccess(payinfo);
                cancontrol = true;
                return;
            }

            // The callback resets the lock on any result. Only SUCCESS grants the goods and
            // deletes the recorded order string; CANCEL and other results show a notice.
            GSDK.Instance.StartPayAsync(payinfo, payResult =>
            {
                // gpay SDK支付返回后的回调
                cancontrol = true;   
                if (payResult.Status == EPayResultStatus.SUCCESS)
                {
                    // Grants from the shared payinfo field, not from payResult, so it uses
                    // whatever getpayinfo stored last.
                    BuySuccess(payinfo);
                    DataManager.GetInstance().DeletePayStr(payResult.OrderIDStr);
                }
                else if (payResult.Status == EPayResultStatus.CANCEL)
                {                                  
                    NoticePanel.GetInstance().Notice01("支付取消~");
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("支付失败~");
                }
                if (payCallback != null)
                {
                    payCallback.Invoke(payResult);
                    payCallback = null;

                }
            });
        }
    }

    /// <summary>
    /// Also reached directly on the test path. It unlocks purchases first, then grants the row for
    /// info.PropID; IDs above the table length return before any reward.
    /// </summary>
    public void BuySuccess(PayInfo info)
    {

        //恢复访达支付回调，也就是现在锁住的按钮
        cancontrol = true;   

        if (int.Parse(info.PropID) > prop.Length)
        {
            return;
        }
        string[] _prop = prop[int.Parse(info.PropID) - 1];
        // Integer division by 100: 9800 gives 98, which also reaches SetTotalGoldFishAct as 980.
        int rmb = int.Parse(_prop[1]) / 100;
        int count = int.Parse(_prop[4]);
        // Column [6] may already be 0 if GetShopList zeroed this row's bonus.
        int addcount = int.Parse(_prop[6]);

        //判断
        if (PayPanel.GetInstance().CheckIsFirstCharge(int.Parse(info.PropID)))
        {
            // When PayPanel's CheckIsFirstCharge holds and the ID is a non-card product in the
            // current shop list, the bonus becomes the base count: 005 then gives 980 + 980
            // instead of 980 + 80.
            if (IsFirstChargeID(int.Parse(info.PropID)))
            {
                addcount = count;
            }
        }

        Debug.Log(string.Format("充值成功 PropID = {0} rmb= {1} goldfishs= {2} addgoldfishs= {3}", info.PropID, rmb, count, addcount));
        //Tracker 后台数据接入
        if (GameManager.openData)
            DCVirtualCurrency.paymentSuccess("ID", string.Format("normal"), rmb, "RMB", "only");
        FirstGiftPanel.GetInstance().Refresh();
		DataManager.GetInstance ().SetTotalMoneyCount (rmb);
        DataManager.GetInstance().SetTotalGoldFishAct(rmb*10);
        DataManager.GetInstance().SetVIPLevel();
		ActivityPanel.GetInstance ().viplv = DataManager.GetInstance ().GetVIPLevel ();
		ActivityPanel.GetInstance().RefVipGift ();
		AccountPanel.GetInstance().RefVipLevel();
        ActivityPanel.GetInstance().RefreshActCount();
        ActivityPanel.GetInstance().RefActGiftFromdata();

        DataManager.GetInstance().BuyTheFirstCharge(int.Parse(info.PropID));
        if (!ActivityPanel.GetInstance().hasGetActivityTime)
        {
            JiangliPanel.GetInstance().activityRedPoint = true;
        }

        // Every case adds count plus addcount gold fish. Products 003 to 018 also call
        // BuyCanTakeSingleGoldFish with the ID minus 2 (003 gives 1, 018 gives 16), while the card
        // products 001, 002, 019 and 020 set their own end times instead.
        switch (info.PropID)
        {

            case "001":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().SetMouthCardEndTime();
                PayPanel.GetInstance().RefYuekeTime();
                AccountPanel.GetInstance().RefYueKa();
                break;
            case "002":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().SetSuperMonthCardEndTime();
                PayPanel.GetInstance().RefSuperYueKaTime();
                AccountPanel.GetInstance().RefYueKa();
                break;
            case "003":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(1);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "004":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(2);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "005":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(3);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "006":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(4);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "007":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(5);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "008":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(6);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "009":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(7);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "010":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(8);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "011":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(9);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "012":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(10);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "013":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(11);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "014":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(12);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            // Gift rows have a count and bonus of 0, so AddGoldFish receives 0; the goods come
            // from the award list, which is shown in the notice panel and then granted item by
            // item.
            case "015":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(13);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                DataManager.GetInstance().SetGift01(true);
                
                List<rewardInfo>  gift01award = FirstGiftPanel.GetInstance().GetGift01Award();
                NoticeRewardPanel.GetInstance().refresh(gift01award, "每日礼包");
                
                foreach (var item in gift01award)
                {
                    DataManager.GetInstance().GetReward(item.type, item.targetid, item.count);
                }

                FirstGiftPanel.GetInstance().Refresh();

                break;
            // Same flow as 015, but it marks gift 2 and grants each item through GetRewardGift
            // instead of GetReward.
            case "016":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(14);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                DataManager.GetInstance().SetGift02(true);
                List<rewardInfo> gift02award = FirstGiftPanel.GetInstance().GetGift02Award();
                NoticeRewardPanel.GetInstance().refresh(gift02award, "豪华猫咪礼包");

                foreach (var item in gift02award)
                {
                    DataManager.GetInstance().GetRewardGift(item.type, item.targetid, item.count);
                }

                FirstGiftPanel.GetInstance().Refresh();
                break;
            // Marks the same gift flag as 015 but uses the internal award list.
            case "017":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(15);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                DataManager.GetInstance().SetGift01(true);

                List<rewardInfo> gift03award = FirstGiftPanel.GetInstance().GetGift01AwardForInternal();
                NoticeRewardPanel.GetInstance().refresh(gift03award, "每日礼包");

                foreach (var item in gift03award)
                {
                    DataManager.GetInstance().GetReward(item.type, item.targetid, item.count);
                }

                FirstGiftPanel.GetInstance().Refresh();

                break;
            case "018":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().BuyCanTakeSingleGoldFish(16);
                ActivityPanel.GetInstance().RefOnceRewardFromData();
                break;
            case "019":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().SetWeekCardEndTime();
                PayPanel.GetInstance().RefWeekCardTime();
                AccountPanel.GetInstance().RefYueKa();
                break;
            case "020":
                DataManager.GetInstance().AddGoldFish(count + addcount);
                DataManager.GetInstance().SetSuperWeekCardEndTime();
                PayPanel.GetInstance().RefSuperWeekCard();
                AccountPanel.GetInstance().RefYueKa();
                break;
        }
        JiangliPanel.GetInstance().RefRedInfo();
        PayPanel.GetInstance().RefreshGoldFishLabel();
        PayPanel.GetInstance().RefreshVipInfo();
        // The full item refresh runs only while the pay panel is active.
        if (PayPanel.GetInstance().gameObject.activeSelf)
        {
            PayPanel.GetInstance().RefreshAllItem();
        }


        NoticePanel.GetInstance().Notice02("购买成功");
        // The rank is saved only outside the internal network platform.
        if (!GameManager.IsInternalNetworkPlatform){
            requestFunction.GetInstance().saveSelfRank();
        }
    }
}
