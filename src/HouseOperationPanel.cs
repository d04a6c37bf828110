/*
 * Drives the house-mode main menu of an NGUI interface. Init runs once: it finds the child buttons
 * by name, sends every click to one OnClick handler that branches on the clicked object's name,
 * and binds several other panel singletons to child transforms. Most clicks show a singleton panel
 * and register it with UIControl.AddPanelUITV, and menu.canDO gates every branch except the
 * furniture-placement confirm button. PutFurniture and that ContinueBtn form a pair: the first
 * lowers the menu and shows the placement panel, the second hides it and raises the menu again.
 * The SetRedPoint and SetLock methods toggle badge and lock children under named buttons, and
 * changeUITV rebuilds a 24-slot button table for TV-style navigation.
 */
using UnityEngine;

public class HouseOperationPanel : PanelBase
{
    /// <summary>
    /// Panel used while placing furniture; cached in Init, shown by PutFurniture and hidden again
    /// by the ContinueBtn branch of OnClick.
    /// </summary>
    private GameObject putfurniturepanel;
    private GameApplication gameapplication;
    public GameObject jianglibtn;
    public GameObject huodongbtn;
    public GameObject catbtn;
    public GameObject TopBtn;
    /// <summary>
    /// Menu found under the movement child. Its canDO result gates OnClick, and the sub-panel
    /// openers call Down and Up on it to lower and raise it.
    /// </summary>
    public MovementMenu menu;
    #region 单例模式
    public HouseOperationPanel() { }

    /// <summary>
    /// The singleton is built with new rather than found in the scene, so its transform has to be
    /// assigned before Init, which reads it throughout.
    /// </summary>
    private static HouseOperationPanel _instance = new HouseOperationPanel();

    public static HouseOperationPanel GetInstance()
    {
        return _instance;
    }
    #endregion
    /// <summary>
    /// Set on the first Init so later calls return early. Without it, each call would add OnClick
    /// to every listener again, and one tap would run the handler several times.
    /// </summary>
    public bool hasInit;

    public void Init(GameApplication application)
    {
        Debug.Log("HouseOperationPanel ~~~~~~~~~~~~ init");
        if (hasInit == false)
        {
            hasInit = true;
        }
        else
        {
            return;
        }

        // Every listener below feeds the same OnClick, which branches on GameObject.name. A
        // renamed child therefore stops reaching its branch, and a missing one makes FindChild
        // return null so Init throws.
        putfurniturepanel = transform.FindChild("PutFurniturePanel").gameObject;
        putfurniturepanel.transform.FindChild("ContinueBtn").GetComponent<UIEventListener>().onClick += OnClick;//完成图钉事件
        gameapplication = application;
        menu = transform.FindChild("movement").GetComponent<MovementMenu>();
        transform.FindChild("movement").FindChild("DecorationBtn").GetComponent<UIEventListener>().onClick += OnClick;//装饰开启
        transform.FindChild("movement").FindChild("ChooseHouseBtn").GetComponent<UIEventListener>().onClick += OnClick;//选择房子按钮
        transform.FindChild("movement").FindChild("ChooseCatBtn").GetComponent<UIEventListener>().onClick += OnClick;//换猫
        transform.FindChild("movement").FindChild("ChangeSceneBtn").GetComponent<UIEventListener>().onClick += OnClick;//场景选择
        transform.FindChild("movement").FindChild("MagicShopBtn").GetComponent<UIEventListener>().onClick += OnClick;//魔法屋
        transform.FindChild("movement").FindChild("PayBtn").GetComponent<UIEventListener>().onClick += OnClick;//商店
        transform.FindChild("movement").FindChild("MatchBtn").GetComponent<UIEventListener>().onClick += OnClick;//排位赛
        transform.FindChild("movement").FindChild("TopBtn").GetComponent<UIEventListener>().onClick += OnClick;//PK赛
        transform.FindChild("movement").FindChild("LearnBtn").GetComponent<UIEventListener>().onClick += OnClick;//图鉴
        transform.FindChild("movement").FindChild("EggBtn").GetComponent<UIEventListener>().onClick += OnClick;//蛋商店
        transform.FindChild("movement").FindChild("GameBtn").GetComponent<UIEventListener>().onClick += OnClick;//游戏
        transform.FindChild("PayBtn2").GetComponent<UIEventListener>().onClick += OnClick;//免费金鱼
        transform.FindChild("FirstBtn").GetComponent<UIEventListener>().onClick += OnClick;//首充礼包
        transform.FindChild("ActivitiesBtn").GetComponent<UIEventListener>().onClick += OnClick;//活动
        transform.FindChild("movement").FindChild("JiangliBtn").GetComponent<UIEventListener>().onClick += OnClick;//奖励界面
        transform.FindChild("movement").FindChild("Setting").GetComponent<UIEventListener>().onClick += OnClick;//设置
        // Buttons are cached in public fields so other code can show or hide them; TopBtn is also
        // hidden by changeUITV.
        jianglibtn = transform.FindChild("movement").FindChild("JiangliBtn").gameObject;
        huodongbtn = transform.FindChild("ActivitiesBtn").gameObject;
        catbtn = transform.FindChild("movement").FindChild("CatBtn").gameObject;
        TopBtn = transform.FindChild("movement").FindChild("TopBtn").gameObject;
        transform.FindChild("movement").FindChild("PutCatBtn").GetComponent<UIEventListener>().onClick += OnClick;//放猫
        transform.FindChild("movement").FindChild("SendBtn").GetComponent<UIEventListener>().onClick += OnClick;//派遣
        transform.FindChild("movement").FindChild("CatTeamBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("CatBtn").GetComponent<UIEventListener>().onClick += OnClick;

        // These panel singletons get their transforms here, so they need this Init to have run
        // before their own methods touch transform.
        DecorationPanel.GetInstance().transform = transform.FindChild("DecorationPanel");
        ChooseHousePanel.GetInstance().transform = transform.FindChild("ChooseHousePanel");
        HouseChooseCatPanel.GetInstance().transform = transform.FindChild("ChooseCatPanel");
        HouseFeedPanel.GetInstance().transform = transform.FindChild("FeedPanel");
        PutCatPanel.GetInstance().transform = transform.FindChild("PutCatPanel");

        // Reads the first field of the first shop entry, so the shop list must already hold at
        // least one entry. When that field is "019", PayBtn2 gets a new label and a different
        // animation skin; any other value leaves the button as authored.
        if (GSDKpay.GetInstance().myShopList[0][0] == "001")
        {
            
        }
        else if (GSDKpay.GetInstance().myShopList[0][0] == "019")//1周卡
        {
            GameObject btn = transform.FindChild("PayBtn2").gameObject;
            btn.transform.FindChild("Label (7)").GetComponent<UILabel>().text = "周卡";
            SkeletonAnimation skeletonanim = btn.transform.FindChild("New SkeletonRenderer").GetComponent<SkeletonAnimation>();
            skeletonanim.initialSkinName = "libao4";
            // initialSkinName only takes effect when the skeleton is set up, so Initialize(true)
            // rebuilds it to apply the new skin.
            skeletonanim.Initialize(true);
        }

        if (GameManager.IsInternalNetworkPlatform)
        {
        }
    }

    /// <summary>
    /// Rearranges the menu for remote-style navigation. The first 12 table slots come from one and
    /// the last 12 from two, and firstBtn, payBtn2, activitiesBtn and changeSceneBtn appear in both
    /// halves.
    /// </summary>
    public void changeUITV()
    {
        Transform movement = transform.FindChild("movement");
        GameObject firstBtn = transform.FindChild("FirstBtn").gameObject;
        GameObject payBtn2 = transform.FindChild("PayBtn2").gameObject;
        GameObject activitiesBtn = transform.FindChild("ActivitiesBtn").gameObject;
        GameObject chooseHouseBtn = movement.FindChild("ChooseHouseBtn").gameObject;
        GameObject putCatBtn = movement.FindChild("PutCatBtn").gameObject;
        GameObject decorationBtn = movement.FindChild("DecorationBtn").gameObject;
        GameObject catTeamBtn = movement.FindChild("CatTeamBtn").gameObject;
        GameObject catBtn = movement.FindChild("CatBtn").gameObject;
        GameObject topBtn = movement.FindChild("TopBtn").gameObject;
        GameObject matchBtn = movement.FindChild("MatchBtn").gameObject;
        GameObject chooseCatBtn = movement.FindChild("ChooseCatBtn").gameObject;
        GameObject changeSceneBtn = movement.FindChild("ChangeSceneBtn").gameObject;
        GameObject learnBtn = movement.FindChild("LearnBtn").gameObject;
        GameObject dailyBtn = movement.FindChild("DailyBtn").gameObject;
        GameObject Setting = movement.FindChild("Setting").gameObject;
        GameObject gameBtn = movement.FindChild("GameBtn").gameObject;
        GameObject jiangliBtn = movement.FindChild("JiangliBtn").gameObject;
        GameObject magicShopBtn = movement.FindChild("MagicShopBtn").gameObject;
        GameObject eggBtn = movement.FindChild("EggBtn").gameObject;
        GameObject payBtn = movement.FindChild("PayBtn").gameObject;
        
        GameObject[] one = { firstBtn, payBtn2, activitiesBtn, chooseHouseBtn, chooseHouseBtn, putCatBtn, decorationBtn, catTeamBtn, catBtn, matchBtn, chooseCatBtn, changeSceneBtn };
        GameObject[] two = { firstBtn, payBtn2, activitiesBtn, learnBtn, dailyBtn, Setting, gameBtn, jiangliBtn, magicShopBtn, eggBtn, payBtn, changeSceneBtn };

        // ControlUITV is read from the parent object, so this panel must sit directly under the
        // object that holds it.
        ControlUITV uiControl = transform.parent.GetComponent<ControlUITV>();
        TVBtn[] tvBtns = new TVBtn[24];
        for (int i = 0; i < 24; i++)
        {
            if (i < one.Length)
            {
                tvBtns[i] = one[i].transform.GetComponent<TVBtn>();
                // For i from 4 to 10, the one button keeps its own y but takes the x of the two
                // button in the same slot, so the two lists line up as columns. For example, at i
                // = 6 decorationBtn moves to gameBtn's x.
                if (i > 3 && i < 11)
                {
                    one[i].transform.localPosition = new Vector2(two[i].transform.localPosition.x, one[i].transform.localPosition.y);
                }
            }
            else
            {
                // Slots 12 to 23 map to two[0] through two[11].
                tvBtns[i] = two[i - 12].transform.GetComponent<TVBtn>();
            }
        }
        // Hands over all 24 entries, with 12 and 2 as the layout arguments and the controller's
        // own start position.
        uiControl.refreshButtonsTable(tvBtns, tvBtns.Length, 12, 2, uiControl.XInit, uiControl.YInit);
        // TopBtn is in neither list, so it is hidden to keep it out of the table.
        topBtn.SetActive(false);
    }
    /// <summary>
    /// Lowers the menu, hides the HouseUI controller's choose button, and opens the placement panel
    /// with its note marker moved to the UI point converted from furniture id's world position. The
    /// ContinueBtn branch of OnClick reverses these steps.
    /// </summary>
    public void PutFurniture(int id)//摆放家具
    {
        menu.Down();
        UIControl.GetInstance().transform.FindChild("HouseUI").transform.GetComponent<ControlUITV>().showChooseBtn(false);
        putfurniturepanel.SetActive(true);
        UIControl.GetInstance().AddPanelUITV(putfurniturepanel, null);
        putfurniturepanel.transform.FindChild("note").position = GameManager.WorldToUI(House.GetInstance().getFurniturePos(id));
        DecorationPanel.GetInstance().RefLabInfo();
    }

    /// <summary>
    /// Each call loads and instantiates a fresh CatNeed prefab under this panel and wraps it in a
    /// new CatNeedPanel, so repeated calls create more objects and the caller keeps the result. t
    /// must have a child named head, which the new panel is initialised with.
    /// </summary>
    public CatNeedPanel InitCatNeed(Transform t)//创建显示休息天数面板
    {
        GameObject prefab = Resources.Load ("Prefabs/UI/CatNeed") as GameObject;
        GameObject g = GameObject.Instantiate (prefab, transform) as GameObject;
        g.transform.localScale = Vector3.one;
        // The wrapper is created with new and given its transform before Init, the same binding
        // pattern this file uses for the other panels.
        CatNeedPanel panel = new CatNeedPanel ();
        panel.transform = g.transform;
        panel.Init (t.transform.FindChild ("head"));
        return panel;
    }

    public void SetRedPointChangeScene(bool b)
    {
        transform.FindChild("movement").FindChild("ChangeSceneBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    public void SetRedPointEgg(bool b)
    {
        transform.FindChild("movement").FindChild("EggBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    /// <summary>
    /// Shows the ChooseCatBtn badge when at least one saved cat marked putinscene maps to a
    /// HouseCat whose hasfeed is true. The loop stops at the first such cat; if no cat matches, or
    /// the save list is empty, the badge is hidden.
    /// </summary>
    public void SetRedPointChooseCat()
    {
        bool flag = false;
        foreach (CatSave item in DataManager.GetInstance().catsavedata.catssave)
        {
            if (item.putinscene && HouseChooseCatPanel.GetInstance() != null)
            {
                Debug.Log(item);
                HouseCat cat = HouseChooseCatPanel.GetInstance().GetHoustCAt(item.id);//有谁没有反映在场景上
                if (cat != null && cat.hasfeed)//有猫咪缺失能量
                {
                    flag = true;
                    break;
                }
            }
        }
        transform.FindChild("movement").FindChild("ChooseCatBtn").FindChild("redpoint").gameObject.SetActive(flag);
    }
    public void SetRedPointMatch(bool b)
    {
        transform.FindChild("movement").FindChild("MatchBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    /// <summary>
    /// The badge shows only when the number PutCatPanel.GetNum returns for the house's FunCount
    /// exceeds the house cat count. For example, 5 against 3 shows it, while 4 against 4 hides it.
    /// </summary>
    public void SetRedPointPutCat()
    {
        int putnum = PutCatPanel.GetInstance().GetNum(House.GetInstance().FunCount());
        int catnum = DataManager.GetInstance().GetHouseCatCount();
        if (putnum > catnum)
        {
            transform.FindChild("movement").FindChild("PutCatBtn").FindChild("redpoint").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("movement").FindChild("PutCatBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    public void SetRedPointMagic(bool b)
    {
        transform.FindChild("movement").FindChild("MagicShopBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    public void SetRedPointChooseHouse(bool b)
    {
        transform.FindChild("movement").FindChild("ChooseHouseBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    /// <summary>
    /// A price of -1 always hides the badge. Otherwise the badge shows when goldfish covers the
    /// price: a price of 200 with 150 goldfish hides it, and with 200 goldfish shows it.
    /// </summary>
    public void SetRedPointDecoration()
    {
        int co = DataManager.GetInstance().GetFurniturePrice();
        if (co != -1 && DataManager.GetInstance().catsavedata.account.goldfish>=co)
        {
            transform.FindChild("movement").FindChild("DecorationBtn").FindChild("redpoint").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("movement").FindChild("DecorationBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    public void SetRedPointTeam(bool b)
    {
        if (b)
        {
            transform.FindChild("movement").FindChild("CatTeamBtn").FindChild("redpoint").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("movement").FindChild("CatTeamBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Overload that sets the badge directly without checking prices; FurnitureBtn uses it to clear
    /// the badge when decoration opens.
    /// </summary>
    public void SetRedPointDecoration(bool b)
    {
        transform.FindChild("movement").FindChild("DecorationBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    public void SetRedPointGame(bool b)
    {
        if (b)
        {
            transform.FindChild("movement").FindChild("GameBtn").FindChild("redpoint").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("movement").FindChild("GameBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    public void SetRedPointSend(bool b)
    {
        transform.FindChild("movement").FindChild("SendBtn").FindChild("redpoint").gameObject.SetActive(b);
    }

    //红点
    public void RefreshRedPointFirst(bool b)
    {
        if (b)
        {
            transform.FindChild("FirstBtn").FindChild("redpoint").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("FirstBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// true shows the lock child and greys the button sprite; false hides the lock and restores
    /// white. Clicks on TopBtn still reach OnClick, and TopMatchBtn decides what a locked state
    /// allows.
    /// </summary>
    public void SetLockPK(bool b)
    {
        Transform trans = transform.FindChild("movement").FindChild("TopBtn");
        trans.FindChild("lock").gameObject.SetActive(b);
        if (b)
        {
            trans.GetComponent<UISprite>().color = Color.grey;
        }
        else
        {
            trans.GetComponent<UISprite>().color = Color.white;
        }
    }
    /// <summary>
    /// Same lock-and-tint switch as SetLockPK, applied to SendBtn.
    /// </summary>
    public void SetLockSend(bool b)
    {
        Transform trans = transform.FindChild("movement").FindChild("SendBtn");
        trans.FindChild("lock").gameObject.SetActive(b);
        if (b)
        {
            trans.GetComponent<UISprite>().color = Color.grey;
        }
        else
        {
            trans.GetComponent<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Animates ActivitiesBtn and PayBtn2 to full size when b is true, or to zero scale when it is
    /// false. from is taken from the current scale before ResetToBeginning, so a call made
    /// mid-tween continues from where the button is instead of jumping.
    /// </summary>
    public void BtnShow(bool b)
    {
        TweenScale tweenScale = transform.FindChild("ActivitiesBtn").GetComponent<TweenScale>();
        tweenScale.from = tweenScale.transform.localScale;
        if (b)
        {
            tweenScale.to = Vector3.one;
        }
        else
        {
            tweenScale.to = Vector3.zero;
        }
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        TweenScale tweenScale2 = transform.FindChild("PayBtn2").GetComponent<TweenScale>();
        tweenScale2.from = tweenScale2.transform.localScale;
        if (b)
        {
            tweenScale2.to = Vector3.one;
        }
        else
        {
            tweenScale2.to = Vector3.zero;
        }
        tweenScale2.ResetToBeginning();
        tweenScale2.PlayForward();
    }

    /// <summary>
    /// Single handler for every listener bound in Init; the branch is chosen by the clicked
    /// object's name.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        // Checked before the canDO gate so placement can be confirmed even while the menu cannot
        // act. No later branch matches this name, so nothing else runs for it.
        if (obj.name == "ContinueBtn")//完成图钉事件
        {
            SoundManager.GetInstance().PlaySound("onSure");
            Debug.Log("家具摆放完成   ");
            putfurniturepanel.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(putfurniturepanel);
            menu.Up(true, false);
        }
        // While canDO is false, every click other than ContinueBtn is ignored.
        if (!menu.canDO())
        {
            return;
        }


        // This if stands apart from the else-if chain below, but the names are all different, so
        // one click still reaches at most one branch.
        if (obj.name == "FirstBtn")//首充礼包
        {
            FirstGiftPanel.GetInstance().Show(true);
            FirstGiftPanel.GetInstance().Refresh();
            UIControl.GetInstance().AddPanelUITV(FirstGiftPanel.GetInstance().transform.gameObject, null);
        }
        if (obj.name == "EggBtn")//蛋商店
        {
            EggBtn();
        }
        else if (obj.name == "ChangeSceneBtn")//场景界面
        {
            ChangeScenePanel.GetInstance().Refersh(GameMode.HOUSE);
        }
        else if (obj.name == "LearnBtn")//学习
        {
            LearnPanel.GetInstance().Refresh();
            UIControl.GetInstance().AddPanelUITV(LearnPanel.GetInstance().transform.gameObject, null);
        }
        else if (obj.name == "DecorationBtn")//装饰
        {
            FurnitureBtn();
        }
        else if (obj.name == "ChooseHouseBtn")//选择房子
        {
            ChooseHousePanel.GetInstance().Show(true);
            ChooseHousePanel.GetInstance().Reset();
            SetRedPointChooseHouse(false);
            UIControl.GetInstance().AddPanelUITV(ChooseHousePanel.GetInstance().transform.gameObject, null);
        }
        else if (obj.name == "ChooseCatBtn")//选择猫咪
        {
            ChooseCatBtn();
        }
        else if (obj.name == "PayBtn")
        {
            // Opens the shop with its default initial selection.
            PayPanel.GetInstance().transform.FindChild("propitems").GetComponent<ControlUITV>().SetInitChooseBtn();
            PayPanel.GetInstance().Show(true);
            SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs",1.0f);
        }
        else if (obj.name == "PayBtn2")//免费金鱼
        {
            // Same shop panel as PayBtn, but the selection starts at 1, and ChangeChooseBtn(1,1)
            // moves the choice there after the panel is shown.
            PayPanel.GetInstance().transform.FindChild("propitems").GetComponent<ControlUITV>().SetInitChooseBtn(1);
            PayPanel.GetInstance().Show(true);
            PayPanel.GetInstance().transform.FindChild("propitems").GetComponent<ControlUITV>().ChangeChooseBtn(1,1);
            SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs", 1.0f);
        }
        else if (obj.name == "MatchBtn")
        {
            MatchBtn();
        }
        else if (obj.name == "TopBtn")
        {
            TopMatchBtn();
        }
        else if (obj.name == "MagicShopBtn")
        {
            MagicShopBtn();
        }
        else if (obj.name == "ActivitiesBtn")//活动
        {
            // On the internal network platform, the panel is filled from local data and opened
            // here. Otherwise only a request is sent, and this branch opens no panel.
            if (GameManager.IsInternalNetworkPlatform)
            {
                ActivityPanel.GetInstance().RefreshLocalActivityInfo();//用本地数据
                ActivityPanel.GetInstance().Show(true);
                UIControl.GetInstance().AddPanelUITV(ActivityPanel.GetInstance().transform.gameObject, null);
                ActivityPanel.GetInstance().refreshActivityItems();
            }
            else
            {
                requestFunction.GetInstance().GetActivity(null);
            }
        }
        else if (obj.name == "DailyBtn")//签到
        {

            DailyRewardPanel.GetInstance().Refresh();
            UIControl.GetInstance().AddPanelUITV(DailyRewardPanel.GetInstance().transform.gameObject, null);
        }
        else if (obj.name == "SendBtn")//派遣
        {
            // There are three outcomes here. If send is unlocked, the send panel opens. If it is
            // locked and there are fewer than 10 cats, a notice is shown. If it is locked with 10
            // or more cats, the work passes to OutSideOperationPanel.refreshSend.
            if (DataManager.GetInstance().catsavedata.account.unlockSend)//已经开启
            {
                SendPanel.GetInstance().Show(true);
                UIControl.GetInstance().AddPanelUITV(SendPanel.GetInstance().transform.gameObject, null);
            }
            else if(DataManager.GetInstance().GetCatCount()<10)//未开启
            {
                NoticePanel.GetInstance().Notice01("拥有10只猫咪后开放");
            }
            else
            {
                OutSideOperationPanel.GetInstance().refreshSend();
            }
        }
        else if (obj.name=="JiangliBtn")//奖励界面
        {
            JiangliPanel.GetInstance().Show(true);
            JiangliPanel.GetInstance().RefRedInfo();
            UIControl.GetInstance().AddPanelUITV(JiangliPanel.GetInstance().transform.gameObject, null);
            JiangliPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1, 1);
        }
        else if (obj.name == "Setting")//設置界面
        {
            SettingPanel.GetInstance().Init();
            SettingPanel.GetInstance().Show(true);
            UIControl.GetInstance().AddPanelUITV(SettingPanel.GetInstance().transform.gameObject, null);
        }
        else if (obj.name == "PutCatBtn")//放猫
        {
            PutCatBtn();
        }
        else if (obj.name == "CatBtn")//猫管理
        {
            CatBtn();
        }
        else if (obj.name == "CatTeamBtn")//猫管理
        {
            // CatTeamBtn and CatBtn open the same CatListPanel, with OpenPanel(0) here and
            // OpenPanel(1) in CatBtn.
            CatListPanel.GetInstance().Show(true);
            CatListPanel.GetInstance().OpenPanel(0);
            UIControl.GetInstance().AddPanelUITV(CatListPanel.GetInstance().transform.gameObject, null);
            CatListPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1);
        }
        else if (obj.name == "GameBtn")//游戏
        {
            GameBtn();
        }
    }

    /// <summary>
    /// When PK is unlocked, the ranking opens only if getMyCatsCount is above zero; otherwise a
    /// notice is shown. When PK is locked, fewer than 4 cats shows a notice, while 4 or more
    /// unlocks PK, opens the ranking, and clears the lock on both this panel and
    /// OutSideOperationPanel.
    /// </summary>
    public void TopMatchBtn()
    {
        if (DataManager.GetInstance().catsavedata.account.unlockpk)
        {
            if (DataManager.GetInstance().getMyCatsCount() <= 0)
            {
                NoticePanel.GetInstance().Notice01("请在队伍界面上阵猫咪");
            }
            else
            {
                // Records HOUSE as the fight mode before the ranking opens.
                Battle.GetInstance().GoFightType = GameMode.HOUSE;
                // The internal network platform uses the local ranking; otherwise the ranking
                // opens through requestFunction.
                if (GameManager.IsInternalNetworkPlatform)
                {
                    TopPanel.GetInstance().openLocalTopRank();
                }
                else
                {
                    requestFunction.GetInstance().openTopPanel();
                }
            }
        }
        else if(DataManager.GetInstance().GetCatCount()<4)
        {
            NoticePanel.GetInstance().Notice01("拥有4只猫咪后开放");
        }
        else
        {
            DataManager.GetInstance().UnlockPK();
            Battle.GetInstance().GoFightType = GameMode.HOUSE;
            if (GameManager.IsInternalNetworkPlatform)
            {
                TopPanel.GetInstance().openLocalTopRank();
            }
            else
            {
                requestFunction.GetInstance().openTopPanel();
            }
            SetLockPK(false);
            OutSideOperationPanel.GetInstance().SetLockPK(false);
        }
    }

    /// <summary>
    /// Opens decoration with its furniture list and labels refreshed and BuyFurniturePanel hidden,
    /// then clears the badge. The badge stays off until SetRedPointDecoration() recomputes it.
    /// </summary>
    public void FurnitureBtn()
    {
        DecorationPanel.GetInstance().Show(true);
        DecorationPanel.GetInstance().RefreshFurniture();
        DecorationPanel.GetInstance().RefLabInfo();
        BuyFurniturePanel.GetInstance().Show(false);
        UIControl.GetInstance().AddPanelUITV(DecorationPanel.GetInstance().transform.gameObject, null);
        SetRedPointDecoration(false);
    }

    /// <summary>
    /// Clears the magic badge on both this panel and OutSideOperationPanel, since each one shows
    /// its own badge.
    /// </summary>
    public void MagicShopBtn()
    {
        MagicShopPanel.GetInstance().Show(true);
        MagicShopPanel.GetInstance().Ref();
        UIControl.GetInstance().AddPanelUITV(MagicShopPanel.GetInstance().transform.gameObject, null);
        OutSideOperationPanel.GetInstance().SetRedPointMagic(false);
        GetInstance().SetRedPointMagic(false);
        //魔法屋引导
        if (Guide.GetInstance().checkGuide(MagicGuideType.GuideMagic))
        {
            // The guide prefab is instantiated under UIControl rather than under this panel, moved
            // to z -1800, bound to GuideMagicPanel, and only then initialised, because Init needs
            // the transform assigned first.
            GameObject obj2 = Resources.Load("Prefabs/Guide/GuideMagic") as GameObject;
            GameObject guide = GameObject.Instantiate(obj2, UIControl.GetInstance().transform) as GameObject;
            guide.SetActive(true);
            guide.transform.localPosition = new Vector3(0, 0, -1800);
            guide.transform.localScale = Vector3.one;
            GuideMagicPanel.GetInstance().transform = guide.transform;
            GuideMagicPanel.GetInstance().Init();

        }
    }

    /// <summary>
    /// Opens the match panel on its personal list, with the levels list hidden, and focuses the
    /// level group matching the saved level record.
    /// </summary>
    public void MatchBtn()
    {
        Battle.GetInstance().GoFightType = GameMode.HOUSE;
        MatchPanel.GetInstance().Show(true);
        MatchPanel.GetInstance().personalpanel.SetActive(true);
        MatchPanel.GetInstance().levelspanel.SetActive(false);
        MatchPanel.GetInstance().refreshBigLvBtn();
        UIControl.GetInstance().AddPanelUITV(MatchPanel.GetInstance().transform.gameObject, null);
        int level = DataManager.GetInstance().GetLevelRecord();
        // Groups are ten levels wide and capped at 6. Level 1 or 10 gives 1, level 11 gives 2, and
        // level 75 gives 8, which is cut to 6. A record of 0 also gives 1, because C# integer
        // division truncates -1/10 to 0.
        int count = (level - 1) / 10 + 1;
        if (count > 6)
        {
            count = 6;
        }
        MatchPanel.GetInstance().personalpanel.transform.FindChild("Scroll View").gameObject.GetComponent<ControlUITV>().ChangeChooseBtn(count, 1);
        // The match badge is cleared on both this panel and OutSideOperationPanel.
        OutSideOperationPanel.GetInstance().SetRedPointMatch(false);
        GetInstance().SetRedPointMatch(false);
    }

    /// <summary>
    /// Opens the egg shop with the same background music the shop buttons use, and refreshes its
    /// eggs after registering the panel.
    /// </summary>
    public void EggBtn()
    {
        EggPanel.GetInstance().Show(true);
        SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs",1.0f);
        UIControl.GetInstance().AddPanelUITV(EggPanel.GetInstance().transform.gameObject, null);
        EggPanel.GetInstance().RefreshEgg();
    }

    /// <summary>
    /// GamePanel.Init runs before Show on every open. The game badge is then cleared here and on
    /// OutSideOperationPanel.
    /// </summary>
    public void GameBtn()
    {
        GamePanel.GetInstance().Init();
        GamePanel.GetInstance().Show(true);
        UIControl.GetInstance().AddPanelUITV(GamePanel.GetInstance().transform.gameObject, null);
        SetRedPointGame(false);
        OutSideOperationPanel.GetInstance().SetRedPointGame(false);
    }

    /// <summary>
    /// Refreshes icons and state before registering the panel, focuses choice 1, and then lowers
    /// the menu, as PutCatBtn and PutFurniture also do.
    /// </summary>
    public void ChooseCatBtn()
    {
        HouseChooseCatPanel.GetInstance().Show(true);
        HouseChooseCatPanel.GetInstance().RefIcon();
        HouseChooseCatPanel.GetInstance().RefreshState();
        UIControl.GetInstance().AddPanelUITV(HouseChooseCatPanel.GetInstance().transform.gameObject, null);
        HouseChooseCatPanel.GetInstance().transform.gameObject.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1);
        menu.Down();
    }

    public void CatBtn()
    {
        CatListPanel.GetInstance().Show(true);
        CatListPanel.GetInstance().OpenPanel(1);
        UIControl.GetInstance().AddPanelUITV(CatListPanel.GetInstance().transform.gameObject, null);
        CatListPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1);
    }

    /// <summary>
    /// Resets the cat list and refreshes its info before registering the panel, then lowers the
    /// singleton's menu.
    /// </summary>
    public void PutCatBtn()
    {
        PutCatPanel.GetInstance().Show(true);
        PutCatPanel.GetInstance().ResetCats();
        PutCatPanel.GetInstance().refreshInfo();
        UIControl.GetInstance().AddPanelUITV(PutCatPanel.GetInstance().transform.gameObject, null);
        GetInstance().menu.Down();
    }
}
