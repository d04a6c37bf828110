/*
 * Runs a reward-activity panel with seven-day login, VIP gift packs, a cumulative purchase
 * activity (content4), a one-time purchase activity (content5), daily missions with liveness
 * chests, online-time rewards and daily gifts. A list of eight tabs toggles eight content pages.
 * Init binds every child by path and must run first, because most refresh methods return early
 * while hasInit is false. Activity definitions come from LocalActivityData or RequestForPHP into
 * OnceRewardActivity and IsActRewardActivity, and GetActivityTime parses their time windows.
 * updata accumulates Time.deltaTime, so it expects a call each frame: it opens or closes the two
 * purchase pages against server time and refreshes the online-reward countdown. Remote-control
 * navigation moves focus between the tab list and a page through ControlUITV callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using System;
using LitJson;
using System.Linq;

/// <summary>
/// The inherited transform is the panel root, and every FindChild path in this class is relative to
/// it, so the prefab's child names (item1..item8, content1..content8, takebtn01..takebtn05 and the
/// like) have to match these strings.
/// </summary>
public class ActivityPanel : PanelBase
{
    /// <summary>
    /// Set once by Init. Nearly every public refresh method returns at once while it is false, so
    /// calls made before the first Show(true) or RefreshActivityInfo have no effect.
    /// </summary>
    public bool hasInit = false;

    private UIButton closeButton;
    //----------VIP礼包---------------
    private UILabel dangaiancount;
    private UISprite chongzhibg;
    public GameObject viplibao;
    public GameObject zaixianjiangli;
    /// <summary>
    /// The cumulative page shows either its closed placeholder or its scroll view and scrollbar;
    /// Init and refreshActRewardUI switch these three together with the amount labels.
    /// </summary>
    private GameObject actisnotopen;
    private GameObject actisopen;
    private GameObject actslider;
    public GameObject ActGiftRedPoint;
    public GameObject OnceRewardRedPoint;
    /// <summary>
    /// The one-time page follows the same pattern as the cumulative page: the placeholder is
    /// visible exactly when the scroll view and scrollbar are hidden.
    /// </summary>
    public GameObject onceisnotopen;
    public GameObject onceisopen;
    public GameObject onceslider;
    public GameObject sevenDayLoginRedPoint;
    public GameObject vipGiftRedPoint;
    public UILabel vipgiftreftime;
    /// <summary>
    /// Holds the buy buttons of the fifteen VIP rows, collected in Init from item1/btn through
    /// item15/btn.
    /// </summary>
    public List<GameObject> gifts = new List<GameObject>();
    /// <summary>
    /// Index i matches catdata.vips[i] and the i-th comma field of the saved VIP purchase string
    /// read by RefGiftFromdata.
    /// </summary>
    public List<VIPGiftItem> vipgifts = new List<VIPGiftItem>();
    /// <summary>
    /// Holds fifteen rows for the cumulative activity; RefActGiftFromdata hides the rows beyond the
    /// activity's condition count.
    /// </summary>
    public List<ActRewardItem> actrewards = new List<ActRewardItem>();
    /// <summary>
    /// Holds seven rows for the one-time activity; RefOnceRewardFromData hides the rows that have
    /// no matching condition.
    /// </summary>
    public List<OnceRewardItem> oncerewards = new List<OnceRewardItem>();
    /// <summary>
    /// Copied from the saved account's vip value once, in Init.
    /// </summary>
    public int viplv;
    public UILabel actcount;




    /// <summary>
    /// Holds the eight tabs item1..item8. They are added in the same order as activityContent
    /// (content1..content8), so index i of one list pairs with index i of the other.
    /// </summary>
    private List<TVBtn> activityItem = new List<TVBtn>();

    //——————————contents—————————

    private List<GameObject> activityContent = new List<GameObject>();
    /// <summary>
    /// The tab chosen last. backToScrollView returns focus to it, and activeOnClick compares a tap
    /// against it to decide whether the tab changes.
    /// </summary>
    private TVBtn nowChooseItem;
    /// <summary>
    /// Holds one row per child of content3's grid, in child order. RefreshDailyMission binds row i
    /// to the i-th entry of the sorted save list.
    /// </summary>
    private List<dailyMissionUI> dailyMissions = new List<dailyMissionUI>();

    private UISlider liveslider;
    /// <summary>
    /// Holds the chests Reward01..Reward04. Entry i stands for liveness level i+1 and for
    /// LivenessTaken[i].
    /// </summary>
    private List<GameObject> liverewardList = new List<GameObject>();
    private UILabel itemLabel;
    /// <summary>
    /// Holds the preview slots of the Items group. RefreshDailyGift fills them with the rewards of
    /// the focused liveness level.
    /// </summary>
    private List<itemRewardPanel> itemList = new List<itemRewardPanel>();

    //---在线奖励---
    public itemRewardPanel[] onlinerewarditem = new itemRewardPanel[5];
    private UISprite[] takebtns = new UISprite[5];
    private UILabel timeleftLabel;

    /// <summary>
    /// Replaced wholesale when a type 2 entry is found in the activity data. Its conditions and
    /// rewardList drive the one-time page.
    /// </summary>
    public ActivityList OnceRewardActivity = new ActivityList();
    /// <summary>
    /// Replaced wholesale when a type 3 entry is found. Its conditions and rewardList drive the
    /// cumulative page.
    /// </summary>
    public ActivityList IsActRewardActivity = new ActivityList();

    /// <summary>
    /// True while server time lies inside the cumulative window. updata sets it; Init,
    /// refreshActivityItems and activityItemOnClick read it.
    /// </summary>
    public bool IsActReward = false;
    public bool IsOnceReward = false;
    /// <summary>
    /// Parsed by GetActivityTime. When parsing fails, TryParse leaves DateTime.MinValue.
    /// </summary>
    public DateTime actrewardsOpenTime;
    public DateTime actrewardsEndTime;
    public DateTime oncerewardsOpenTime;
    public DateTime oncerewardsEndTime;
    private UILabel actrewardsTimeLabel;
    private UILabel oncerewardsTimeLabel;
    /// <summary>
    /// Stays false until GetActivityTime completes; until then updata skips all window checks.
    /// </summary>
    public bool hasGetActivityTime = false;

    /// <summary>
    /// Counts seconds since the last online-reward refresh.
    /// </summary>
    private float onlinetimecounting = 0;
    /// <summary>
    /// Starts at the ten-second threshold so the first eligible updata checks the windows at once.
    /// GetActivityTime resets it to 10 for the same reason.
    /// </summary>
    private float updataTime = 10.0f;

    private GameObject catObj;
    /// <summary>
    /// A component added to the panel object in Init. It hosts the delayed daily-mission refresh
    /// that activeOnClick starts.
    /// </summary>
    private MonoBehaviour mono;//修复BUG协程
    #region Panelbase

    /// <summary>
    /// The first Show(true) runs Init and AfterInit before the object is activated. Any later show
    /// only activates the object and clears JiangliPanel's activity red-point flag; hiding only
    /// deactivates.
    /// </summary>
    public override void Show(bool b)
    {
        if (b && !hasInit)
        {
            Init();
            AfterInit();
        }
        this.transform.gameObject.SetActive(b);
        if (b)
        {
            JiangliPanel.GetInstance().activityRedPoint = false;
        }
    }

    #endregion



    /// <summary>
    /// Created eagerly with new. GetInstance returns this same object to every caller, so all panel
    /// state lives here.
    /// </summary>
    private static ActivityPanel _instance = new ActivityPanel();
    public static ActivityPanel GetInstance()
    {

        return _instance;
    }

    /// <summary>
    /// 活动
    /// </summary>
    public void GetLocalActivityInfo()
    {
        #region 获取本地活动信息

        // Keys are looked up as 0..Count-1, so an entry stored under a key outside that range is
        // skipped. When several entries share a type, the last one found replaces the earlier
        // ones.
        int count = LocalActivityData.GetInstance().ActivityLists.Count;

        for (int i = 0; i < count; i++)
        {
            ActivityList data = new ActivityList();

            if (LocalActivityData.GetInstance().ActivityLists.TryGetValue(i, out data))
            {
                // Type 1 entries are skipped; only types 2 (one-time) and 3 (cumulative) are kept.
                if (data.type == 1)
                {
                    continue;
                }
                else if (data.type == 2)
                {
                    this.OnceRewardActivity = data;
                }
                else if (data.type == 3)
                {
                    this.IsActRewardActivity = data;
                }

            }

        }

        #endregion

    }

    /// <summary>
    /// Reloads the local data, selects the activities from it and reparses their windows. The last
    /// step does nothing until Init has run.
    /// </summary>
    public void RefreshLocalActivityInfo()
    {
        LocalActivityData.GetInstance().GetLocalActivity();

        GetLocalActivityInfo();
        GetActivityTime();
    }

    /// <summary>
    /// Server-side counterpart of RefreshLocalActivityInfo. It forces initialization, selects
    /// activities from RequestForPHP, and resets the related saved progress when an activity id is
    /// newer than the stored one.
    /// </summary>
    public void RefreshActivityInfo()
    {
        if (!hasInit)
        {
            Init();
            AfterInit();
        }

        // The stored value is a comma list: field 0 holds the last one-time activity id and field
        // 1 the last cumulative id, e.g. "4,7". int.Parse throws on a non-numeric field, and field
        // 1 is read as soon as a type 3 activity arrives.
        string lastact = DataManager.GetInstance().GetLastActivityId();
        string[] acttype = lastact.Split(',');


        int count = RequestForPHP.GetInstance().ActivityLists.Count;
        for (int i = 0; i < count; i++)
        {
            ActivityList data = new ActivityList();
            if (RequestForPHP.GetInstance().ActivityLists.TryGetValue(i, out data))
            {
                if (data.type == 1)
                {
                    continue;
                }
                else if (data.type == 2)
                {
                    this.OnceRewardActivity = data;

                    // A larger id means a new run of the one-time activity, so its purchase flags
                    // are reset through the two DataManager setters. An equal or smaller id keeps
                    // the saved state. With a stored "4,7", id 5 resets the flags and field 0
                    // becomes "5".
                    if (this.OnceRewardActivity.id > (int.Parse(acttype[0])))
                    {
                        acttype[0] = this.OnceRewardActivity.id.ToString();
                        DataManager.GetInstance().SetCanTakeSingleGoldFish();
                        DataManager.GetInstance().SetTakeSingleGoldFishGift();
                    }
                }
                else if (data.type == 3)
                {
                    this.IsActRewardActivity = data;

                    // A new cumulative run sets the claim index back to zero and clears the
                    // per-row purchase string.
                    if (this.IsActRewardActivity.id > (int.Parse(acttype[1])))
                    {
                        acttype[1] = this.IsActRewardActivity.id.ToString();
                        DataManager.GetInstance().SetTotalGoldFishActZero();//领取下标归0

                        //归0
                        string zrone = string.Empty;
                        // Builds fifteen zeros joined by commas ("0,0,...,0"), one field per
                        // cumulative row.
                        for (int j = 0; j < 15; j++)
                        {
                            if (j == 0)
                            {
                                zrone += "0";
                            }
                            else
                            {
                                zrone += ",0";
                            }
                        }
                        DataManager.GetInstance().SetActGiftBuy(zrone);
                    }
                }
            }
        }
        // Joins the fields back with commas. Fields beyond the first two pass through unchanged,
        // so the stored list keeps its length.
        string newact = string.Empty;
        for (int i = 0; i < acttype.Length; i++)
        {
            if (i == 0)
            {
                newact += acttype[i];
            }
            else
            {
                newact = newact + "," + acttype[i];
            }
        }
        DataManager.GetInstance().SetLastActivityId(newact);
        // Reparses the windows so the next updata tick can open or close the pages for the new
        // activities.
        GetActivityTime();

    }

    /// <summary>
    /// Binds a subset of what Init binds, using the same paths, but does not set hasInit, so the
    /// refresh methods still treat the panel as uninitialized afterwards.
    /// </summary>
    public void InitPubObj()        //紧急处理
    {
        this.zaixianjiangli = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item6")).gameObject;
        this.ActGiftRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item4")).gameObject;
        this.OnceRewardRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item5")).gameObject;
        this.onceisnotopen = ((Transform)this.transform.FindChild("Contents/content5/close")).gameObject;
        this.onceisopen = ((Transform)this.transform.FindChild("Contents/content5/Scroll View")).gameObject;
        this.onceslider = ((Transform)this.transform.FindChild("Contents/content5/scrollbar")).gameObject;

        this.sevenDayLoginRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item1")).gameObject;
        this.vipGiftRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item2")).gameObject;
        this.vipgiftreftime = ((Transform)this.transform.FindChild("Contents/content2/time")).GetComponent<UILabel>();

        this.actcount = ((Transform)this.transform.FindChild("Contents/content4/count")).GetComponent<UILabel>();
    }

    /// <summary>
    /// The flag is set before any binding, so a second call, including a re-entrant one from a
    /// subpanel, returns immediately.
    /// </summary>
    public void Init()
    {
        Debug.Log("ActivityPanel ~~~~~~~~~~~~~~~~~~  init");
        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }

        // The coroutine host lives on the panel object, and Unity stops a component's coroutines
        // when its GameObject is deactivated. Show(false) therefore cancels any pending mission
        // redraw.
        mono = this.transform.gameObject.AddComponent<MonoComponent>();

        //----------------------VIP礼包---------------------------------

        this.actrewardsTimeLabel = ((Transform)this.transform.FindChild("Contents/content4/time")).GetComponent<UILabel>();
        this.oncerewardsTimeLabel = ((Transform)this.transform.FindChild("Contents/content5/time")).GetComponent<UILabel>();

        ((Transform)this.transform.FindChild("CloseBtn")).GetComponent<UIEventListener>().onClick += OnClick;

        this.vipgiftreftime = ((Transform)this.transform.FindChild("Contents/content2/time")).GetComponent<UILabel>();



        this.viplibao = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item2")).gameObject;
        this.ActGiftRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item4")).gameObject;
        this.OnceRewardRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item5")).gameObject;
        this.actcount = ((Transform)this.transform.FindChild("Contents/content4/count")).GetComponent<UILabel>();
        this.dangaiancount = ((Transform)this.transform.FindChild("Contents/content4/dangqian")).GetComponent<UILabel>();
        this.chongzhibg = ((Transform)this.transform.FindChild("Contents/content4/chongzhibg")).GetComponent<UISprite>();


        this.sevenDayLoginRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item1")).gameObject;
        // The seven-day and daily-gift subpanels receive their content roots here and are
        // initialized against them.
        sevenDayLoginActivity.GetInstance().transform = this.transform.FindChild("Contents/content1");
        sevenDayLoginActivity.GetInstance().Init();


        //每日赠送
        ActivityDailyRewardPanel.GetInstance().transform = this.transform.FindChild("Contents/content7");
        ActivityDailyRewardPanel.GetInstance().Init();






        this.vipGiftRedPoint = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item2")).gameObject;


        // Collects the buy button of each VIP row by path, in row order.
        for (int i = 0; i < 15; i++)
        {
            gifts.Add((this.transform.FindChild("Contents/content2/Scroll View/UIGrid/item" + (i + 1) + "/btn").gameObject));
        }
        for (int i = 0; i < 15; i++)
        {
            VIPGiftItem con = new VIPGiftItem();
            con.transform = transform.FindChild("Contents/content2/Scroll View/UIGrid/item" + (i + 1));
            // Rows are stacked 160 units apart starting at y=169: row 0 sits at 169, row 1 at 9
            // and row 14 at -2071. The z coordinate is kept.
            con.transform.localPosition = new Vector3(452, 169 - 160 * i, con.transform.localPosition.z);
            con.Init();
            // Each row starts from its static VIP definition; AfterInit later applies the saved
            // purchase state on top.
            con.Reset(DataManager.GetInstance().catdata.vips[i]);
            vipgifts.Add(con);
        }




        //---------------------累计活动----------------------------
        this.actisnotopen = ((Transform)this.transform.FindChild("Contents/content4/close")).gameObject;
        this.actisopen = ((Transform)this.transform.FindChild("Contents/content4/Scroll View")).gameObject;
        this.actslider = ((Transform)this.transform.FindChild("Contents/content4/scrollbar")).gameObject;

        this.onceisnotopen = ((Transform)this.transform.FindChild("Contents/content5/close")).gameObject;
        this.onceisopen = ((Transform)this.transform.FindChild("Contents/content5/Scroll View")).gameObject;
        this.onceslider = ((Transform)this.transform.FindChild("Contents/content5/scrollbar")).gameObject;

        // Cached once here and not refreshed by later calls in this class.
        viplv = DataManager.GetInstance().catsavedata.account.vip;
        //--------------------在线奖励-----------------

        this.zaixianjiangli = ((Transform)this.transform.FindChild("Scroll View/UIGrid/item6")).gameObject;



        //-----------------累计活动-------------------------

        for (int i = 0; i < 15; i++)
        {
            ActRewardItem con = new ActRewardItem();
            con.transform = transform.FindChild("Contents/content4/Scroll View/UIGrid/item" + (i + 1));
            // Uses the same 160-unit spacing but starts at y=-170, so row 2 sits at -490.
            con.transform.localPosition = new Vector3(448, -170 - 160 * i, con.transform.localPosition.z);
            con.Init();
            actrewards.Add(con);
        }

        // Requests the shop list if it has not been fetched yet. RefOnceRewardFromData later reads
        // prices from myShopList.
        if (!GSDKpay.GetInstance().hasGetShopList)
        {
            GSDKpay.GetInstance().GetShopList();
        }
        //-----初始化一次性礼包----
        for (int i = 0; i < 7; i++)
        {
            OnceRewardItem con = new OnceRewardItem();
            con.transform = transform.FindChild("Contents/content5/Scroll View/UIGrid/item" + (i + 1));
            con.transform.localPosition = new Vector3(448, -170 - 160 * i, con.transform.localPosition.z);
            con.Init();
            oncerewards.Add(con);
        }

        // Binds the five online slots and their take buttons. OnClick tells the buttons apart by
        // the names takebtn01..takebtn05.
        for (int i = 0; i < onlinerewarditem.Length; i++)
        {
            onlinerewarditem[i] = new itemRewardPanel();
            onlinerewarditem[i].Init(transform.FindChild("Contents/content6/item0" + (i + 1)));
            takebtns[i] = ((Transform)this.transform.FindChild("Contents/content6/takebtn0" + (i + 1))).GetComponent<UISprite>();

            this.takebtns[i].GetComponent<UIEventListener>().onClick += OnClick;
        }

        this.timeleftLabel = ((Transform)this.transform.FindChild("Contents/content6/LeftTime")).GetComponent<UILabel>();
        // The initial page visibility follows the flags as they stand. While they still hold their
        // default false, both purchase pages start in their closed state.
        if (IsActReward)
        {
            actisopen.gameObject.SetActive(true);
            actisnotopen.gameObject.SetActive(false);
            actslider.gameObject.SetActive(true);
            chongzhibg.gameObject.SetActive(true);
            dangaiancount.gameObject.SetActive(true);
            actcount.gameObject.SetActive(true);

        }
        else
        {
            actisopen.gameObject.SetActive(false);
            actisnotopen.gameObject.SetActive(true);
            actslider.gameObject.SetActive(false);
            chongzhibg.gameObject.SetActive(false);
            dangaiancount.gameObject.SetActive(false);
            actcount.gameObject.SetActive(false);
        }

        if (IsOnceReward)
        {
            onceisopen.gameObject.SetActive(true);
            onceisnotopen.gameObject.SetActive(false);
            onceslider.gameObject.SetActive(true);
        }
        else
        {
            onceisopen.gameObject.SetActive(false);
            onceisnotopen.gameObject.SetActive(true);
            onceslider.gameObject.SetActive(false);

        }



        initUItv();

        // Each child of content3's grid becomes a dailyMissionUI numbered from 1, and its TV
        // button forwards clicks to its btn child.
        Transform mission = transform.FindChild("Contents/content3");
        Transform grid = mission.FindChild("Scroll View/UIGrid");
        int i01 = 1;
        // The array is sized to the child count and filled by position (i01 - 1), so it ends up in
        // the same order as dailyMissions.
        TVBtn[] missiontvs = new TVBtn[grid.childCount];
        foreach (Transform inst in grid)
        {
            dailyMissionUI true01 = new dailyMissionUI();
            true01.Init(inst, i01);
            dailyMissions.Add(true01);
            TVBtn modeButton = inst.GetComponent<TVBtn>();
            modeButton.isScrollViewBTN = true;
            modeButton.OnClickToOtherBtn = modeButton.transform.FindChild("btn").gameObject;

            missiontvs[i01 - 1] = modeButton;
            i01++;
        }
        // Registers the mission buttons with the page's navigator as a table of row buttons.
        mission.FindChild("Scroll View").GetComponent<ControlUITV>().refreshButtonsTable(missiontvs, missiontvs.Length, 2, 0, 0, 0);//行按钮

        {
            liveslider = mission.FindChild("slider").GetComponent<UISlider>();
            // Each chest responds to touch through OnClick and to remote focus and confirm through
            // retvonchoose and retvonClick.
            for (int i = 1; i <= 4; i++)
            {
                liverewardList.Add(mission.FindChild("Reward0" + (i)).gameObject);
                mission.FindChild("Reward0" + (i)).GetComponent<UIEventListener>().onClick += OnClick;
                TVBtn tvbtn = liverewardList[i - 1].GetComponent<TVBtn>();
                tvbtn.tvonchoose = retvonchoose;
                tvbtn.tvonclick = retvonClick;
            }

            // Every child of Items except Label becomes a preview slot, in child order.
            grid = mission.FindChild("Items");
            itemLabel = grid.FindChild("Label").GetComponent<UILabel>();
            foreach (Transform inst in grid)
            {
                if (inst.name != "Label")
                {
                    itemRewardPanel reward = new itemRewardPanel();
                    reward.Init(inst);
                    itemList.Add(reward);
                }
            }


        }


        //刷新活动
        refreshActivityItems();

    }

    /// <summary>
    /// Shows the seven-day tab only while sevenDayIndex is below 7, and the two purchase tabs only
    /// while their flags are set. The visible tabs are then restacked from y=200 downward in steps
    /// of 90, so the third visible tab sits at 20.
    /// </summary>
    public void refreshActivityItems()
    {
        if (!hasInit) { return; }
        Transform items = transform.FindChild("Scroll View/UIGrid");
        int sevenDayIndex = DataManager.GetInstance().catsavedata.account.sevenDayIndex;
        if (sevenDayIndex >= 7)
        {
            ((Transform)items.FindChild("item1")).gameObject.SetActive(false);
        }
        else
        {
            ((Transform)items.FindChild("item1")).gameObject.SetActive(true);
        }

        if (IsOnceReward)
        {
            ((Transform)items.FindChild("item5")).gameObject.SetActive(true);
        }
        else
        {
            ((Transform)items.FindChild("item5")).gameObject.SetActive(false);
        }

        if (IsActReward)
        {
            ((Transform)items.FindChild("item4")).gameObject.SetActive(true);
        }
        else
        {
            ((Transform)items.FindChild("item4")).gameObject.SetActive(false);
        }

        int firstindex = 0;
        TVBtn firstbtn = null;
        foreach (Transform inst in items)
        {
            if (inst.gameObject.activeSelf)
            {
                inst.localPosition = new Vector2(inst.localPosition.x, 200 - firstindex * 90);
                // The first visible tab is kept as a fallback target for focus.
                if (!firstbtn)
                {
                    firstbtn = inst.GetComponent<TVBtn>();
                }
                firstindex++;

            }
        }

        ControlUITV uitv = transform.FindChild("Scroll View").GetComponent<ControlUITV>();
        // If the focused tab has just been hidden while the panel is on screen, its page is
        // switched off and focus moves to the first visible tab. That tab's OnClick swaps in its
        // page, and the navigator stack is rebuilt with this panel on top.
        if (uitv.nowBtn != null && !uitv.nowBtn.gameObject.activeSelf && GetInstance().transform.gameObject.activeSelf)
        {
            uitv.nowBtn.transform.GetComponent<UIToggledObjects>().activate[0].gameObject.SetActive(false);
            nowChooseItem = firstbtn;
            firstbtn.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);//发出用来调换面板
            UIControl.GetInstance().DeleteAfterPanelUITV(this.transform.gameObject);
            uitv.ChangeChooseBtn(firstbtn);
            UIControl.GetInstance().AddPanelUITV(this.transform.gameObject, null);
        }
        // A focused tab that is still visible gets its page switched back on.
        if (uitv.nowBtn != null && uitv.nowBtn.gameObject.activeSelf)
        {
            uitv.nowBtn.transform.GetComponent<UIToggledObjects>().activate[0].gameObject.SetActive(true);
        }
    }

    //清空并设置新的每日任务

    public void ResetDailyMission()
    {
        // Drops the stored daily bags and creates one per mission defined in catdata, passing 0
        // for both of its other values.
        DataManager.GetInstance().DeleteDailyBag();
        DataManager.GetInstance().catsavedata.dailybagssave.Clear();
        foreach (DailyMission mission in DataManager.GetInstance().catdata.dailymissons)
        {
            DataManager.GetInstance().AddDailyBag(mission.id, 0, 0);
        }
    }

    //刷新活动
    public void RefreshDailyMission()
    {
        // Reorders the saved mission list in place, then draws the rows, the liveness bar, the
        // chests and the row layout.
        if (!hasInit) { return; }
        ///排序
        ///未完成的 -> 已完成的 -> 未完成奖励已领取
        var missionlist = DataManager.GetInstance().catsavedata.dailybagssave;
        // A bubble sort over dailybagssave. It moves claimable missions forward, taken ones back,
        // and missions that can no longer progress toward the end. The swaps change the order of
        // the saved list itself, which the later loop reads by index.
        for (int i = 0; i < missionlist.Count; i++)
        {
            for (int j = 0; j < missionlist.Count - 1 - i; j++)
            {
                DailyMission mission = DataManager.GetInstance().GetDailyMission(missionlist[j].id);
                DailyMission mission1 = DataManager.GetInstance().GetDailyMission(missionlist[j + 1].id);
                DailyBagSave curbag = missionlist[j];
                DailyBagSave cbag1 = missionlist[j + 1];

                bool validmission0 = true, validmission1 = true;
                // A type 10 mission with no progress, while the owned furniture count already
                // reaches the catalogue size, counts as unreachable. Type 11 applies the same test
                // to toys.
                if (mission.type == 10 && curbag.currentcount == 0 && DataManager.GetInstance().GetFurnitureCount() >= DataManager.GetInstance().catdata.furnitures.Count)
                {
                    validmission0 = false;
                }
                if (mission.type == 11 && curbag.currentcount == 0 && DataManager.GetInstance().GetToyCount() >= DataManager.GetInstance().catdata.toysinfo.Count)
                {
                    validmission0 = false;
                }

                if (mission1.type == 10 && cbag1.currentcount == 0 && DataManager.GetInstance().GetFurnitureCount() >= DataManager.GetInstance().catdata.furnitures.Count)
                {
                    validmission1 = false;
                }
                if (mission1.type == 11 && cbag1.currentcount == 0 && DataManager.GetInstance().GetToyCount() >= DataManager.GetInstance().catdata.toysinfo.Count)
                {
                    validmission1 = false;
                }

                // e means done but not taken (claimable); f means taken.
                bool e1 = (missionlist[j].taken == 0 && missionlist[j].currentcount >= mission.targetcount);
                bool e2 = (missionlist[j + 1].taken == 0 && missionlist[j + 1].currentcount >= mission1.targetcount);
                bool f1 = (missionlist[j].taken == 1);
                bool f2 = (missionlist[j + 1].taken == 1);
                // A pair swaps when the left one is not claimable but the right one is, when the
                // left is taken and the right is untaken and reachable, or when the left is
                // unreachable. Example: a taken mission followed by a claimable one swaps, because
                // e1 is false and e2 is true.
                if ((e1 == false && e2 == true) || (f1 == true && f2 == false && validmission1) || (!validmission0))
                {

                    DailyBagSave temp = missionlist[j];
                    missionlist[j] = missionlist[j + 1];
                    missionlist[j + 1] = temp;
                }
            }
        }
        int sum = 0;
        // Row i shows the i-th saved bag. sum adds the livecount of every taken mission: three
        // taken missions worth 20 each give 60.
        for (int i = 0; i < dailyMissions.Count; i++)
        {
            DailyBagSave save = DataManager.GetInstance().catsavedata.dailybagssave[i];
            DailyMission mission = DataManager.GetInstance().GetDailyMission(save.id);
            if (save.taken == 1)
            {
                sum += mission.livecount;
            }

            bool todayAll = true;
            if (mission.type == 10 && save.currentcount == 0 && DataManager.GetInstance().GetFurnitureCount() >= DataManager.GetInstance().catdata.furnitures.Count)
            {
                todayAll = false;
            }
            if (mission.type == 11 && save.currentcount == 0 && DataManager.GetInstance().GetToyCount() >= DataManager.GetInstance().catdata.toysinfo.Count)
            {
                todayAll = false;
            }

            // An unreachable mission is refreshed with null instead of its save.
            if (todayAll)
            {
                dailyMissions[i].Refresh(save);
            }
            else
            {
                dailyMissions[i].Refresh(null);
            }
        }

        // The bar treats 100 as full, so a sum of 60 fills 0.6.
        liveslider.value = sum / 100f;
        liveslider.transform.FindChild("Label").GetComponent<UILabel>().text = "活跃度:" + sum;

        // Chest i is compared with liveness level i+1. Below the condition it plays idle1, reached
        // but not taken idle2, taken open. A skeleton whose state is still null is skipped.
        for (int i = 0; i < 4; i++)
        {
            LiveNess live = DataManager.GetInstance().GetLiveness(i + 1);
            SkeletonAnimation anim = liverewardList[i].transform.GetChild(0).GetComponent<SkeletonAnimation>();
            if (sum >= live.condition)
            {
                if (DataManager.GetInstance().catsavedata.account.LivenessTaken[i] == 1)
                {
                    if (anim.state != null)
                    {
                        anim.state.SetAnimation(0, "open", true);
                    }
                }
                else
                {
                    if (anim.state != null)
                    {
                        anim.state.SetAnimation(0, "idle2", true);
                    }
                }
            }
            else
            {
                if (anim.state != null)
                {
                    anim.state.SetAnimation(0, "idle1", true);
                }
            }
        }
        // Visible rows are laid out two per line in the order met: the first at (0,0), the second
        // at (320,0), the third at (0,-120). Hidden rows take no slot.
        int notshowsum = 0;
        foreach (dailyMissionUI missionitem in dailyMissions)
        {
            if ((missionitem.trans.gameObject.activeSelf))
            {
                missionitem.trans.localPosition = new Vector3(0 + ((notshowsum + 1) % 2 == 0 ? 320 : 0), 0 - ((notshowsum / 2) * 120));
                notshowsum++;
            }
        }
    }

    /// <summary>
    /// Shows the condition in the label, fills slots up to the reward count with sprite, name and
    /// count, and hides the remaining slots. A null or empty list hides the whole Items group
    /// instead.
    /// </summary>
    private void RefreshDailyGift(List<rewardInfo> rewards, int condition)
    {
        if (!hasInit) { return; }
        if (rewards != null && rewards.Count > 0)
        {
            itemLabel.text = condition + "活跃度奖励：";
            itemList[0].transform.parent.gameObject.SetActive(true);
            for (int i = 0; i < itemList.Count; i++)
            {
                if (i < rewards.Count)
                {
                    itemList[i].Show(true);

                    nguisprite modif = GameManager.GetRewardTypeSprite(rewards[i].type, rewards[i].targetid);
                    itemList[i].Refresh(modif, GameManager.GetRewardTypeName(rewards[i].type, rewards[i].targetid), rewards[i].count);
                }
                else
                {
                    itemList[i].Show(false);
                }
            }
        }
        else
        {
            itemList[0].transform.parent.gameObject.SetActive(false);
        }
    }

    // VIP礼包累计活动
    #region 活动状态

    /// <summary>
    /// refreshActRewardUI/refreshOnceRewardUI：初始化活动按钮和活动内容的显隐触发
    /// </summary>
    private void refreshActRewardUI(bool activ)
    {
        // Opening fills the rows and the paid-amount label. Closing blanks the time label and
        // removes content4 from the navigator, closing it if it is the page now shown.
        if (activ)
        {
            actisopen.gameObject.SetActive(true);
            this.actisnotopen.gameObject.SetActive(false);
            this.actslider.gameObject.SetActive(true);
            chongzhibg.gameObject.SetActive(true);
            dangaiancount.gameObject.SetActive(true);
            actcount.gameObject.SetActive(true);
            RefActGiftFromdata();
            RefreshActCount();
        }
        else
        {
            this.actisopen.gameObject.SetActive(false);
            this.actisnotopen.gameObject.SetActive(true);
            this.actslider.gameObject.SetActive(false);
            chongzhibg.gameObject.SetActive(false);
            dangaiancount.gameObject.SetActive(false);
            actcount.gameObject.SetActive(false);
            actrewardsTimeLabel.text = " ";
            // The page is closed normally when it is the page on screen; otherwise it is only
            // deleted from the navigator's records.
            if (UIControl.NowShowPanelUITV.gameObject.name == "content4")
            {
                UIControl.GetInstance().ClosePanelUITV(this.transform.FindChild("Contents/content4").gameObject);
            }
            else
            {
                UIControl.GetInstance().DeletePanelUITV(this.transform.FindChild("Contents/content4").gameObject);
            }
        }
    }

    private void refreshOnceRewardUI(bool activ)
    {
        // Mirrors refreshActRewardUI for content5, without the amount labels.
        if (activ)
        {
            this.onceisopen.gameObject.SetActive(true);
            this.onceisnotopen.gameObject.SetActive(false);
            this.onceslider.gameObject.SetActive(true);
            RefOnceRewardFromData();
        }
        else
        {
            this.onceisopen.gameObject.SetActive(false);
            this.onceisnotopen.gameObject.SetActive(true);
            this.onceslider.gameObject.SetActive(false);
            oncerewardsTimeLabel.text = " ";
            if (UIControl.NowShowPanelUITV.gameObject.name == "content5")
            {
                UIControl.GetInstance().ClosePanelUITV(this.transform.FindChild("Contents/content5").gameObject);
            }
            else
            {
                UIControl.GetInstance().DeletePanelUITV(this.transform.FindChild("Contents/content5").gameObject);
            }
        }
    }


    /// <summary>
    /// 更新活动状态
    /// </summary>
    public void updata()
    {
        // Returns until Init has run, so the seven-day subpanel is not ticked before then either.
        if (!hasInit) { return; }
        sevenDayLoginActivity.GetInstance().updata();

        // The windows are checked at most every ten seconds, and only after GetActivityTime has
        // run.
        updataTime += Time.deltaTime;
        if (updataTime >= 10.0f && hasGetActivityTime)   //(获取了之后 并且 不为0 的时候)
        {
            updataTime = 0;
            int a = GetSeverTime.ConvertDateTimeInt(actrewardsOpenTime);    //累计礼包开服时候
            int b = GetSeverTime.ConvertDateTimeInt(actrewardsEndTime);     //累计礼包结束时候
            int c = GetSeverTime.ConvertDateTimeInt(oncerewardsOpenTime);    //礼包开服时候
            int d = GetSeverTime.ConvertDateTimeInt(oncerewardsEndTime);     //礼包结束时候
            // All five instants are converted to integers by GetSeverTime, so they can be compared
            // with plain operators.
            int e = GetSeverTime.ConvertDateTimeInt(GetSeverTime.GetInstance().GetTime());

            #region 累计礼包活动
            // Before the open time the activity is off, inside [open, end) it is on, and after the
            // end it is off. With open 100 and end 200, e=150 turns it on and e=250 turns it off.
            // At e equal to the end, no branch matches and the flag keeps its value. The UI is
            // rebuilt only when the state changes.
            if (e < a)
            {
                if (IsActReward)
                {
                    IsActReward = false;
                    refreshActRewardUI(false);
                }
                IsActReward = false;
            }
            else if (e >= a && e < b)
            {
                // Turning on also calls refreshActivityItems so the tab reappears in the list.
                if (!IsActReward)
                {
                    IsActReward = true;
                    refreshActRewardUI(true);
                    refreshActivityItems();
                }
                IsActReward = true;
            }
            else if (e > b)
            {
                if (IsActReward)
                {
                    IsActReward = false;
                    refreshActRewardUI(false);
                }
                IsActReward = false;
            }
            #endregion

            #region 礼包活动
            // Same three-way window test for the one-time activity, using c and d.
            if (e < c)
            {
                if (IsOnceReward)
                {
                    IsOnceReward = false;
                    refreshOnceRewardUI(false);
                }
                IsOnceReward = false;
            }
            else if (e >= c && e < d)
            {
                if (!IsOnceReward)
                {
                    IsOnceReward = true;
                    refreshOnceRewardUI(true);
                    refreshActivityItems();
                }
                IsOnceReward = true;
            }
            else if (e > d)
            {
                if (IsOnceReward)
                {
                    IsOnceReward = false;
                    refreshOnceRewardUI(false);
                }
                IsOnceReward = false;
            }
            #endregion

            ///如果没有到开服时间的时候 关闭活动
            /// 如果到了开服时间 开启活动
            /// 如果到了关服时间 关闭活动

        }
        // Refreshes the online rewards about once a second, but only while the panel object is
        // active. The counter keeps growing while the panel is hidden, so the first visible frame
        // refreshes at once.
        onlinetimecounting += Time.deltaTime;
        if (onlinetimecounting > 1.0f && transform.gameObject.activeSelf)
        {
            RefreshOnlineReward();
            onlinetimecounting = 0;
        }
    }
    /// <summary>
    /// 获取活动开始和结束的时间（可能为空）
    /// </summary>
    public void GetActivityTime()
    {
        // TryParse leaves DateTime.MinValue for a null or unparsable string, and the label below
        // is built from whatever values result.
        if (!hasInit) { return; }
        DateTime.TryParse(this.IsActRewardActivity.start_time, out actrewardsOpenTime);
        DateTime.TryParse(this.IsActRewardActivity.end_time, out actrewardsEndTime);

        DateTime.TryParse(this.OnceRewardActivity.start_time, out oncerewardsOpenTime);
        DateTime.TryParse(this.OnceRewardActivity.end_time, out oncerewardsEndTime);




        // The format is year.month.day--year.month.day, without zero padding of month or day.
        actrewardsTimeLabel.text = "活动时间：" + actrewardsOpenTime.Year + "." + actrewardsOpenTime.Month + "." + actrewardsOpenTime.Day + "--" + actrewardsEndTime.Year + "." + actrewardsEndTime.Month + "." + actrewardsEndTime.Day;

        oncerewardsTimeLabel.text = "活动时间：" + oncerewardsOpenTime.Year + "." + this.oncerewardsOpenTime.Month + "." + this.oncerewardsOpenTime.Day + "--"
            + this.oncerewardsEndTime.Year + "." + this.oncerewardsEndTime.Month + "." + this.oncerewardsEndTime.Day;


        // A null start time blanks the label, replacing the text built above.
        if (IsActRewardActivity.start_time == null)
        {
            actrewardsTimeLabel.text = " ";
        }
        if (this.OnceRewardActivity.start_time == null)
        {
            oncerewardsTimeLabel.text = " ";
        }

        // Marks the times as known and sets the counter to the threshold, so the next updata
        // re-evaluates both windows immediately.
        hasGetActivityTime = true;
        updataTime = 10;
    }
    #endregion

    #region UITV

    private void initUItv()
    {
        // Pressing right on the tab list enters the chosen tab's page through activityItemOnRight.
        this.transform.FindChild("Scroll View").transform.GetComponent<ControlUITV>().rightAction = activityItemOnRight;

        // Binds exactly eight tabs and eight pages. Touch is not turned into a TV click; a
        // separate touch handler, activeOnClick, is attached to each tab.
        for (int i = 0; i < 8; i++)
        {
            activityItem.Add(this.transform.FindChild("Scroll View/UIGrid/item" + (i + 1)).transform.GetComponent<TVBtn>());
            activityItem[i].touchToOnClick = false;
            activityItem[i].tvonclick = activityItemOnClick;
            activityItem[i].tvonchoose = activityItemOnChoose;
            activityItem[i].transform.GetComponent<UIEventListener>().onClick += activeOnClick;
            activityContent.Add(this.transform.FindChild("Contents/content" + (i + 1)).gameObject);
        }

        // Content1 gets an outside-key handler here; the others get handlers when entered.
        activityContent[0].GetComponent<ControlUITV>().SetOutKeyUI(true, ongetkeyContent1);
    }

    private void ongetkeyContent1(ControlUITV.enterKey key)
    {

        // Left or back inside content1 returns focus to the tab list.
        if (key == ControlUITV.enterKey.Left || key == ControlUITV.enterKey.Back)
        {
            backToScrollView(activityContent[0].GetComponent<ControlUITV>());
            return;
        }
    }

    private void activityItemOnChoose(object obj)
    {
        // Focusing a tab records it and makes it raise its own OnClick, which swaps in its page.
        // The page's navigator is then reset to its first button.
        nowChooseItem = (TVBtn)obj;
        ((TVBtn)obj).gameObject.SendMessage("OnClick");
        itemScrollToFirst(nowChooseItem);
    }

    /// <summary>
    /// item滚动条返回顶部
    /// </summary>
    public void itemScrollToFirst(TVBtn Item)
    {
        // A null argument falls back to the tab chosen last. The page's navigator, or its
        // DefaultUITV when it has one, moves to button (1,1) with its highlight hidden. Pages
        // without a navigator are left alone.
        if (!hasInit) { return; }
        TVBtn item = Item;
        if (item == null)
        {
            item = nowChooseItem;
        }
        GameObject panelObj = item.transform.GetComponent<UIToggledObjects>().activate[0];
        ControlUITV uitv = null;
        //判断本物体是否有ControlUITV
        if (panelObj.GetComponent<ControlUITV>() != null)
        {
            uitv = panelObj.GetComponent<ControlUITV>();
        }
        if (uitv != null)
        {
            //判断是否有父类
            if (uitv.DefaultUITV != null)
            {
                uitv = uitv.DefaultUITV;
            }
            uitv.ChangeChooseBtn(1, 1);
            uitv.showChooseBtn(false);
        }
    }

    //右移toogle
    private void activityItemOnRight(object obj)
    {
        // Does nothing until a tab has been chosen.
        if (nowChooseItem != null)
        {
            activityItemOnClick(nowChooseItem);
        }
    }

    private void content6Left(object obj)
    {
        // Acts only when the navigator belongs to content6. Left on the first button returns to
        // the tab list; elsewhere it moves to the previous index, e.g. from 3 to 2.
        ControlUITV c = (ControlUITV)obj; //uitv所控制的物体
        if (c.gameObject.name == "content6")
        {
            if (c.nowBtn.btnIndex == 1)
            {
                backToScrollView(obj);
            }
            else
            {
                c.ChangeChooseBtn(c.nowBtn.btnIndex - 1);
            }
        }
    }

    private void conten3Left(object obj)
    {
        ControlUITV c = (ControlUITV)obj; //uitv所控制的物体
        if (c.nowBtn != null) Debug.Log(" uitv.nowBtn.IndexX = " + c.nowBtn.IndexX);
        // In the mission table, left on column 0 leaves the page; in another column it steps back
        // one button index. With no focused button nothing happens.
        if ((c.nowBtn != null) && c.nowBtn.IndexX == 0)
        {
            backToScrollView(obj);
        }
        else if (c.nowBtn != null)
        {
            c.ChangeChooseBtn(c.nowBtn.btnIndex - 1);
        }
    }

    private void activityItemOnClick(object obj)//联动面板。并添加返回事件
    {
        // The purchase pages are not entered while their activity is closed. Pages without a
        // navigator are not entered either.
        GameObject panelObj = ((TVBtn)obj).transform.GetComponent<UIToggledObjects>().activate[0];


        //----不开放的就不用进去了
        if (panelObj != null && "content5" == panelObj.name && !IsOnceReward) { return; }
        if (panelObj != null && "content4" == panelObj.name && !IsActReward) { return; }

        ControlUITV uitv = null;
        //判断本物体是否有ControlUITV
        if (panelObj.GetComponent<ControlUITV>() != null)
        {
            uitv = panelObj.GetComponent<ControlUITV>();
        }
        if (uitv != null)
        {
            //判断是否有父类
            if (uitv.DefaultUITV != null)
            {
                uitv = uitv.DefaultUITV;
            }



            // Left and back handlers are attached per page. content6 and content3 use their own
            // left handlers, which step within the page before leaving; other pages leave on the
            // first left. content3's upper navigator gets the same handlers.
            if ("content6" == panelObj.name)
            {
                uitv.leftAction = content6Left;
                uitv.backAction = backToScrollView;
            }
            else if ("content3" == panelObj.name)
            {
                uitv.leftAction = conten3Left;
                uitv.backAction = backToScrollView;
                if (uitv.upControl != null)
                {
                    uitv.upControl.leftAction = conten3Left;
                    uitv.upControl.backAction = backToScrollView;
                }
            }
            else
            {
                uitv.leftAction = backToScrollView;
                uitv.backAction = backToScrollView;
            }

            // Shows the page's optional choose marker, clears the tab highlight, and rebuilds the
            // navigator stack with the page above this panel.
            if (panelObj.transform.FindChild("choose") != null)
            {
                panelObj.transform.FindChild("choose").gameObject.SetActive(true);
            }
            UIControl.NowShowControlUITV.showChooseBtn(false);//关闭原按钮高亮

            UIControl.GetInstance().DeleteAfterPanelUITV(this.transform.gameObject);
            UIControl.GetInstance().AddPanelUITV(panelObj, null);
            // The mission table starts with focus at (1,1).
            if ("content3" == panelObj.name)
            {
                uitv.ChangeChooseBtn(1, 1);
            }
        }
    }


    private void backToScrollView(object obj)
    {
        // Undoes the entering of a page: it hides the choose marker, clears the highlight,
        // restores the chosen tab in the panel's default navigator, closes the page and plays the
        // move sound. Without a chosen tab it does nothing.
        if (nowChooseItem != null)
        {
            GameObject panelObj = nowChooseItem.transform.GetComponent<UIToggledObjects>().activate[0];

            if (panelObj.transform.FindChild("choose") != null)
            {
                panelObj.transform.FindChild("choose").gameObject.SetActive(false);
            }
            UIControl.NowShowControlUITV.showChooseBtn(false);//关闭新按钮高亮

            //注意多及依赖性的问题
            this.transform.GetComponent<ControlUITV>().DefaultUITV.SetInitChooseBtn(nowChooseItem);
            UIControl.GetInstance().ClosePanelUITV(panelObj);
            SoundManager.GetInstance().PlaySound("onMove");
        }


    }
    #endregion


    /// <summary>
    /// 显示之后的通用初始化
    /// </summary>
    public void AfterInit()
    {
        if (!hasInit) { return; }
        // MinValue means no VIP refresh time was ever stored. The gifts are then reset and the
        // current server time is saved; otherwise RefVipGift decides.
        if (DataManager.GetInstance().GetLaetRefVIPGiftTime() == DateTime.MinValue)
        {
            RefGift();//并且更新一次时间
            DataManager.GetInstance().SetLastRefVIPgiftTime(GetSeverTime.GetInstance().GetTime());
        }
        else
        {
            RefVipGift();
        }


    }

    /// <summary>
    /// 刷新末日礼包道具
    /// </summary>
    public void RefVipGift()
    {
        if (!hasInit) { return; }
        // IsRefLastVip judges from the server time whether the stored gift period has passed. If
        // it has, all rows are reset; otherwise the saved purchase states are applied.
        if (DataManager.GetInstance().IsRefLastVip(GetSeverTime.GetInstance().GetTime()))
        {
            RefGift();
        }
        else
        {
            RefGiftFromdata();
        }
    }

    public void RefOnceRewardFromData()
    {
        if (!hasInit) { return; }
        // Without conditions the rows keep their previous state.
        if (this.OnceRewardActivity.conditions == null)
        {
            return;
        }

        // Any exception, such as a missing shop entry or reward list, is logged. Rows before the
        // failing one stay updated, and the red points are not refreshed.
        try
        {


            // Row i shows when condition i exists. Its rewards are copied into a new list, and its
            // price comes from the shop entry for condition i.
            for (int i = 0; i < 7; i++)
            {
                if (this.OnceRewardActivity.conditions != null && i < this.OnceRewardActivity.conditions.Count)
                {
                    oncerewards[i].transform.gameObject.SetActive(true);
                    List<rewardInfo> tmplist = new List<rewardInfo>();
                    if (OnceRewardActivity.rewardList[i] != null && OnceRewardActivity.rewardList[i].Count > 0)
                    {
                        for (int j = 0; j < this.OnceRewardActivity.rewardList[i].Count; j++)
                        {
                            tmplist.Add(this.OnceRewardActivity.rewardList[i][j]);
                        }

                    }
                    // The returned id is used as 1-based, so an id of 3 reads myShopList[2][0] as
                    // the integer passed to Reset.
                    int index = GSDKpay.GetInstance().GetIdInMyShopList(this.OnceRewardActivity.conditions[i]);
                    int a = int.Parse(GSDKpay.GetInstance().myShopList[index - 1][0]);
                    oncerewards[i].Reset(tmplist, a);
                }
                else
                {
                    oncerewards[i].transform.gameObject.SetActive(false);
                }
            }
            JiangliPanel.GetInstance().RefRedInfo();
        }
        catch (Exception e)
        {
            Debug.Log("RefOnceRewardFromData：" + e);
        }

    }

    public void BeforeRefActGift()
    {

    }

    public void RefreshActCount()
    {
        if (!hasInit) { return; }
        if (GetInstance().actcount == null)
        {
            return;
        }

        // The saved total is multiplied by 10 before the price lookup. When field 0 of the result
        // is "RMB", field 1 is shown with a yuan suffix; otherwise field 2 is shown as given.
        string[] actinfo = GSDKpay.GetInstance().GetGsdkPrice(DataManager.GetInstance().GetTotalGoldFishAct() * 10);
        if (actinfo[0] == "RMB")
        {
            GetInstance().actcount.text = actinfo[1] + "元";
        }
        else
        {
            GetInstance().actcount.text = actinfo[2];
        }
    }

    public void RefActGiftFromdata()
    {
        if (!hasInit) { return; }
        if (IsActRewardActivity.conditions == null)
        {
            return;
        }
        // The scrollbar appears only for more than three rows, e.g. four conditions.
        if (IsActRewardActivity.conditions.Count <= 3)
        {
            this.transform.FindChild("Contents/content4/scrollbar").gameObject.SetActive(false);
        }
        else
        {
            this.transform.FindChild("Contents/content4/scrollbar").gameObject.SetActive(true);
        }
        // Rows beyond the condition count are hidden. Row i receives its rewards, its 1-based
        // position and condition i.
        for (int i = 0; i < actrewards.Count; i++)
        {
            if (IsActRewardActivity.conditions != null && i < IsActRewardActivity.conditions.Count)
            {
                actrewards[i].transform.gameObject.SetActive(true);
                List<rewardInfo> tmplist = new List<rewardInfo>();
                if (IsActRewardActivity.rewardList[i] != null && IsActRewardActivity.rewardList[i].Count > 0)
                {
                    for (int j = 0; j < IsActRewardActivity.rewardList[i].Count; j++)
                    {
                        tmplist.Add(this.IsActRewardActivity.rewardList[i][j]);
                    }
                }

                actrewards[i].Reset(tmplist, i + 1, IsActRewardActivity.conditions[i]);
            }
            else
            {
                actrewards[i].transform.gameObject.SetActive(false);
            }
        }
        // Red points are refreshed after the rows so they reflect the new state.
        JiangliPanel.GetInstance().RefRedInfo();
    }


    public void RefGift()
    {
        if (!hasInit) { return; }
        // Resets all fifteen rows from the static VIP data, then calls SetVIPGiftBuy.
        for (int i = 0; i < 15; i++)
        {
            vipgifts[i].Reset(DataManager.GetInstance().catdata.vips[i]);
        }
        DataManager.GetInstance().SetVIPGiftBuy();
    }

    public void RefGiftFromdata()
    {
        if (!hasInit) { return; }
        // The saved string holds one 0 or 1 per row, separated by commas. "1,0,0" means row 0 is
        // bought and rows 1 and 2 are buyable. Only rows below the player's VIP level are touched,
        // so the string needs at least that many fields.
        string vipgift = DataManager.GetInstance().GetVIPGiftBuy();
        string[] vipsives = vipgift.Split(',');
        for (int i = 0; i < DataManager.GetInstance().GetVIPLevel(); i++)
        {
            // A 0 makes the row buyable: the button is enabled with its collider, the lock is
            // hidden and the buy text and sprite are set.
            if (vipsives[i] == "0")
            {
                vipgifts[i].btn.gameObject.SetActive(true);
                vipgifts[i].btn.SetState(UIButtonColor.State.Normal, true);
                vipgifts[i].btn.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                vipgifts[i].suo.gameObject.SetActive(false);
                vipgifts[i].iscan = true;
                ((Transform)vipgifts[i].btn.transform.FindChild("Label")).GetComponent<UILabel>().text = "立即购买";
                vipgifts[i].btn.normalSprite = "anniu_2";
            }
            else if (vipsives[i] == "1")
            {
                // A 1 shows the button disabled, without a collider and with the bought text. Any
                // other value leaves the row as it was.
                vipgifts[i].btn.gameObject.SetActive(true);
                vipgifts[i].btn.SetState(UIButtonColor.State.Disabled, true);
                vipgifts[i].btn.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                vipgifts[i].suo.gameObject.SetActive(false);
                vipgifts[i].iscan = false;
                ((Transform)vipgifts[i].btn.transform.FindChild("Label")).GetComponent<UILabel>().text = "已购买";
            }
        }
    }

    //在线奖励
    private void RefreshOnlineReward()
    {
        // A current reward with needtime 0 means all of today's rewards are taken, so every slot
        // shows the taken state. Otherwise each slot is compared with the stored online time.
        OnlineRewardInfo current = DataManager.GetInstance().getCurrentOnlineReward();

        List<OnlineRewardInfo> simpleRewards = DataManager.GetInstance().getonlineRewardList();
        if (current.needtime == 0)
        {
            timeleftLabel.text = "今日已全部领完";
            for (int i = 0; i < simpleRewards.Count; i++)
            {
                nguisprite temp = GameManager.GetRewardTypeSprite(simpleRewards[i].rewardtype, simpleRewards[i].targetid);
                // Each slot fills its icon once; isRefreshed stops later ticks from redrawing it.
                // Cat rewards pass true and a scale of 1, others false and 0.8.
                if (!onlinerewarditem[i].isRefreshed)
                {
                    onlinerewarditem[i].RefreshByOnlineReward(temp, GameManager.GetRewardTypeName(simpleRewards[i].rewardtype, simpleRewards[i].targetid), simpleRewards[i].count, simpleRewards[i].rewardtype == RewardType.CAT ? true : false, simpleRewards[i].rewardtype == RewardType.CAT ? 1 : 0.8f);
                }
                takebtns[i].enabled = false;
                takebtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = "已领取";
            }
        }
        else
        {
            int sum = DataManager.GetInstance().catsavedata.account.onlinetime;
            for (int i = 0; i < simpleRewards.Count; i++)
            {
                nguisprite temp = GameManager.GetRewardTypeSprite(simpleRewards[i].rewardtype, simpleRewards[i].targetid);

                if (!onlinerewarditem[i].isRefreshed)
                {
                    onlinerewarditem[i].RefreshByOnlineReward(temp, GameManager.GetRewardTypeName(simpleRewards[i].rewardtype, simpleRewards[i].targetid), simpleRewards[i].count, simpleRewards[i].rewardtype == RewardType.CAT ? true : false, simpleRewards[i].rewardtype == RewardType.CAT ? 1 : 0.8f);
                }
                // With sum 300, slots needing 120, 300 and 600 show taken, claimable and inactive.
                // The needtime is below, equal to or above the sum.
                if (simpleRewards[i].needtime < sum)
                {
                    takebtns[i].enabled = false;
                    takebtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = "已领取";
                }
                else if (simpleRewards[i].needtime == sum)
                {
                    takebtns[i].enabled = true;
                    takebtns[i].spriteName = "anniou";
                    takebtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = "领取";
                }
                else
                {
                    takebtns[i].enabled = true;
                    takebtns[i].spriteName = "chongzhi";
                    takebtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = "未激活";
                }
            }

            // Counts down to the current reward in seconds: 125 left shows 00 : 02 : 05. The hours
            // field is fixed at 00, so minutes can exceed 59.
            int temptime = current.needtime - sum;
            int minute = temptime / 60;
            int second = temptime % 60;
            timeleftLabel.text = "00  :  " + (minute < 10 ? "0" : "") + minute + "  :  " + (second < 10 ? "0" : "") + second + "";
        }
    }




    IEnumerator waitrefreshdaily()
    {
        // Waits 0.1 seconds of scaled time, so the redraw runs after the click has been handled.
        yield return new WaitForSeconds(0.1f);
        RefreshDailyMission();
    }

    //activeOnClick用来先与tvonClick的调用 to 切换面板
    private void activeOnClick(GameObject obj)
    {
        // Each tap cancels a pending redraw and schedules a new one, so a burst of taps gives a
        // single redraw.
        mono.StopAllCoroutines();
        mono.StartCoroutine(waitrefreshdaily());
        for (int i = 0; i < activityItem.Count; i++)
        {
            // The tapped tab is found by name; item7 also refreshes the daily gift page.
            if (activityItem[i].gameObject.name == obj.name)
            {
                if (obj.name == "item7")//每日赠送
                {
                    ActivityDailyRewardPanel.GetInstance().Refresh();
                }

                // A tap on a tab other than the chosen one switches to it: its OnClick swaps in
                // the page, the default navigator moves its focus there, and its TV click enters
                // the page.
                if (nowChooseItem != null && nowChooseItem != activityItem[i])
                {
                    nowChooseItem = activityItem[i];
                    nowChooseItem.gameObject.SendMessage("OnClick");
                    if (nowChooseItem.tvonclick != null)
                    {
                        this.transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(nowChooseItem);
                        nowChooseItem.tvonclick(nowChooseItem);
                    }
                }

                GameObject panelObj = nowChooseItem.transform.GetComponent<UIToggledObjects>().activate[0];
                ControlUITV uitv = null;
                //判断本物体是否有ControlUITV
                if (panelObj.GetComponent<ControlUITV>() != null)
                {
                    uitv = panelObj.GetComponent<ControlUITV>();
                }
                if (uitv != null)
                {
                    //判断是否有父类
                    if (uitv.DefaultUITV != null)
                    {
                        uitv = uitv.DefaultUITV;
                    }

                }
            }
        }
    }

    private void OnClick(GameObject obj)
    {
        // Covers the online take buttons takebtn01..takebtn05; the last character of the name
        // gives the 1-based slot.
        for (int i = 1; i <= 5; i++)
        {
            if (obj.name == "takebtn0" + (i))
            {
                //领取在线奖励
                OnlineRewardInfo current = DataManager.GetInstance().getCurrentOnlineReward();

                List<OnlineRewardInfo> simpleRewards = DataManager.GetInstance().getonlineRewardList();
                int index = int.Parse(obj.name[obj.name.Length - 1] + "");
                int sum = DataManager.GetInstance().catsavedata.account.onlinetime;

                // A slot already passed is ignored. A reward is granted only when the online time
                // equals the current reward's needtime; any other case shows a not-yet notice.
                if (simpleRewards[index - 1].needtime < sum)
                {
                    continue;
                }
                else if (sum + "" == current.needtime + "")//play获得奖励
                {
                    // Advances the stored online progress with addOnlineTime(1, true) before
                    // granting, so the refresh below already shows the next reward.
                    DataManager.GetInstance().addOnlineTime(1, true);
                    //显示
                    List<rewardInfo> info = new List<rewardInfo>();

                    rewardInfo data = new rewardInfo();
                    data.type = current.rewardtype;
                    data.targetid = current.targetid;
                    data.count = current.count;
                    info.Add(data);
                    // Cat rewards skip the reward notice panel.
                    if (current.rewardtype != RewardType.CAT)
                    {
                        NoticeRewardPanel.GetInstance().refresh(info);
                    }

                    //获得奖励
                    DataManager.GetInstance().GetReward(current.rewardtype, current.targetid, current.count);
                    //刷新
                    RefreshOnlineReward();

                    //任务计数
                    if (current.rewardtype == RewardType.CAT || current.rewardtype == RewardType.TOY)
                    {
                        // Cat and toy rewards also count toward the online reward tally.
                        DataManager.GetInstance().addOnlineRewardCount();
                    }
                    JiangliPanel.GetInstance().RefRedInfo();
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("还没到规定时间");
                }
                break;
            }
        }

        // Closing hides the panel, removes everything opened after it from the navigator stack,
        // then closes the panel itself there.
        if (obj.name == "CloseBtn")  //关闭面板
        {
            Show(false);
            UIControl.GetInstance().DeleteAfterPanelUITV(GetInstance().transform.gameObject);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);
        }

        // Recomputes the liveness sum from the taken missions and compares it with level i's
        // condition. A reached level that is not yet taken is marked taken, its rewards are
        // granted and shown, and the missions are redrawn. The preview is refreshed in every case.
        for (int i = 1; i <= 4; i++)
        {
            if (obj.name == ("Reward0" + (i)))
            {
                //领取活跃度奖励
                int sum = 0;
                for (int j = 0; j < DataManager.GetInstance().catsavedata.dailybagssave.Count; j++)
                {
                    if (DataManager.GetInstance().catsavedata.dailybagssave[j].taken == 1)
                    {
                        DailyMission mission = DataManager.GetInstance().GetDailyMission(DataManager.GetInstance().catsavedata.dailybagssave[j].id);
                        sum += mission.livecount;
                    }
                }
                LiveNess live = DataManager.GetInstance().GetLiveness(i);
                if (sum >= live.condition)
                {
                    // LivenessTaken is 0-based while liveness levels are 1-based, hence i - 1.
                    if (DataManager.GetInstance().catsavedata.account.LivenessTaken[i - 1] == 1)
                    {
                        NoticePanel.GetInstance().Notice01("已经领取此奖励");
                    }
                    else
                    {
                        DataManager.GetInstance().TakeLiveNess(i);
                        for (int j = 0; j < live.rewards.Count; j++)
                        {
                            DataManager.GetInstance().GetReward(live.rewards[j].type, live.rewards[j].targetid, live.rewards[j].count);
                        }
                        NoticeRewardPanel.GetInstance().refresh(live.rewards);
                        RefreshDailyMission();
                    }
                }
                else
                {
                    NoticePanel.GetInstance().Notice01("还未达到领取条件");
                }

                RefreshDailyGift(live.rewards, live.condition);
                break;
            }
        }
    }
    private void retvonchoose(object obj)
    {
        TVBtn tempbtn = (TVBtn)obj;
        // btnIndex is used directly as the 1-based liveness level for the preview.
        LiveNess live = DataManager.GetInstance().GetLiveness(tempbtn.btnIndex);
        RefreshDailyGift(live.rewards, live.condition);
    }
    private void retvonClick(object obj)
    {
        // Applies the same claim rules as the Reward0N branch of OnClick, taking the level from
        // btnIndex. This path does not refresh the preview afterwards.
        TVBtn tempbtn = (TVBtn)obj;
        int index = tempbtn.btnIndex;
        int sum = 0;
        for (int j = 0; j < DataManager.GetInstance().catsavedata.dailybagssave.Count; j++)
        {
            if (DataManager.GetInstance().catsavedata.dailybagssave[j].taken == 1)
            {
                DailyMission mission = DataManager.GetInstance().GetDailyMission(DataManager.GetInstance().catsavedata.dailybagssave[j].id);
                sum += mission.livecount;
            }
        }
        LiveNess live = DataManager.GetInstance().GetLiveness(index);
        if (sum >= live.condition)
        {
            if (DataManager.GetInstance().catsavedata.account.LivenessTaken[index - 1] == 1)
            {
                NoticePanel.GetInstance().Notice01("已经领取此奖励");
            }
            else
            {
                DataManager.GetInstance().TakeLiveNess(index);
                for (int j = 0; j < live.rewards.Count; j++)
                {
                    DataManager.GetInstance().GetReward(live.rewards[j].type, live.rewards[j].targetid, live.rewards[j].count);
                }
                NoticeRewardPanel.GetInstance().refresh(live.rewards);
                RefreshDailyMission();
            }
        }
        else
        {
            NoticePanel.GetInstance().Notice01("还未达到领取条件");
        }


    }
}
