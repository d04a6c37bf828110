/*
 * Drives the start screen. Awake initializes the platform SDK once per process, reads the Android
 * internal storage path and starts loadDB, which waits for DataManager's tables and save data and
 * shows the error panel if either step fails. Once data is ready, SelfStart builds the login
 * buttons for the platform and channel, then starts the upgrade check, audio, the guide, the
 * announcement request, analytics and the platform ID mapping. Update turns keyboard, remote and
 * joystick input into notice scrolling, button selection or a confirm, and FixedUpdate eases the
 * notice scrollbar toward its target. Entering the game always goes through gotomain and
 * LoadScene. While loadingPanel is active, all input is ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using GSDKUnityLib;
using LitJson;
using GSDKUnityLib.Device;
using GSDKUnityLib.Account.WXLogin;
using GSDKUnityLib.FileCache;
using System.Collections.Generic;

public class StartMenu : MonoBehaviour {
    /// <summary>
    /// Handle for the "main" scene load, created in LoadScene; activation is held back until the
    /// progress bar has visibly reached 1.
    /// </summary>
    private AsyncOperation Asyn;
    /// <summary>
    /// Value shown on the progress slider. It starts below zero so that a first reported progress
    /// of 0 still passes the `displayProgress &lt; Asyn.progress` test and the bar begins stepping.
    /// </summary>
    private float displayProgress = -0.1f;
    public UISlider progressSlider;
    public GameObject loading;
    public GameObject starting;
    public GameObject error;
    public GameObject noticeObj;
    public GameObject loadingPanel;
    /// <summary>
    /// Set when either database init step fails; gotomain then quits the application instead of
    /// loading the main scene.
    /// </summary>
    private bool isbroken = false;
    /// <summary>
    /// Button that currently shows its "choose" highlight. It stays null when LoginType is 0, which
    /// turns ChangeChooseBtn into a no-op and skips the last confirm fallback in Update.
    /// </summary>
    private GameObject nowChooseBtn;
    /// <summary>
    /// Left-to-right order of the login buttons, index 0 quick login and index 1 WX login;
    /// ChangeChooseBtn steps through this order.
    /// </summary>
    private GameObject[] ChooseBtnList;
        //LoginType 0:None 1:quickLogin 2:CoProgram 3:quickLogin && CoProgram
    private int LoginType;

    private GameObject quickLoginBtn;
    private GameObject WXLoginBtn;
    /// <summary>
    /// WX account ID, taken from save data in SelfStart or from a successful login callback. It is
    /// static, so it keeps its value when this scene loads again, and wxlogin skips the login UI
    /// while it is set and not expired.
    /// </summary>
    public static string WXLoginAccount;
    /// <summary>
    /// True when the saved WX login time is more than 30 days before the server time, so wxlogin
    /// asks for a fresh login even though an account is stored.
    /// </summary>
    private bool WXLoginTimeEnd = false;
    /// <summary>
    /// Notice scrollbar, assigned in ShowNotice. NoticeUitv requires it before it sets willToValue,
    /// so FixedUpdate only touches it after that.
    /// </summary>
    private UIScrollBar scro;
    /// <summary>
    /// Number of pages the notice has been scrolled down, with 0 meaning the top.
    /// </summary>
    private int pageIndex;
    private UILabel labelNotice;
    /// <summary>
    /// Real time of the last notice scroll input; joystick input repeats only after 0.4 s have
    /// passed since this stamp.
    /// </summary>
    private float timeCounting;
    /// <summary>
    /// Real time of the last start-screen navigation input, used for the same 0.4 s joystick repeat
    /// limit in startUITV.
    /// </summary>
    private float timeCounting2;
    /// <summary>
    /// Static guard so GSDK.Initialize runs once per process even when this scene is entered again.
    /// </summary>
    public static bool hasInitGsdk = false;
    /// <summary>
    /// Timeout coroutine that hides the loading panel. It runs on the PHPRequest object's
    /// MonoComponent, so it has to be stopped through that same component.
    /// </summary>
    private Coroutine closeLoadCoroutine;
    void Awake()
    {
        // Frees assets that nothing references any more before the start screen loads its own
        // data.
        Resources.UnloadUnusedAssets();
        if (!hasInitGsdk)
        {
            hasInitGsdk = true;
            // The internal network flag is cached right after Initialize; SelfStart reads it to
            // pick the login type and to skip the upgrade check and the announcement.
            GSDKUnityLib.GSDK.Instance.Initialize(null);
            GameManager.IsInternalNetworkPlatform = GSDKUnityLib.GSDK.Instance.IsInternalNetworkPlatform();
        }


        // These Java calls only work on Android. On any other platform, or if a call throws, the
        // exception is logged and persistendatapath keeps its previous value.
        try {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass StorageUtils = new AndroidJavaClass("com.daldemex.catfight.Storage");
            string extStorPath = StorageUtils.CallStatic<string>("GetExternalStoragePath", jo);//获取外部存储设备的节点
            string intStorPath = StorageUtils.CallStatic<string>("GetInternalStoragePath", jo);//获取内部存储设备的节点

            string databasepath = System.IO.Path.Combine(extStorPath, "SaveData.db");//db节点地址
            string unitydbpath = System.IO.Path.Combine(intStorPath, "SaveData.db");
            Debug.Log("通过安卓获取外gamea部路径:" + databasepath);//debug log
            Debug.Log("通过安卓获取内部路径:" + unitydbpath);
            // Only the internal storage path is stored; the two combined database paths above are
            // only written to the log.
            DataManager.persistendatapath = intStorPath;
        }
        catch (Exception ex) {
            NGUIDebug.Log("异常" + ex.ToString());
        }
        // The rest of the start screen is built only when this coroutine finishes, in SelfStart.
        StartCoroutine(loadDB());
    }

    /// <summary>
    /// Showing loadingPanel here also blocks Update and FixedUpdate until loading is done.
    /// </summary>
    IEnumerator loadDB()
    {
        loadingPanel.SetActive(true);
        // md5List is filled only while it is empty, so entering this scene again does not add the
        // two entries twice.
        if(GameManager.md5List.Count == 0){
          //PRD环境
          GameManager.md5List.Add("0C6D6C471973CE0069B7CE759D32FDB9");
          //预发布
          GameManager.md5List.Add("DD7F7B5D7B9A81B25168CADB45599263");
        }

        //初始化庄园表格
        if (!DataManager.GetInstance().InitLocalDB(this))
        {
            // On a failed init, the coroutines stop and the error panel stays up. isbroken makes
            // any later confirm quit instead of entering the game.
            StopAllCoroutines();
            loadingPanel.SetActive(false);
            error.SetActive(true);
            isbroken = true;
            yield break;
        }
        // InitLocalDB signals completion through the initlocal flag, which is polled once per
        // second; a load that is not done at once therefore costs whole seconds.
        while (!DataManager.GetInstance().initlocal)
        {
            yield return new WaitForSeconds(1);
        }

        //初始化本地存储数据
        if (!DataManager.GetInstance().InitSaveData(this))
        {
            StopAllCoroutines();
            loadingPanel.SetActive(false);
            error.SetActive(true);
            isbroken = true;
            yield break;
        }
        // Same one-second polling for the save data, which starts only after the local tables are
        // ready.
        while (!DataManager.GetInstance().initsave)
        {
            yield return new WaitForSeconds(1);
        }

        loadingPanel.SetActive(false);
        // SelfStart runs only once both initlocal and initsave are true.
        SelfStart();
    }

    /// <summary>
    /// Order matters in this method: the buttons are found and subscribed before the saved WX
    /// account check, and the loading panel is shown again afterwards while the announcement is
    /// fetched.
    /// </summary>
    private void SelfStart()
    {
        //禁止省电模式
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

        // The buttons are looked up by child name, and OnClick later dispatches on these same
        // names.
        quickLoginBtn = starting.transform.FindChild("quickLoginBtn").gameObject;
        WXLoginBtn = starting.transform.FindChild("WXLoginBtn").gameObject;
        quickLoginBtn.GetComponent<UIEventListener>().onClick += OnClick;
        WXLoginBtn.GetComponent<UIEventListener>().onClick += OnClick;

        // The array order defines left and right navigation between the login buttons.
        ChooseBtnList = new GameObject[2];
        ChooseBtnList[0] = quickLoginBtn;
        ChooseBtnList[1] = WXLoginBtn;

        //设置登陆方式
        if (GameManager.IsInternalNetworkPlatform)
        {
            // On the internal network, only the generic start button is shown.
            LoginType = 0;
        }
        else if	(GSDK.Instance.GSDKChannelName == "daldemexTV" || GSDK.Instance.GSDKChannelName == "dbTV" || GSDK.Instance.GSDKChannelName == "putaoTV" || GSDK.Instance.GSDKChannelName == "eGameTV" || GSDK.Instance.GSDKChannelName == "cwszTV" || GSDK.Instance.GSDKChannelName == "dawanTV" || GSDK.Instance.GSDKChannelName == "a17TV" || GSDK.Instance.GSDKChannelName == "meizuTV" || GSDK.Instance.GSDKChannelName == "wjTV" || GSDK.Instance.GSDKChannelName == "xiaoyTV" || GSDK.Instance.GSDKChannelName == "hisenseTV" || GSDK.Instance.GSDKChannelName == "coocaaTV" || GSDK.Instance.GSDKChannelName == "PPTV" || GSDK.Instance.GSDKChannelName == "tclTV" || GSDK.Instance.GSDKChannelName == "sfTV" || GSDK.Instance.GSDKChannelName == "zhixiangTV" || GSDK.Instance.GSDKChannelName == "hwTV" || GSDK.Instance.GSDKChannelName == "canTV" || GSDK.Instance.GSDKChannelName == "citicTV" || GSDK.Instance.GSDKChannelName == "miTV" || GSDK.Instance.GSDKChannelName == "tykjTV")
        {
            // The listed TV channels get both login buttons; any other channel falls back to the
            // generic start button.
            LoginType = 3;
        }
        else
            LoginType = 0;

        // Mode 0 hides both login buttons and shows "Btn" with its label. nowChooseBtn stays null
        // here, so highlight and arrow selection do nothing.
        if (LoginType == 0)
        {
            quickLoginBtn.SetActive(false);
            WXLoginBtn.SetActive(false);
            starting.transform.FindChild("Btn").gameObject.SetActive(true);
            starting.transform.FindChild("Label_renyi").gameObject.SetActive(true);
        }
        else if (LoginType == 1)
        {
            quickLoginBtn.SetActive(true);
            WXLoginBtn.SetActive(false);
            starting.transform.FindChild("Btn").gameObject.SetActive(false);
            starting.transform.FindChild("Label_renyi").gameObject.SetActive(false);
            nowChooseBtn = quickLoginBtn;
        }
        else if (LoginType == 2)
        {
            quickLoginBtn.SetActive(false);
            WXLoginBtn.SetActive(true);
            starting.transform.FindChild("Btn").gameObject.SetActive(false);
            starting.transform.FindChild("Label_renyi").gameObject.SetActive(false);
            nowChooseBtn = WXLoginBtn;

        }
        else if (LoginType == 3)
        {
            quickLoginBtn.SetActive(true);
            WXLoginBtn.SetActive(true);
            starting.transform.FindChild("Btn").gameObject.SetActive(false);
            starting.transform.FindChild("Label_renyi").gameObject.SetActive(false);
            // With both buttons shown, the WX button starts out highlighted.
            nowChooseBtn = WXLoginBtn;
        }


        // A stored WX account that is neither empty nor "0" hides quick login, leaving only the WX
        // button. The stored login time is then compared with the server time: for example, a time
        // 40 days old gives TotalDays 40, which is over 30, so WXLoginTimeEnd is set. If the
        // stored time fails to parse, the flag stays false.
        if (WXLoginBtn.activeSelf && !string.IsNullOrEmpty(DataManager.GetInstance().catsavedata.account.WXLoginAccount) && DataManager.GetInstance().catsavedata.account.WXLoginAccount != "0")
        {
            WXLoginAccount = DataManager.GetInstance().catsavedata.account.WXLoginAccount;
            quickLoginBtn.SetActive(false);
            WXLoginBtn.GetComponent<UISprite>().spriteName = "weixindenglu02";
            nowChooseBtn = WXLoginBtn;
            DateTime lastLoginTime;
            DateTime nowTime = GetSeverTime.GetInstance().GetTime();
            if (DateTime.TryParse(DataManager.GetInstance().catsavedata.account.WXLoginTime, out lastLoginTime))
            {
                TimeSpan dt = nowTime - lastLoginTime;
                double Intervals = dt.TotalDays;
                if (Intervals > 30)
                {
                    WXLoginTimeEnd = true;
                }
            }
        }

        // Two visible buttons are placed at x = -200 and x = 200; a single button is centered at x
        // = 0. The y position is kept in both cases.
        if (quickLoginBtn.activeSelf && WXLoginBtn.activeSelf)
        {
            quickLoginBtn.transform.localPosition = new Vector2(-200, quickLoginBtn.transform.localPosition.y);
            WXLoginBtn.transform.localPosition = new Vector2(200, WXLoginBtn.transform.localPosition.y);
        }
        else
        {
            quickLoginBtn.transform.localPosition = new Vector2(0, quickLoginBtn.transform.localPosition.y);
            WXLoginBtn.transform.localPosition = new Vector2(0, WXLoginBtn.transform.localPosition.y);
        }

        // Only buttons that have a "choose" child are touched: the highlight is turned on for
        // nowChooseBtn and off for the other one. Nothing changes while nowChooseBtn is null.
        for (int i = 0; i < ChooseBtnList.Length; i++)
        {
            if (nowChooseBtn != null && ChooseBtnList[i] != null && ChooseBtnList[i].transform.FindChild("choose"))
            {
                if (ChooseBtnList[i] == nowChooseBtn)
                {
                    ChooseBtnList[i].transform.FindChild("choose").gameObject.SetActive(true);
                }
                else
                {
                    ChooseBtnList[i].transform.FindChild("choose").gameObject.SetActive(false);
                }
            }
        }


        //==================
        //检测版本号
        JsonData Jsonmap = new JsonData();
        // The upgrade check payload is the channel name and the package version code, serialized
        // as JSON.
        Jsonmap["ChannelName"] = GSDK.Instance.GSDKChannelName;
        Jsonmap["CurVersionCode"] = GSDK.Instance.PackageVersionCodeStr;
        if (!GameManager.IsInternalNetworkPlatform) {
            // The upgrade callback only logs the result status; it does not change the start
            // screen.
            Action<GSDKUnityLib.MainUpgrade.MainUpgradeResultInfo> haha = result => {
                Debug.Log("MainUpgradeResultInfo:" + result);
                if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_Success)
                {
                    Debug.Log("MainUpgrade Succeed Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_Failed)
                {
                    Debug.Log("MainUpgrade Failed Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_Cancelled)
                {
                    Debug.Log("MainUpgrade Cancelled Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_NoNewVersion)
                {
                    Debug.Log("MainUpgrade NoNewVersion Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_NotSupported)
                {
                    Debug.Log("MainUpgrade MainUpgradeNotSupported Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_PHPError)
                {
                    Debug.Log("MainUpgrade PHPError Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_SourceListEmpty)
                {
                    Debug.Log("MainUpgrade SourceListEmpty Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_NeedForceUpgrade)
                {
                    Debug.Log("MainUpgrade SourceListEmpty Msg:" + result.ErrorMsg);
                }
                else if (result.Status == GSDKUnityLib.MainUpgrade.EMainUpgradeResultStatus.Emainupgraderesultstatus_JSONError)
                {
                    Debug.Log("MainUpgrade JSONError Msg:" + result.ErrorMsg);
                }
                else
                {
                    Debug.Log("MainUpgrade Error");
                }
            };
            // The upgrade check runs only off the internal network.
            GSDK.Instance.StartMainUpgradeAsync(Jsonmap.ToJson(), haha);
        }
        //加载声音
        SoundManager.GetInstance().InitAudioSource(GameObject.Find("Audio Source").transform.GetComponent<AudioSource>());
        SoundManager.GetInstance().SetPlayBackgroundMusic(SoundManager.openBackgroundMusic);


        //新手引导
        Guide.GetInstance().Init();

        // "Btn" and the notice's "OkBtn" use the same OnClick dispatcher as the login buttons.
        starting.transform.FindChild("Btn").GetComponent<UIEventListener>().onClick += OnClick;
        noticeObj.transform.FindChild("OkBtn").GetComponent<UIEventListener>().onClick += OnClick;

        //请求公告
        requestFunction.GetInstance().transform = GameObject.Find("PHPRequest").transform;
        // Both request helpers are bound to the scene object "PHPRequest"; the timeout coroutine
        // below also runs on it.
        RequestForPHP.GetInstance().Init(GameObject.Find("PHPRequest").transform);
        //初始化时间
        GetSeverTime.GetInstance().GetServerTimeForPHP();
        // Off the internal network, the loading panel is shown again and blocks input until
        // ShowNotice hides it. waitTimeCloseload hides it after 3 s if the announcement has not
        // arrived by then.
        if (!GameManager.IsInternalNetworkPlatform)
        {
            loadingPanel.SetActive(true);
            closeLoadCoroutine = requestFunction.GetInstance().transform.GetComponent<MonoComponent>().StartCoroutine(waitTimeCloseload());
            requestFunction.GetInstance().GetAnnounce(ShowNotice);
        }
        FxManager.GetInstance().Init();

        //使用对象池
        OutSide.GetInstance().AddCatToPool();

        //数数SDK初始化
        if(GameManager.openData){
          // Analytics setup and the game-entry event run only when GameManager.openData is true.
          DCAgent.setDebugMode (false);
          DCAgent.getInstance().initWithAppIdAndChannelId ("YOUR_DC_APP_ID", "MiTV");

          //进入游戏事件
          DCEvent.onEvent("进入游戏");
        }

        // The platform mapping runs last and does not depend on the steps above.
        getPlatformID();
    }

    /// <summary>
    /// Fallback in case the announcement callback is late: after 3 s it hides the loading panel if
    /// that panel is still up, which lets input through again.
    /// </summary>
    IEnumerator waitTimeCloseload()
    {
        yield return new WaitForSeconds(3f);
        if(this.loadingPanel != null && this.loadingPanel.activeSelf)
        {
            this.loadingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Target value for the notice scrollbar; -1 means there is no target, and FixedUpdate then
    /// leaves the scrollbar alone.
    /// </summary>
    private float willToValue = -1;
    /// <summary>
    /// Amount the scrollbar moves per FixedUpdate. ShowNotice sets it to 7 / label height, so a
    /// 700-pixel label gives 0.01.
    /// </summary>
    private float sudu = 0.01f;
    /// <summary>
    /// Fraction of the scrollbar that one page covers. It is -1 when the notice fits without
    /// scrolling, and NoticeUitv then ignores input.
    /// </summary>
    private float onePageValue = -1;

    /// <summary>
    /// The Down arrow also sets quality level 0 here, whatever screen is showing and even while the
    /// loading panel is up.
    /// </summary>
    void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            QualitySettings.SetQualityLevel(0);
        }

        if(this.loadingPanel != null && this.loadingPanel.activeSelf)
        {
            return;
        }
        // Moves by sudu per step and snaps once the remaining gap is smaller than sudu, so the
        // value never overshoots. For example, from 0.2 toward 0.5 with sudu 0.1, the value goes
        // 0.3, 0.4, 0.5 and stops.
        if (willToValue != -1)
        {
            if (scro.value < willToValue)
            {
                if (willToValue - scro.value >= sudu)
                {
                    scro.value += sudu;
                }
                else
                {
                    scro.value = willToValue;
                }
            }
            else if (scro.value > willToValue)
            {
                if (scro.value - willToValue >= sudu)
                {
                    scro.value -= sudu;
                }
                else
                {
                    scro.value = willToValue;
                }
            }
        }
    }

    //公告uitv
    void NoticeUitv()
    {
        // Runs only while the notice is open, its scrollbar is known and its content is taller
        // than the view.
        if (noticeObj != null && noticeObj.activeSelf && scro!=null && onePageValue != -1)
        {
            string tag = "nothing";
            //上下键
            if (Input.GetKeyDown(KeyCode.UpArrow)) { tag = "Up"; }
            if (Input.GetKeyDown(KeyCode.DownArrow)) { tag = "Down"; }
            //摇杆
            if (tag == "nothing")
            {
                //如果此时摇杆正在循环的话
                if (Time.realtimeSinceStartup - timeCounting > 0.4f)
                {
                    // Arrow keys act on every press, while stick and hat axes act only after 0.4 s
                    // since the last scroll input, so holding the stick repeats at that rate.
                    if (Input.GetAxisRaw("Axis 2") > 0.1 || Input.GetAxis("Axis 6") < -0.2f) { tag = "Up"; }
                    else if (Input.GetAxisRaw("Axis 2") < -0.1 || Input.GetAxis("Axis 6") > 0.2f) { tag = "Down"; }
                }
            }
            if (tag != "nothing")
            {
                // Any accepted input restarts the 0.4 s joystick repeat window.
                timeCounting = Time.realtimeSinceStartup;
                if (tag == "Up")
                {
                    tag = "nothing";
                    // Up moves one page back and clamps at the top. With onePageValue 0.3 and
                    // pageIndex 2, the target becomes 0.3 and pageIndex 1; the next Up gives
                    // target 0 and pageIndex 0.
                    if (pageIndex <= 1)
                    {
                        willToValue = 0;
                        pageIndex = 0;
                    }
                    else
                    {
                        if (pageIndex - 1 <= 0)
                        {
                            willToValue = 0;
                            pageIndex = 0;
                        }
                        else
                        {
                            willToValue = (pageIndex - 1) * onePageValue;
                            pageIndex = pageIndex - 1;
                        }
                    }
                }
                else if (tag == "Down")
                {
                    tag = "nothing";
                    // Down stops at the bottom: once the scrollbar or its target has reached 1,
                    // pageIndex no longer grows. With onePageValue 0.3, the targets are 0.3, 0.6
                    // and 0.9, then 1.2 is clamped to 1 with pageIndex 4.
                    if (scro.value >= 1 || willToValue >= 1)
                    {
                        willToValue = 1;
                    }
                    else
                    {
                        if (willToValue >= 1)
                        {
                            willToValue = 1;
                        }
                        else
                        {
                            if ((pageIndex + 1) * onePageValue >= 1 && willToValue < 1)
                            {
                                willToValue = 1;
                                pageIndex = pageIndex + 1;
                            }
                            else if ((pageIndex + 1) * onePageValue < 1)
                            {
                                willToValue = (pageIndex + 1) * onePageValue;
                                pageIndex = pageIndex + 1;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callback for GetAnnounce with the response string. It first hides the loading panel and
    /// cancels the timeout coroutine so that input is accepted again.
    /// </summary>
    public void ShowNotice(object str)
    {
        try
        {
            if(this.loadingPanel != null && this.loadingPanel.activeSelf)
            {
                this.loadingPanel.SetActive(false);
                if (closeLoadCoroutine != null) requestFunction.GetInstance().transform.GetComponent<MonoComponent>().StopCoroutine(closeLoadCoroutine);
            }
            if (noticeObj == null)
            {
                return;
            }
            // The notice is not opened once the game has started loading; in that case only a log
            // line is written.
            if (loading != null && !loading.activeSelf)
            {
                string s = (string)str;
                // An empty response or the literal "Error" leaves the notice closed.
                if (s != string.Empty)
                {
                    if (s != "Error")
                    {
                        // Expects an object whose "data" array holds items with "title" and
                        // "content". A missing key or non-JSON text throws and ends up in the
                        // catch below.
                        JsonData Jsonmap = JsonMapper.ToObject(s);
                        if (Jsonmap["data"].Count > 0)
                        {
                            for (int i = 0; i < Jsonmap["data"].Count; i++)
                            {
                                string title = Jsonmap["data"][i]["title"].ToString();
                                string content = Jsonmap["data"][i]["content"].ToString();
                                // Item i writes its title into "Scroll View/title0(i+1)" when that
                                // child exists, but every item writes its content into content01,
                                // so the last such item decides the content and labelNotice.
                                if (noticeObj.transform.FindChild("Scroll View/title0" + (i + 1)) != null)
                                {
                                    UILabel labelTitle = noticeObj.transform.FindChild("Scroll View/title0" + (i + 1)).GetComponent<UILabel>();
                                    UILabel labelContent = noticeObj.transform.FindChild("Scroll View/content01").GetComponent<UILabel>();
                                    labelTitle.text = title;
                                    labelContent.text = content;
                                    labelNotice = labelContent;
                                }
                                if (labelNotice != null)
                                {
                                    // A label up to 390 pixels tall fits, so paging is disabled.
                                    // Taller labels get onePageValue = (0.85 × 500) / (height −
                                    // 390) / 2; for example, a height of 815 gives 425 / 425 / 2 =
                                    // 0.5, and sudu becomes 7 / 815, about 0.0086.
                                    if (labelNotice.height <= 390)
                                    {
                                        onePageValue = -1;
                                    }
                                    else
                                    {
                                        onePageValue = (0.85f * 500) / (labelNotice.height - 390);
                                        onePageValue = onePageValue / 2;
                                    }
                                    float sd = 7.0f / labelNotice.height;
                                    sudu = sd;
                                }
                            }

                            // The notice starts scrolled to the top and is opened only when "data"
                            // has at least one item.
                            scro = noticeObj.transform.FindChild("scrollbar" + "/Sprite_s").GetComponent<UIScrollBar>();
                            scro.value = 0;

                            //打开公告
                            noticeObj.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                WriteDebugLog.debuglog("正在加载 不打开公告");
            }

        }
        catch (Exception ex)
        {
            // Any exception while parsing or filling the notice is logged, and the loading panel
            // is still hidden so that input is not blocked.
            WriteDebugLog.debuglog(ex.Message);
            if(this.loadingPanel != null && this.loadingPanel.activeSelf)
            {
                this.loadingPanel.SetActive(false);
                if (closeLoadCoroutine != null) requestFunction.GetInstance().transform.GetComponent<MonoComponent>().StopCoroutine(closeLoadCoroutine);
            }
        }
    }

    /// <summary>
    /// Maps the SDK platform ID string onto GameManager.platformID and platformStr. An ID with no
    /// case leaves both unchanged, "9" sets only the ID and "25" sets an empty ID.
    /// </summary>
    private void getPlatformID()
    {
        switch (GSDK.Instance.GSDKPlatformIDStr)
        {
            case "1":
                GameManager.platformID = "96"; //阿里云 VOD
                GameManager.platformStr = "ali";
                break;
            case "2":
                GameManager.platformID = "97"; //红米 
                GameManager.platformStr = "mi";
                break;
            case "3":
                GameManager.platformID = "98"; //乐视TV
                GameManager.platformStr = "le";
                break;
            case "4":
                GameManager.platformID = "102"; //多盟
                GameManager.platformStr = "domy";
                break;
            case "5":
                GameManager.platformID = "100";
                GameManager.platformStr = "atet";
                break;
            case "6":
                GameManager.platformID = "93"; //E-GAME
                GameManager.platformStr = "egame";
                break;
            case "7":
                GameManager.platformID = "103"; //海信
                GameManager.platformStr = "hisense";
                break;
            case "8":
                GameManager.platformID = "101"; //skyworth
                GameManager.platformStr = "coocaa";
                break;
            case "9":
                GameManager.platformID = "99";
                break;
            case "10":
                GameManager.platformID = "105";
                GameManager.platformStr = "Cyber";
                break;
            case "11":
                GameManager.platformID = "104"; //腾讯
                GameManager.platformStr = "tencent";
                break;
            case "12":
                GameManager.platformID = "119"; //TopWay
                GameManager.platformStr = "topwaytv";
                break;
            case "13":
                GameManager.platformID = "107";
                GameManager.platformStr = "db";
                break;
            case "14":
                GameManager.platformID = "117";
                GameManager.platformStr = "the9";
                break;
            case "15":
                GameManager.platformID = "106"; //SFTV
                GameManager.platformStr = "sf";
                break;
            case "17":
                GameManager.platformID = "116"; //联通
                GameManager.platformStr = "liantongtv";
                break;
            case "18":
                GameManager.platformID = "113"; //天津联通
                GameManager.platformStr = "tjlttv";
                break;
            case "19":
                GameManager.platformID = "118";
                GameManager.platformStr = "andtv";
                break;
            case "21":
                GameManager.platformID = "109"; //葡萄
                GameManager.platformStr = "putao";
                break;
            case "22":
                GameManager.platformID = "108";
                GameManager.platformStr = "netctr";
                break;
            case "23":
                GameManager.platformID = "142";
                GameManager.platformStr = "daldemexTV";
                break;
            case "24":
                GameManager.platformID = "120";
                GameManager.platformStr = "konkatv";
                break;
            case "25":
                GameManager.platformID = "";    //顺网
                GameManager.platformStr = "shunwang";
                break;
            case "26":
                GameManager.platformID = "167";
                GameManager.platformStr = "qianxunTV";
                break;
            case "27":
                GameManager.platformID = "164"; //青海
                GameManager.platformStr = "qhtongfangTV";
                break;
            case "28":
                GameManager.platformID = "144";
                GameManager.platformStr = "bestTV";
                break;
            case "40":
                GameManager.platformID = "149"; //TCL
                GameManager.platformStr = "tcltv";
                break;
            case "67":
                GameManager.platformID = "147"; //大万
                GameManager.platformStr = "dawantv";
                break;
            case "68":
                GameManager.platformID = "148"; //华为
                GameManager.platformStr = "hwtv";
                break;
        }
    }


    /// <summary>
    /// Finds the current button's index, then scans toward the requested side for the nearest
    /// active button and moves the "choose" highlight to it. There is no wrap-around, so pressing
    /// left on index 0 or right on the last index does nothing.
    /// </summary>
    private void ChangeChooseBtn(string key)
    {
        if (nowChooseBtn == null)
        {
            return;
        }

        if (key.Equals("left"))
        {
            // The index stays -1 if nowChooseBtn is not in the list, and nothing changes in that
            // case.
            int kk = -1;
            for (int i = 0; i < ChooseBtnList.Length; i++)
            {
                if (ChooseBtnList[i] != null && ChooseBtnList[i] == nowChooseBtn)
                {
                    kk = i;
                    break;
                }
            }
            if (kk != -1)
            {
                for (int i = kk - 1; i >= 0; i--)
                {
                    if (ChooseBtnList[i] != null && ChooseBtnList[i].activeSelf && ChooseBtnList[i] != nowChooseBtn)
                    {
                        if (nowChooseBtn.transform.FindChild("choose"))
                        {
                            nowChooseBtn.transform.FindChild("choose").gameObject.SetActive(false);
                        }
                        nowChooseBtn = ChooseBtnList[i];
                        if (nowChooseBtn.transform.FindChild("choose"))
                        {
                            nowChooseBtn.transform.FindChild("choose").gameObject.SetActive(true);
                        }
                        return;
                    }
                }
            }
        }
        else if (key.Equals("right"))
        {
            int kk = -1;
            for (int i = 0; i < ChooseBtnList.Length; i++)
            {
                if (ChooseBtnList[i] != null && ChooseBtnList[i] == nowChooseBtn)
                {
                    kk = i;
                    break;
                }
            }
            if (kk != -1)
            {
                for (int i = kk + 1; i < ChooseBtnList.Length; i++)
                {
                    if (ChooseBtnList[i] != null && ChooseBtnList[i].activeSelf && ChooseBtnList[i] != nowChooseBtn)
                    {
                        if (nowChooseBtn.transform.FindChild("choose"))
                        {
                            nowChooseBtn.transform.FindChild("choose").gameObject.SetActive(false);
                        }
                        nowChooseBtn = ChooseBtnList[i];
                        if (nowChooseBtn.transform.FindChild("choose"))
                        {
                            nowChooseBtn.transform.FindChild("choose").gameObject.SetActive(true);
                        }
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Up and Down only restart the repeat timer, while Left and Right move the selection. Keys act
    /// on every press; joystick axes act only 0.4 s after the last input and never on the "cyberTV"
    /// platform.
    /// </summary>
    private void startUITV()
    {
        bool aa = false;

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            aa = true;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            aa = true;
        }
        //左右键
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            aa = true;
            ChangeChooseBtn("left");
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            aa = true;
            ChangeChooseBtn("right");
        }
        if (Time.realtimeSinceStartup - timeCounting2 >= 0.4f && !aa && GSDKUnityLib.GSDK.Instance.GSDKPlatformName != "cyberTV")
        {
            //摇杆
            if (Input.GetAxisRaw("Axis 2") > 0.1 || Input.GetAxis("Axis 6") < -0.2f)
            {
                aa = true;
            }
            if (Input.GetAxisRaw("Axis 2") < -0.1 || Input.GetAxis("Axis 6") > 0.2f)
            {
                aa = true;
            }
            if (Input.GetAxis("Axis 5") < -0.5f || Input.GetAxisRaw("Axis 1") < -0.5)
            {
                aa = true;
                ChangeChooseBtn("left");
            }
            if (Input.GetAxis("Axis 5") > 0.5f || Input.GetAxisRaw("Axis 1") > 0.5)
            {
                aa = true;
                ChangeChooseBtn("right");
            }
        }
        if (aa)
        {
            timeCounting2 = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// All input is ignored while the loading panel is up, which covers data loading and the
    /// announcement wait.
    /// </summary>
    void Update()
    {//摇杆事件
        if(this.loadingPanel != null && this.loadingPanel.activeSelf)
        {
            return;
        }
        // Confirm goes to the first match in this order: an open notice's OK, the generic "Btn",
        // then the highlighted login button. SendMessage runs that button's own OnClick handlers,
        // as a pointer click would.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(GameManager.DPAD_CENTER)
            || Input.GetKeyDown(KeyCode.JoystickButton0))
        { //CENTER
            if (noticeObj.activeSelf)
            {
                // A new object carrying the button's name is enough, because OnClick dispatches
                // only on obj.name.
                OnClick(new GameObject("OkBtn"));
            }
            else if (starting.transform.FindChild("Btn").gameObject.activeSelf)
            {
                OnClick(new GameObject("Btn"));
            }
            else if (nowChooseBtn != null && nowChooseBtn.activeInHierarchy){
                nowChooseBtn.SendMessage("OnClick");
            }
            return;
        }
        // Back or Escape quits the application from anywhere on this screen.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            Application.Quit();
            return;
        }
        // When the generic "Btn" is visible, any arrow key also enters the game.
        if (starting.transform.FindChild("Btn").gameObject.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow)
             || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                OnClick(new GameObject("Btn"));
                return;
            }
        }

        //公告的
        if (noticeObj.activeSelf)
        {
            NoticeUitv();
        }
        else if (starting != null && starting.activeSelf)
        {
            startUITV();
        }
    }

    //打开主界面
    private void gotomain()
    {
        // After a failed data init, entering the game quits the application instead.
        if (isbroken)
        {
            Application.Quit();
            return;
        }
        if (!loading.activeSelf)
        {
            if (closeLoadCoroutine != null) requestFunction.GetInstance().transform.GetComponent<MonoComponent>().StopCoroutine(closeLoadCoroutine);
            starting.SetActive(false);
            loading.SetActive(true);
            StartCoroutine(LoadScene());
        }
    }

    /// <summary>
    /// Dispatches on the object's name. Both login buttons also close the notice before they act.
    /// </summary>
    void OnClick(GameObject obj)
    {
        //确认
        if (obj.name == "OkBtn")
        {
            noticeObj.SetActive(false);
        }
        //进入游戏
        else if (obj.name == "Btn")
        {
            gotomain();
        }
        else if (obj.name == "quickLoginBtn")//游戏快速登录入口
        {
            noticeObj.SetActive(false);
            gotomain();
        }
        else if (obj.name == "WXLoginBtn")//注册微信登录
        {
            noticeObj.SetActive(false);
            wxlogin();
        }
    }

    /// <summary>
    /// A stored, unexpired WX account enters the game directly. Otherwise the login UI opens only
    /// on Android; on other platforms nothing happens.
    /// </summary>
    void wxlogin()
    {
        if (!string.IsNullOrEmpty(WXLoginAccount) && WXLoginTimeEnd == false) {
            //如果是微信登录玩家直接登录
            gotomain();
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log ("开始调用微信登录");
            Action<WXLoginResultInfo> aaasd = info => {
                Debug.Log("微信登录 !!!!!!!!!!!!!!!!!!!!!!!" + info.Status);
                if(info.Status == EWXLoginResultStatus.EWXLoginResultStatus_Success)
                {
                Debug.Log ("AccountInfo.AccountID：" + info.wxAccountInfo.AccountID);
                Debug.Log ("AccountInfo.AccountName：" + info.wxAccountInfo.AccountName);
                Debug.Log ("AccountInfo.Game：" + info.wxAccountInfo.Game);
                Debug.Log ("AccountInfo.LoggedIn：" + info.wxAccountInfo.LoggedIn);
                Debug.Log ("AccountInfo.LoginTime：" + info.wxAccountInfo.LoginTime);
                // On success, the account and the current server time are saved; SelfStart later
                // parses that time with DateTime.TryParse for the 30-day check. A failed login
                // only logs and leaves the start screen as it was.
                WXLoginAccount = info.wxAccountInfo.AccountID;
                DataManager.GetInstance().SetWXLoginAccount(WXLoginAccount);
                DataManager.GetInstance().SetWXLoginTime(GetSeverTime.GetInstance().GetTime().ToString());
                gotomain();
                }else{
                Debug.Log("微信登录失败");
                }
            };
            GSDKUnityLib.GSDK.Instance.StartWXLoginWithGUI(aaasd);
        }
    }

    /// <summary>
    /// Waits 0.1 s and clears shieldName when the current normal guide step is above zero, then
    /// loads "main" with activation held back.
    /// </summary>
    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.1f);
        if ((int)Guide.GetInstance().getCurrentNormalGuide() > 0)
        {
            DataManager.GetInstance().catdata.shieldName.Clear();
        }
        yield return new WaitForFixedUpdate();
        SoundManager.GetInstance().Init();
        Asyn = SceneManager.LoadSceneAsync("main");
        Asyn.allowSceneActivation = false;
        // With activation held back, Unity reports progress only up to 0.9, so this loop ends
        // there. Meanwhile the bar moves at most 0.01 per fixed step; at a 0.02 s step, getting
        // from 0 to 0.9 takes at least 90 steps, about 1.8 s.
        while (Asyn.progress < 0.9f)
        {
            while (displayProgress < Asyn.progress)
            {

                displayProgress += 0.01f;
                if (displayProgress > Asyn.progress)
                {
                    displayProgress = Asyn.progress;
                }
                progressSlider.value = displayProgress;
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
        // The last stretch creeps up by 0.007 per fixed step, about 15 steps from 0.9 to 1. After
        // that there is a 1-second hold before the scene is allowed to activate.
        while (displayProgress < 1)
        {
            progressSlider.value = displayProgress;
            displayProgress += 0.007f;
            yield return new WaitForFixedUpdate();
        }
        progressSlider.value = 1;

        yield return new WaitForSeconds(1);
        Asyn.allowSceneActivation = true;
    }

    /// <summary>
    /// Spawns and despawns one pooled "Cat0" + i instance for each entry in catsinfo, every 0.5 s,
    /// starting from i = 1.
    /// </summary>
    IEnumerator slowlyInitCat()
    {
        for (int i = 1; i <= DataManager.GetInstance().catdata.catsinfo.Count; i++)
        {
            Transform temp = OutSide.GetInstance().pool.Spawn("Cat0" + i);
            OutSide.GetInstance().pool.Despawn(temp);
            yield return new WaitForSeconds(.5f);
        }
    }

    /// <summary>
    /// Posts the form to the URL and logs either the error or the response text; the result is not
    /// passed on to any caller.
    /// </summary>
    IEnumerator SendPost(string _url, WWWForm _wForm)
    {
        WWW postData = new WWW(_url, _wForm);
        yield return postData;
        if (postData.error != null)
        {
            Debug.Log(postData.error);
        }
        else
        {
            Debug.Log(postData.text);
        }
    }

}
