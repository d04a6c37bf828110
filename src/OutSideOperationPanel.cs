/*
 * Runs the button panel of the outdoor scene. Init looks up children under the panel's transform,
 * wires each button to the single OnClick handler, and adapts the second pay button to the active
 * shop list. OnClick routes each click by the object's name to helpers that open other singleton
 * panels and register them with UIControl. The SetRedPoint*, Refresh* and SetLock* methods turn
 * "redpoint" and "lock" children on or off from DataManager account data, and several of them push
 * the same state to HouseOperationPanel so the indoor and outdoor menus agree. Init must run
 * before any method that uses the cached menu, catbtn or puttoypanel fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Spine.Unity;
using JsonFx.Json;
using Spine;



public class OutSideOperationPanel : PanelBase
{
    /// <summary>
    /// Overlay shown while a toy is being placed. PutToy opens it and the ContinueBtn branch of
    /// OnClick closes it, so Init must have cached it before either runs.
    /// </summary>
    private GameObject puttoypanel;
    /// <summary>
    /// Stored by Init and not read anywhere in the shown code.
    /// </summary>
    GameApplication gameapplication;
    /// <summary>
    /// Slide-out menu under "movement". Its up state and canDO() gate every click except
    /// ContinueBtn, and Down/Up hide and restore it around other panels.
    /// </summary>
    public MovementMenu menu;
    public GameObject jianglibtn;
    public GameObject huodongbtn;
    public GameObject catbtn;
    public GameObject TopBtn;
    public OutSideOperationPanel()
    {

    }
    /// <summary>
    /// Created by the static initializer, so GetInstance returns this same object every time. Its
    /// transform still has to be assigned before Init can find any children.
    /// </summary>
    static OutSideOperationPanel _instance = new OutSideOperationPanel();
    public static OutSideOperationPanel GetInstance()
    {
        return _instance;
    }
    /// <summary>
    /// Every lookup below goes through transform, so a missing child name throws here rather than
    /// on a later click. ContinueBtn and all menu buttons share OnClick, which tells them apart by
    /// GameObject name.
    /// </summary>
    public void Init(GameApplication application)
    {
        puttoypanel = transform.FindChild("PutToyPanel").gameObject;
        puttoypanel.transform.FindChild("ContinueBtn").GetComponent<UIEventListener>().onClick += OnClick;
        gameapplication = application;
        menu = transform.FindChild("movement").GetComponent<MovementMenu>();
        transform.FindChild("movement").FindChild("ToyBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("CatBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("CatTeamBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("ChangeSceneBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("MagicShopBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("PayBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("MatchBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("ChooseCatBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("TopBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("EggBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("SendBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("GameBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("FirstBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("PayBtn2").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("LearnBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("ActivitiesBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("JiangliBtn").GetComponent<UIEventListener>().onClick += OnClick;
        transform.FindChild("movement").FindChild("Setting").GetComponent<UIEventListener>().onClick += OnClick;
        // These four references are cached for RefreshRedpointCat (catbtn) and for outside
        // callers. catbtn is read without a null check, so RefreshRedpointCat must not run before
        // Init.
        jianglibtn = transform.FindChild("movement").FindChild("JiangliBtn").gameObject;
        huodongbtn = transform.FindChild("ActivitiesBtn").gameObject;
        catbtn = transform.FindChild("movement").FindChild("CatBtn").gameObject;
        TopBtn = transform.FindChild("movement").FindChild("TopBtn").gameObject;
        // Hands the ToyPanel singleton its root transform here, so ToyBtn can only show it after
        // Init has run.
        ToyPanel.GetInstance().transform = transform.FindChild("ToyPanel");

        // Assumes myShopList has at least one entry with at least one element. The "001" list
        // keeps the prefab as it is. The "019" list relabels PayBtn2 and swaps its Spine skin,
        // matching the week-card refresh calls in the PayBtn branches of OnClick.
        if (GSDKpay.GetInstance().myShopList[0][0] == "001")
        {
        }
        else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
        {
            GameObject gg = transform.FindChild("PayBtn2").gameObject;
            gg.transform.FindChild("Label (7)").GetComponent<UILabel>().text = "周卡";
            SkeletonAnimation sk = gg.transform.FindChild("New SkeletonRenderer").GetComponent<SkeletonAnimation>();
            sk.initialSkinName = "libao4";
            // Initialize(true) rebuilds the skeleton so that the new initialSkinName takes effect.
            sk.Initialize(true);
        }
    }
    /// <summary>
    /// Rebuilds focus navigation for TV-style input. It flattens two 11-element button lists into
    /// one 22-slot TVBtn array: slots 0–10 come from objs and slots 11–21 from objs2[i − 11]. That
    /// array goes to the parent's ControlUITV with counts 11 and 2.
    /// </summary>
    public void changeUITV()
    {
        Transform movement = transform.FindChild("movement");
        GameObject p1 = transform.FindChild("FirstBtn").gameObject;
        GameObject p2 = transform.FindChild("PayBtn2").gameObject;
        GameObject p3 = transform.FindChild("ActivitiesBtn").gameObject;
        GameObject btn1 = movement.FindChild("LearnBtn").gameObject;
        GameObject btn2 = movement.FindChild("ToyBtn").gameObject;
        GameObject btn3 = movement.FindChild("CatTeamBtn").gameObject;
        GameObject btn4 = movement.FindChild("CatBtn").gameObject;
        GameObject btn6 = movement.FindChild("TopBtn").gameObject;
        GameObject btn10 = movement.FindChild("MatchBtn").gameObject;
        GameObject btn12 = movement.FindChild("ChooseCatBtn").gameObject;
        GameObject btn13 = movement.FindChild("ChangeSceneBtn").gameObject;
        GameObject btn15 = movement.FindChild("SendBtn").gameObject;
        GameObject btn17 = movement.FindChild("Setting").gameObject;
        GameObject btn20 = movement.FindChild("GameBtn").gameObject;
        GameObject btn21 = movement.FindChild("JiangliBtn").gameObject;
        GameObject btn22 = movement.FindChild("MagicShopBtn").gameObject;
        GameObject btn24 = movement.FindChild("EggBtn").gameObject;
        GameObject btn25 = movement.FindChild("PayBtn").gameObject;
        // Both arrays start with the same three top buttons and end with ChangeSceneBtn. LearnBtn
        // fills slots 3 and 4 of the first half.
        GameObject[] objs = new GameObject[]{ p1,p2,p3,btn1,btn1,btn2,btn3,btn4,btn10,btn12,btn13};
        GameObject[] objs2 = new GameObject[]{p1,p2,p3,btn15,btn17,btn20,btn21,btn22,btn24,btn25,btn13 };
        ControlUITV cut = transform.parent.GetComponent<ControlUITV>();
        TVBtn[] tvbtns = new TVBtn[22];
        for(int i = 0; i<22;i++)
        {
            if(i<objs.Length)
            {
                tvbtns[i] = objs[i].transform.GetComponent<TVBtn>();
                // Only slots 4–9 are moved. Each first-half button takes the x of the button at
                // the same index in objs2 and keeps its own y, so columns line up. For example, i
                // = 5 moves ToyBtn to GameBtn's x.
                if(i>3&&i<10)
                {
                    objs[i].transform.localPosition = new Vector2(objs2[i].transform.localPosition.x, objs[i].transform.localPosition.y);
                }
            }else
            {
                tvbtns[i] = objs2[i - 11].transform.GetComponent<TVBtn>();
            }
            
        }
        cut.refreshButtonsTable(tvbtns, tvbtns.Length,11, 2, cut.XInit, cut.YInit);
        // TopBtn is left out of both arrays and hidden, so in this layout the ranking entry cannot
        // be reached.
        btn6.SetActive(false);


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
    /// Shows the dot when at least one outdoor cat has hasfeed false. An empty catsoutside list
    /// leaves it off.
    /// </summary>
    public void SetRedPointChooseCat()
    {
        bool b = false;
        foreach(CatOutside cat in OutSide.GetInstance().catsoutside)
        {
            if(!cat.hasfeed)
            {
                b = true;
                break;
            }
        }
        transform.FindChild("movement").FindChild("ChooseCatBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    public void SetRedPointMatch(bool b)
    {
        transform.FindChild("movement").FindChild("MatchBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    public void SetRedPointMagic(bool b)
    {
        transform.FindChild("movement").FindChild("MagicShopBtn").FindChild("redpoint").gameObject.SetActive(b);
    }
    /// <summary>
    /// The dot needs two things: fewer owned toys than toysinfo entries, and enough goldfish for
    /// the next price. A price of exactly 10000 keeps it off even when both hold. For example, 2 of
    /// 5 toys owned with price 500 and 600 goldfish turns it on.
    /// </summary>
    public void SetRedPointToy()
    {
        int need = DataManager.GetInstance().GetToyPrice();
        if (DataManager.GetInstance().GetHaveToy() < DataManager.GetInstance().catdata.toysinfo.Count && DataManager.GetInstance().catsavedata.account.goldfish >= need)
        {
            if (need != 10000)
            {
                transform.FindChild("movement").FindChild("ToyBtn").FindChild("redpoint").gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild("movement").FindChild("ToyBtn").FindChild("redpoint").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.FindChild("movement").FindChild("ToyBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Also sets the matching dot on HouseOperationPanel, unlike the Egg, Match and Magic setters.
    /// </summary>
    public void SetRedPointSend(bool b)
    {
        transform.FindChild("movement").FindChild("SendBtn").FindChild("redpoint").gameObject.SetActive(b);
        HouseOperationPanel.GetInstance().SetRedPointSend(b);
    }
    public void SetRedPointToy(bool b)
    {
        if(b)
        {
            transform.FindChild("movement").FindChild("ToyBtn").FindChild("redpoint").gameObject.SetActive(true);
        }else{
            transform.FindChild("movement").FindChild("ToyBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Derives the game dot from hp alone: any hp above 0 lights it on both panels, and 0 or less
    /// clears both.
    /// </summary>
    public void SetRedPointGame()
    {
        if(DataManager.GetInstance().catsavedata.account.hp > 0)
        {
            SetRedPointGame(true);
            HouseOperationPanel.GetInstance().SetRedPointGame(true);
        }else{
            SetRedPointGame(false);
            HouseOperationPanel.GetInstance().SetRedPointGame(false);
        }
    }
    public void SetRedPointGame(bool b)
    {
        if(b)
        {
            transform.FindChild("movement").FindChild("GameBtn").FindChild("redpoint").gameObject.SetActive(true);
        }else{
            transform.FindChild("movement").FindChild("GameBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    public void SetRedPointTeam(bool b)
    {
        if(b)
        {
            transform.FindChild("movement").FindChild("CatTeamBtn").FindChild("redpoint").gameObject.SetActive(true);
        }else{
            transform.FindChild("movement").FindChild("CatTeamBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Lights the team dot on both panels only when fewer than 5 cats are in the team and more cats
    /// are owned than are in it. For example, 3 in the team with 4 owned lights it, while 5 in the
    /// team never does.
    /// </summary>
    public void RefreshRedpointTeam()
    {
        int teamcount = DataManager.GetInstance().getMyCatsCount();
        if(teamcount<5)
        {
            if(DataManager.GetInstance().GetCatCount()>teamcount)
            {
                SetRedPointTeam(true);
                HouseOperationPanel.GetInstance().SetRedPointTeam(true);
            }else{
                SetRedPointTeam(false);
                HouseOperationPanel.GetInstance().SetRedPointTeam(false);
            }
            
        }else{
            SetRedPointTeam(false);
            HouseOperationPanel.GetInstance().SetRedPointTeam(false);
        }
    }
    /// <summary>
    /// Works out whether any team cat can be upgraded. It lights CatBtn's dot on both panels and
    /// passes the cats that qualify for a skill upgrade and those that qualify for a friendship
    /// upgrade to CatListPanel.
    /// </summary>
    public void RefreshRedpointCat()
    {
        List<CatSave> mym = new List<CatSave>();
        mym.Clear();
        // battlemember is a comma-separated list of cat ids in which 0 marks an empty slot.
        // int.Parse throws on any segment that is not a number, including an empty string.
        string[] teamarray = DataManager.GetInstance().catsavedata.account.battlemember.Split(new char[] { ',' });
        foreach (string s in teamarray)
        {
            int ss = int.Parse(s);
            if (ss != 0)
            {
                CatSave insave = DataManager.GetInstance().GetCatSave(ss);
                mym.Add(insave);
            }
        }
        bool b = false;
        List<CatSave> skillsave = new List<CatSave>();
        List<CatSave> friendshipsave = new List<CatSave>();
        for (int i = 0; i < mym.Count; i++)
        {
            CatSave csve = mym[i];
            CatInfo ccc = DataManager.GetInstance().GetCat(csve.id);
            for (int j = 0; j < ccc.skillList.Count; j++)
            {
                // Skill j counts only once the level reaches j × 10. At level 15, skills 0 and 1
                // are checked and the loop stops at j = 2 because 20 > 15.
                if (j * 10 > csve.lv)
                {
                    break;
                }
                CatSkillInfo skillif = DataManager.GetInstance().GetCatSkill(ccc.skillList[j]);
                if (csve.skillslevel[j] < skillif.maxlevel)
                {
                    int needrope = GameManager.getSkillNeed(csve.skillslevel[j]);
                    int myrope = DataManager.GetInstance().catsavedata.account.rope;
                    if (needrope <= myrope)
                    {
                        b = true;
                        // A cat is added once for each skill it can upgrade, so it may appear in
                        // skillsave more than once.
                        skillsave.Add(csve);
                    }
                }
            }
            // Friendship upgrades are considered below level 20. All three toy counts must each
            // cover the cost of the current level.
            if (csve.friendshiplevel < 20)
            {
                CatFriendShip catfriend = DataManager.GetInstance().GetCatFriendShip(ccc, csve.friendshiplevel);
                if (DataManager.GetInstance().catsavedata.account.toy01count >= catfriend.cost && DataManager.GetInstance().catsavedata.account.toy02count >= catfriend.cost && DataManager.GetInstance().catsavedata.account.toy03count >= catfriend.cost)
                {
                    b = true;
                    friendshipsave.Add(csve);
                }
            }
        }
        // The implicit Unity object-to-bool conversion skips the update when the redpoint child is
        // absent.
        if (catbtn.transform.FindChild("redpoint"))
        {
            catbtn.transform.FindChild("redpoint").gameObject.SetActive(b);
        }
        if (HouseOperationPanel.GetInstance().transform.FindChild("movement/CatBtn/redpoint"))
        {
            HouseOperationPanel.GetInstance().transform.FindChild("movement/CatBtn/redpoint").gameObject.SetActive(b);
        }
        CatListPanel.GetInstance().ResetCatsRedpoint(skillsave, friendshipsave);
    }
    public void RefreshRedPointFirst(bool b)
    {
        if(b)
        {
            transform.FindChild("FirstBtn").FindChild("redpoint").gameObject.SetActive(true);
        }else
        {
            transform.FindChild("FirstBtn").FindChild("redpoint").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Unlocks the ranking once the player owns at least 4 cats. It saves the unlock through
    /// DataManager, shows a notice once, and clears the lock on both panels. Once unlockpk is set,
    /// later calls only clear the lock.
    /// </summary>
    public void refreshPK()
    {
        if (!DataManager.GetInstance().catsavedata.account.unlockpk)
        {
            if (DataManager.GetInstance().GetCatCount() >= 4)
            {
                DataManager.GetInstance().UnlockPK();
                NoticePanel.GetInstance().NoticePK();
                SetLockPK( false);
                HouseOperationPanel.GetInstance().SetLockPK( false);
            }
            else
            {
                SetLockPK( true);
                HouseOperationPanel.GetInstance().SetLockPK( true);
            }
        }
        else
        {
            SetLockPK( false);
            HouseOperationPanel.GetInstance().SetLockPK( false);
        }

    }
    /// <summary>
    /// Same unlock flow as refreshPK, for the send feature at 10 owned cats.
    /// </summary>
    public void refreshSend()
    {
        if (!DataManager.GetInstance().catsavedata.account.unlockSend)
        {
            if (DataManager.GetInstance().GetCatCount() >= 10)
            {
                DataManager.GetInstance().UnlockSend();
                NoticePanel.GetInstance().NoticeSend();
                SetLockSend( false);
                HouseOperationPanel.GetInstance().SetLockSend( false);
            }
            else
            {
                SetLockSend( true);
                HouseOperationPanel.GetInstance().SetLockSend( true);
            }

        }
        else
        {
            SetLockSend( false);
            HouseOperationPanel.GetInstance().SetLockSend( false);
        }
    }

    /// <summary>
    /// Shows the lock icon on TopBtn and tints its sprite grey while locked, or white when
    /// unlocked.
    /// </summary>
    public void SetLockPK(bool b)
    {
        Transform tt = transform.FindChild("movement").FindChild("TopBtn");
        tt.FindChild("lock").gameObject.SetActive(b);
        if(b)
        {
            tt.GetComponent<UISprite>().color = Color.grey;
        }else{
            tt.GetComponent<UISprite>().color = Color.white;
        }
    }
    public void SetLockSend(bool b)
    {
        Transform tt = transform.FindChild("movement").FindChild("SendBtn");
        tt.FindChild("lock").gameObject.SetActive(b);
        if (b)
        {
            tt.GetComponent<UISprite>().color = Color.grey;
        }
        else
        {
            tt.GetComponent<UISprite>().color = Color.white;
        }
    }
    /// <summary>
    /// Lowers the menu so it does not cover the scene. It then moves the note to the screen
    /// position of the toy's world spot and registers the overlay so TV navigation targets it.
    /// ContinueBtn undoes all three steps.
    /// </summary>
    public void PutToy(int id)
    {
        menu.Down();
        puttoypanel.SetActive(true);
        puttoypanel.transform.FindChild("note").position = GameManager.WorldToUI(OutSide.GetInstance().getToyPos(id));
        UIControl.GetInstance().AddPanelUITV(puttoypanel);
    }
    /// <summary>
    /// Creates a CatNeed bubble from the prefab as a child of this panel and resets its scale to
    /// one. It wraps the bubble in a new CatNeedPanel that follows the cat's "head" child. Each
    /// call makes a new instance that the caller keeps.
    /// </summary>
    public CatNeedPanel InitCatNeed(CatOutside cos)
    {
        UnityEngine.Object prefab = Resources.Load("Prefabs/UI/CatNeed");
        GameObject tObject = (GameObject)UnityEngine.Object.Instantiate(prefab, transform);
        tObject.transform.localScale = Vector3.one;
        CatNeedPanel cneed = new CatNeedPanel();
        cneed.transform = tObject.transform;
        cneed.Init(cos.transform.FindChild("head"));
        return cneed;
    }
    /// <summary>
    /// Shows FirstBtn on the panel that matches the current game mode and tweens it from its
    /// current scale to full size if that panel's menu is up, or to zero if it is down. In any
    /// other mode nothing happens.
    /// </summary>
    public void refreshFirstMoney()
    {
        bool up=true;
        if (GameManager.gamemode == GameMode.OUTSIDE)
        {
            up = menu.up;
            GameObject obj = transform.FindChild("FirstBtn").gameObject;
            obj.SetActive(true);
            TweenScale ts = obj.GetComponent<TweenScale>();
            if (up)
            {
                ts.from = ts.transform.localScale;
                ts.to = Vector3.one;
            }
            else
            {
                ts.from = ts.transform.localScale;
                ts.to = Vector3.zero;
            }
            // ResetToBeginning before PlayForward restarts the tween from the new from value. A
            // tween stopped mid-way then continues from where it is instead of snapping.
            ts.ResetToBeginning();
            ts.PlayForward();
        }
        else if (GameManager.gamemode == GameMode.HOUSE)
        {
            up = HouseOperationPanel.GetInstance().menu.up;
            GameObject obj = HouseOperationPanel.GetInstance().transform.FindChild("FirstBtn").gameObject;
            obj.SetActive(true);
            TweenScale ts = obj.GetComponent<TweenScale>();
            if (up)
            {
                ts.from = ts.transform.localScale;
                ts.to = Vector3.one;
            }
            else
            {
                ts.from = ts.transform.localScale;
                ts.to = Vector3.zero;
            }
            ts.ResetToBeginning();
            ts.PlayForward();
        }
    }
    /// <summary>
    /// Shows or hides ActivitiesBtn and PayBtn2 together by scaling them to one or zero. Each tween
    /// starts from the button's current scale.
    /// </summary>
    public void BtnShow(bool b)
    {
        TweenScale tsac = transform.FindChild("ActivitiesBtn").GetComponent<TweenScale>();
        tsac.from = tsac.transform.localScale;
        if (b)
        {
            tsac.to = Vector3.one;
        }
        else
        {
            tsac.to = Vector3.zero;
        }
        tsac.ResetToBeginning();
        tsac.PlayForward();

        TweenScale ts = transform.FindChild("PayBtn2").GetComponent<TweenScale>();
        ts.from = ts.transform.localScale;
        if (b)
        {
            ts.to = Vector3.one;
        }
        else
        {
            ts.to = Vector3.zero;
        }
        ts.ResetToBeginning();
        ts.PlayForward();
    }
    /// <summary>
    /// Handles every button wired in Init, keyed on the GameObject name. The branches are separate
    /// ifs, but the names differ, so one click runs one branch.
    /// </summary>
    void OnClick(GameObject obj)
    {
        // ContinueBtn is handled before the canDO gate, so the put-toy overlay can always be
        // closed.
        if (obj.name == "ContinueBtn")
        {
            SoundManager.GetInstance().PlaySound("onSure");
            puttoypanel.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(puttoypanel);
            menu.Up(true,false);

        }
        // While the menu reports it cannot act, every other button is ignored.
        if (!menu.canDO())
        {
            return;
        }
        if (obj.name == "FirstBtn")
        {
            FirstGiftPanel.GetInstance().Show(true);
            FirstGiftPanel.GetInstance().Refresh();
            UIControl.GetInstance().AddPanelUITV(FirstGiftPanel.GetInstance().transform.gameObject);
        }
        if (obj.name == "EggBtn")
        {
            EggBtn();
        }
        if (obj.name == "ChangeSceneBtn")
        {
            ChangeScenePanel.GetInstance().Refersh(GameMode.OUTSIDE);
        }
        if (obj.name == "LearnBtn")
        {
            LearnPanel.GetInstance().Refresh();
            UIControl.GetInstance().AddPanelUITV(LearnPanel.GetInstance().transform.gameObject);
        }
        if (obj.name == "ToyBtn")
        {
            ToyBtn();
        }
        if (obj.name == "DailyBtn")
        {
            DailyRewardPanel.GetInstance().Refresh();
            UIControl.GetInstance().AddPanelUITV(DailyRewardPanel.GetInstance().transform.gameObject);
        }
        // Opens SendPanel once unlocked. Below 10 cats it shows the unlock notice ("opens after
        // owning 10 cats"). At 10 or more cats that are not yet unlocked, refreshSend performs the
        // unlock instead of opening the panel.
        if (obj.name == "SendBtn")
        {
            if (DataManager.GetInstance().catsavedata.account.unlockSend)
            {
                SendPanel.GetInstance().Show(true);
                UIControl.GetInstance().AddPanelUITV(SendPanel.GetInstance().transform.gameObject);
            }
            else
            {
                if (DataManager.GetInstance().GetCatCount() < 10)
                {
                    NoticePanel.GetInstance().Notice01("拥有10只猫咪后开放");
                }
                else
                {
                    refreshSend();
                }
            }
        }
        if (obj.name == "CatBtn")
        {
            CatBtn();

        }
        if (obj.name == "CatTeamBtn")
        {
            CatListPanel.GetInstance().Show(true);
            CatListPanel.GetInstance().OpenPanel(0);
            UIControl.GetInstance().AddPanelUITV(CatListPanel.GetInstance().transform.gameObject);
            CatListPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1);
        }

        // Refreshes the card timers that belong to the active shop list, then opens the shop.
        // "001" refreshes the Yueka timers and "019" the week-card timers. Any other list goes
        // straight to the shop.
        if (obj.name == "PayBtn")
        {
            if (GSDKpay.GetInstance().myShopList[0][0] == "001")
            {
                PayPanel.GetInstance().RefSuperYueKaTime();
                PayPanel.GetInstance().RefYuekeTime();
            }
            else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
            {
                PayPanel.GetInstance().RefWeekCardTime();
                PayPanel.GetInstance().RefSuperWeekCard();
            }
            PayPanel.GetInstance().transform.FindChild("propitems").GetComponent<ControlUITV>().SetInitChooseBtn();
            PayPanel.GetInstance().Show(true);
            SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs", 1f);
        }
        // Same timer refresh as PayBtn, but selection is preset with SetInitChooseBtn(1) and set
        // again with ChangeChooseBtn(1,1) after Show.
        if (obj.name == "PayBtn2")
        {
            if (GSDKpay.GetInstance().myShopList[0][0] == "001")
            {
                PayPanel.GetInstance().RefSuperYueKaTime();
                PayPanel.GetInstance().RefYuekeTime();
            }
            else if (GSDKpay.GetInstance().myShopList[0][0] == "019")
            {
                PayPanel.GetInstance().RefWeekCardTime();
                PayPanel.GetInstance().RefSuperWeekCard();
            }
            PayPanel.GetInstance().transform.FindChild("propitems").GetComponent<ControlUITV>().SetInitChooseBtn(1);
            PayPanel.GetInstance().Show(true);
            PayPanel.GetInstance().transform.FindChild("propitems").GetComponent<ControlUITV>().ChangeChooseBtn(1,1);
            SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs", 1f);
        }
        if (obj.name == "MatchBtn")
        {
            MatchBtn();
        }
        if (obj.name == "ChooseCatBtn")
        {
            ChooseCatBtn();
        }
        if (obj.name == "TopBtn")
        {
            TopMatchBtn();
        }
        if(obj.name == "MagicShopBtn")
        {
            MagicShopBtn();
        }

        // On the internal network platform, activities come from local data and the panel opens
        // here. Otherwise the request is sent through requestFunction.GetActivity.
        if (obj.name == "ActivitiesBtn")
        {
            if (GameManager.IsInternalNetworkPlatform)
            {
                ActivityPanel.GetInstance().Show(true);
                ActivityPanel.GetInstance().RefreshLocalActivityInfo();
                UIControl.GetInstance().AddPanelUITV(ActivityPanel.GetInstance().transform.gameObject);
                ActivityPanel.GetInstance().refreshActivityItems();
            }else{
                requestFunction.GetInstance().GetActivity();
            }
            
        }
        if (obj.name == "JiangliBtn")
        {
            JiangliPanel.GetInstance().Show(true);
            JiangliPanel.GetInstance().RefRedInfo();
            UIControl.GetInstance().AddPanelUITV(JiangliPanel.GetInstance().transform.gameObject);
            JiangliPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1,1);
        }
        if (obj.name == "Setting")
        {
            SettingPanel.GetInstance().Init();
            SettingPanel.GetInstance().Show(true);
            UIControl.GetInstance().AddPanelUITV(SettingPanel.GetInstance().transform.gameObject);
        }
        if (obj.name == "GameBtn")
        {
            GameBtn();
        }

    }
    /// <summary>
    /// Opens the toy panel with the buy sub-panel hidden and clears the toy dot on this panel only.
    /// </summary>
    public void ToyBtn()
    {
        ToyPanel.GetInstance().Show(true);
        BuyToyPanel.GetInstance().Show(false);
        UIControl.GetInstance().AddPanelUITV(ToyPanel.GetInstance().transform.gameObject);
        SetRedPointToy(false);

    }
    /// <summary>
    /// Opening the magic shop clears its dot on both panels. When the magic guide check passes, a
    /// guide prefab is created under UIControl at z −1800 with unit scale, and GuideMagicPanel
    /// takes that instance as its transform.
    /// </summary>
    public void MagicShopBtn()
    {
        MagicShopPanel.GetInstance().Show(true);
        MagicShopPanel.GetInstance().Ref();
        UIControl.GetInstance().AddPanelUITV(MagicShopPanel.GetInstance().transform.gameObject);
        GetInstance().SetRedPointMagic(false);
        HouseOperationPanel.GetInstance().SetRedPointMagic(false);
        if (Guide.GetInstance().checkGuide(MagicGuideType.GuideMagic))
        {
            //弹出引导魔法页面
            UnityEngine.Object prefab = Resources.Load("Prefabs/Guide/GuideMagic");
            GameObject tObject = (GameObject)UnityEngine.Object.Instantiate(prefab, UIControl.GetInstance().transform);
            tObject.SetActive(true);
            tObject.transform.localPosition = new Vector3(0, 0, -1800);
            tObject.transform.localScale = Vector3.one;
            GuideMagicPanel.GetInstance().transform = tObject.transform;
            GuideMagicPanel.GetInstance().Init();
        }
    }
    /// <summary>
    /// If the ranking is unlocked, at least one cat must be in the team before it opens. If it is
    /// locked and 4 or more cats are owned, the click unlocks it, opens it and clears both locks.
    /// That path does not check the team count.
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
                // GoFightType is set to OUTSIDE before opening, whether the local rank or the
                // request path is used.
                Battle.GetInstance().GoFightType = GameMode.OUTSIDE;
                if(GameManager.IsInternalNetworkPlatform)
                {
                    TopPanel.GetInstance().openLocalTopRank();
                }else{
                    requestFunction.GetInstance().openTopPanel();
                }
                
            }

        }
        else
        {
            if (DataManager.GetInstance().GetCatCount() < 4)
            {
                NoticePanel.GetInstance().Notice01("拥有4只猫咪后开放");
            }
            else
            {
                DataManager.GetInstance().UnlockPK();
                Battle.GetInstance().GoFightType = GameMode.OUTSIDE;
                if(GameManager.IsInternalNetworkPlatform)
                {
                    TopPanel.GetInstance().openLocalTopRank();
                }else{
                    requestFunction.GetInstance().openTopPanel();
                }
                
                SetLockPK(false);
                HouseOperationPanel.GetInstance().SetLockPK(false);
            }

        }
    }
    /// <summary>
    /// Opens the personal match list and focuses the chapter button for the furthest level. tlev =
    /// (record − 1) / 10 + 1, capped at 6. For example, 10 gives 1, 11 gives 2 and 80 gives 6. A
    /// record of 0 gives 1 because C# integer division truncates toward zero.
    /// </summary>
    public void MatchBtn()
    {
        Battle.GetInstance().GoFightType = GameMode.OUTSIDE;
        MatchPanel.GetInstance().Show(true);
        MatchPanel.GetInstance().personalpanel.SetActive(true);
        MatchPanel.GetInstance().levelspanel.SetActive(false);
        MatchPanel.GetInstance().refreshBigLvBtn();
        UIControl.GetInstance().AddPanelUITV(MatchPanel.GetInstance().transform.gameObject);

        int levelrecord = DataManager.GetInstance().GetLevelRecord();
        int tlev = ((levelrecord - 1) / 10) + 1;
        if (tlev > 6)
        {
            tlev = 6;
        }
        MatchPanel.GetInstance().personalpanel.transform.FindChild("Scroll View").gameObject.GetComponent<ControlUITV>().ChangeChooseBtn(tlev,1);
        GetInstance().SetRedPointMatch(false);
        HouseOperationPanel.GetInstance().SetRedPointMatch(false);
    }
    /// <summary>
    /// Opens the egg panel with the shop music. RefreshEgg runs after the panel is shown and
    /// registered.
    /// </summary>
    public void EggBtn()
    {
        EggPanel.GetInstance().Show(true);
        SoundManager.GetInstance().SetBackgroundMusic("shopAndEggs", 1f);
        UIControl.GetInstance().AddPanelUITV(EggPanel.GetInstance().transform.gameObject);
        EggPanel.GetInstance().RefreshEgg();
    }
    /// <summary>
    /// Init runs before Show on every click, so the game panel is rebuilt each time. The game dot
    /// is cleared on both panels.
    /// </summary>
    public void GameBtn()
    {
        GamePanel.GetInstance().Init();
        GamePanel.GetInstance().Show(true);
        UIControl.GetInstance().AddPanelUITV(GamePanel.GetInstance().transform.gameObject);
        SetRedPointGame(false);
        HouseOperationPanel.GetInstance().SetRedPointGame(false);
    }
    /// <summary>
    /// Lowers the outdoor menu after opening, the same way PutToy does.
    /// </summary>
    public void ChooseCatBtn()
    {
        ChooseCatPanel.GetInstance().Show(true);
        ChooseCatPanel.GetInstance().Refresh();
        UIControl.GetInstance().AddPanelUITV(ChooseCatPanel.GetInstance().transform.gameObject);
        ChooseCatPanel.GetInstance().transform.gameObject.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1);
        menu.Down();
    }
    /// <summary>
    /// Same flow as CatTeamBtn in OnClick, except that OpenPanel is given 1 instead of 0.
    /// </summary>
    public void CatBtn()
    {
        CatListPanel.GetInstance().Show(true);
        CatListPanel.GetInstance().OpenPanel(1);
        UIControl.GetInstance().AddPanelUITV(CatListPanel.GetInstance().transform.gameObject);
        CatListPanel.GetInstance().transform.GetComponent<ControlUITV>().DefaultUITV.ChangeChooseBtn(1);
    }

}
