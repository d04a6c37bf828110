/*
 * Boots the game scene once local and save data are ready, then runs the per-frame timers, daily
 * resets and scene switching. Awake registers this component with GameManager and initialises the
 * SDK and payments. It then either polls DataManager in loadDB or calls StartAfterDB directly.
 * StartAfterDB binds the singleton managers to scene transforms and starts waitStart, which runs
 * StartSelf (guides, daily state, red points) and sets gamestart 0.1 s later; Update does nothing
 * before that flag is set. resetGamePanel switches between garden, house, outside and fight views,
 * creating the house and garden prefabs on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GSDKUnityLib.Pay.CheckOrder;
using GSDKUnityLib;
/// <summary>
/// Scene component that drives startup and the main loop. OutsideObj and BattleObj are used in
/// StartAfterDB and resetGamePanel without a null check, so they must be assigned in the scene.
/// HouseObj and GardenObj may be left empty, because InitHouseOperationPanel and
/// InitGardenOperationPanel instantiate those prefabs later.
/// </summary>
public class GameApplication : MonoBehaviour {
    /// <summary>
    /// Copied into GameManager.testmode in Awake. StartSelf also uses it to refresh the daily
    /// reward panel even after the reward was taken.
    /// </summary>
    public bool testmode = false;
    public GameObject HouseObj;
    public GameObject OutsideObj;
    public GameObject GardenObj;
    public GameObject BattleObj;
    /// <summary>
    /// Real-time seconds since the last random cat-need roll; Update resets it once it reaches 120.
    /// </summary>
    public float refreshneedtimer = 0;
    /// <summary>
    /// Real-time seconds since the match red point was last re-checked; Update resets it after 300.
    /// </summary>
    public float refreshredpointmatch = 0;//比赛
    /// <summary>
    /// Accumulator for Update's one-second tick, not the player's saved online time, which lives in
    /// catsavedata.account.onlinetime.
    /// </summary>
    float onlinetime = 0;
    float timecountingPay;
    /// <summary>
    /// Earliest finish time among running sends. A value 100 years ahead means nothing is pending.
    /// </summary>
    DateTime nextsendtime;
    void Awake ()
    {
        GameManager.application = this;
        GameManager.testmode = testmode;
        // StartMenu.hasInitGsdk is a static flag shared with StartMenu, so
        // GSDK.Instance.Initialize runs at most once for every scene that checks it.
        if(!StartMenu.hasInitGsdk)
        {
            StartMenu.hasInitGsdk = true;
            GSDK.Instance.Initialize();
        }
        // Read only after the SDK has been initialised above.
        GameManager.IsInternalNetworkPlatform = GSDK.Instance.IsInternalNetworkPlatform();
        GSDKpay.GetInstance().Init();
        // If save data is already loaded, for example by an earlier scene, startup continues in
        // the same frame without the coroutine.
        if(!DataManager.GetInstance().initsave)
        {
            StartCoroutine(loadDB());
        }
        else
        {
            StartAfterDB();
        }

    }
    /// <summary>
    /// Polls once per second. Local DB init must report initlocal before InitSaveData starts, and
    /// StartAfterDB runs only once initsave is true. If either flag never becomes true, this
    /// coroutine keeps waiting and the game never starts.
    /// </summary>
    IEnumerator loadDB()
    {
        DataManager.GetInstance().InitLocalDB(this);
        while(!DataManager.GetInstance().initlocal)
        {
            yield return new WaitForSeconds(1);
        }
        DataManager.GetInstance().InitSaveData(this);
        while(!DataManager.GetInstance().initsave)
        {
            yield return new WaitForSeconds(1);
        }
        StartAfterDB();
    }
    /// <summary>
    /// Requires the scene objects named "UI" and "PHPRequest". UIControl is bound first because the
    /// panels and guide prefabs created later are parented under its transform.
    /// </summary>
    void StartAfterDB()
    {
        
        UIControl.GetInstance().transform = GameObject.Find("UI").transform;
        UIControl.GetInstance().Init(this);

        OutSide.GetInstance().transform = OutsideObj.transform;
        OutSide.GetInstance().Init(this);

        // House and garden roots are optional here; when absent they are created by the
        // Init*OperationPanel methods the first time that view is opened.
        if(HouseObj)
        {
            House.GetInstance().transform = HouseObj.transform;
            House.GetInstance().Init();
        }
        if(GardenObj)
        {
            Garden.GetInstance().transform = GardenObj.transform;
            Garden.GetInstance().Init();
        }

        Battle.GetInstance().transform = BattleObj.transform;
        Battle.GetInstance().Init();

        // Binds the request singletons only if no transform is set yet, so a singleton already
        // bound by an earlier scene keeps its object and RequestForPHP.Init is not repeated.
        if(requestFunction.GetInstance().transform == null)
        {
            requestFunction.GetInstance().transform = GameObject.Find("PHPRequest").transform;
            RequestForPHP.GetInstance().Init(GameObject.Find("PHPRequest").transform);
        }
        StartCoroutine(waitStart());

    }
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    /// <summary>
    /// Log entries other than LogType.Log are written with their stack trace; plain logs keep only
    /// the message.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if(type!=LogType.Log)
            WriteDebugLog.Log("[" + type.ToString() + "]:" + logString + "\r\n" + stackTrace);
        else WriteDebugLog.Log("[" + type.ToString() + "]:" + logString);
    }
    /// <summary>
    /// Gate for Update; it stays false until 0.1 s after StartSelf has finished.
    /// </summary>
    bool gamestart = false;
    /// <summary>
    /// StartSelf runs synchronously inside the coroutine's first step, so all of its setup
    /// completes before the delay and before Update does any work.
    /// </summary>
    IEnumerator waitStart()
    {
        StartSelf();
        yield return new WaitForSeconds(0.1f);
        gamestart = true;
    }
    void StartSelf()
    {
        // Guide must be initialised before the checkGuide calls below, and before resetGamePanel,
        // which also opens guide prefabs.
        Guide.GetInstance().Init();
        //新的一天刷新
        if (GameManager.isDaySecond())
            RefreshSecondDay();
        else checkDailyBag();//每日背包

        //刷新弹框提示
        if(DataManager.GetInstance().GetHouseCount()<4)
        {
            // Fewer than 4 houses turns on the choose-house red point.
            HouseOperationPanel.GetInstance().SetRedPointChooseHouse(true);
        }
        //界面初始化
        resetGamePanel(GameManager.gamemode);
        
        #region 初始化 新手引导相关
        // The guide checks form an else-if chain in a fixed order, so at most one of these
        // branches runs per start. Each guide branch loads a prefab under the UI root, resets its
        // local scale and binds the matching panel singleton to it before calling Init.
        if(Guide.GetInstance().checkGuide(NormalGuideType.GuideNickName))//给昵称
        {
            GameObject newob = Resources.Load("Prefabs/Guide/GuideNickName01") as GameObject;
            GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
            b.SetActive(true);
            b.transform.localPosition = new Vector3(0, 0, -500);
            b.transform.localScale = Vector3.one;
            NamePanel.GetInstance().transform = b.transform;
            NamePanel.GetInstance().Init();
            // The outside cats are cleared while the nickname guide is shown; the next two guides
            // do the same.
            OutSide.GetInstance().ClearCat();
        }
        else if(Guide.GetInstance().checkGuide(NormalGuideType.GuideBuyToy))//购买玩具
        {
            GameObject newob = Resources.Load("Prefabs/Guide/GuideBuyToy") as GameObject;
            GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
            b.SetActive(true);
            b.transform.localPosition = new Vector3(0, 0, -500);
            b.transform.localScale = Vector3.one;
            GuideBuyToyPanel.GetInstance().transform = b.transform;
            GuideBuyToyPanel.GetInstance().Init();
            OutSide.GetInstance().ClearCat();
        }
        else if (Guide.GetInstance().checkGuide(NormalGuideType.GuideBuyCat))//购买猫猫
        {
            DataManager.GetInstance().SetCatLevel(10,0);

            GameObject newob = Resources.Load("Prefabs/Guide/GuideBuyCat") as GameObject;
            GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
            b.SetActive(true);
            b.transform.localPosition = new Vector3(0, 0, -1800);
            b.transform.localScale = Vector3.one;
            GuideBuyCatPanel.GetInstance().transform = b.transform;
            GuideBuyCatPanel.GetInstance().Init();
            OutSide.GetInstance().ClearCat();
        }
        else if (Guide.GetInstance().checkGuide(NormalGuideType.GuideBattle))
        {
            // Only the battle and update-cat branches mark themselves as the current guide before
            // opening.
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideBattle);
            GameObject newob = Resources.Load("Prefabs/Guide/GuideBattle") as GameObject;
            GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
            b.SetActive(true);
            b.transform.localPosition = new Vector3(0, 0, -1800);
            b.transform.localScale = Vector3.one;
            GuideBattlePanel.GetInstance().transform = b.transform;
            GuideBattlePanel.GetInstance().Init();
        }
        else if (Guide.GetInstance().checkGuide(NormalGuideType.GuideUpdateCat))
        {
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideUpdateCat);
            GameObject newob = Resources.Load("Prefabs/Guide/GuideUpdateCat") as GameObject;
            GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
            b.SetActive(true);
            b.transform.localPosition = new Vector3(0, 0, -1800);
            b.transform.localScale = Vector3.one;
            GuideUpdateCat.GetInstance().transform = b.transform;
            GuideUpdateCat.GetInstance().Init();
        }
        else if ((int)Guide.GetInstance().getCurrentNormalGuide() > 6 &&!DataManager.GetInstance().catsavedata.account.unlockgarden)//6以上才开放，6以下不在那里生成猫，就不会提示
        {
            // Reached only when no earlier guide step is pending, the guide progress is above 6
            // and the garden is still locked. In that case the garden is unlocked and the
            // scene-change red points are turned on.
            DataManager.GetInstance().UnlockGarden();
            OutSideOperationPanel.GetInstance().SetRedPointChangeScene(true);
            HouseOperationPanel.GetInstance().SetRedPointChangeScene(true);
        }
        else if (Guide.GetInstance().checkGuide(NormalGuideType.GuideBuyFurn))
        {
            OutSideOperationPanel.GetInstance().SetRedPointChangeScene(true);
        }
        else if (Guide.GetInstance().checkGuide(NormalGuideType.GuideEat))
        {
            // The eat guide is skipped while another guide is already running.
            if (!GameManager.isGuding)
            {
                GameObject newob = Resources.Load("Prefabs/Guide/GuideEat") as GameObject;
                GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
                b.SetActive(true);
                b.transform.localPosition = new Vector3(0, 0, -1800);
                b.transform.localScale = Vector3.one;
                GuideEatPanel.GetInstance().transform = b.transform;
                GuideEatPanel.GetInstance().Init();
            }
        }
        else if(!DataManager.GetInstance().catsavedata.account.takedailyreward||GameManager.testmode)
        {
            // The daily reward panel opens only when none of the guide branches above matched,
            // unless testmode forces it.
            DailyRewardPanel.GetInstance().Refresh();
        }
        #endregion

        #region 初始化各系统红点
        // Checked again outside the chain, because inside it this branch is reached only when
        // every earlier condition was false.
        if (Guide.GetInstance().checkGuide(NormalGuideType.GuideBuyFurn))//购买家具
        {
            OutSideOperationPanel.GetInstance().SetRedPointChangeScene(true);
        }


        // This point on runs after resetGamePanel, so the panels are already initialised for the
        // current mode.
        AccountPanel.GetInstance().RefreshNickName();
        AccountPanel.GetInstance().RefHeadIcon();
        refreshnextSendTime();

        JiangliPanel.GetInstance().ResetAchreve();
        JiangliPanel.GetInstance().RefRedInfo();
        EggPanel.GetInstance().Update(0);
        //二级红点
        OutSideOperationPanel.GetInstance().SetRedPointGame();
        OutSideOperationPanel.GetInstance().SetRedPointToy();
        HouseOperationPanel.GetInstance().SetRedPointDecoration();
        OutSideOperationPanel.GetInstance().refreshPK();
        OutSideOperationPanel.GetInstance().refreshSend();
        OutSideOperationPanel.GetInstance().RefreshRedpointTeam();
        OutSideOperationPanel.GetInstance().refreshFirstMoney();
        // The first-purchase gift panel is refreshed only when GetTakeFirstMoneyGift returns 0;
        // the monthly total does not change which call is made.
        if (DataManager.GetInstance().GetTakeFirstMoneyGift().Equals(0))
        {
            if (DataManager.GetInstance().GetTotalMouth() != 0)
            {
                FirstGiftPanel.GetInstance().Refresh();
            }
            else
            {
                FirstGiftPanel.GetInstance().Refresh();
            }
        }
        #endregion
    }
    /// <summary>
    /// Recomputes nextsendtime as the minimum of start + needtime hours over every send whose
    /// starttime is not "0". For example, a start of 10:00 with needtime 2 gives 12:00, and at
    /// 12:30 that send counts as finished. A starttime that fails TryParse leaves
    /// DateTime.MinValue, so that send also counts as finished. The method only clears the send red
    /// point; turning it on is left to Update once nextsendtime passes.
    /// </summary>
    public void refreshnextSendTime()
    {
        // Sentinel value: if no send is running, Update's comparison never fires.
        nextsendtime = DateTime.Now.AddYears(100);
        bool have = false;
        foreach(SendSave s in DataManager.GetInstance().catsavedata.sendList)
        {
            if (s.starttime != "0")
            {
                SendInfo info = DataManager.GetInstance().getSendInfo(s.id);
                DateTime before;
                DateTime.TryParse(s.starttime, out before);
                if (before.AddHours(info.needtime) < nextsendtime)
                    nextsendtime = before.AddHours(info.needtime);
                if (DateTime.Now > before.AddHours(info.needtime))
                {
                    have = true;
                }
            }
        }
        if(!have)
        {
            OutSideOperationPanel.GetInstance().SetRedPointSend(false);
        }
    }
    /// <summary>
    /// Adds a save entry (id, 0, 0) for each configured daily mission whose id is not yet in
    /// dailybagssave; ids already present are not added again. The check is a nested scan, one full
    /// pass over the save list per mission.
    /// </summary>
    private void checkDailyBag()
    {
        for (int i = 0; i < DataManager.GetInstance().catdata.dailymissons.Count; i++)
        {
            bool hasd = false;
            foreach (DailyBagSave s in DataManager.GetInstance().catsavedata.dailybagssave)
            {
                if (DataManager.GetInstance().catdata.dailymissons[i].id == s.id)
                {
                    hasd = true;
                    break;
                }
            }
            if (!hasd)
            {
                DataManager.GetInstance().AddDailyBag(DataManager.GetInstance().catdata.dailymissons[i].id, 0, 0);
            }
        }
    }
    /// <summary>
    /// Resets all daily counters and flags. It runs at startup when GameManager.isDaySecond reports
    /// a new day, and again from Update's one-second tick.
    /// </summary>
    private void RefreshSecondDay()
    {
        //战斗次数
        DataManager.GetInstance().SetResetHpCount(0);
        //占卜次数
        DataManager.GetInstance().SetFreeMystroyCount(0);
        //每日任务重写
        ActivityPanel.GetInstance().ResetDailyMission();
        DataManager.GetInstance().SetGift01(false);//新手礼包
        DataManager.GetInstance().RefreshLiveNess();
        DataManager.GetInstance().SetFirstDay();
        DataManager.GetInstance().Login();
        if (DataManager.GetInstance().catsavedata.account.takedailyreward)
        {
            DataManager.GetInstance().SetTakeDailyReward(false);
        }
        DataManager.GetInstance().ClearOnlineReward();
        //刷新今日战斗显示
        TopPanel.GetInstance().RefreshTodayFight();
        DataManager.GetInstance().resetClean();

        //重置猫猫陪玩次数
        DataManager.GetInstance().SetplaycatCount(0);
        // The HP count is set back to 5 each new day, after the reset-HP counter above is zeroed.
        DataManager.GetInstance().SetHpCount(5);

        //月卡刷新
        if (GSDKpay.GetInstance().myShopList[0][0] == "001")//普通月卡
        {
            // Which card rules apply depends on the id of the first product in myShopList. Under
            // "001", either the normal or the super monthly card counts only if its expiry is at
            // or after server time and its count is positive. An active card shows the VIP reward
            // panel instead of the daily reward.
            bool havemouth = false;
            if (DataManager.GetInstance().GetMouthCardTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.monthcount > 0)
            {
                havemouth = true;
            }
            if (DataManager.GetInstance().GetSuperMonthCatdTime() >= GetSeverTime.GetInstance().GetTime() && DataManager.GetInstance().catsavedata.account.supermonthcount > 0)
            {
                havemouth = true;
            }
            if (havemouth)
            {
                VIPRewardPanel.GetInstance().Show(true);
                UIControl.GetInstance().AddPanelUITV(VIPRewardPanel.GetInstance().transform.gameObject);
            }
            else
            {
                // Without an active card, the daily reward opens only if it is untaken and guide
                // progress is at least 9.
                if(!DataManager.GetInstance().catsavedata.account.takedailyreward&&(int)Guide.GetInstance().getCurrentNormalGuide()>=9)
                {
                    DailyRewardPanel.GetInstance().Refresh();
                }
            }
        }
        else if (GSDKpay.GetInstance().myShopList[0][0] == "019")//周卡
        {
            // Under "019", an unexpired week or super week card is enough; no count is checked.
            if (DataManager.GetInstance().GetWeekCardTime()>= GetSeverTime.GetInstance().GetTime()|| DataManager.GetInstance().GetSuperWeekCardTime()>= GetSeverTime.GetInstance().GetTime())
            {
                VIPRewardPanel.GetInstance().Show(true);
                UIControl.GetInstance().AddPanelUITV(VIPRewardPanel.GetInstance().transform.gameObject);
            }
            else
            {
                if (!DataManager.GetInstance().catsavedata.account.takedailyreward && (int)Guide.GetInstance().getCurrentNormalGuide() >= 9)
                {
                    DailyRewardPanel.GetInstance().Refresh();
                }
            }
        }
        //CZ比赛解锁
        if (DataManager.GetInstance().GetLevelStars(6) < 40)
        {
            // When GetLevelStars(6) is below 40, the match red points are turned on in both the
            // outside and house panels.
            OutSideOperationPanel.GetInstance().SetRedPointMatch(true);
            HouseOperationPanel.GetInstance().SetRedPointMatch(true);
        }

        OutSideOperationPanel.GetInstance().SetRedPointGame();
        OutSideOperationPanel.GetInstance().SetRedPointToy();
        HouseOperationPanel.GetInstance().SetRedPointDecoration();

        //开启魔法商店
        OutSideOperationPanel.GetInstance().SetRedPointMagic(true);
        HouseOperationPanel.GetInstance().SetRedPointMagic(true);

        AccountPanel.GetInstance().RefYueKa();

        // Marks the first online-reward item as not refreshed so that it updates for the new day;
        // it is skipped when that slot is null.
        if (ActivityPanel.GetInstance().onlinerewarditem[0] != null)
        {
            ActivityPanel.GetInstance().onlinerewarditem[0].isRefreshed = false;
        }
    }
    /// <summary>
    /// All gameplay polling waits for gamestart.
    /// </summary>
    void Update()
    {
        if (!gamestart)
            return;
        Garden.GetInstance().refreshFisherHarvest();
        AccountPanel.GetInstance().RefreshMoney();
        TopPanel.GetInstance().updata();
        SoundManager.GetInstance().updata();
        ActivityPanel.GetInstance().updata();
        EggPanel.GetInstance().UpdateRedPoint();
       

        #region 更新魔法店时间
        // Builds the countdown to server midnight shown in the magic shop. At 22:15:20, a_second
        // is 40, a_minute becomes 16 and _minute 44, and a_hour becomes 23 and _hour 1, giving
        // "01:44:40". At exactly 00:00:00 it shows "24:00:00".
        DateTime now = GetSeverTime.GetInstance().GetTime();
        int a_second = 60 - now.Second;
        if (a_second == 60) a_second = 0;
        int a_minute = (now.Minute);
        if (a_second > 0) a_minute++;
        int _minute = 60 - a_minute;
        if (_minute == 60) _minute = 0;
        int a_hour = now.Hour;

        if (_minute > 0 || a_minute == 60) a_hour++;
        int _hour = 24 - a_hour;

        if (MagicShopPanel.GetInstance().time != null)
            MagicShopPanel.GetInstance().time.text = (_hour < 10 ? "0" : "") + _hour + ":" + (_minute < 10 ? "0" : "") + _minute + ":" + (a_second < 10 ? "0" : "") + a_second;
        #endregion

        #region 退出游戏
        // Other modes, including FIGHT, leave escape true, so only the outside, house and garden
        // menus can veto the exit prompt.
        if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            bool escape = true;
            switch (GameManager.gamemode)
            {
                case GameMode.OUTSIDE:
                    escape = OutSideOperationPanel.GetInstance().menu.canEscape();
                    break;
                case GameMode.HOUSE:
                    escape = HouseOperationPanel.GetInstance().menu.canEscape();
                    break;
                case GameMode.GARDEN:
                    escape = GardenOperationPanel.GetInstance().menu.canEscape();
                    break;
            }
            // The exit confirmation opens only when UIControl.CanExitGame also allows it.
            if (UIControl.CanExitGame && escape)
            {
                NoticePanel.GetInstance().NoticeExitGame(QuitYes, QuitNo);
            }
        }
        #endregion
        #region 刷新计时器
        // Dividing the scaled deltaTime by timeScale gives real seconds, so these timers ignore
        // the P key speed-up. A zero timeScale is replaced by 1 to avoid dividing by zero.
        if ((refreshneedtimer += Time.deltaTime / (Time.timeScale==0?1:Time.timeScale)) >= 2 * 60f)
        {
            foreach(CatOutside c in OutSide.GetInstance().catsoutside)
            {
                // RefreshState runs once for each outside cat whose randomNeed returns true, so it
                // can run several times in one pass.
                if (c.randomNeed())
                    ChooseCatPanel.GetInstance().RefreshState();
            }
            OutSideOperationPanel.GetInstance().SetRedPointChooseCat();
            refreshneedtimer = 0;
        }

        if((refreshredpointmatch+= Time.deltaTime / (Time.timeScale == 0 ? 1 : Time.timeScale)) > 5 * 60)
        {
            if (DataManager.GetInstance().GetLevelStars(6) < 40)
            {
                OutSideOperationPanel.GetInstance().SetRedPointMatch(true);
                HouseOperationPanel.GetInstance().SetRedPointMatch(true);
            }
            refreshredpointmatch = 0;
        }

        // One-second tick. The counter is reset to 0 rather than reduced by 1, so each tick fires
        // slightly more than a second after the previous one.
        if ((onlinetime += Time.deltaTime / (Time.timeScale == 0 ? 1 : Time.timeScale)) > 1)
        {
            // After firing, nextsendtime is pushed 100 years ahead so the red point is set once,
            // until refreshnextSendTime recomputes it.
            if (DateTime.Now>nextsendtime)
            {
                OutSideOperationPanel.GetInstance().SetRedPointSend(true);
                nextsendtime = DateTime.Now.AddYears(100);
            }
            OutSideOperationPanel.GetInstance().RefreshRedpointCat();
            
            //在线奖励刷新
            OnlineRewardInfo info = DataManager.GetInstance().getCurrentOnlineReward();
            // While the current online reward has a nonzero needtime, each tick calls
            // addOnlineTime(1, false) until the saved online time reaches needtime. From then on,
            // every tick refreshes the online red point instead.
            if (info.needtime != 0)
            {
                if (DataManager.GetInstance().catsavedata.account.onlinetime < info.needtime)
                    DataManager.GetInstance().addOnlineTime(1, false);
                else
                {
                    JiangliPanel.GetInstance().RefRedOnline();
                }
            }
            
            onlinetime = 0;

            // The mystery shop resets whenever the server date differs from the date saved in
            // mysterytime, which also covers a change of day while the game is running.
            if (GetSeverTime.GetInstance().GetTime().Date != DataManager.GetInstance().catsavedata.account.mysterytime.Date)
            {
                DataManager.GetInstance().SetMysteryTime();
                MagicShopPanel.GetInstance().ResetShop();
            }
            // On a new day, activities are fetched at once if the activity or pay panel is
            // visible, but only off the internal network platform. Otherwise hasGetActivity is
            // cleared.
            if (GameManager.isDaySecond())
            {
                RefreshSecondDay();
                if (ActivityPanel.GetInstance().transform != null && ActivityPanel.GetInstance().transform.gameObject.activeSelf)//在活动界面验证是否刷新活动
                {
                    if (!GameManager.IsInternalNetworkPlatform)
                    {
                        requestFunction.GetInstance().GetActivity((doc) => {
                            WriteDebugLog.Log("在活动界面 凌晨刷新活动");
                        });
                    }
                }
                else if (PayPanel.GetInstance().transform != null && PayPanel.GetInstance().transform.gameObject.activeSelf)//在充值界面验证是否刷新活动
                {
                    if (!GameManager.IsInternalNetworkPlatform)
                    {
                        requestFunction.GetInstance().GetActivity((doc) => {
                            WriteDebugLog.Log("在充值界面 凌晨刷新活动");
                        });
                    }
                }
                else
                {
                    requestFunction.GetInstance().hasGetActivity = false;
                }
            }
            // Random.Range with int bounds excludes the maximum, so this is a 1-in-150 chance per
            // tick, about once every 150 seconds on average, and never during a fight or guide.
            // rdm from 0 to 2 (3%) picks an SS cat, 3 to 12 (10%) an S cat, and anything else
            // (87%) an A cat.
            if (UnityEngine.Random.Range(0, 150) == 1)
            {
                if (GameManager.gamemode != GameMode.FIGHT && !GameManager.isGuding)
                {
                    int id = 0;
                    int rdm = UnityEngine.Random.Range(0, 100);
                    if (rdm < 3)
                    {
                        id = DataManager.GetInstance().randomCatByQuality(CatQuality.SS, false, true);
                    }
                    else if (rdm < 13)
                    {
                        id = DataManager.GetInstance().randomCatByQuality(CatQuality.S, false, true);
                    }
                    else
                    {
                        id = DataManager.GetInstance().randomCatByQuality(CatQuality.A, false, true);
                    }
                    CatInfo info2 = DataManager.GetInstance().GetCat(id);
                    string colorstr = "";
                    switch (info2.quality)
                    {
                        case CatQuality.S:
                            colorstr = "[D653FB]";
                            break;
                        case CatQuality.A:
                            colorstr = "[2E5AF9]";
                            break;
                        case CatQuality.SS:
                            colorstr = "[D56106]";
                            break;

                    }
                    // The colour tag matches the cat's quality. A second roll below 10 (10%)
                    // leaves out the "8连" text, and the random player name comes from Randname.
                    NoticePanel.GetInstance().NoticeHorse("[5A1900FF]" + Randname.getRandomName() + "通过" + (UnityEngine.Random.Range(0, 100) < 10 ? "" : "8连") + "砸蛋提升了" + colorstr + info2.quality.ToString() + "级" + info2.catname + "[5A1900FF]好感度", info2);
                }
            }
        }
        // Every 15 minutes of server time after the saved housetime, the house gets a new head and
        // housetime is reset; this only happens once the house object exists.
        if((House.GetInstance().transform!=null)&&GetSeverTime.GetInstance().GetTime() >= DataManager.GetInstance().catsavedata.account.housetime.AddMinutes(15))
        {
            DataManager.GetInstance().SetHouseTime();
            House.GetInstance().CreateHead();
        }
        #endregion
    }

    /// <summary>
    /// Handles an order-check result. The order's pay status is always updated first. On OK, the
    /// product id is looked up in the saved paystrList and the saved record is deleted. BuySuccess
    /// then receives a PayInfo that carries only PropID. If the order is not in the list, proid
    /// stays empty. On any other status, the saved record is updated with 1.
    /// </summary>
    void callback(CheckOrderResultInfo result)
    {
        Debug.Log("收到回调" + result.Status + "订单号" + result.Order);
        DataManager.GetInstance().UpdatePayStatus(result.Order, false);
        if (result.Status == ECheckOrderResultStatus.OK)
        {
            Debug.Log("验证成功，发货: " + result.Order);
            if (result.Order != string.Empty)
            {
                string proid = string.Empty;
                foreach (paystrInfo info in DataManager.GetInstance().catsavedata.paystrList)
                {
                    if (info.orderid == result.Order)
                    {
                        proid = info.propid;
                        break;
                    }
                }

                string itemId = GameManager.GetItemByProID(proid);
                DataManager.GetInstance().DeletePayStr(result.Order);

                GSDKUnityLib.Pay.PayInfo fakeInfo = new GSDKUnityLib.Pay.PayInfo();
                fakeInfo.PropID = proid;
                //新接口
                GSDKpay.GetInstance().BuySuccess(fakeInfo);
            }
        }
        else
        {
            DataManager.GetInstance().UpdatePayStr(result.Order,1);
            Debug.Log(string.Format("验证失败 {0} {1}", result.Status, (int)result.Status));
        }

    }


    /// <summary>
    /// OnGUI can run several times per frame. Any touch switches to touch control, and any arrow
    /// key press switches to key control.
    /// </summary>
    void OnGUI()
    {
        if (Input.touchCount > 0)
        {
            GameManager.touchtype = ControlType.TouchControl;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            GameManager.touchtype = ControlType.KeyControl;
        }
    }
    void QuitYes()
    {
        Application.Quit();
    }
    void QuitNo()
    {

    }
    /// <summary>
    /// Key shortcuts for testing. O cycles fightLv through 1 to 4, so 4 wraps back to 1. P toggles
    /// timeScale between 1 and 5.
    /// </summary>
    void editorTest()
    {
        if (Input.GetKeyDown(KeyCode.O))//MATCH切换比赛类型
        {
            GameManager.fightLv++;
            if (GameManager.fightLv > 4)
                GameManager.fightLv = 1;
            MatchPanel.GetInstance().SetTestLabel(GameManager.fightLv);
        }

        if (Input.GetKeyDown(KeyCode.U))//种植园刷新到采集
        {
            for (int i = 0; i < DataManager.GetInstance().catsavedata.gardensave.Count; i++)
            {
                // new DateTime() is DateTime.MinValue, so every plot's start time lies far in the
                // past when the garden refreshes.
                DataManager.GetInstance().catsavedata.gardensave[i].starttime = new DateTime();
            }
            Garden.GetInstance().refreshgarden();
        }
        if (Input.GetKeyDown(KeyCode.V))//聊天气泡
        {
            HouseOperationPanel.GetInstance().SetRedPointChooseCat();
        }

        //刷新猫出来
        if (Input.GetKeyDown(KeyCode.I))//刷新猫猫和玩具
        {
            OutSide.GetInstance().RefreshToy();
            OutSide.GetInstance().RefreshCat(true);
        }

        if (Input.GetKeyDown(KeyCode.P))//加速变快
        {
            Time.timeScale = Time.timeScale == 5 ? 1 : 5;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            OutSide.GetInstance().RefreshCat(true);
        }
    }
    void testYes()
    {
        print("yes");
    }
    void testNo()
    {
        print("no");
    }


    /// <summary>
    /// gamemode is set first because the panels and guides called below read it. Each case shows
    /// only its own scene root and hides the others that exist. The method ends by unloading unused
    /// assets and forcing a garbage collection after every switch.
    /// </summary>
    public void resetGamePanel(GameMode mode)//界面切换
    {
        GameManager.gamemode = mode;
        UIControl.GetInstance().ShowUI();
        AccountPanel.GetInstance().ShowUI();
        AccountPanel.GetInstance().RefYueKa();
        switch (mode)
        {
            case GameMode.GARDEN:
                InitGardenOperationPanel();
                SoundManager.GetInstance().SetBackgroundMusic("town");
                // Safe to dereference here because InitGardenOperationPanel has just created the
                // garden if it was missing.
                Garden.GetInstance().transform.gameObject.SetActive(true);
                if(House.GetInstance().transform)
                    House.GetInstance().transform.gameObject.SetActive(false);
                OutsideObj.SetActive(false);
                BattleObj.SetActive(false);
                Garden.GetInstance().refreshgardenObj();

                // The plant guide deletes garden save 1 and refreshes the garden before the guide
                // opens. The garden guide sets the fisher and gardener levels to 1.
                if (Guide.GetInstance().checkGuide(NormalGuideType.GuidePlan))
                {
                    DataManager.GetInstance().DeleteGardenSave(1);
                    Garden.GetInstance().refreshgarden();
                    GameObject newob = Resources.Load("Prefabs/Guide/GuidePlan") as GameObject;
                    GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
                    b.transform.localPosition = new Vector3(-67, -144, -1800);
                    b.transform.localScale = Vector3.one;
                    GuidePlanPanel.GetInstance().transform = b.transform;
                    GuidePlanPanel.GetInstance().Init();
                }
                else if (Guide.GetInstance().checkGuide(NormalGuideType.GuideGarden))
                {
                    DataManager.GetInstance().SetFisherLv(1, 0);
                    DataManager.GetInstance().SetGardenerLv(1, 0);
                    Garden.GetInstance().refreshFisherandGardener();
                    Garden.GetInstance().refreshFisherHarvest();
                    GameObject newob = Resources.Load("Prefabs/Guide/GuideGurden") as GameObject;
                    GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
                    b.SetActive(true);
                    b.transform.localPosition = new Vector3(-67, -144, -1800);
                    b.transform.localScale = Vector3.one;
                    GuideGardenPanel.GetInstance().transform = b.transform;
                    GuideGardenPanel.GetInstance().Init();
                }
                else
                {
                    Garden.GetInstance().refreshgarden();
                }
                if (!GameManager.isGuding)
                {
                    Garden.GetInstance().onOpenGarden();
                }
                GardenOperationPanel.GetInstance().menu.Up(true, true);
                break;
            // InitHouseOperationPanel must run before the house transform is used below.
            case GameMode.HOUSE:
                InitHouseOperationPanel();
                SoundManager.GetInstance().SetBackgroundMusic("house");
                if (Garden.GetInstance().transform)
                    Garden.GetInstance().transform.gameObject.SetActive(false);
                House.GetInstance().transform.gameObject.SetActive(true);
                OutsideObj.SetActive(false);
                BattleObj.SetActive(false);
                // The house guides are separate ifs, not a chain, so more than one can open in a
                // single switch.
                if (Guide.GetInstance().checkGuide(NormalGuideType.GuideEat))
                {
                    if (!GameManager.isGuding)
                    {
                        GameObject newob = Resources.Load("Prefabs/Guide/GuideEat") as GameObject;
                        GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
                        b.SetActive(true);
                        b.transform.localPosition = new Vector3(0, 0, -1800);
                        b.transform.localScale = Vector3.one;
                        GuideEatPanel.GetInstance().transform = b.transform;
                        GuideEatPanel.GetInstance().Init();
                    }
                }
                if (Guide.GetInstance().checkGuide(NormalGuideType.GuideBuyFurn))
                {
                    GameObject newob = Resources.Load("Prefabs/Guide/GuideBuyFurn") as GameObject;
                    GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
                    b.SetActive(true);
                    b.transform.localPosition = new Vector3(0, 0, -1800);
                    b.transform.localScale = Vector3.one;
                    GuideBuyFurnPanel.GetInstance().transform = b.transform;
                    GuideBuyFurnPanel.GetInstance().Init();
                    DataManager.GetInstance().SetFurnitureLevel(1, 0);
                }
                if (Guide.GetInstance().checkGuide(NormalGuideType.GuidePutCat))//放猫
                {
                    // All cats are removed before the put-cat guide opens.
                    DataManager.GetInstance().RemoveAllCats();
                    GameObject newob = Resources.Load("Prefabs/Guide/GuidePutCat") as GameObject;
                    GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
                    b.SetActive(true);
                    b.transform.localPosition = new Vector3(0, 0, -1800);
                    b.transform.localScale = Vector3.one;
                    GuidePutCatPanel.GetInstance().transform = b.transform;
                    GuidePutCatPanel.GetInstance().Init();
                }
                if (GameManager.isGuding)
                {
                    // House updates stop while a guide is running.
                    House.GetInstance().IsUpdate = false;
                }
                HouseOperationPanel.GetInstance().menu.Up(true, true);
                HouseOperationPanel.GetInstance().SetRedPointPutCat();

                break;
            case GameMode.OUTSIDE:
                SoundManager.GetInstance().SetBackgroundMusic("Bg2");
                if (Garden.GetInstance().transform)
                    Garden.GetInstance().transform.gameObject.SetActive(false);
                if (House.GetInstance().transform)
                    House.GetInstance().transform.gameObject.SetActive(false);
                OutsideObj.SetActive(true);
                BattleObj.SetActive(false);
                OutSide.GetInstance().RefreshToy();
                OutSide.GetInstance().RefreshCat(false);
                OutSideOperationPanel.GetInstance().menu.Up(true, true);
                if (Guide.GetInstance().checkGuide(NormalGuideType.GuideEat))
                {
                    GameObject newob = Resources.Load("Prefabs/Guide/GuideEat") as GameObject;
                    GameObject b = Instantiate(newob, UIControl.GetInstance().transform) as GameObject;
                    b.SetActive(true);
                    b.transform.localPosition = new Vector3(0, 0, -1800);
                    b.transform.localScale = Vector3.one;
                    GuideEatPanel.GetInstance().transform = b.transform;
                    GuideEatPanel.GetInstance().Init();
                }
                break;
            // The fight view only initialises its operation panel; no scene roots are toggled
            // here.
            case GameMode.FIGHT:
                FightOperationPanel.GetInstance().Init(this);
                break;

        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Initialises the house panel at most once, using its hasInit flag. The house prefab is
    /// created at most once, under the object named "GameObject" at local x -20.21, and is then
    /// bound to the House singleton.
    /// </summary>
    public void InitHouseOperationPanel()
    {
        if (!HouseOperationPanel.GetInstance().hasInit)
        {
            HouseOperationPanel.GetInstance().Init(this);
        }
        if (House.GetInstance().transform == null)
        {
            Transform parent = GameObject.Find("GameObject").transform;
            GameObject b = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/House"), parent);
            b.transform.localPosition = new Vector3(-20.21f, 0, 0);
            House.GetInstance().transform = b.transform;
            House.GetInstance().Init();
        }
    }
    /// <summary>
    /// Does the same for the garden, with the same parent object and offset.
    /// </summary>
    public void InitGardenOperationPanel()
    {
        if (!GardenOperationPanel.GetInstance().hasInit)
        {
            GardenOperationPanel.GetInstance().Init(this);
        }
        if (Garden.GetInstance().transform == null)
        {
            Transform parent = GameObject.Find("GameObject").transform;
            GameObject b = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/Garden"), parent);
            b.transform.localPosition = new Vector3(-20.21f, 0, 0);
            Garden.GetInstance().transform = b.transform;
            Garden.GetInstance().Init();
        }
    }
}
