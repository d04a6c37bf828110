/*
 * Shows the daily membership reward panel and hands out its goldfish reward. The first shop list
 * entry's id decides whether the month-card or week-card layout is used, with "001" for month and
 * "019" for week. Show(true) first runs Init once, which caches the four card objects, hides them
 * and hooks the OK button, and then runs Refresh. Refresh reveals the matching pair of cards, sets
 * each card's lock, remaining time and colour, and records in normalcard and supercard whether
 * each card counts as active. OnClick reads those flags to total the reward, decrement the stored
 * counts, grant the reward, show the notice and close the panel, so it depends on Refresh having
 * run first.
 */
using UnityEngine; using System.Collections;using UnityEngine.UI;
using System;
using System.Collections.Generic;
using GSDKUnityLib;
public class VIPRewardPanel : PanelBase {
    public bool hasInit = false;

    /// <summary>
    /// Active flags written only by Refresh and read by OnClick; when the shop id is neither "001"
    /// nor "019", Refresh leaves them at their previous values.
    /// </summary>
    bool normalcard = false;
    bool supercard = false;

    //普通月卡
    private GameObject normalObject;

    //超级月卡
    private GameObject superObject;

    //普通周卡
    private GameObject weeknormalObject;

    //超级周卡
    private GameObject weeksuperObject;
    #region 初始化方法

    // 单例实例
    private static VIPRewardPanel _instance = new VIPRewardPanel();

    public static VIPRewardPanel GetInstance()
    {
        return _instance;
    }

    //初始化
    public void Init()
    {
        // A second call returns here, so the child lookups and the += on onClick below run only
        // once and the OK handler is not registered twice.
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }

        // FindChild returns null for a missing child, so each of these names must exist directly
        // under the panel or the .gameObject access throws.
        normalObject = transform.FindChild("normal").gameObject;
       
        superObject = transform.FindChild("super").gameObject;

        weeknormalObject = transform.FindChild("weeknormal").gameObject;

        weeksuperObject = transform.FindChild("weeksuper").gameObject;

        // All four card objects start hidden; Refresh later shows only the month pair or only the
        // week pair.
        normalObject.SetActive(false);
        superObject.SetActive(false);

        weeknormalObject.SetActive(false);
        weeksuperObject.SetActive(false);

        // The listener is taken from the OK button's own object, and OnClick tells the buttons
        // apart by the clicked object's name.
        transform.FindChild("OkBtn").GetComponent<UIButton>().GetComponent<UIEventListener>().onClick += OnClick;
    }

    //刷新奖励界面
    public void Refresh()
    {
        // Before Init the cached card objects are still null, so refreshing is skipped.
        if (!hasInit)
        {
            return;
        }
        Transform parent = this.transform.FindChild("normal");
        Transform superparent = this.transform.FindChild("super");

        // Only the id of the first shop entry picks the mode; any other id leaves the labels, card
        // objects and flags unchanged.
        if (GSDKpay.GetInstance().myShopList[0][0] == "001")//月卡
        {
            this.transform.FindChild("Label_des").GetComponent<UILabel>().text = "月卡会员每天登录可以领取金鱼干哦！";
            this.transform.FindChild("Background/Sprite (1)/Label (17)").GetComponent<UILabel>().text = "月卡特权";
            normalObject.SetActive(true);
            superObject.SetActive(true);
            //普通月卡
            if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
            {
                // Reached only when the expiry is not before server time and monthcount is above
                // zero; both must hold for the card to be claimable.
                normalcard = true;
                parent.FindChild("lock").gameObject.SetActive(false);

                // The branch requires expiry >= now, so the span is never negative. With 2 days 5
                // hours left, Days is 2 and the label reads "剩余2天"; with 20.5 hours left, Days is
                // 0 and TotalHours truncates to 20, giving "剩余20小时".
                TimeSpan time = DataManager.GetInstance().GetMouthCardTime() - GetSeverTime.GetInstance().GetTime();
                if (time.Days > 0)
                {
                    parent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + time.Days + "天";
                }
                else
                {
                    parent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + (int)time.TotalHours + "小时";
                }
                // Each component is divided by 255 because Unity's Color takes values from 0 to 1.
                parent.FindChild("lasttime").GetComponent<UILabel>().color = new Color(40.00f / 255.0f, 167 / 255.0f, 37 / 255.0f);
            }
            else
            {
                // When the card has expired or has no count left, it shows "未开通" with its lock
                // overlay and adds nothing on claim.
                normalcard = false;
                parent.FindChild("lasttime").GetComponent<UILabel>().text = "未开通";
                parent.FindChild("lock").gameObject.SetActive(true);
            }
            //超级月卡
            if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
            {
                supercard = true;
                superparent.FindChild("lock").gameObject.SetActive(false);

                // Uses the same day-or-hour formatting as the normal card, based on the super
                // month card expiry.
                TimeSpan time = DataManager.GetInstance().GetSuperMonthCatdTime() - GetSeverTime.GetInstance().GetTime();
                if (time.Days > 0)
                {
                    superparent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + time.Days + "天";
                }
                else
                {
                    superparent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + (int)time.TotalHours + "小时";
                }
                superparent.FindChild("lasttime").GetComponent<UILabel>().color = new Color(40.00f / 255.0f, 167 / 255.0f, 37 / 255.0f);
            }
            else
            {
                supercard = false;
                superparent.FindChild("lasttime").GetComponent<UILabel>().text = "未开通";
                superparent.FindChild("lock").gameObject.SetActive(true);
            }
        }
        else if(GSDKpay.GetInstance().myShopList[0][0] == "019")//周卡奖励
        {
            this.transform.FindChild("Label_des").GetComponent<UILabel>().text = "周卡会员每天登录可以领取金鱼干哦！";
            this.transform.FindChild("Background/Sprite (1)/Label (17)").GetComponent<UILabel>().text = "周卡特权";

            Transform weekparent = this.transform.FindChild("weeknormal");
            Transform weeksuperparent = this.transform.FindChild("weeksuper");

            weeknormalObject.SetActive(true);
            weeksuperObject.SetActive(true);

            //周普通卡
            if (DataManager.GetInstance().GetWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
            {
                // The week branch sets the same flags and checks the same monthcount as the month
                // branch, so a claim in either mode decrements the same stored counts.
                normalcard = true;
                weekparent.FindChild("lock").gameObject.SetActive(false);

                TimeSpan time = DataManager.GetInstance().GetWeekCardTime() - GetSeverTime.GetInstance().GetTime();
                if (time.Days > 0)
                {
                    weekparent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + time.Days + "天";
                }
                else
                {
                    weekparent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + (int)time.TotalHours + "小时";
                }
                weekparent.FindChild("lasttime").GetComponent<UILabel>().color = new Color(40.00f / 255.0f, 167 / 255.0f, 37 / 255.0f);
            }
            else
            {
                normalcard = false;     
                weekparent.FindChild("lasttime").GetComponent<UILabel>().text = "未开通";
                weekparent.FindChild("lock").gameObject.SetActive(true);
            }
            //周超级卡
            if (DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
            {
                // The super week card is gated on supermonthcount, the same count the super month
                // card uses.
                supercard = true;
                weeksuperparent.FindChild("lock").gameObject.SetActive(false);

                TimeSpan time = DataManager.GetInstance().GetSuperWeekCardTime() - GetSeverTime.GetInstance().GetTime();
                if (time.Days > 0)
                {
                    weeksuperparent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + time.Days + "天";
                }
                else
                {
                    weeksuperparent.FindChild("lasttime").GetComponent<UILabel>().text = "剩余" + (int)time.TotalHours + "小时";
                }
                weeksuperparent.FindChild("lasttime").GetComponent<UILabel>().color = new Color(40.00f / 255.0f, 167 / 255.0f, 37 / 255.0f);
            }
            else
            {
                supercard = false;
                weeksuperparent.FindChild("lasttime").GetComponent<UILabel>().text = "未开通";
                weeksuperparent.FindChild("lock").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Init runs before base.Show so the cached children exist when the panel appears, and Refresh
    /// runs after it so the labels and flags reflect the moment of showing; hiding skips both.
    /// </summary>
    public override void Show(bool b)
    {
        if (b && !hasInit)
        {
            Init();
        }
        base.Show(b);
        if (b)
        {
            Refresh();
        }
    }

    //点击按钮
    private void OnClick(GameObject obj)
    {
        // Only the OK button is handled; a click from any other object name does nothing.
        if (obj.name == "OkBtn")//领取奖励
        {
            List<rewardInfo> rewardList = new List<rewardInfo>();

            // For example, in month mode with both cards active the total is 50 + 100 = 150, in
            // week mode it is 40 + 80 = 120, and with neither flag set it stays 0.
            int tempReward = 0;
            if (normalcard)
            {
                //普通月卡每次送50金鱼干
                //根据商品类型 赠送金鱼干
                if (GSDKpay.GetInstance().myShopList[0][0] == "001")//月卡
                {
                    tempReward += 50;
                }
                else if (GSDKpay.GetInstance().myShopList[0][0] == "019")//周卡
                {
                    tempReward += 40;
                }
               
                // A count already at zero is not decremented, so this step never drives it
                // negative.
                if (DataManager.GetInstance().catsavedata.account.monthcount > 0)
                {
                    DataManager.GetInstance().SetmonthCount(DataManager.GetInstance().catsavedata.account.monthcount - 1);
                }
            }
            if (supercard)
            {
                //超级月卡送100金鱼干
                //根据商品类型 赠送金鱼干
                if (GSDKpay.GetInstance().myShopList[0][0] == "001")//月卡
                {
                    tempReward += 100;
                }
                else if (GSDKpay.GetInstance().myShopList[0][0] == "019")//周卡
                {
                    tempReward += 80;
                }
                if (DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
                {
                    DataManager.GetInstance().SetsupermonthCount(DataManager.GetInstance().catsavedata.account.supermonthcount - 1);
                }
            }

            // The list always holds exactly one goldfish entry, even when the total is 0, and its
            // targetid keeps its default value.
            rewardInfo gold = new rewardInfo();
            gold.type = RewardType.GOLDFISH;
            gold.count = tempReward;
            rewardList.Add(gold);
    
            //领取奖励
            foreach (rewardInfo r in rewardList)
            {
                    DataManager.GetInstance().GetReward(r.type, r.targetid, r.count);
            }

            // The notice title follows the same shop id as the reward amounts; for any other id no
            // notice is shown.
            if(GSDKpay.GetInstance().myShopList[0][0] == "001")//月卡
            {
                NoticeRewardPanel.GetInstance().refresh(rewardList, "月卡特权");
            }
            else if(GSDKpay.GetInstance().myShopList[0][0] == "019")//周卡
            {
                NoticeRewardPanel.GetInstance().refresh(rewardList, "周卡特权");
            }
    

            // Hides the panel through Show(false), which skips Refresh, and then asks UIControl to
            // close this panel object.
            Show(false);
            UIControl.GetInstance().ClosePanelUITV(transform.gameObject);

        }
    }


    #endregion
}
