/*
 * Keeps a shared account header in step with the save data held by DataManager. Init looks up the
 * labels and sprites under the panel's transform once. The Ref and Refresh methods then copy the
 * current account values into those widgets whenever they are called. ShowUI chooses which
 * per-mode area is visible from GameManager.gamemode and hides the whole panel in fight mode. Init
 * must run before any refresh or ShowUI, because each of them writes through fields that only Init
 * fills. The public label lists let other views register their own labels, so one RefreshMoney
 * call updates every registered copy of a count.
 */
using UnityEngine;
using System.Collections.Generic;
public class AccountPanel : PanelBase
{
    GameObject gardenAccount;
    GameObject outsideAccount;
    GameObject houseAccount;
    UISprite yueka;              //月卡
    UISprite zungui;             //至尊月卡
    UISprite weekka;             //周卡
    UISprite superweekka;//至尊周卡

    UILabel viplevel;                   //vip等级    
    UILabel silverfish;                 //银鱼数量
    /// <summary>
    /// Every label in this list receives the goldfish count on RefreshMoney. Init adds only the one
    /// under the panel root, so other views must Add their own labels to share the update.
    /// </summary>
    public List<UILabel> goldfish = new List<UILabel>();
    public List<UILabel> refreshticket = new List<UILabel>();//刷新令数量      
    public List<UILabel> eggticket = new List<UILabel>();//祈愿券
    /// <summary>
    /// Init adds nothing here, so while the list is empty RefreshMoney skips hp entirely. The same
    /// holds for refreshticket and eggticket.
    /// </summary>
    public List<UILabel> hp = new List<UILabel>();
    /// <summary>
    /// Private, so only the single label found under OutSideAccount in Init is ever refreshed with
    /// the can count.
    /// </summary>
    List<UILabel> cans = new List<UILabel>();
    UILabel nicknameLabel;   //昵称
    UISprite headicon;             //头像
    UIButton headbtn;

    /// <summary>
    /// One shared instance is created when the class loads, and callers reach the panel through
    /// GetInstance instead of constructing their own.
    /// </summary>
    static AccountPanel _instance = new AccountPanel();
    public static AccountPanel GetInstance()
    {
        return _instance;
    }
    /// <summary>
    /// Children are resolved by fixed names. Transform.FindChild returns null for a missing child,
    /// so a renamed node makes the chained .gameObject or GetComponent call throw a
    /// NullReferenceException here.
    /// </summary>
    public void Init()
    {
        gardenAccount = transform.FindChild("GardenAccount").gameObject;
        outsideAccount = transform.FindChild("OutSideAccount").gameObject;
        houseAccount = transform.FindChild("OutSideAccount").gameObject;

        silverfish = gardenAccount.transform.FindChild("silverfish").FindChild("Label").GetComponent<UILabel>();
        goldfish.Add(transform.FindChild("goldfish").FindChild("Label").GetComponent<UILabel>());
        cans.Add(outsideAccount.transform.FindChild("can").FindChild("Label").GetComponent<UILabel>());

        nicknameLabel = transform.FindChild("nicknameLabel").GetComponent<UILabel>();


        yueka = transform.FindChild("yueka").GetComponent<UISprite>();
        zungui = transform.FindChild("zungui").GetComponent<UISprite>();
        weekka = transform.FindChild("weekka").GetComponent<UISprite>();
        superweekka = transform.FindChild("superweekka").GetComponent<UISprite>();
        // The slash path reaches the Label grandchild under vip in a single lookup.
        viplevel = transform.FindChild("vip/Label").GetComponent<UILabel>();
        // Seeds the VIP label so it is correct before the first RefVipLevel call.
        viplevel.text = "" + DataManager.GetInstance().GetVIPLevel();
        headicon = transform.FindChild("headicon").GetComponent<UISprite>();

    }
    public void RefVipLevel()
    {
        viplevel.text = "" + DataManager.GetInstance().GetVIPLevel();

    }
    /// <summary>
    /// 月卡显示
    /// </summary>
    public void RefYueKa()
    {
        // The first field of the first shop entry selects which pair of cards is shown: "001"
        // shows the month cards and "019" the week cards. With any other value neither branch
        // runs, so all four sprites keep whatever state they had before.
        if (GSDKpay.GetInstance().myShopList[0][0] == "001")
        {
            weekka.gameObject.SetActive(false);
            superweekka.gameObject.SetActive(false);
            // A card shows only while its expiry is at or after the current server time and its
            // purchase count is above zero. For example, expiry 1000 at server time 1000 with
            // monthcount 1 still shows.
            if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
            {
                yueka.gameObject.SetActive(true);
                yueka.color = Color.white;
            }
            else
            {
                yueka.gameObject.SetActive(false);
            }

            if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
            {
                zungui.gameObject.SetActive(true);
                zungui.color = Color.white;

            }
            else
            {
                zungui.gameObject.SetActive(false);
                // When hidden, the super card is also tinted with a fixed non-white colour. The
                // shown branch sets the tint back to white, so re-showing never keeps the old
                // tint.
                zungui.color = new Color(0.4117647f, 0.4117647f, 0.4117647f);
            }
        }
        else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
        {
            yueka.gameObject.SetActive(false);
            zungui.gameObject.SetActive(false);
            // The week card is gated on the same monthcount as the month card, and the super week
            // card below is gated on supermonthcount.
            if (DataManager.GetInstance().GetWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
            {
                weekka.gameObject.SetActive(true);
                weekka.color = Color.white;
            }
            else
            {
                weekka.gameObject.SetActive(false);
            }

            if (DataManager.GetInstance().GetSuperWeekCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
            {
                superweekka.gameObject.SetActive(true);
                superweekka.color = Color.white;
            }
            else
            {
                superweekka.gameObject.SetActive(false);
                superweekka.color = new Color(0.4117647f, 0.4117647f, 0.4117647f);
            }
        }
    }
    /// <summary>
    /// 头像显示
    /// </summary>
    public void RefHeadIcon()
    {
        // The account field holds the sprite name itself, so it must name a sprite in the atlas
        // headicon already uses.
        headicon.spriteName = DataManager.GetInstance().catsavedata.account.headicon;
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Only "headbtn" is handled, and it opens
    /// SettingPanel.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        if (obj.name == "headbtn")
        {
            Debug.Log("点击切换头像按钮");
            SettingPanel.GetInstance().Show(true);
        }
    }
    //刷新昵称
    public void RefreshNickName()
    {
        nicknameLabel.text = DataManager.GetInstance().catsavedata.account.housename;
    }
    public void RefreshMoney()
    {
        // Concatenating with an empty string turns the numeric count into its decimal text, so 250
        // becomes "250". The same pattern fills every list below.
        silverfish.text = DataManager.GetInstance().catsavedata.account.silverfish + "".ToString();
        foreach (UILabel i in goldfish)
        {
            i.text = DataManager.GetInstance().catsavedata.account.goldfish + "".ToString();
        }

        foreach (UILabel i in refreshticket)
        {
            i.text = DataManager.GetInstance().catsavedata.account.refreshticket + "".ToString();
        }

        foreach (UILabel i in cans)
        {
            i.text = DataManager.GetInstance().catsavedata.account.can + "".ToString();
        }

        foreach (UILabel i in hp)
        {
            i.text = DataManager.GetInstance().catsavedata.account.hp + "".ToString();
        }

        foreach (UILabel i in eggticket)
        {
            i.text = DataManager.GetInstance().catsavedata.account.eggticket + "".ToString();
        }
    }
    /// <summary>
    /// The panel is shown first, then exactly one mode area is switched on. FIGHT hides the whole
    /// panel again. A mode missing from the switch leaves the sub-areas as they were.
    /// </summary>
    public void ShowUI()
    {
        Show(true);
        switch (GameManager.gamemode)
        {
            case GameMode.GARDEN:
                outsideAccount.SetActive(false);
                houseAccount.SetActive(false);
                gardenAccount.SetActive(true);
                break;
            case GameMode.HOUSE:
                gardenAccount.SetActive(false);
                outsideAccount.SetActive(false);
                houseAccount.SetActive(true);
                break;
            case GameMode.OUTSIDE:
                gardenAccount.SetActive(false);
                houseAccount.SetActive(false);
                outsideAccount.SetActive(true);
                break;
            case GameMode.FIGHT:
                Show(false);
                break;
        }
    }
}
