/*
 * Drives the battle screen: an animated score bar, a round banner animation, a speed toggle, a
 * pause menu, and the win, ranked-win and lose result panels. Init must run once before anything
 * else; it caches every widget and hooks Update onto the MonoComponent, which also runs the banner
 * coroutine. Other code pushes state in through SetRound, SetScore and the result methods, and
 * Update eases the shown scores toward the targets every frame. Button presses all arrive at
 * OnClick, which changes Time.timeScale, which in turn scales the score easing and every
 * WaitForSeconds in the banner coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using gamesdk.platfrom.unity.models;

public class FightOperationPanel : PanelBase {
    /// <summary>
    /// The single shared panel, created when the type is first used; every caller reaches it
    /// through GetInstance.
    /// </summary>
    private static FightOperationPanel _instance = new FightOperationPanel();
    public static FightOperationPanel GetInstance()
    {
        return _instance;
    }

    UILabel selfscoreLabel;
    UILabel themscoreLabel;


    MonoComponent mono;
    GameObject center;

    SkeletonAnimation roundAnim;
    /// <summary>
    /// Shown values are floats so Update can move them by fractions of a point each frame;
    /// selfscore and themscore below hold the integer targets they converge on.
    /// </summary>
    float showselfscore = 0;
    float showthemscore = 0;

    int selfscore = 0;
    /// <summary>
    /// Points per second of easing, set by SetScore to the full remaining gap so a change takes
    /// about one scaled second to display.
    /// </summary>
    float selfaddscorePerSec = 0;
    int themscore = 0;
    float themaddscorePerSec = 0;

    UILabel percentselfLabel;
    UILabel percentthemLabel;

    UISlider overLayself;
    UISlider overLayThem;

    GameObject winPanel;
    GameObject losePanel;

    GameObject WinPanelTop;
    /// <summary>
    /// One marker per personality, filled in Init from children "person01" to "person05";
    /// showPersonality switches on exactly one of them.
    /// </summary>
    GameObject[] personals = new GameObject[5];

    Transform catmvpObj;
    UILabel nanduLabel;
    /// <summary>
    /// The four reward slots on the win panel; refresh fills them in list order.
    /// </summary>
    List<itemRewardPanel> itemList = new List<itemRewardPanel>();

    GameObject[] starLight = new GameObject[4];//0-3

    GameObject pausePanel;
    GameObject rulePanel;

    GameApplication gameapplication;
    int waitEscTime = 6;//s

    GameObject controlnotebattle;

    int speedup = 0;//1x 2x 4x
    float battleCounting = 10;//10s counting
    UILabel timecountingLabel;

    bool isinit;
    /// <summary>
    /// The isinit guard matters because every hookup uses +=; a second run would subscribe OnClick
    /// again and each press would then be handled twice.
    /// </summary>
    public void Init(GameApplication application)
    {
        if (isinit)
            return;
        gameapplication = application;
        // Every button hooked here reaches the same OnClick, which tells them apart by GameObject
        // name, so renaming a child in the prefab silently breaks its button.
        transform.FindChild("PauseBtn").GetComponent<UIEventListener>().onClick += OnClick;
        for (int i = 0; i < personals.Length; i++)
        {
            personals[i] = transform.FindChild("ShowPersonal").FindChild("person0" + (i + 1)).gameObject;
        }

        selfscoreLabel = transform.FindChild("Score").FindChild("selfscore").FindChild("selfscoreLabel").GetComponent<UILabel>();

        themscoreLabel = transform.FindChild("Score").FindChild("themscore").FindChild("themscoreLabel").GetComponent<UILabel>();

        percentselfLabel = transform.FindChild("Score").FindChild("slider").FindChild("percentself").GetComponent<UILabel>();
        percentthemLabel = transform.FindChild("Score").FindChild("slider").FindChild("percentthem").GetComponent<UILabel>();
        overLayself = transform.FindChild("Score").FindChild("slider").GetComponent<UISlider>();

        overLayThem = transform.FindChild("Score").FindChild("slider2").GetComponent<UISlider>();

        center = transform.FindChild("Score").FindChild("center").gameObject;

        roundAnim = transform.FindChild("Round").FindChild("fatcat").GetComponent<SkeletonAnimation>();

        winPanel = transform.FindChild("WinPanel").gameObject;
        winPanel.transform.FindChild("OverBtn").GetComponent<UIEventListener>().onClick += OnClick;
        nanduLabel = winPanel.transform.FindChild("nandu1").GetComponent<UILabel>();
        for (int j = 0; j < starLight.Length; j++)
        {
            starLight[j] = winPanel.transform.FindChild("starlight").FindChild((j + 1) + "").gameObject;
        }


        for (int i = 0; i < 4; i++)
        {
            itemRewardPanel item = new itemRewardPanel();
            item.Init(winPanel.transform.FindChild("Items").FindChild("item0" + (i + 1)));
            itemList.Add(item);
        }
        WinPanelTop = transform.FindChild("WinPanelTop").gameObject;
        WinPanelTop.transform.FindChild("TopOverBtn").GetComponent<UIEventListener>().onClick += OnClick;

        losePanel = transform.FindChild("LosePanel").gameObject;
        losePanel.transform.FindChild("OverBtn2").GetComponent<UIEventListener>().onClick += OnClick;
        losePanel.transform.FindChild("RuleBtn2").GetComponent<UIEventListener>().onClick += OnClick;
        losePanel.transform.FindChild("Update/haoganduBtn").GetComponent<UIEventListener>().onClick += OnClick;
        losePanel.transform.FindChild("Update/jinengBtn").GetComponent<UIEventListener>().onClick += OnClick;
        losePanel.transform.FindChild("Update/jibanBtn").GetComponent<UIEventListener>().onClick += OnClick;
        losePanel.transform.FindChild("Update/weishiBtn").GetComponent<UIEventListener>().onClick += OnClick;
        losePanel.transform.FindChild("RulePanel").FindChild("CloseBtn2").GetComponent<UIEventListener>().onClick += OnClick;

        pausePanel = transform.FindChild("PausePanel").gameObject;
        pausePanel.transform.FindChild("SkipBtn").GetComponent<UIEventListener>().onClick += OnClick;
        pausePanel.transform.FindChild("ContinueBtn").GetComponent<UIEventListener>().onClick += OnClick;
        pausePanel.transform.FindChild("RuleBtn").GetComponent<UIEventListener>().onClick += OnClick;
        pausePanel.transform.FindChild("QuitBtn").GetComponent<UIEventListener>().onClick += OnClick;
        rulePanel = pausePanel.transform.FindChild("RulePanel").gameObject;
        rulePanel.transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

        controlnotebattle = transform.FindChild("ControlNoteBATTLE").gameObject;
        timecountingLabel = transform.FindChild("timecounting").FindChild("Label").GetComponent<UILabel>();

        transform.FindChild("double").GetComponent<UIEventListener>().onClick += OnClick;

        // The panel is not itself a component, so per-frame updates and coroutines go through this
        // MonoComponent; SetRound fails if called before Init sets it.
        mono = transform.GetComponent<MonoComponent>();
        mono.OnUpdate = Update;

        isinit = true;
    }
    /// <summary>
    /// Each frame, moves each shown score toward its target at the rate SetScore chose, clamping so
    /// it never overshoots. A score label grows to size 30 only while its value is rising, then
    /// drops back to 25. Time.deltaTime is scaled, so at 2x speed the easing finishes in half the
    /// real time, and while paused (timeScale 0) it stops.
    /// </summary>
    void Update(float sincestartup)
    {

        bool showselfBIG = false;
        bool showthemBIG = false;
        if (showselfscore < selfscore)
        {
            showselfBIG = true;
            showselfscore += selfaddscorePerSec * Time.deltaTime;
            if (showselfscore > selfscore)
            {
                showselfscore = selfscore;
            }
        }
        else if (showselfscore > selfscore)
        {
            showselfscore -= selfaddscorePerSec * Time.deltaTime;
            if (showselfscore < selfscore)
            {
                showselfscore = selfscore;
            }
        }
        if (showthemscore < themscore)
        {
            showthemBIG = true;
            showthemscore += themaddscorePerSec * Time.deltaTime;
            if (showthemscore > themscore)
            {
                showthemscore = themscore;
            }
        }
        else if (showthemscore > themscore)
        {
            showthemscore -= themaddscorePerSec * Time.deltaTime;
            if (showthemscore < themscore)
            {
                showthemscore = themscore;
            }
        }


        if (showselfBIG)
        {
            selfscoreLabel.fontSize = 30;
        }
        else
        {
            selfscoreLabel.fontSize = 25;
        }
        if (showthemBIG)
        {
            themscoreLabel.fontSize = 30;
        }
        else
        {
            themscoreLabel.fontSize = 25;
        }

        selfscoreLabel.text = showselfscore.ToString("f0");
        themscoreLabel.text = showthemscore.ToString("f0");


        // Example: shown 300 to 100 gives selfpercent 0.75, labels "75%" and "25%", self bar 0.75,
        // and center x = -105 + 230 × 0.75 = 67.5. The marker moves between x -105 (all theirs)
        // and 125 (all ours).
        if (showselfscore + showthemscore != 0)
        {
            float selfpercent = showselfscore / (showselfscore + showthemscore);
            float thempercent = showthemscore / (showselfscore + showthemscore);
            percentselfLabel.text = string.Format("{0}{1}", (selfpercent * 100).ToString("f0"), "%");
            percentthemLabel.text = string.Format("{0}{1}", (thempercent * 100).ToString("f0"), "%");


            // The two percents always add to 1, so this is selfpercent again; the other bar takes
            // the remainder so both fill the track together.
            overLayself.value = selfpercent / (selfpercent + thempercent);
            overLayThem.value = 1 - overLayself.value;
            // Keeps whichever bar is losing at least one percent wide, so a side with zero points
            // still shows a sliver.
            if (overLayself.value < 0.01f)
            {
                overLayself.value = 0.01f;
            }
            else if (overLayThem.value < 0.01f)
            {
                overLayThem.value = 0.01f;
            }
            center.transform.localPosition = new Vector3(-105, 119.3f) + Vector3.right * 230 * (selfpercent);
        }
        else
        {
            percentselfLabel.text = percentthemLabel.text = "50%";
            overLayself.value = 0.5f;
            overLayThem.value = 0.5f;
            center.transform.localPosition = new Vector3(-105, 119.3f) + Vector3.right * 230 * (0.5f);
        }
    }
    /// <summary>
    /// Sets new targets and a rate equal to each gap. Example: shown 100, new target 400 gives 300
    /// per second, so Update reaches 400 after about one second at normal speed. A lower target is
    /// eased downward at the same rate.
    /// </summary>
    public void SetScore(int self, int them)
    {
        selfscore = self;
        themscore = them;
        selfaddscorePerSec = Mathf.Abs(self- showselfscore);
        themaddscorePerSec = Mathf.Abs(them - showthemscore);
    }

    /// <summary>
    /// Round 0 is the idle state: it clears the speed choice, restores normal time and returns
    /// before any skin change or banner animation. Round 1 starts a battle: it reapplies the
    /// player's speed choice and zeroes both targets and shown scores. Rounds 1 to 3 each pick a
    /// banner skin; any other round keeps the current skin but still plays the banner.
    /// </summary>
    public void SetRound(int round)
    {
        if (round == 0)
        {
            SetDoubleBattle(0);
            Time.timeScale = 1;
            roundAnim.state.SetAnimation(0, "idle", true);
            return;
        }
        else if(round==1)
        {
            // Passing the stored speedup back in only refreshes the button visuals, so the speed
            // the player chose survives into the new battle.
            SetDoubleBattle(speedup);
            if (speedup > 0)
            {
                Time.timeScale = speedup;
            }
            else
            {
                Time.timeScale = 1;
            }
            battleCounting = 0;
            selfscore = themscore = 0;
            showselfscore = showthemscore = 0;
        }


        switch(round)
        {
            case 1:
                roundAnim.skeleton.SetSkin("zonghe");
                break;
            case 2:
                roundAnim.skeleton.SetSkin("jineng");
                break;
            case 3:
                roundAnim.skeleton.SetSkin("zhuti");
                break;
        }
        // Resets the slots so the attachments of the newly chosen skin actually show.
        roundAnim.skeleton.SetSlotsToSetupPose();

        // Only round 1 waits before the banner, which lets the battle start settle first.
        mono.StartCoroutine(setCatFat(round == 1));

    }
    /// <summary>
    /// Stores the speed multiplier and styles the speed button to match: nonzero shows a white "ok"
    /// sprite, a white title and the multiplier in the label; zero greys them out.
    /// </summary>
    void SetDoubleBattle(int b)
    {
        speedup = b;
        UISprite[] sprites = transform.FindChild("double").GetComponentsInChildren<UISprite>();
        UILabel title = transform.FindChild("double").GetComponentInChildren<UILabel>();
        UILabel num = transform.FindChild("double").FindChild("Label").GetComponent<UILabel>();
        if (b != 0)
        {
            transform.FindChild("double").FindChild("okcontinue").GetComponent<UISprite>().spriteName = "ok";
            transform.FindChild("double").FindChild("okcontinue").GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            transform.FindChild("double").FindChild("okcontinue").GetComponent<UISprite>().spriteName = "xg_OK";
            transform.FindChild("double").FindChild("okcontinue").GetComponent<UISprite>().color = Color.grey;
        }
        if (b != 0)
        {
            title.color = Color.white;
            num.text = "加速x" + b;
        }
        else
        {
            title.color = Color.grey;
            num.text = "加速";
        }
    }

    /// <summary>
    /// Plays the banner: idle, then "up" followed by "idle2"; after 1.5 seconds it queues "down"
    /// and returns to looping idle. WaitForSeconds follows Time.timeScale, so speedup shortens both
    /// waits and pausing freezes them.
    /// </summary>
    IEnumerator setCatFat(bool waitstart)
    {
        roundAnim.state.SetAnimation(0, "idle", true);
        if (waitstart)
        {
            yield return new WaitForSeconds(3f);
        }
        roundAnim.state.SetAnimation(0, "up", false);
        roundAnim.state.AddAnimation(0, "idle2", false, 0);
        yield return new WaitForSeconds(1.5f);
        roundAnim.state.AddAnimation(0, "down", false, 0);
        roundAnim.state.AddAnimation(0, "idle", true, 0);
    }
    /// <summary>
    /// Enum values 1 to 5 map to markers 0 to 4; any other value leaves all five hidden.
    /// </summary>
    public void showPersonality(Personality p)
    {
        for (int i = 0; i < personals.Length; i++)
        {
            if (i == (int)(p - 1))
                personals[i].SetActive(true);
            else
                personals[i].SetActive(false);
        }
    }



    /// <summary>
    /// Shows the ranked win screen. The rank shown is the smaller of our and the opponent's
    /// rankPosition, and the "up" marker appears only when the opponent's number was smaller than
    /// ours.
    /// </summary>
    public void TopWinGame(CatBattle mvp)
    {
        SoundManager.GetInstance().PlaySound("win");

        WinPanelTop.SetActive(true);
        UIControl.GetInstance().AddPanelUITV(WinPanelTop, null);

        int mynumber = TopPanel.GetInstance().MyData.rankPosition;
        int enemynumber =  TopPanel.GetInstance().onFightData.rankPosition;


        GameObject failTop = WinPanelTop.transform.FindChild("up").gameObject;
        UILabel TopOderlabel = WinPanelTop.transform.FindChild("record").GetComponent<UILabel>();

        int mylastnumber;
        if (mynumber > enemynumber)
        {
            mylastnumber = enemynumber;
            failTop.SetActive(true);
        }
        else
        {
            mylastnumber = mynumber;
            failTop.SetActive(false);
        }

        WinPanelTop.transform.FindChild("lv").GetComponent<UILabel>().text = mylastnumber+"";
        // The record label shows the stored TopOrder only when it is nonzero and smaller than the
        // new rank; a zero TopOrder counts as no record, so the new rank is shown.
        if (DataManager.GetInstance().catsavedata.account.TopOrder != 0 && DataManager.GetInstance().catsavedata.account.TopOrder < mylastnumber)
        {
            TopOderlabel.text = DataManager.GetInstance().catsavedata.account.TopOrder + ""; ;
        }
        else
        {
            TopOderlabel.text = mylastnumber + "";
        }

        CatInfo catinfo = mvp.GetCatInfo();
        // A cat spawned by an earlier win is despawned first, so repeat wins never leave two MVP
        // models under the panel.
        if (catmvpObj && OutSide.GetInstance().pool.IsSpawned(catmvpObj))
        {
            OutSide.GetInstance().pool.Despawn(catmvpObj);
        }
        catmvpObj = OutSide.GetInstance().pool.Spawn("Cat0" + catinfo.id);

        catmvpObj.transform.position = WinPanelTop.transform.FindChild("catPos").position;
        catmvpObj.transform.parent = WinPanelTop.transform;
        // Models are parented under the UI and scaled by 100 to match it; sorting order 13 sets
        // where the cat draws among other renderers.
        catmvpObj.transform.localScale = Vector3.one * 100;
        SkeletonAnimation anim = catmvpObj.transform.FindChild("Skeleton").GetComponent<SkeletonAnimation>();
        anim.GetComponent<Renderer>().sortingOrder = 13;
        // Cat 43 picks one of two looping actions at 50/50; every other cat uses the animation
        // named in its CatInfo.
        if (catinfo.id == 43)
        {
            anim.state.SetAnimation(0, UnityEngine.Random.Range(0, 100) < 50 ? "action01" : "action02", true);

        }
        else
        {
            anim.state.SetAnimation(0, catinfo.tujiananim, true);
        }
        float offx = 0;
        if (catinfo.id == 30 || catinfo.id == 43 || catinfo.id == 37 || catinfo.id == 35 || catinfo.id == 38)
        {
            offx = 22;
        }
        // The offset goes into the y component, raising only the listed cat ids 22 units.
        catmvpObj.transform.localPosition += new Vector3(0, offx);
    }

    /// <summary>
    /// Level win flow: it logs completion when openData is set, shows the panel, labels difficulty
    /// from the saved level, filters drops, advances progress and stars, fills the slots and
    /// finally grants the rewards. The saved level is read before SetFightLevel writes the new one,
    /// so lv below is the pre-win value plus one.
    /// </summary>
    public void WinGame(FightLevelInfo levelinfo)
    {
        if (GameManager.openData)
            DCLevels.complete("主题" + levelinfo.personality + "关卡" + levelinfo.id + "难度" + levelinfo.lv);
        SoundManager.GetInstance().PlaySound("win");

        winPanel.SetActive(true);
        UIControl.GetInstance().AddPanelUITV(winPanel, null);

        FightLevelSave savelevelinfo = DataManager.GetInstance().getFightLevelSave(levelinfo.id);
        // Saved levels 3 and 4 share a label; any other value leaves the previous text in place.
        switch (savelevelinfo.lv)
        {
            case 0:
                nanduLabel.text = "简单";
                break;
            case 1:
                nanduLabel.text = "普通";
                break;
            case 2:
                nanduLabel.text = "困难";
                break;
            case 3:
            case 4:
                nanduLabel.text = "大师";
                break;
        }


        // The drop list is copied so removals never touch the level's own list. Drops are only
        // rolled when the saved level is 4: a drop with rand 30 survives a roll of 1 to 100 only
        // on rolls 1 to 30, about 30 percent. Below level 4 every drop is kept.
        List<rewardInfo> rewardList = new List<rewardInfo>(levelinfo.dropList);
        for (int i = rewardList.Count - 1; i >= 0; i--)
        {
            int rand1 = UnityEngine.Random.Range(1, 101);
            if (rewardList[i].rand < rand1 && savelevelinfo.lv > 3)
            {
                rewardList.RemoveAt(i);
            }
        }

        if (savelevelinfo.lv < 4)
        {
            DataManager.GetInstance().SetFightLevel(levelinfo.id, levelinfo.personality, savelevelinfo.lv + 1);
            int lv = savelevelinfo.lv + 1;

            // Refreshes the page holding this level, ten levels per page: id 23 gives (22 / 10) +
            // 1 = 3.
            MatchPanel.GetInstance().refreshLevelInfo((levelinfo.id-1) / 10 + 1);
            // Prepares the ready panel for the next difficulty, capped at 4: a win that brings lv
            // to 3 shows level 4, and one that brings it to 4 stays on 4.
            MatchReadyPanel.GetInstance().Refresh(DataManager.GetInstance().getFightLevelInfo(levelinfo.id, lv < 4 ? lv + 1 : 4));
            SetStar(levelinfo, lv,true);
        }
        else
        {
            // At the top level nothing advances and the stars show without the new-star effect.
            SetStar(levelinfo, savelevelinfo.lv);
        }

        refresh(rewardList);

        // Every drop left after filtering is granted, including any beyond the four slots that
        // refresh can show.
        foreach (var item in rewardList)
        {
            DataManager.GetInstance().GetReward(item.type, item.targetid, item.count);
        }
    }
    /// <summary>
    /// Fills slot i with reward i, using a 0.7 scale, and hides any slot that has no reward; an
    /// empty list hides all four.
    /// </summary>
    public void refresh(List<rewardInfo> info)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < info.Count)
            {
                nguisprite sn = GameManager.GetRewardTypeSprite(info[i].type, info[i].targetid);

                itemList[i].Refresh(sn, GameManager.GetRewardTypeName(info[i].type, info[i].targetid), info[i].count, false, 0.7f,false);
            }
            else
            {
                itemList[i].Show(false);
            }
        }
    }


    /// <summary>
    /// The lose panel shows the integer targets, not the eased values, so it is correct even if
    /// Update has not caught up yet.
    /// </summary>
    public void LoseGame()
    {
        SoundManager.GetInstance().PlaySound("lose");

        losePanel.SetActive(true);
        losePanel.transform.FindChild("selfscoreLabel").GetComponent<UILabel>().text = selfscore + "";
        losePanel.transform.FindChild("themscoreLabel").GetComponent<UILabel>().text = themscore + "";


        UIControl.GetInstance().AddPanelUITV(losePanel, null);
    }

    /// <summary>
    /// Lights the first count stars. With effect set, star count-1 also replays its scale and alpha
    /// tweens from the start so the newly earned star animates. Example: count 2 with effect lights
    /// star 0, animates star 1 and hides stars 2 and 3; count 0 hides all four.
    /// </summary>
    void SetStar(FightLevelInfo levelinfo, int count,bool effect=false)
    {
        for (int i = 0; i < starLight.Length; i++)
        {
            if (i==count-1&& effect)
            {
                TweenScale ts = starLight[i].GetComponent<TweenScale>();
                ts.ResetToBeginning();
                ts.PlayForward();
                ts.enabled = true;
                TweenAlpha ta= starLight[i].GetComponent<TweenAlpha>();
                ta.ResetToBeginning();
                ta.PlayForward();
                ta.enabled = true;
                starLight[i].SetActive(true);
            }
            else if (i < count)
            {
                starLight[i].SetActive(true);
            }
            else
            {
                starLight[i].SetActive(false);
            }
        }
    }



    public override void Show(bool b)
    {
        base.Show(b);
        if (b)
        {


        }
    }
    /// <summary>
    /// Each check below is a separate if rather than else-if, so one press could run several
    /// branches, although the button names are distinct.
    /// </summary>
    void OnClick(GameObject obj)
    {
        if (obj.name == "PauseBtn")
        {
            this.pausePanel.SetActive(true);
            UIControl.GetInstance().AddPanelUITV(this.pausePanel, null);
            this.pausePanel.GetComponent<ControlUITV>().ChangeChooseBtn(2, 2);
            // Timescale 0 freezes score easing, the banner coroutine and anything else on scaled
            // time until Continue restores the speed.
            Time.timeScale = 0;
        }
        if (obj.name == "QuitBtn")
        {
            // Time is restored here so the screen that follows does not stay frozen from the
            // pause.
            gameapplication.resetGamePanel(GameManager.gamemode);
            Time.timeScale = 1;
            pausePanel.SetActive(false);
            Battle.GetInstance().StopFight();
        }
        if (obj.name == "ContinueBtn")
        {
            if (speedup > 0)
            {
                Time.timeScale = speedup;
            }
            else
            {
                Time.timeScale = 1;
            }
            pausePanel.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(pausePanel);
        }
        if (obj.name == "SkipBtn")
        {
            // Normal speed is restored before the quick resolve, so anything scaled by time in it
            // runs at 1x.
            Time.timeScale = 1;
            Battle.GetInstance().quickBattle();

            pausePanel.SetActive(false);
        }
        if (obj.name == "RuleBtn")
        {
            this.rulePanel.SetActive(true);

            UIControl.GetInstance().AddPanelUITV(this.rulePanel, null);

        }

        // The lose panel's rule button and the four upgrade buttons all open the same rule panel
        // under the lose panel, separate from the pause menu's rule panel.
        if (obj.name == "RuleBtn2" || obj.name == "haoganduBtn" || obj.name == "jinengBtn" || obj.name == "jibanBtn" || obj.name == "weishiBtn")
        {
            GameObject rulePanel =losePanel.transform.FindChild("RulePanel").gameObject;
            rulePanel.SetActive(true);

            UIControl.GetInstance().AddPanelUITV(rulePanel, null);
        }
        if (obj.name == "CloseBtn")
        {
            this.rulePanel.SetActive(false);

            UIControl.GetInstance().ClosePanelUITV(this.rulePanel);
        }


        if (obj.name == "CloseBtn2")
        {

            GameObject rulePanel = losePanel.transform.FindChild("RulePanel").gameObject;
            rulePanel.SetActive(false);

            UIControl.GetInstance().ClosePanelUITV(rulePanel);
        }


        if (obj.name == "OverBtn")
        {
            Time.timeScale = 1;
            gameapplication.resetGamePanel(GameManager.gamemode);
            Battle.GetInstance().StopFight();

            winPanel.SetActive(false);
            losePanel.SetActive(false);
        }
        // Same exit as OverBtn, but afterwards the starter gift panel opens if the first money
        // gift or either gift purchase still reads 0.
        if (obj.name == "OverBtn2")
        {
            Time.timeScale = 1;
            gameapplication.resetGamePanel(GameManager.gamemode);
            Battle.GetInstance().StopFight();

            winPanel.SetActive(false);
            losePanel.SetActive(false);

            // 出现新手礼包
            if (DataManager.GetInstance().GetTakeFirstMoneyGift() == 0
                || DataManager.GetInstance().catsavedata.account.buyGift01 == 0
                || DataManager.GetInstance().catsavedata.account.buyGift02 == 0)
            {
                FirstGiftPanel.GetInstance().Show(true);
                FirstGiftPanel.GetInstance().Refresh();
                UIControl.GetInstance().AddPanelUITV(FirstGiftPanel.GetInstance().transform.gameObject, null);
            }
        }
        if (obj.name == "TopOverBtn")
        {
            Time.timeScale = 1;
            gameapplication.resetGamePanel(GameManager.gamemode);
            Battle.GetInstance().StopFight();

            winPanel.SetActive(false);
            WinPanelTop.SetActive(false);

            // The lose panel is checked before it is hidden just below, so the gift offer appears
            // only when a lose panel was also up; hiding it first would skip the offer.
            if (losePanel.activeSelf)
            {
                // 出现新手礼包
                if (DataManager.GetInstance().GetTakeFirstMoneyGift() == 0
                    || DataManager.GetInstance().catsavedata.account.buyGift01 == 0
                    || DataManager.GetInstance().catsavedata.account.buyGift02 == 0)
                {
                    FirstGiftPanel.GetInstance().Show(true);
                    FirstGiftPanel.GetInstance().Refresh();
                    UIControl.GetInstance().AddPanelUITV(FirstGiftPanel.GetInstance().transform.gameObject, null);
                }
            }

            losePanel.SetActive(false);
        }

        // The speed button cycles 0 to 2; from 2 it goes to 4 only when isSuperCard is true,
        // otherwise back to 0; from 4 it returns to 0. The new speed applies to Time.timeScale at
        // once, and SetRound reapplies it at the start of the next battle.
        if (obj.name == "double")
        {
            if (speedup == 0)
            {
                speedup = 2;
            }
            else if (speedup == 2)
            {
                if (VIPData.GetInstance().isSuperCard())
                {
                    speedup = 4;
                }
                else
                {
                    speedup = 0;
                }
                
            }
            else
            {
                speedup = 0;
            }
            SetDoubleBattle(speedup);
            if (speedup > 0)
            {
                Time.timeScale = speedup;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
    }

}
