/*
 * Runs a staged, three-round score contest between two teams of up to five cats, using a singleton
 * whose timed steps are coroutines on a MonoComponent. Init() must run first with transform
 * assigned; StartFight then stores both teams, hides the outside scene root, clears old cats and
 * loads the battle scene additively, and Init(Transform,bool) binds that scene's stage, spawns cat
 * models from the stored lists and starts the battle coroutine. Round one adds each cat's total,
 * round two applies skills and then captain bonuses, and round three scores cats in the order
 * SortBattleCat gives for the chosen personality. quickBattle recomputes the same rounds at once
 * without waits or effects, both paths finish in endBattle, and StopFight restores the outside
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Battle
{
    #region singleton
    /// <summary>
    /// Created eagerly, so GetInstance never returns null, but the public transform field must be
    /// assigned before Init() because Init reads the MonoComponent from it.
    /// </summary>
    private static Battle _instance = new Battle();

    public static Battle GetInstance()
    {
        return _instance;
    }
    #endregion

    /// <summary>
    /// Root of the outside scene, found by the name "GameObject" on the first StartFight and
    /// cached; it is hidden for the fight and shown again in StopFight.
    /// </summary>
    private GameObject sceneobj;

    /// <summary>
    /// Additive load of the battle scene; activation is held off until the displayed progress has
    /// reached 1.
    /// </summary>
    private AsyncOperation Asyn;

    /// <summary>
    /// Hosts every coroutine of the fight, so StopAllCoroutines on it cancels a running battle or
    /// endBattle sequence at once.
    /// </summary>
    private MonoComponent mono;

    /// <summary>
    /// Set true when the battle coroutine begins and false in StopFight.
    /// </summary>
    public bool fightstart = false;

    /// <summary>
    /// Round number passed to the panel: 1 for base scores, 2 for skills and captains, 3 for
    /// personality scoring.
    /// </summary>
    private int round = 0;

    /// <summary>
    /// Smoothed loading value that loadbattleAsysn steps toward the real progress; starting below
    /// zero makes the first comparison against a progress of 0 still enter the stepping loop.
    /// </summary>
    private float displayProgress = -0.1f;

    /********************************************************/
/// UI
/********************************************************/

private Personality personality;

    /// <summary>
    /// Running totals for each side; every scoring step adds to these, and UseSkill clamps both at
    /// zero after each skill.
    /// </summary>
    private int selfscore;
    private int themscore;

    /// <summary>
    /// MVPCat is the last cat in round three's sorted order; selfMVPCat and hisMVPCat end as the
    /// last cat of each side in that order, and selfMVPCat is what a non-level win passes to
    /// TopWinGame.
    /// </summary>
    private CatBattle MVPCat;
    private CatBattle selfMVPCat;
    private CatBattle hisMVPCat;

    /********************************************************/
    /// 模型位置
    /********************************************************/

    private List<Transform> selfPos = new List<Transform>();

    /// <summary>
    /// Stage anchor per opponent seat, five entries filled by Init(Transform,bool); index i is seat
    /// i+1.
    /// </summary>
    private List<Transform> themPos = new List<Transform>();
    /********************************************************/
    /// 猫咪数据
    /********************************************************/

    private List<CatBattle> battlecatselfList = new List<CatBattle>();

    /// <summary>
    /// After Init(Transform,bool) both battle lists hold exactly five entries; a seat with no cat
    /// holds a blank CatBattle whose transform is unset, and every loop tests transform to skip
    /// such seats.
    /// </summary>
    private List<CatBattle> battlecatthemList = new List<CatBattle>();

    /// <summary>
    /// Save data for each side, assigned by StartFight; index i maps to seat i+1 and an id of 0
    /// marks an empty seat.
    /// </summary>
    private List<CatSave> catselfList = new List<CatSave>();

    private List<CatSave> catthemList = new List<CatSave>();

    /// <summary>
    /// Five light objects per side found by name; the light methods use the array length of five as
    /// their seat loop bound.
    /// </summary>
    private GameObject[] lightself = new GameObject[5];
    private GameObject[] lightthems = new GameObject[5];

    /// <summary>
    /// One table animation per seat: "idle2" is the lit state, "idle" the unlit one, and "show" or
    /// "idle" mark a scoring or acting seat.
    /// </summary>
    private SkeletonAnimation[] tableself = new SkeletonAnimation[5];
    private SkeletonAnimation[] tablethems = new SkeletonAnimation[5];

    /// <summary>
    /// Two background sprites, tinted grey while a round is playing and white between rounds.
    /// </summary>
    private SpriteRenderer[] background = new SpriteRenderer[2];

    /// <summary>
    /// Mode written back to GameManager.gamemode in StopFight, so the game returns to the mode the
    /// fight was entered from.
    /// </summary>
    public GameMode GoFightType = GameMode.OUTSIDE;

    private GameApplication gameapplication;

    /// <summary>
    /// Root of the battle objects; spawned cats are parented to it and it is switched on in
    /// StartFight and off in StopFight.
    /// </summary>
    public Transform transform;

    /// <summary>
    /// Null for a match that is not a level; endBattle branches on this to choose daily mission
    /// type, result panel and analytics.
    /// </summary>
    private FightLevelInfo fightlevelinfo;

    /// <summary>
    /// Multiplier on each cat's round-one total before flooring; at 1 a total of 57 stays 57, while
    /// 1.5 would give floor(85.5) = 85.
    /// </summary>
    private float OneTwoPercent = 1f;

    /// <summary>
    /// Binds the application object and hooks Update into the MonoComponent's per-frame callback;
    /// mono must exist before StartFight, which uses it at once.
    /// </summary>
    public void Init()
    {
        gameapplication = GameObject.Find("GameApplication").GetComponent<GameApplication>();
        mono = transform.GetComponent<MonoComponent>();
        mono.OnUpdate = Update;
    }

    /// <summary>
    /// Binds the loaded battle scene by child names, rebuilds five blank seats per side, spawns a
    /// model for each saved cat with a nonzero id and starts the battle sequence. It reads the team
    /// lists stored by StartFight, and since index i also reads the five-element table arrays, each
    /// list may hold at most five entries.
    /// </summary>
    public void Init(Transform trans,bool guide)
    {
        FxManager.GetInstance().Init();
        for (int i = 0; i < lightself.Length; i++)
        {
            lightself[i] = trans.FindChild("lightsself").FindChild("light0" + (i + 1)).gameObject;
            lightthems[i] = trans.FindChild("lightsthem").FindChild("light0" + (i + 1)).gameObject;
        }
        Transform Stage = trans.FindChild("Stage");
        battlecatselfList.Clear();
        battlecatthemList.Clear();
        selfPos.Clear();
        themPos.Clear();
        // Table names differ per side: self seat i is named i+1 and opponent seat i repeats that
        // number, so for i = 2 the self table is "3" and the opponent table "33".
        for (int i = 0; i < 5; i++)
        {
            battlecatselfList.Add(new CatBattle());
            battlecatthemList.Add(new CatBattle());
            selfPos.Add(Stage.FindChild("Self").FindChild("Pos"+(i+1)));
            themPos.Add(Stage.FindChild("Them").FindChild("Pos" + (i + 1)));
            tableself[i] = Stage.FindChild(i + 1 + "").GetComponent<SkeletonAnimation>();
            tablethems[i] = Stage.FindChild(i + 1 + "" + (i + 1)).GetComponent<SkeletonAnimation>();
        }

        for (int i = 0; i < 2; i++)
        {
            background[i] = trans.FindChild("zhongjing0" + (i + 1)).GetComponent<SpriteRenderer>();
        }

        // Self cats come from the outside pool under "Cat0" plus the id, so id 7 gives "Cat07" and
        // id 12 gives "Cat012"; sorting order one above the seat's table draws the cat in front of
        // it.
        for (int i = 0; i < catselfList.Count; i++)
        {
            CatBattle cat = new CatBattle();
            // An id of 0 leaves the new CatBattle without a transform, which marks the seat as
            // empty for all later loops.
            if (catselfList[i].id != 0)
            {
                string name = "Cat0" + catselfList[i].id;
                cat.transform = OutSide.GetInstance().pool.Spawn(name);
                cat.transform.parent = transform;
                cat.Init(catselfList[i], true, i + 1);
                cat.SetSortingOrder(tableself[i].GetComponent<MeshRenderer>().sortingOrder + 1);
                CatInfo info = cat.GetCatInfo();
                cat.transform.position = selfPos[i].position + new Vector3(0f,info.offsetY);
                // On the self side a mirrow cat keeps scale 1 and others are flipped on x; the
                // opponent loop below uses the opposite mapping.
                if (info.mirrow)
                {
                    cat.transform.localScale = Vector3.one;
                }
                else
                {
                    cat.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            else
            { 

            }
            // Replacing the blank entry at the same index keeps seat i aligned with selfPos[i],
            // tableself[i] and lightself[i].
            battlecatselfList[i] = cat;
        }
        for (int i = 0; i < catthemList.Count; i++)
        {
            CatBattle cat = new CatBattle();
            if (catthemList[i].id != 0)
            {
                string name = "Cat0" + catthemList[i].id;
                cat.transform = OutSide.GetInstance().pool.Spawn(name);
                cat.transform.parent = transform;
                cat.Init(catthemList[i], false, i + 1);
                cat.SetSortingOrder(tablethems[i].GetComponent<MeshRenderer>().sortingOrder + 1);
                CatInfo info = cat.GetCatInfo();
                cat.transform.position = themPos[i].position + new Vector3(0f, info.offsetY);
                if (info.mirrow)
                {
                    cat.transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    cat.transform.localScale = Vector3.one;
                }
            }
            else
            {

            }
            battlecatthemList[i] = cat;
        }
        // Started on mono so StartFight, quickBattle and StopFight can cancel it with
        // StopAllCoroutines.
        mono.StartCoroutine(battle(guide));
    }

    /// <summary>
    /// Per-frame callback installed by Init(); the time argument is not used by the body.
    /// </summary>
    void Update(float timesincestartup)
    {
        BattleLogic();
    }

    private void BattleLogic()
    { }

    /// <summary>
    /// Prepares a new fight: stores both teams and the personality, resets scores and old cats, and
    /// starts loading the battle scene. Passing levelinfo marks the fight as a level, which changes
    /// analytics and how endBattle rewards and reports the result.
    /// </summary>
    public void StartFight(List<CatSave> self,List<CatSave> them,Personality personal,FightLevelInfo levelinfo = null)
    {
        // Cached after the first lookup, because GameObject.Find only returns active objects and
        // this root is deactivated right below.
        if(sceneobj==null)
        {
            sceneobj = GameObject.Find("GameObject");
        }
        sceneobj.SetActive(false);
        // Every opponent cat is recorded as seen before the fight starts, whether or not it has a
        // model later.
        foreach (var item in them)
        {
            DataManager.GetInstance().SetCatAppear(item.id);
        }
        // Level start is reported only with level info and when openData is on; the label combines
        // the level id and lv, and the fail call in endBattle builds the same label.
        if (levelinfo != null && GameManager.openData)
        {
            DCLevels.begin("关卡" + levelinfo.id + "难度" + levelinfo.lv);
        }

        // Stops any battle still running so its coroutine cannot add to the scores that are reset
        // below.
        mono.StopAllCoroutines();

        gameapplication.resetGamePanel(GameMode.FIGHT);
        if (!GameManager.isGuding) {
            UIControl.GetInstance().ChangeScenesUITVWaitTime("fightUI");
        }
        transform.gameObject.SetActive(true);

        selfscore = themscore = 0;

        catselfList = self;
        catthemList = them;
        fightlevelinfo = levelinfo;

        // Clears the CatBattle objects of the previous fight before Init(Transform,bool) replaces
        // the list entries.
        foreach (CatBattle cat in battlecatselfList)
        {
            cat.Clear();
        }

        foreach (CatBattle cat in battlecatthemList)
        {
            cat.Clear();
        }

        personality = personal;

        UIControl.GetInstance().CloseLianMu();
        
        // Loading runs after the team lists are stored, since Init(Transform,bool) reads them once
        // the scene is up.
        mono.StartCoroutine(loadbattleAsysn());
    }

    /// <summary>
    /// Timed battle sequence: an intro, round one base scores, round two skills then captain
    /// bonuses, round three personality scoring, then endBattle. With guide set, the first round
    /// number shown is 0, the guide panel is opened and the sequence waits until
    /// GameManager.isGuding turns false.
    /// </summary>
    IEnumerator battle(bool guide)
    {
        // Order matters: the light calls light all tables and call SetColor(true) on the cats,
        // then SetTableColor with 0 sets every table to "idle" and calls SetColor(false) on every
        // seated cat.
        SetSelfLight(0,"show");
        SetThemLight(0, "show");
        SetBackgroundColor(false);
        SetTableColor(tableself, 0);
        SetTableColor(tablethems, 0);
        fightstart = true;
        round = 1;
        FightOperationPanel.GetInstance().showPersonality(personality);
        yield return new WaitForSeconds(1f);
        UIControl.GetInstance().OpenLianmu();
        if (!guide) {
            FightOperationPanel.GetInstance().SetRound(round);
        } else {
            FightOperationPanel.GetInstance().SetRound(0);
        }
        yield return new WaitForSeconds(3f);
        if (guide) {
            GuideBattlePanel.GetInstance().ShowHide(GuideBattlePanel.GetInstance().index);
        }
        // Polled every fixed update; when no guide is running the flag is already false and this
        // passes at once.
        while (GameManager.isGuding) {
            yield return new WaitForFixedUpdate();
        }
        if (guide) {
            FightOperationPanel.GetInstance().SetRound(round);
            yield return new WaitForSeconds(3f);
        }

        yield return new WaitForSeconds(2f);
        // Round one starts: opponent tables lit and reset, then every occupied self seat plays
        // "show" while empty self seats stay on "idle2".
        SetBackgroundColor(true);
        SetTableColor(tablethems, 6);
        SetThemLight(0, "show");
        yield return new WaitForSeconds(2f);
        SetSelfLight(6, "show");
        // Each seated self cat adds floor(total * OneTwoPercent) with a 0.1 s gap, so totals of
        // 120 and 95 give selfscore 215 after two steps.
        foreach (CatBattle cb in battlecatselfList)
        {
            if (cb.transform)
            {
                int score = Mathf.FloorToInt(cb.getMoeTotal()*OneTwoPercent);
				selfscore += score;
				FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
                UIControl.GetInstance().InitGetScore(cb.head.position, score, false, 0);
                yield return new WaitForSeconds(0.1f);
            }
        }
        yield return new WaitForSeconds(2f);
        SetSelfLight(0, "show");
        yield return new WaitForSeconds(1.5f);
        SetThemLight(6, "show");
        SetTableColor(tableself, 6);
        // Same base scoring for the opponent side, shown after the self side is reset.
        foreach (CatBattle cb in battlecatthemList)
        {
            if (cb.transform)
            {
                int score = Mathf.FloorToInt(cb.getMoeTotal() * OneTwoPercent);
				themscore += score;
				FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
                UIControl.GetInstance().InitGetScore(cb.head.position, score, false, 0f);
                yield return new WaitForSeconds(0.1f);
            }
        }
        yield return new WaitForSeconds(2f);
        SetThemLight(0, "show");
        yield return new WaitForSeconds(2f);
        SetTableColor(tablethems, 0);
        SetTableColor(tableself, 0);
        SetBackgroundColor(false);
        // Round two resets all tables and the background before the skill pass.
        round = 2;
        FightOperationPanel.GetInstance().SetRound(round);
        yield return new WaitForSeconds(2.5f);
        SetBackgroundColor(true);
        // An index of 0 ignores the animation name, so the empty string here has no effect on the
        // reset.
        SetSelfLight(0,string.Empty);
        SetThemLight(0, string.Empty);
        yield return new WaitForSeconds(1f);

        // Skills are interleaved by seat: self seat i, then opponent seat i, for i from 0 to 4.
        // Skill j in a cat's list is used only if its level in skillslevel[j] is above 0 and the
        // cat's lv is at least j*10, so skill 0 is always open, skill 1 needs level 10 and skill 2
        // needs level 20.
        for (int i = 0; i < battlecatselfList.Count;i++)
        {
            if (battlecatselfList[i].transform)
            {
                CatInfo info = battlecatselfList[i].GetCatInfo();
                int j = 0;
                foreach (int skillid in info.skillList)
                {
                    CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(skillid);
                    int skilllevel = battlecatselfList[i].GetCatSave().skillslevel[j];
                    if (skilllevel > 0 && battlecatselfList[i].GetCatSave().lv >= j * 10)
                    {
                        // The 3.5 s pause happens only when UseSkill returns true; skills with
                        // addrandom or nomagic set return false and pass without delay.
                        if (UseSkill(battlecatselfList[i], skill, skilllevel, true,false))
                        {
                            SetSelfLight(i + 1,"idle");
                            FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
                            yield return new WaitForSeconds(3f);
                            SetThemLight(0, "show");
                            SetSelfLight(0, "show");
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                    j++;
                }
            }
            if (battlecatthemList[i].transform)
            {
                CatInfo info = battlecatthemList[i].GetCatInfo();
                int j = 0;
                foreach (int skillid in info.skillList)
                {
                    CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(skillid);
                    int skilllevel = battlecatthemList[i].GetCatSave().skillslevel[j];
                    if (skilllevel > 0 && battlecatthemList[i].GetCatSave().lv >= j * 10)
                    {
                        if (UseSkill(battlecatthemList[i], skill, skilllevel, false, false))
                        {
                            SetThemLight(i + 1, "idle");
                            FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
                            yield return new WaitForSeconds(3f);
							SetSelfLight(0, "show");
							SetThemLight(0, "show");
							yield return new WaitForSeconds(0.5f);
                        }
                    }
                    j++;
                }
            }
        }

        // Captain bonuses run after every skill, so each captain's percentage applies to a score
        // that already includes skill gains and losses; seats are interleaved the same way.
        for (int i = 0; i < battlecatselfList.Count; i++)
        {
            if (battlecatselfList[i].transform)
            {
                if (battlecatselfList[i].getCaptain() > 0)
                {
                    UseCaptain(battlecatselfList[i]);
                    SetSelfLight(i + 1, "idle");
                    FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
                    yield return new WaitForSeconds(3f);
                    SetThemLight(0, "show");
                    SetSelfLight(0, "show");
                    yield return new WaitForSeconds(0.5f);
                }
            }
            if (battlecatthemList[i].transform)
            {
                if (battlecatthemList[i].getCaptain() > 0)
                {
                    UseCaptain(battlecatthemList[i]);
                    SetThemLight(i + 1, "idle");
                    FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
                    yield return new WaitForSeconds(3f);
                    SetSelfLight(0, "show");
                    SetThemLight(0, "show");
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }
        SetTableColor(tablethems, 0);
        SetTableColor(tableself, 0);
        SetBackgroundColor(false);
        // Round three lights every table after a 2.5 s pause.
        round = 3;
        FightOperationPanel.GetInstance().SetRound(round);
        yield return new WaitForSeconds(2.5f);
        SetTableColor(tablethems, 6);
        SetTableColor(tableself, 6);
        SetBackgroundColor(true);
 
        // All ten seat entries of both sides are merged, and the loop below walks the order
        // SortBattleCat returns for the battle's personality.
        List<CatBattle> personList = new List<CatBattle>();
        foreach (CatBattle cb in battlecatselfList)
        {
            personList.Add(cb);
        }
        foreach (CatBattle cb in battlecatthemList)
        {
            personList.Add(cb);
        }
        personList = GameManager.SortBattleCat(personList, personality);
        int i1 = 0;
        foreach (CatBattle cb in personList)
        {
            // The popup shows getMoeFinal, but the side's total gains getMoeFinal only for a cat
            // whose main personality matches; other cats add getMoe instead.
            UIControl.GetInstance().InitGetScore(cb.head.position, cb.getMoeFinal(personality), false, 0f);
            if (cb.selfcat)
            {
                // Overwritten for every self cat, so it ends as the last self cat in sorted order.
                selfMVPCat = cb;
                SoundManager.GetInstance().PlaySound(cb.GetCatInfo().soundname);
                SetSelfLight(cb.sit, "show");
                SetThemLight(0, "show");
                if (cb.isMainPersonality(personality))
                {
                    selfscore += cb.getMoeFinal(personality);
                    UIControl.GetInstance().InitAddPersonality(cb.transform.position);
                }
                else
                {
                    selfscore += cb.getMoe(personality);
                }
            }
            else
            {
                hisMVPCat = cb;
                SoundManager.GetInstance().PlaySound(cb.GetCatInfo().soundname);
                SetThemLight(cb.sit, "show");
                SetSelfLight(0, "show");
                if (cb.isMainPersonality(personality))
                {
                    themscore += cb.getMoeFinal(personality);
                    UIControl.GetInstance().InitAddPersonality(cb.transform.position);
                }
                else
                {
                    themscore += cb.getMoe(personality);
                }
            }
            FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
            // The last cat in sorted order is the MVP and gets a 4 s pause instead of 2 s.
            if (i1 == personList.Count - 1)
            {
                MVPCat = cb;
                UIControl.GetInstance().InitMvp(cb.head.position + Vector3.up);
                yield return new WaitForSeconds(4f);
            }
            else
            {
                yield return new WaitForSeconds(2f);
            }
            SetSelfLight(0, "show");
            SetThemLight(0, "show");
            yield return new WaitForSeconds(1f);
            i1++;
        }
        //判定胜负
        mono.StartCoroutine(endBattle(false));
    }

    /// <summary>
    /// Ends the fight and shows the result. Without level info the first daily mission of type 5 is
    /// counted and TopPanel shows win or fail; with level info the first mission of type 4 is
    /// counted and the level result panel is used, with fail analytics for a draw or a loss.
    /// </summary>
    IEnumerator endBattle(bool quickend)
    {
        // Restores normal time scale before the result panels are shown.
        Time.timeScale = 1f;
        if (fightlevelinfo == null)
        {
            // The break stops after the first matching mission, so one battle counts once toward
            // one daily mission.
            foreach (var item in DataManager.GetInstance().catsavedata.dailybagssave)
            {
                DailyMission daily = DataManager.GetInstance().GetDailyMission(item.id);
                if (daily.type == 5)
                {
                    DataManager.GetInstance().DailyCount(daily.id);
                    break;
                }
            }
            // The comparison is strict, so a draw takes the losing branch.
            if (selfscore > themscore)
            {
                FightOperationPanel.GetInstance().TopWinGame(selfMVPCat);
                TopPanel.GetInstance().FightWin();
            }
            else
            {
                FightOperationPanel.GetInstance().LoseGame();
				TopPanel.GetInstance().FightFail();
            }
            JiangliPanel.GetInstance().RefRedInfo();
            yield return new WaitForSeconds(2f);
        }
        else 
        {
            foreach (var item in DataManager.GetInstance().catsavedata.dailybagssave)
            {
                DailyMission daily = DataManager.GetInstance().GetDailyMission(item.id);
                if (daily.type == 4)
                {
                    DataManager.GetInstance().DailyCount(daily.id);
                    break;
                }
            }
            // A draw and a loss both call LoseGame; only a strictly higher selfscore calls WinGame
            // with the level info.
            if (selfscore > themscore)
            {
                FightOperationPanel.GetInstance().WinGame(fightlevelinfo);
            }
            else if (selfscore == themscore)
            {
                FightOperationPanel.GetInstance().LoseGame();
                if (GameManager.openData) 
                {
                    DCLevels.fail("关卡" + fightlevelinfo.id + "难度" + fightlevelinfo.lv, "失败");
                }
            }
            else 
            {
                FightOperationPanel.GetInstance().LoseGame();
                if (GameManager.openData) 
                {
                    DCLevels.fail("关卡" + fightlevelinfo.id + "难度" + fightlevelinfo.lv, "失败");
                }
            }

            // Tables are returned to "idle" on both sides only in the level branch.
            SetTableColor(tableself, 0);
            SetTableColor(tablethems, 0);

            JiangliPanel.GetInstance().RefRedInfo();
        }
    }

    /// <summary>
    /// Skips the animated sequence: cancels it, then recomputes all three rounds from zero with no
    /// waits, popups or lights, and ends with one score update and endBattle. Scores from an
    /// interrupted animated run are discarded, and because skill targets and immunity are random,
    /// the result can differ from what the animated run would have reached.
    /// </summary>
    public void quickBattle()
    {
        mono.StopAllCoroutines();
        
        selfscore = themscore = 0;

		// Same round-one formula as the animated sequence.
		foreach (CatBattle cb in battlecatselfList)
		{
			if (cb.transform)
			{
				int score = Mathf.FloorToInt(cb.getMoeTotal() * OneTwoPercent);
				selfscore += score;
			}
		}
		foreach (CatBattle cb in battlecatthemList)
		{
			if (cb.transform)
			{
				int score = Mathf.FloorToInt(cb.getMoeTotal() * OneTwoPercent);
				themscore += score;
			}
		}
        // Same seat interleaving and unlock rule as round two of the animated sequence, with quick
        // set so UseSkill spawns no effects.
        for (int i = 0; i < battlecatselfList.Count; i++)
        {
            if (battlecatselfList[i].transform)
            {
                CatInfo info = battlecatselfList[i].GetCatInfo();
                int j = 0;
                foreach (int skillid in info.skillList)
                {
                    CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(skillid);
                    int skilllevel = battlecatselfList[i].GetCatSave().skillslevel[j];
                    if (skilllevel > 0 && battlecatselfList[i].GetCatSave().lv >= j * 10)
                    {
                        UseSkill(battlecatselfList[i], skill, skilllevel, true,true);
                    }
                    j++;
                }
            }
            if (battlecatthemList[i].transform)
            {
                CatInfo info = battlecatthemList[i].GetCatInfo();
                int j = 0;
                foreach (int skillid in info.skillList)
                {
                    CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(skillid);
                    int skilllevel = battlecatthemList[i].GetCatSave().skillslevel[j];
                    if (skilllevel > 0 && battlecatthemList[i].GetCatSave().lv >= j * 10)
                    {
                        UseSkill(battlecatthemList[i], skill, skilllevel, false,true);
                    }
                    j++;
                }
            }
        }

        // Captains after all skills, as in the animated sequence.
        for (int i = 0; i < battlecatselfList.Count; i++)
        {
            if (battlecatselfList[i].transform)
            {
                if (battlecatselfList[i].getCaptain() > 0)
                {
                    UseCaptain(battlecatselfList[i]);
                }
            }
            if (battlecatthemList[i].transform)
            {
                if (battlecatthemList[i].getCaptain() > 0)
                {
                    UseCaptain(battlecatthemList[i]);
                }
            }
        }

        // Round three scoring without popups; only selfMVPCat is updated here, MVPCat and
        // hisMVPCat keep their earlier values.
        List<CatBattle> personList = new List<CatBattle>();
        foreach (CatBattle cb in battlecatselfList)
        {
            personList.Add(cb);
        }
        foreach (CatBattle cb in battlecatthemList)
        {
            personList.Add(cb);
        }
        personList = GameManager.SortBattleCat(personList, personality);
        int i1 = 0;
        foreach (CatBattle cb in personList)
        {
            if (cb.selfcat)
            {
                selfMVPCat = cb;
                if (cb.isMainPersonality(personality))
                {
                    selfscore += cb.getMoeFinal(personality);
                }
                else
                {
                    selfscore += cb.getMoe(personality);
                }
            }
            else
            {
                if (cb.isMainPersonality(personality))
                {
                    themscore += cb.getMoeFinal(personality);
                }
                else
                {
                    themscore += cb.getMoe(personality);
                }
            }
            i1++;
        }
        // A single panel update carries the final totals of all three rounds.
        FightOperationPanel.GetInstance().SetScore(selfscore, themscore);
        mono.StartCoroutine(endBattle(true));
    }

    /// <summary>
    /// Applies a captain bonus: the cat's captain value is a percentage of its own side's current
    /// score. For captain 10 and selfscore 350, add is 35.0 and 35 is added; the effect and name
    /// come from skill record 21.
    /// </summary>
    private void UseCaptain(CatBattle cb)
    {
        SoundManager.GetInstance().PlaySound(cb.GetCatInfo().soundname);
        CatSkillInfo skill = DataManager.GetInstance().GetCatSkill(21);
        // SkillFx spawns an effect only for ids 13 to 20, so a record whose id is 21 spawns
        // nothing and the popups get flag 0.
        bool e = SkillFx(skill.id, cb.head.position, cb.selfcat);
        if (e)
        {
            UIControl.GetInstance().InitSkill(cb.head.position, skill.skillname, 1);
        }
        else
        {
            UIControl.GetInstance().InitSkill(cb.head.position, skill.skillname, 0);
        }
        float add = 0;
        if (cb.selfcat)
        {
            // The bonus is computed from the score before adding, so a side with 0 points gains
            // nothing.
            add = cb.getCaptain() * 0.01f * selfscore;
            selfscore += Mathf.FloorToInt(add);
        }
        else
        {
            add = cb.getCaptain() * 0.01f * themscore;
            themscore += Mathf.FloorToInt(add);
        }
        UIControl.GetInstance().InitGetScore(cb.head.position, Mathf.FloorToInt(add), false, e?1:0);
    }

    /// <summary>
    /// Spawns the pooled effect "Catskill" plus the id at the position, for example "Catskill15",
    /// only for ids 13 to 20; it returns true only when an effect was actually spawned, which the
    /// callers use as the popup style flag.
    /// </summary>
    private bool SkillFx(int id, Vector3 pos,bool self)
    {
        if (id >= 13 && id <= 20) {
            //需要播放技能特效了~
            Transform fx = FxManager.GetInstance().pool.Spawn("Catskill" + id);
            if (fx) {
                fx.position = pos;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies one skill and returns whether it was processed. The first nonzero stat in the order
    /// addall, beautiful, handsome, cute, clever, meek picks the personality, and its sign decides
    /// buff or debuff; each level above 1 moves the value further by add in that direction. For
    /// beautiful -20, add 5 and lv 3 the effect is -20 + 2*(-1)*5 = -30; for addall 10, add 2 and
    /// lv 4 it is 16.
    /// </summary>
    private bool UseSkill(CatBattle cb, CatSkillInfo skill,int lv, bool self,bool quick)
    {
        // Skills with addrandom or nomagic set are not handled here and leave the scores
        // untouched.
        if (skill.addrandom > 0 || skill.nomagic > 0)
        {
            return false;
        }
        bool e = false;
        // In quick mode no effect or name popup is shown, so e stays false for the score popups.
        if (!quick)
        {
            e = SkillFx(skill.id, cb.head.position, cb.selfcat);
            if (e)
            {
                UIControl.GetInstance().InitSkill(cb.head.position, skill.skillname, 1);
            }
            else
            {
                UIControl.GetInstance().InitSkill(cb.head.position, skill.skillname, 0);
            }
        }
        bool compansate = false;
        // If every stat is zero the personality stays NONE and compansate stays false: targets are
        // still drawn from the other side, no score changes, and the method still returns true.
        SkillPersonality personal = SkillPersonality.NONE;
        float skilleffect = 0;
        if (skill.addall != 0)
        {
            compansate = skill.addall > 0;
            personal = SkillPersonality.ALL;
            skilleffect = skill.addall + (lv-1) * (skill.addall > 0 ? 1 : -1) * skill.add;
        }
        else if (skill.beautiful != 0)
        {
            compansate = skill.beautiful > 0;
            personal = SkillPersonality.BEAUTIFUL;
            skilleffect = skill.beautiful + (lv - 1) * (skill.beautiful > 0 ? 1 : -1) * skill.add;
        }
        else if (skill.handsome != 0)
        {
            compansate = skill.handsome > 0;
            personal = SkillPersonality.HANDSOME;
            skilleffect = skill.handsome + (lv - 1) * (skill.handsome > 0 ? 1 : -1) * skill.add;
        }
        else if (skill.cute != 0)
        {
            compansate = skill.cute > 0;
            personal = SkillPersonality.CUTE;
            skilleffect = skill.cute + (lv - 1) * (skill.cute > 0 ? 1 : -1) * skill.add;
        }
        else if (skill.clever != 0)
        {
            compansate = skill.clever > 0;
            personal = SkillPersonality.CLEVER;
            skilleffect = skill.clever + (lv - 1) * (skill.clever > 0 ? 1 : -1) * skill.add;
        }
        else if (skill.meek != 0)
        {
            compansate = skill.meek > 0;
            personal = SkillPersonality.MEEK;
            skilleffect = skill.meek + (lv - 1) * (skill.meek > 0 ? 1 : -1) * skill.add;
        }

        List<CatBattle> ABC = new List<CatBattle>();
        List<int> DEF = new List<int>();

        List<CatBattle> ABCD = new List<CatBattle>();
        // Buffs draw targets from the caster's own side and debuffs from the other side; self is
        // the caster's side.
        if (self)
        {
            if (compansate)
            {
                ABCD = battlecatselfList;
            }
            else
            {
                ABCD = battlecatthemList;
            }
        }
        else
        {
            if (compansate)
            {
                ABCD = battlecatthemList;
            }
            else
            {
                ABCD = battlecatselfList;
            }
        }
		List<int> lightlist = new List<int>();
        // Every occupied seat in the pool gets skillcount reset to 1 and its seat number 1 to 5
        // collected as a candidate.
        for (int i = 0; i < ABCD.Count; i++)
        {
            if (ABCD[i].transform)
            {
                ABCD[i].skillcount = 1;
                DEF.Add(i + 1);
				lightlist.Add(i + 1);
            }
        }
        // A single-target buff always targets the caster itself. Otherwise targets are drawn at
        // random without repeats; once the candidates run out, each extra pick adds 1 to
        // skillcount of an already chosen target, so 7 picks over 5 occupied seats choose all five
        // and add two extra hits.
        if (compansate && skill.targetnum == 1)
        {
            ABC.Add(cb);
        }
        else
        {
            for (int i = 0; i < skill.targetnum; i++)
            {
                if (DEF.Count > 0)
                {
                    int rnd = Random.Range(0, DEF.Count);
                    ABC.Add(ABCD[DEF[rnd] - 1]);
                    DEF.RemoveAt(rnd);
                }
                else
                {
                    ABC[Random.Range(0, ABC.Count)].skillcount++;
                }
            }
        }
        foreach (CatBattle target in ABC)
        {
            if (personal != SkillPersonality.NONE)
            {
                // Buffs add a percentage of the target's own moe for the skill's personality, once
                // per target regardless of skillcount: moe 80 with effect 16 gives floor(12.8) =
                // 12.
                if (skilleffect > 0)
                {
                    int v = Mathf.FloorToInt(target.getMoe(personal) * Mathf.Abs(skilleffect) * 0.01f);
                    if (!quick)
                    {
                        UIControl.GetInstance().InitGetScore(target.head.position, v, false, e ? 1 : 0);
                    }
                    if (target.selfcat)
                    {
                        selfscore += v;
                        if (!quick)
                        {
                            SetSelfLight(target.sit, "idle");
                        }
                    }
                    else
                    {
                        themscore += v;
                        if (!quick)
                        {
                            SetThemLight(target.sit, "idle");
                        }
                    }
                    
                }
                else
                {
                    // The target resists with a chance of getNoMagic percent, since rnd is 0 to
                    // 99; a value of 30 blocks about 30 of 100 casts and a resisted hit changes no
                    // score.
                    int rnd = Random.Range(0, 100);
                    if (rnd < target.getNoMagic())
                    {
                        if (!quick)
                        {
                            SkillFx(20, cb.head.position, target.selfcat);
                            UIControl.GetInstance().InitSkill(target.head.position, "免疫", 0);
                        }
                    }
                    else
                    {
                        // The loss is based on the caster's moe for the skill's personality,
                        // capped at the caster's getMoeFinal for the battle's personality, then
                        // multiplied by the target's hit count. Caster moe 200 with effect 30
                        // gives 60; a cap of 50 lowers it to 50; two hits make 100 taken from the
                        // target's side.
                        int v = Mathf.FloorToInt(cb.getMoe(personal) * Mathf.Abs(skilleffect) * 0.01f);
                        if (v > cb.getMoeFinal(personality))
                        {
                            v = cb.getMoeFinal(personality);
                        }
                        v *= target.skillcount;
                        if (!quick)
                        {
                            UIControl.GetInstance().InitLoseScore(target.head.position, v, true);
                        }
                        
                        if (target.selfcat)
                        {
                            selfscore -= v;
                            if (!quick)
                            {
                                SetSelfLight(target.sit, getPersonalityLight(personal));
                            }
                        }
                        else
                        {
                            themscore -= v;
                            if (!quick)
                            {
                                SetThemLight(target.sit, getPersonalityLight(personal));
                            }
                        }
                    }
                }
            }
        }
        // Both totals are clamped after every skill, so a side never shows a negative score.
        if (selfscore < 0)
        {
            selfscore = 0;
        }
        if (themscore < 0)
        {
            themscore = 0;
        }
        // True for every skill that reached this point, including immune hits or no personality,
        // which makes the callers pause as if it acted.
        return true;
    }

    /// <summary>
    /// black picks grey; false restores white.
    /// </summary>
    private void SetBackgroundColor(bool black)
    {
        for (int i = 0; i < background.Length; i++)
        {
            if (black)
            {
                background[i].color = Color.grey;
            }
            else
            {
                background[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// idx 1 to 5 lights that seat's table, 6 lights all, and any other value, such as 0, lights
    /// none. An unlit table plays "idle" and calls SetColor(false) on its seated cat, while a lit
    /// table only changes its animation; comparing the array reference with tableself picks which
    /// team list to use.
    /// </summary>
    private void SetTableColor(SkeletonAnimation[] tables, int idx)
    {
        for (int i = 0; i < tables.Length; i++)
        {
            if (i+1 == idx || idx == 6)
            {
                tables[i].state.SetAnimation(0, "idle2", true);
            }
            else
            {
                tables[i].state.SetAnimation(0, "idle", true);
                if (tables == tableself)
                {
                    if (battlecatselfList[i].transform)
                    {
                       battlecatselfList[i].SetColor(false);
                    }
                }
                else
                {
                    if (battlecatthemList[i].transform)
                    {
                        battlecatthemList[i].SetColor(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the same debuff animation for every personality.
    /// </summary>
    private string getPersonalityLight(SkillPersonality personal)
    {
        return "debuff_B";
    }
    /// <summary>
    /// idx 0 resets all five self seats to "idle2" and calls SetColor(true), ignoring anim. idx 1
    /// to 5 affects only that seat and 6 affects all: an occupied seat plays anim unless it is
    /// empty and calls SetColor(false), an empty seat goes to "idle2", and seats not selected keep
    /// their state.
    /// </summary>
    private void SetSelfLight(int idx,string anim)
    {
        if (idx == 0)
        {
            for (int i = 0; i < lightthems.Length; i++)
            {
                tableself[i].state.SetAnimation(0, "idle2", true);
                if (battlecatselfList[i].transform)
                {
                    battlecatselfList[i].SetColor(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < lightself.Length; i++)
            {
                if (i + 1 == idx || idx == 6)
                {
                    if (battlecatselfList[i].transform)
                    {
                        if (anim != string.Empty)
                        {
                            tableself[i].state.SetAnimation(0, anim, true);
                        }
                        if (battlecatselfList[i].transform)
                        {
                            battlecatselfList[i].SetColor(false);
                        }
                    }
                    else
                    {
                        tableself[i].state.SetAnimation(0, "idle2", true);
                        if (battlecatselfList[i].transform)
                        {
                            battlecatselfList[i].SetColor(true);
                        }
                    }
                }
                else
                {
                    
                }
            }
        }
    }

    /// <summary>
    /// Same rules as SetSelfLight, applied to the opponent's tables and cats.
    /// </summary>
    private void SetThemLight(int idx, string anim)
    {
        if (idx == 0)
        {
            for (int i = 0; i < lightthems.Length; i++)
            {
                tablethems[i].state.SetAnimation(0, "idle2", true);
                if (battlecatthemList[i].transform)
                {
                    battlecatthemList[i].SetColor(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < lightthems.Length; i++)
            {
                if (i + 1 == idx || idx == 6)
                {
                    if (battlecatthemList[i].transform)
                    {
                        if (anim != string.Empty)
                        {
                            tablethems[i].state.SetAnimation(0, anim, true);
                        }
                        if (battlecatthemList[i].transform)
                        {
                            battlecatthemList[i].SetColor(false);
                        }
                    }
                    else
                    {
                        tablethems[i].state.SetAnimation(0, "idle2", true);
                        if (battlecatthemList[i].transform)
                        {
                            battlecatthemList[i].SetColor(true);
                        }
                    }
                }
                else
                {
                    
                }
            }
        }
    }

    /// <summary>
    /// Leaves the fight: shows the outside scene and UI, hides the battle root, restores the saved
    /// game mode, cancels coroutines and unloads the battle scene. sceneobj is only set by
    /// StartFight, so this must follow a StartFight call.
    /// </summary>
    public void StopFight()
    {
        sceneobj.SetActive(true);
        fightstart = false;
        transform.gameObject.SetActive(false);
        GameManager.gamemode = GoFightType;
        UIControl.GetInstance().ShowUI();
        AccountPanel.GetInstance().ShowUI();
        // This lookup succeeds only because sceneobj was reactivated above; GameObject.Find does
        // not return inactive objects.
        GameObject.Find("GameObject").SetActive(true);
        // Cancelling here keeps a running battle or endBattle from touching objects of the scene
        // unloaded next.
        mono.StopAllCoroutines();
        SceneManager.UnloadScene("battle");
        // Once the normal guide has passed step 3 and the house is not unlocked, the match panels
        // close and the cat upgrade guide prefab is created under the UI root; its transform is
        // assigned before its Init runs.
        if ((int)Guide.GetInstance().getCurrentNormalGuide() >3 && !DataManager.GetInstance().catsavedata.account.unlockhouse)
        {
            MatchReadyPanel.GetInstance().Show(false);
            MatchPanel.GetInstance().Show(false);
            OutSideOperationPanel.GetInstance().menu.Up(true, true);
            GameObject g1 = Resources.Load("Prefabs/Guide/GuideUpdateCat") as GameObject;
            GameObject g2 = Object.Instantiate(g1, UIControl.GetInstance().transform) as GameObject;
            g2.SetActive(true);
            g2.transform.localPosition = new Vector3(0,0,-1800);
            g2.transform.localScale = Vector3.one;
            GuideUpdateCat.GetInstance().transform = g2.transform;
            GuideUpdateCat.GetInstance().Init();
        }
    }

    /// <summary>
    /// Loads the battle scene additively and only lets it activate after a visible progress ramp.
    /// Unity reports at most 0.9 progress while activation is held, so the first loop waits for 0.9
    /// while stepping displayProgress by 0.01 per fixed update without passing the real value.
    /// </summary>
    private IEnumerator loadbattleAsysn()
    {
        yield return new WaitForSeconds(0.5f);
        Asyn = SceneManager.LoadSceneAsync("battle", LoadSceneMode.Additive);
        Asyn.allowSceneActivation = false;
        while (Asyn.progress < 0.9f) {
           
            while (displayProgress < Asyn.progress)
            {
                displayProgress += 0.01f;
                if (displayProgress > Asyn.progress)
                {
                    displayProgress = Asyn.progress;
                }
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
        }
        // From 0.9 the last part climbs by 0.007 per fixed update, which takes 15 steps to reach
        // 1, followed by one more second.
        while (displayProgress < 1)
        {
            displayProgress += 0.007f;
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(1f);
        // Only now can the load complete and the scene's objects come up.
        Asyn.allowSceneActivation = true;
    }
}
