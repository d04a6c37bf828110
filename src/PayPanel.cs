/*
 * Runs the in-game top-up panel. It builds the card and gold-fish purchase items from GSDKpay's
 * shop list and shows prices, first-charge and bonus tags, VIP progress and remaining card time.
 * Clicks become confirmation dialogs whose confirm path ends in GSDKpay.onpay. Init must run
 * before the refresh methods, because it fills payIcons and caches the labels they write; onchoose
 * then refreshes items and VIP info once, the first time an item gets focus. CheckOrder asks GSDK
 * to re-verify unfinished saved orders, and callback either delivers the item or records the
 * failure.
 */
using GSDKUnityLib;
using GSDKUnityLib.Pay;
using GSDKUnityLib.Pay.CheckOrder;
using System;
using UnityEngine;
public class PayPanel : PanelBase
{
    private UIButton closeButton;
    private UILabel name;
    private UILabel des;
    private UILabel goldfishLabel;
    private UILabel currentlv1;
    private UILabel currentlv2;
    private UILabel nextlv;
    private UILabel nextlvLabel1;
    private UISlider slider;
    private GameObject next;
    private GameObject nextlvend;
    /// <summary>
    /// Slots 0 and 1 hold the two card items; slots from 2 on hold the payitem objects. Init
    /// replaces this array with one sized to the number of shop-list rows, so its length always
    /// matches myShopList after Init.
    /// </summary>
    private GameObject[] payIcons = new GameObject[8];
    /// <summary>
    /// The single shared instance returned by GetInstance; the panel's own methods also reach its
    /// transform and labels through GetInstance.
    /// </summary>
    private static PayPanel _instance = new PayPanel();
    /// <summary>
    /// Set only when a PayTest child exists, so setPayTestItem has to guard against null.
    /// </summary>
    private GameObject payTest;

    /// <summary>
    /// Shared by the month-card and week-card refreshers; Init decides which of the two writes it,
    /// based on the first shop-list row.
    /// </summary>
    private UILabel time;
    /// <summary>
    /// Shared the same way by the premium month-card and premium week-card refreshers.
    /// </summary>
    private UILabel supertime;
    /// <summary>
    /// Becomes true after the first onchoose, so RefreshAllItem and RefreshVipInfo run only once
    /// per panel instance.
    /// </summary>
    private bool hasRefreshList = false;

    public static PayPanel GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Takes an object so it can be passed as the callback to GetActivity. It activates the panel
    /// and pushes it onto UIControl's panel stack, unless it is already the panel UIControl is
    /// showing, which keeps repeated calls from stacking it twice.
    /// </summary>
    public void showpanel(object obj)
    {
        transform.gameObject.SetActive(true);
        if (UIControl.NowShowPanelUITV == null || UIControl.NowShowPanelUITV.gameObject != GetInstance().transform.gameObject)
        {
            UIControl.GetInstance().AddPanelUITV(GetInstance().transform.gameObject, null);
        }
    }

    //显示支付面板
    public override void Show(bool b)
    {
        // Only a request to open a panel that is currently hidden can trigger the activity fetch;
        // every other case opens or hides the panel directly.
        if (b && !transform.gameObject.activeSelf)
        {
            // Activity data is fetched first when there is no user id yet or activity has not been
            // loaded. On the internal-network platform that fetch is skipped and the panel opens
            // at once.
            if (DataManager.GetInstance().catsavedata.account.userid == 0 || !requestFunction.GetInstance().hasGetActivity)
            {
                if (GameManager.IsInternalNetworkPlatform)
                {
                    this.showpanel(null);
                }
                else
                {
                    // showpanel runs as the completion callback, so the panel appears only after
                    // GetActivity finishes.
                    requestFunction.GetInstance().GetActivity(showpanel);
                }
            }
            else
            {
                if (b) this.showpanel(null);
                else transform.gameObject.SetActive(b);
            }
        }
        else
        {
            if (b) this.showpanel(null);
            else transform.gameObject.SetActive(b);
        }
        // Each hide also removes the loading panel from UIControl's stack, so a loading overlay
        // opened for this panel does not stay registered after it closes.
        if (!b)
        {
            UIControl.GetInstance().DeletePanelUITV(loadingPanel.GetInstance().transform.gameObject);
        }
    }

    public void ChoosePayItem(int propId)
    {
        // getInListIndex returns a 1-based position, hence the range check of 1..payIcons.Length
        // and the index - 1 below. For example, index 3 selects payIcons[2], the first payitem.
        int index = GSDKpay.GetInstance().getInListIndex(propId.ToString());
        if (index > 0 && index <= payIcons.Length)
        {
            ControlUITV t = transform.FindChild("propitems").GetComponent<ControlUITV>();
            TVBtn[] ts = t.buttons;
            for (int i = 0; i < ts.Length; i++)
            {
                // Looks for the grid button whose object is the wanted pay item and moves the
                // grid's selection there, unless that button is already selected.
                if (ts[i] && ts[i].gameObject == payIcons[index - 1])
                {
                    if (t.nowBtn == null || t.nowBtn != ts[i])
                    {
                        t.ChangeChooseBtn(ts[i]);
                    }
                }
            }
        }
    }

    public void Init()
    {
        // Sizes payIcons to the shop list. The shop list must therefore be loaded before Init, and
        // it must have at least two rows, because rows 0 and 1 are read as the two cards below.
        payIcons = new GameObject[GSDKpay.GetInstance().myShopList.GetLength(0)];
        if (transform.FindChild("CheckOrder"))
        {
            transform.FindChild("CheckOrder").GetComponent<UIEventListener>().onClick += OnClick;
            // The order-check button is shown only when GSDKpay enables order checking or when
            // running in the Windows editor.
            if (GSDKpay.IsCheckOrder || Application.platform == RuntimePlatform.WindowsEditor)
            {
                transform.FindChild("CheckOrder").gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild("CheckOrder").gameObject.SetActive(false);
                // With the button hidden, the grid's downward navigation link is cleared, so
                // moving down from the items no longer targets it.
                transform.FindChild("propitems").GetComponent<ControlUITV>().downControl = null;
            }
        }
        goldfishLabel = transform.FindChild("goldfish").FindChild("Label").GetComponent<UILabel>();
        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

        GameObject yueKa = transform.FindChild("yueka").gameObject;

        //月卡
        GameObject yuekaitem1 = yueKa.transform.FindChild("yuekaitem1").gameObject;
        // All four card sprites start hidden on both card items. Exactly one per item is switched
        // back on below, chosen by the id in the first column of shop-list rows 0 and 1.
        yuekaitem1.transform.FindChild("Sprite_yueka").gameObject.SetActive(false);
        yuekaitem1.transform.FindChild("Sprite_zuiguiyueka").gameObject.SetActive(false);
        //周卡
        yuekaitem1.transform.FindChild("Sprite_zhouka").gameObject.SetActive(false);
        yuekaitem1.transform.FindChild("Sprite_zuiguizhouka").gameObject.SetActive(false);

        //尊贵月卡
        GameObject yuekaitem2 = yueKa.transform.FindChild("yuekaitem2").gameObject;
        yuekaitem2.transform.FindChild("Sprite_yueka").gameObject.SetActive(false);
        yuekaitem2.transform.FindChild("Sprite_zuiguiyueka").gameObject.SetActive(false);
        //周卡
        yuekaitem2.transform.FindChild("Sprite_zhouka").gameObject.SetActive(false);
        yuekaitem2.transform.FindChild("Sprite_zuiguizhouka").gameObject.SetActive(false);

        GameObject icon1 = null;
        GameObject icon2 = null;
        string[] card = GSDKpay.GetInstance().myShopList[0];//月卡
        string[] scard = GSDKpay.GetInstance().myShopList[1];//尊贵月卡

        // Id "001" makes the first card item show the month-card sprite, and "019" makes it show
        // the week-card sprite.
        if (card[0] == "001") { //月卡
            icon1 = yuekaitem1.transform.FindChild("Sprite_yueka").gameObject;
        }
        else if (card[0] == "019")
        {//周卡
            icon1 = yuekaitem1.transform.FindChild("Sprite_zhouka").gameObject;
        }
        icon1.SetActive(true);
        // For the second card item, "002" selects the premium month-card sprite and "020" the
        // premium week-card sprite.
        if (scard[0] == "002")
        {//尊贵月卡
            icon2 = yuekaitem2.transform.FindChild("Sprite_zuiguiyueka").gameObject;
        }
        else if (scard[0] == "020")
        {//尊贵周卡
            icon2 = yuekaitem2.transform.FindChild("Sprite_zuiguizhouka").gameObject;
        }
        icon2.SetActive(true);

        payIcons[0] = yuekaitem1;
        payIcons[1] = yuekaitem2;

        // Both card items share onchoose for focus and OnClick for their buy buttons. OnClick
        // tells them apart by the parent object's name.
        payIcons[0].transform.GetComponent<TVBtn>().tvonchoose = onchoose;
        payIcons[1].transform.GetComponent<TVBtn>().tvonchoose = onchoose;
        payIcons[0].transform.FindChild("buybtn").GetComponent<UIEventListener>().onClick += OnClick;
        payIcons[1].transform.FindChild("buybtn").GetComponent<UIEventListener>().onClick += OnClick;
        //设置月卡价格
        string[] yuekaPrice = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().myShopList[0][1]));
        if (yuekaPrice[0] == "RMB")
        {
            icon1.transform.FindChild("Sprite/Label").GetComponent<UILabel>().text = "￥" + yuekaPrice[1];
        }
        else
        {
            icon1.transform.FindChild("Sprite/Label").GetComponent<UILabel>().text = yuekaPrice[2];
        }

        //设置尊贵月卡价格
        string[] szunguiyueka = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().myShopList[1][1]));
        if (szunguiyueka[0] == "RMB")
        {
            icon2.transform.FindChild("Sprite/Label").GetComponent<UILabel>().text = "￥" + szunguiyueka[1];
        }
        else
        {
            icon2.transform.FindChild("Sprite/Label").GetComponent<UILabel>().text = szunguiyueka[2];
        }

        // Six payitem slots exist in the prefab. Slot i maps to payIcons[i + 2] and is shown only
        // when the shop list has that many rows. With 5 rows, for example, payitem1 to payitem3
        // are used and payitem4 to payitem6 are hidden.
        for (int i = 0; i < 6; i++)
        {
            GameObject yuekaitem = transform.FindChild("propitems/").FindChild("payitem" + (i + 1)).gameObject;
            // With at most six rows there are at most four gold-fish items, and the first two
            // pairs are moved to fixed heights of 126 and -78.
            if (payIcons.Length <= 6)
            {
                if (i == 0 || i == 1)
                {
                    yuekaitem.transform.localPosition = new Vector2(yuekaitem.transform.localPosition.x, 126f);
                }
                else if (i == 2 || i == 3)
                {
                    yuekaitem.transform.localPosition = new Vector2(yuekaitem.transform.localPosition.x, -78f);
                }
            }
            yuekaitem.transform.FindChild("buybtn").GetComponent<UIEventListener>().onClick += OnClick;
            // Each payitem shows exactly one of its nine icon sprites: icon number i + 3. For
            // example, payitem1 (i = 0) shows icon3, and payitem6 shows icon8.
            for (int j = 0; j < 9; j++)
            {
                if (j == i + 2)
                {
                    yuekaitem.transform.FindChild("iconsprites").FindChild("icon" + (j + 1)).gameObject.SetActive(true);
                }
                else
                {
                    yuekaitem.transform.FindChild("iconsprites").FindChild("icon" + (j + 1)).gameObject.SetActive(false);
                }
            }
            yuekaitem.transform.GetComponent<TVBtn>().tvonchoose = onchoose;
            if (i + 2 < payIcons.Length)
            {
                payIcons[i + 2] = yuekaitem;
                yuekaitem.SetActive(true);
            }
            else
            {
                yuekaitem.SetActive(false);
            }
        }
        if (transform.FindChild("PayTest"))
        {
            payTest = transform.FindChild("PayTest").gameObject;
            payTest.GetComponent<UIEventListener>().onClick += OnClick;
            // The test purchase button starts hidden; setPayTestItem can show it later.
            payTest.SetActive(false);
        }
        transform.FindChild("vipbtn").GetComponent<UIEventListener>().onClick += OnClick;

        Transform vipTrans = transform.FindChild("vipbg").transform;
        this.currentlv1 = vipTrans.FindChild("currentlv1").GetComponent<UILabel>();
        this.currentlv2 = vipTrans.FindChild("currentlv2").GetComponent<UILabel>();
        this.next = vipTrans.FindChild("next").gameObject;
        this.nextlvLabel1 = next.transform.FindChild("nextlvLabel1").GetComponent<UILabel>();
        this.nextlv = next.transform.FindChild("nextlv").GetComponent<UILabel>();
        this.nextlvend = vipTrans.FindChild("nextlvend").gameObject;
        this.slider = vipTrans.FindChild("slider").GetComponent<UISlider>();

        // The remaining-time labels live under the two card items, so these lookups depend on
        // payIcons[0] and payIcons[1] having been set above.
        this.time = payIcons[0].transform.FindChild("Label_1").GetComponent<UILabel>();
        this.supertime = payIcons[1].transform.FindChild("Label_1").GetComponent<UILabel>();

        // The first shop row's id decides whether the labels show month-card or week-card time.
        // Any other id leaves both labels as they are in the prefab.
        if (GSDKpay.GetInstance().myShopList[0][0] == "001")
        {
            GetInstance().RefSuperYueKaTime();
            GetInstance().RefYuekeTime();
        }
        else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
        {
            GetInstance().RefWeekCardTime();
            GetInstance().RefSuperWeekCard();
        }

        RefreshGoldFishLabel();
    }

    /// <summary>
    /// 来判断首充道具
    /// </summary>
    /// <param name="propID"></param>
    /// <returns></returns>
    public bool CheckIsFirstCharge(int propID)
    {
        bool result = false;
        // TheFirstCharge is a comma-separated list with one flag per prop id, read 1-based. A "0"
        // at position propID - 1 means first-charge is still available for that item.
        string str = DataManager.GetInstance().catsavedata.account.TheFirstCharge;
        string[] strs = str.Split(new char[] {','});
        // When the list is shorter than propID, the item counts as first-charge. The list is then
        // padded with "0" up to the number of rows in GSDKpay.prop and saved again. For example,
        // with "0,1", propID 3 and four prop rows, the result is true and the saved value becomes
        // "0,1,0,0".
        if (strs.Length >= propID)
        {
            if (strs[propID - 1] == "0")
            {
                result = true;
            }
        }
        else
        {
            result = true;
            string s = string.Empty;
            for (int i = 0; i < GSDKpay.GetInstance().prop.GetLength(0); i++)
            {
                if (i + 1 <= strs.Length)
                {
                    s += strs[i];
                }
                else
                {
                    s += "0";
                }
                if (i != GSDKpay.GetInstance().prop.GetLength(0) - 1)
                {
                    s += ",";
                }
            }
            // Calling this method can therefore rewrite saved data, not just read it.
            DataManager.GetInstance().ReTheFirstCharge(s);
        }
        return result;
    }

    public void RefreshTheFirstCharge()
    {
    }

    public void RefreshGoldFishLabel()
    {
        // goldfishLabel is assigned in Init, so calling this before Init does nothing.
        if (this.goldfishLabel != null)
            this.goldfishLabel.text = DataManager.GetInstance().catsavedata.account.goldfish + string.Empty;
    }

    public void RefreshVipInfo()
    {
        // Level 15 is treated as the top level. The slider is full, both labels show the current
        // VIP, and the next-level hint is swapped for the end marker.
        if (DataManager.GetInstance().GetVIPLevel() == 15)
        {
            nextlvend.SetActive(true);
            next.SetActive(false);
            slider.value = 1;
            currentlv1.text = "VIP" + DataManager.GetInstance().catsavedata.account.vip;
            currentlv2.text = "VIP" + DataManager.GetInstance().catsavedata.account.vip;
        }
        else
        {
            nextlvend.SetActive(false);
            next.SetActive(true);
            currentlv1.text = "VIP" + DataManager.GetInstance().catsavedata.account.vip;
            currentlv2.text = "VIP" + (DataManager.GetInstance().catsavedata.account.vip + 1);

            // Thresholds are the vips table's money values multiplied by 10. The slider shows
            // progress between the previous and the current threshold. For example, at level 2
            // with money values 30 and 50, the thresholds are 300 and 500; a total of 400 gives
            // (400 - 300) / 200 = 0.5, and needmonth = 100.
            int money = DataManager.GetInstance().catdata.vips[DataManager.GetInstance().GetVIPLevel()].money * 10;
            int olderMoney = 0;
            if (DataManager.GetInstance().GetVIPLevel() != 0)
            {
                olderMoney = DataManager.GetInstance().catdata.vips[DataManager.GetInstance().GetVIPLevel() - 1].money * 10;
                slider.value = (DataManager.GetInstance().GetTotalMouth() - olderMoney) / (float)(money - olderMoney);
            }
            else
            {
                // At level 0 there is no previous threshold, so progress is measured from zero.
                slider.value = DataManager.GetInstance().GetTotalMouth() / (float)money;
            }
            int needmonth = money - DataManager.GetInstance().GetTotalMouth();
            nextlvLabel1.text = "再充值" + needmonth + "金鱼干即";
            nextlv.text = "VIP" + (DataManager.GetInstance().GetVIPLevel() + 1);
        }
    }

    public void RefreshAllItem()
    {
        // With an empty shop list there is nothing to label, so the method returns before indexing
        // any rows.
        if (GSDKpay.GetInstance().myShopList.GetLength(0) == 0)
        {
            return;
        }
        for (int i = 0; i < payIcons.Length; i++)
        {
            // Slots 0 and 1 are the card items, which Init has already priced; only the gold-fish
            // items are refreshed here.
            if (i < 2)
            {
                continue;
            }
            string id = GSDKpay.GetInstance().myShopList[i][0];
            GameObject obj = payIcons[i].transform.FindChild("biaoqian").gameObject;
            obj.SetActive(false);
            string[] goldFishPrice = GSDKpay.GetInstance().GetGsdkPrice(int.Parse(GSDKpay.GetInstance().myShopList[i][1]));
            if (goldFishPrice[0] == "RMB")
            {
                payIcons[i].transform.FindChild("price").GetComponent<UILabel>().text = "￥" + goldFishPrice[1];
            }
            else
            {
                payIcons[i].transform.FindChild("price").GetComponent<UILabel>().text = goldFishPrice[2];
            }
            // Columns used from a shop row: 0 id, 1 price key, 3 description, 4 first-charge
            // amount, 5 bonus description, 6 bonus flag ("0" means none), 7 bonus number.
            payIcons[i].transform.FindChild("describe1").GetComponent<UILabel>().text = GSDKpay.GetInstance().myShopList[i][3];
            payIcons[i].transform.FindChild("huode").gameObject.SetActive(false);

            // The first-charge tag wins over the bonus tag. It needs both the saved per-account
            // flag and GSDKpay marking the id as a first-charge item. CheckIsFirstCharge is
            // evaluated first, so it may pad the saved flag list even when the second test fails.
            if (CheckIsFirstCharge(int.Parse(id)) && GSDKpay.GetInstance().IsFirstChargeID(int.Parse(id)))
            {
                obj.SetActive(true);
                obj.transform.FindChild("Label_first").gameObject.SetActive(true);
                obj.transform.FindChild("Label_zeng").gameObject.SetActive(false);
                payIcons[i].transform.FindChild("zeng").gameObject.SetActive(true);
                payIcons[i].transform.FindChild("zeng").FindChild("describe2").GetComponent<UILabel>().text = GSDKpay.GetInstance().myShopList[i][4] + "金鱼干";
            }
            else if (GSDKpay.GetInstance().myShopList[i][6] != "0")
            {
                obj.SetActive(true);
                obj.transform.FindChild("Label_first").gameObject.SetActive(false);
                obj.transform.FindChild("Label_zeng").gameObject.SetActive(true);
                obj.transform.FindChild("Label_zeng/Label_num").GetComponent<UILabel>().text = GSDKpay.GetInstance().myShopList[i][7];
                payIcons[i].transform.FindChild("zeng").gameObject.SetActive(true);
                payIcons[i].transform.FindChild("zeng").FindChild("describe2").GetComponent<UILabel>().text = GSDKpay.GetInstance().myShopList[i][5];
            }
            else
            {
                payIcons[i].transform.FindChild("zeng").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 刷新介绍文字
    /// </summary>
    /// <param name="index"></param>
    private void refreshdes(int index)
    {
    }

    private void onchoose(object obj)
    {
        // Requests the shop list if it has not been fetched yet. The one-time refresh below then
        // runs in the same call, without waiting for the request to finish.
        if(!GSDKpay.GetInstance().hasGetShopList)
        {
            GSDKpay.GetInstance().GetShopList();
        }
        if (!hasRefreshList)
        {
            RefreshAllItem();
            RefreshVipInfo();
            hasRefreshList = true;
        }
        // The sender is cast to TVBtn, so this callback is meant only for TVBtn focus events.
        refreshdes(((TVBtn)obj).btnIndex);
        RefreshGoldFishLabel();
    }

    private void onclick(object obj)
    { }

    //刷新尊贵用户月卡时间
    public void RefSuperYueKaTime()
    {
        // A time whose text equals that of a default DateTime is treated as no card ever bought,
        // so the label is cleared and hidden.
        if (DataManager.GetInstance().GetSuperMonthCatdTime().ToString() == "1/1/0001 12:00:00 AM")
        {
            this.supertime.text = string.Empty;
            this.supertime.gameObject.SetActive(false);
            return;
        }

        // The time is shown only while the card has not expired by server time and the premium
        // month count is positive.
        if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
        {
            TimeSpan timeSpan = (DataManager.GetInstance().GetSuperMonthCatdTime() - GetSeverTime.GetInstance().GetTime());
            // Only the largest non-zero unit is shown. For example, 1 day 5 hours shows "1天", and
            // 3 hours 20 minutes shows "3小时".
            if (timeSpan.Days > 0)
            {
                this.supertime.text = "剩余时间:" + timeSpan.Days + "天";
            }
            else if (timeSpan.Hours > 0)
            {
                this.supertime.text = "剩余时间:" + timeSpan.Hours + "小时";
            }
            else
            {
                this.supertime.text = "剩余时间:" + timeSpan.Minutes + "分钟";
            }

            this.supertime.gameObject.SetActive(true);
        }
        else
        {
            this.supertime.text = string.Empty;
            this.supertime.gameObject.SetActive(false);
        }
    }

    //刷新用户月卡时间
    public void RefYuekeTime()
    {
        if (DataManager.GetInstance().GetMouthCardTime().ToString() == "1/1/0001 12:00:00 AM")
        {
            this.time.text = string.Empty;
            this.time.gameObject.SetActive(false);
            return;
        }

        // Uses the same rules as the premium card, but reads the month-card expiry and monthcount
        // and writes the time label.
        if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
        {
            TimeSpan timeSpan = (DataManager.GetInstance().GetMouthCardTime() - GetSeverTime.GetInstance().GetTime());
            if (timeSpan.Days > 0)
            {
                this.time.text = "剩余时间:" + timeSpan.Days + "天";
            }
            else if (timeSpan.Hours > 0)
            {
                this.time.text = "剩余时间:" + timeSpan.Hours + "小时";
            }
            else
            {
                this.time.text = "剩余时间:" + timeSpan.Minutes + "分钟";
            }

            this.time.gameObject.SetActive(true);
        }
        else
        {
            this.time.text = string.Empty;
            this.time.gameObject.SetActive(false);
        }
    }

    //刷新周卡时间
    public void RefWeekCardTime()
    {
        DateTime defaultTime = new DateTime();
        // The unset check compares against a freshly built default DateTime's text instead of a
        // fixed string.
        if (DataManager.GetInstance().GetWeekCardTime().ToString() == defaultTime.ToString())
        {
            this.time.text = string.Empty;
            this.time.gameObject.SetActive(false);
            return;
        }

        // The week card is gated by the same monthcount as the month card.
        if (DataManager.GetInstance().GetWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
        {
            // Only whole days are shown, so a week card with less than a day left displays 0 days.
            int Day = (DataManager.GetInstance().GetWeekCardTime() - GetSeverTime.GetInstance().GetTime()).Days;
            this.time.text = "剩余时间:" + Day + "天";
            this.time.gameObject.SetActive(true);
        }
        else
        {
            this.time.text = string.Empty;
            this.time.gameObject.SetActive(false);
        }
    }

    //刷新尊贵周卡时间
    public void RefSuperWeekCard()
    {
        DateTime defaultTime = new DateTime();
        if (DataManager.GetInstance().GetSuperWeekCardTime().ToString() == defaultTime.ToString())
        {
            this.supertime.text = string.Empty;
            this.supertime.gameObject.SetActive(false);
            return;
        }

        // The premium week card is gated by supermonthcount, like the premium month card.
        if (DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
        {
            int Day = (DataManager.GetInstance().GetSuperWeekCardTime() - GetSeverTime.GetInstance().GetTime()).Days;
            this.supertime.text = "剩余时间:" + Day + "天";
            this.supertime.gameObject.SetActive(true);
        }
        else
        {
            this.supertime.text = string.Empty;
            this.supertime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 确认购买道具
    /// </summary>
    /// <param name="idx"></param>
    public void PayYes(int idx)
    {
        // refreshdes gets idx + 1, while the purchase itself uses idx.
        this.refreshdes(idx + 1);
        // Index 9 comes from the test purchase button and maps to prop 13. Every other index is
        // looked up in GSDKpay's prop list: 0 and 1 are the two cards, and 2 onward are the
        // gold-fish items.
        if (idx == 9)
        {
            GSDKpay.GetInstance().onpay(13);
        }
        else
        {
            GSDKpay.GetInstance().onpay(GSDKpay.GetInstance().GetPropList()[idx]);
        }
    }

    /// <summary>
    /// Every button is routed here and told apart by object name. For buy buttons, the parent's
    /// name decides which item was bought.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        #region 单机
        if (obj.name == "CloseBtn")
        {
            this.Show(false);

            // Closing restores the background music for the current game mode. Modes not listed
            // here leave the music unchanged.
            switch (GameManager.gamemode)
            {
                case GameMode.GARDEN:
                    SoundManager.GetInstance().SetBackgroundMusic("town");
                    break;
                case GameMode.OUTSIDE:
                    SoundManager.GetInstance().SetBackgroundMusic("Bg2");
                    break;
                case GameMode.HOUSE:
                    SoundManager.GetInstance().SetBackgroundMusic("house");
                    break;
            }

            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
            FirstGiftPanel.GetInstance().Refresh();
        }
        if (obj.name == "vipbtn")
        {
            VipPrivilegePanel.GetInstance().Show(true);
            VipPrivilegePanel.GetInstance().openPanel();
            UIControl.GetInstance().AddPanelUITV(VipPrivilegePanel.GetInstance().transform.gameObject, null);
        }
        if (obj.name == "PayTest")
        {
            // The amount shown comes from column 4 of prop row 12. Confirming calls PayYes with 9,
            // which PayYes maps to prop 13.
            string[] str = GSDKpay.GetInstance().prop[12];
            int value = int.Parse(str[4]);
            NoticePanel.GetInstance().Notice04(PayYes, 9, null, "是否确认购买" + value + "金鱼干", CostType.FREE, 0);
            return;
        }
        if (obj.name == "buybtn")
        {
            if (obj.transform.parent.gameObject.name == "yuekaitem1")
            {
                // The first shop row's id tells whether the first card item is a month card or a
                // week card. The dialog text then depends on whether the card is still running by
                // server time (an extend offer) or not (a new purchase).
                if (GSDKpay.GetInstance().myShopList[0][0] == "001")
                {
                    string str = obj.transform.parent.FindChild("Sprite_yueka/Sprite/Label").GetComponent<UILabel>().text;
                    if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime())
                    {
                        // On the channel named here, the dialog also shows the price, taken from
                        // the visible card sprite's label.
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "确认花费 " + str + " 购买\n延长月卡时间30天", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "是否延长月卡时间30天", CostType.FREE, 0);
                        }
                    }
                    else
                    {
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "确认花费" + str + " 购买\n月卡", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "是否购买月卡", CostType.FREE, 0);
                        }
                    }
                }
                else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
                {
                    string str = obj.transform.parent.FindChild("Sprite_zhouka/Sprite/Label").GetComponent<UILabel>().text;
                    if (DataManager.GetInstance().GetWeekCardTime() >= GetSeverTime.GetInstance().GetTime())
                    {
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "确认花费 " + str + " 购买\n延长周卡时间7天", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "是否延长周卡时间7天", CostType.FREE, 0);
                        }
                    }
                    else
                    {
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "确认花费" + str + " 购买\n周卡", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 0, null, "是否购买周卡", CostType.FREE, 0);
                        }
                    }
                }
            }
            else if (obj.transform.parent.gameObject.name == "yuekaitem2")
            {
                // The second card item's kind is also chosen from row 0's id, not row 1's. Init's
                // pairing of "001" with "002" and "019" with "020" keeps the two cards consistent.
                if (GSDKpay.GetInstance().myShopList[0][0] == "001")
                {
                    string str = obj.transform.parent.FindChild("Sprite_zuiguiyueka/Sprite/Label").GetComponent<UILabel>().text;
                    if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime())
                    {
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "确认花费 " + str + " 购买\n延长尊贵月卡时间30天", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "是否确认延长尊贵月卡时间30天", CostType.FREE, 0);
                        }
                    }
                    else
                    {
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "确认花费 " + str + " 购买\n尊贵月卡", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "是否确认购买尊贵月卡", CostType.FREE, 0);
                        }
                    }
                }
                else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
                {
                    string str = obj.transform.parent.FindChild("Sprite_zuiguizhouka/Sprite/Label").GetComponent<UILabel>().text;
                    if (DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime())
                    {
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "确认花费 " + str + " 购买\n延长尊贵周卡时间7天", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "是否确认延长尊贵周卡时间7天", CostType.FREE, 0);
                        }
                    }
                    else
                    {
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "确认花费 " + str + " 购买\n尊贵周卡", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, 1, null, "是否确认购买尊贵周卡", CostType.FREE, 0);
                        }
                    }
                }
            }
            else
            {
                // Maps the payitem name back to its slot: payitemN confirms index N + 1, which is
                // i + 2. For example, payitem1 confirms index 2, and the dialog amount comes from
                // getGoldfish on that prop.
                for (int i = 0; i < 6; i++)
                {
                    if (obj.transform.parent.gameObject.name == "payitem" + (i + 1))
                    {
                        string str = obj.transform.parent.FindChild("price").GetComponent<UILabel>().text;
                        int num = GSDKpay.GetInstance().getGoldfish(GSDKpay.GetInstance().GetPropList()[i + 2]);
                        if (GSDK.Instance.GSDKChannelName == "cyberTV")
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, i + 2, null, "确认花费 " + str + " 购买\n" + num + "金鱼干", CostType.FREE, 0);
                        }
                        else
                        {
                            NoticePanel.GetInstance().Notice04(PayYes, i + 2, null, "是否确认购买" + num + "金鱼干", CostType.FREE, 0);
                        }
                        break;
                    }
                }
            }
        }
        if (obj.name == "CheckOrder")
        {
            CheckOrder();
        }
        #endregion
    }

    public void CheckOrder()
    {
        Debug.Log("点击补单~~~~~~~" + DataManager.GetInstance().catsavedata.paystrList.Count);
        // Going from the end means that if an entry at or after i is removed while looping, the
        // entries still to visit keep their indices.
        for (int i = DataManager.GetInstance().catsavedata.paystrList.Count - 1; i >= 0; i--)//要反着读
        {
            // Skips orders that are already marked as sent and orders that have reached three
            // attempts, and needs a non-empty order id.
            if (!DataManager.GetInstance().catsavedata.paystrList[i].hasSendMessage && DataManager.GetInstance().catsavedata.paystrList[i].count < 3)
            {
                if (!string.IsNullOrEmpty(DataManager.GetInstance().catsavedata.paystrList[i].orderid))
                {
                    Debug.Log("开始补单~~~orderid:" + DataManager.GetInstance().catsavedata.paystrList[i].orderid);

                    // The order is marked as sent before the async check starts; callback clears
                    // the mark when the result arrives.
                    DataManager.GetInstance().UpdatePayStatus(DataManager.GetInstance().catsavedata.paystrList[i].orderid, true);
                    GSDK.Instance.StartCheckOrderAsync(DataManager.GetInstance().catsavedata.paystrList[i].orderid, callback);
                }
            }
        }
    }

    void callback(CheckOrderResultInfo result)
    {
        Debug.Log("收到回调" + result.Status + "订单号" + result.Order);
        DataManager.GetInstance().UpdatePayStatus(result.Order, false);
        if (result.Status == ECheckOrderResultStatus.Success)
        {
            Debug.Log("验证成功，发货: " + result.Order);
            if (result.Order != string.Empty)
            {
                string tempPropId = string.Empty;
                // Finds the prop id saved with this order. If none matches, tempPropId stays empty
                // and that empty id is passed on.
                foreach (paystrInfo item in DataManager.GetInstance().catsavedata.paystrList)
                {
                    if (item.orderid == result.Order)
                    {
                        tempPropId = item.propid;
                        break;
                    }
                }
                string itemId = GameManager.GetItemByProID(tempPropId);
                // On success the saved record is deleted before BuySuccess delivers the prop.
                DataManager.GetInstance().DeletePayStr(result.Order);
                PayInfo info = new PayInfo();
                info.PropID = tempPropId;
                GSDKpay.GetInstance().BuySuccess(info);
            }
        }
        else
        {
            // A failed check is recorded on the saved order through UpdatePayStr, and the record
            // stays in the list for later CheckOrder passes.
            DataManager.GetInstance().UpdatePayStr(result.Order, 1);
            Debug.Log(string.Format("验证失败 {0} {1}", result.Status, (int)result.Status));
        }
    }

    public void setPayTestItem(bool open)
    {
        // Does nothing when the prefab has no PayTest child or Init has not run.
        if (this.payTest == null) return;
        this.payTest.SetActive(open);
    }
}
