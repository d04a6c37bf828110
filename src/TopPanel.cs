/*
 * Drives the ranking-challenge panel. Init looks up its child widgets once; the panel then fills
 * the five rank slots, the player's own rank and team, the theme label and the rules/reward pages,
 * and routes clicks and TV-remote focus changes through OnClick, tvonchoose and onchooseotherbtn.
 * FightWithOther spends one attempt from FightTotalCount and stores the opponent in onFightData,
 * which FightWin then compares against to update the best rank and either swap positions locally
 * or ask the server. updata accumulates Time.deltaTime across calls and resets the daily and
 * weekly reward flags when the saved reset times pass. Several refresh methods return early until
 * Init has run, so Init (directly or through Show or openLocalTopRank) must come first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;


public class TopPanel : PanelBase 
{

    
    /// <summary>
    /// Set at the start of Init and checked by most public refresh methods, so calls made before
    /// Init become no-ops instead of touching null widget references.
    /// </summary>
    public bool hasInit = false;
    UILabel times;
    /// <summary>
    /// The player's own rank entry, taken either from the server list in RefreshRightRank or from
    /// saved account data in RefreshLocalRightRank; FightWin compares its rankPosition with the
    /// opponent's.
    /// </summary>
    public OneRankData MyData;
    /// <summary>
    /// Opponent of the fight started in FightWithOther; FightWin reads it to decide whether the win
    /// improves the player's rank.
    /// </summary>
    public OneRankData onFightData;

    /// <summary>
    /// While true, FightWithOther starts no fight and spends no attempt.
    /// </summary>
    public bool isGetRefreshData = false;

    private GameObject showTeam;
    private UILabel showTeamPower;
    private UILabel showTeamBestPos1;
    private UILabel showTeamBestPos2;

    GameObject freshBtn;

    GameObject TopRulePanel;
    GameObject helpBtn;

    GameObject RuleScrollbar;
    GameObject RuleScrollView;
    GameObject Ruleshangbtn;
    GameObject Rulexiabtn;

    /// <summary>
    /// Local y of the rules scroll view captured in Init; page offsets in RuleScrollViewRun are
    /// added to this baseline.
    /// </summary>
    private float RuleScrollViewY = 0.0f;
    /// <summary>
    /// Current rules page, 0 being the top; ruleUpBtn and ruleDownBtn step it by one.
    /// </summary>
    private int RuleScrollViewIndex = 0;

    private UILabel myranknum;
    private UILabel mybestranknum;
    private UILabel myfightingLabel;
    /// <summary>
    /// Top-ten data cached by RefreshLeftRank and handed to MengZhuPanel when mengzhubtn is
    /// clicked.
    /// </summary>
    private Dictionary<int, OneRankData> tenTopRankListData = new Dictionary<int, OneRankData>();
    public GameObject guizebtn;
    public GameObject mengzhubtn;
    public GameObject jianglibtn;
    /// <summary>
    /// The five right-hand rank slots, in screen order; the list position plus one is the slot
    /// number used by refreshChoose and refreshShowTeam.
    /// </summary>
    private List<TopRankList> myranklist = new List<TopRankList>();
    /// <summary>
    /// Six theme labels, at most one of which RefreshTheme keeps active.
    /// </summary>
    private List<GameObject> themes = new List<GameObject>();
    private MonoComponent mono;
    /// <summary>
    /// Handle of the pending WaitForTimes run, kept so a new scroll can stop the previous one
    /// before starting its own.
    /// </summary>
    private Coroutine ruleWaitCoroutine;

    public TopPanel()
    {

    }

    /// <summary>
    /// One shared instance created when the class is first used; GetInstance always returns this
    /// same object.
    /// </summary>
    private static TopPanel _instance = new TopPanel();

    public static TopPanel GetInstance()
    {

        return _instance;
    }

    private rulePanel rulePanelScript ;
    /// <summary>
    /// Each inner array is {reward type, target id, count}; myReward2 fills the day reward row and
    /// myReward3 the week row in initTopRulePanel, which shows at most three entries of each.
    /// </summary>
    public int[][] myReward2 = new int[][] { new int[] { 1, 0, 5000 }, new int[] { 12, 0, 10 }, new int[] { 11, 0, 3 } };
    public int[][] myReward3 = new int[][] { new int[] { 12, 0, 50 }, new int[] { 2, 0, 3 }, new int[] { 10, 0, 3 } };

    /// <summary>
    /// teamPos holds the five anchor objects for the player's team; teamCat holds the pooled cat
    /// instances currently spawned at those anchors so they can be despawned on the next refresh.
    /// </summary>
    GameObject[] teamPos = new GameObject[5];
    Transform[] teamCat = new Transform[5];

    /// <summary>
    /// Finds and wires every child widget, so it must run before any method that touches them; the
    /// hasInit guard makes repeated calls return at once.
    /// </summary>
    public void Init()
    {
        Debug.Log("TopPanel ~~~~~~~~~~~~~~ init");

        if (!hasInit)
        {
            hasInit = true;
        }
        else
        {
            return;
        }

        // mono hosts the coroutines started by RuleScrollViewRun, because the rule page timing
        // needs a component to run on.
        mono = transform.GetComponent<MonoComponent>();

        guizebtn = transform.FindChild("OtherBtn/guizebtn").gameObject;
        mengzhubtn = transform.FindChild("OtherBtn/mengzhubtn").gameObject;
        jianglibtn = transform.FindChild("OtherBtn/jianglibtn").gameObject;

        guizebtn.GetComponent<UIEventListener>().onClick += OnClick;
        mengzhubtn.GetComponent<UIEventListener>().onClick += OnClick;
        jianglibtn.GetComponent<UIEventListener>().onClick += OnClick;

        // tvonchoose is set for the three side buttons and freshBtn so that moving focus onto any
        // of them hides every rank slot's challenge button.
        guizebtn.transform.GetComponent<TVBtn>().tvonchoose = onchooseotherbtn;
        mengzhubtn.transform.GetComponent<TVBtn>().tvonchoose = onchooseotherbtn;
        jianglibtn.transform.GetComponent<TVBtn>().tvonchoose = onchooseotherbtn;

        TopRulePanel = transform.FindChild("TopRulePanel").gameObject;
        TopRulePanel.transform.FindChild("CloseBtn_1").transform.GetComponent<UIEventListener>().onClick += OnClick;

        RuleScrollView = TopRulePanel.transform.FindChild("Scroll View").gameObject;
        RuleScrollViewY = RuleScrollView.transform.localPosition.y;
        RuleScrollbar = TopRulePanel.transform.FindChild("scrollbar").gameObject;
        Ruleshangbtn = TopRulePanel.transform.FindChild("shangbtn").gameObject;
        Rulexiabtn = TopRulePanel.transform.FindChild("xiabtn").gameObject;
        // rulePanelScript gets the rule panel transform before its Init call, then its page value
        // and update interval are set.
        rulePanelScript = new rulePanel();
        rulePanelScript.transform = transform.FindChild("TopRulePanel").transform;
        rulePanelScript.Init();
        rulePanelScript.SetPageValue(0.35f);
        rulePanelScript.setUpdate(0.1f);

        helpBtn = transform.FindChild("helpBtn").gameObject;
        helpBtn.transform.GetComponent<UIEventListener>().onClick += OnClick;

        transform.FindChild("CloseBtn").GetComponent<UIEventListener>().onClick += OnClick;

        themes.Clear();
        // Exactly six theme labels are expected under "theme"; all start hidden until RefreshTheme
        // picks one.
        for (int i = 0; i < 6; ++i)
        {
            GameObject go = transform.FindChild("theme").FindChild("Label_" + (i + 1)).gameObject;
            themes.Add(go);
            themes[i].SetActive(false);
        }

        times = transform.FindChild("challenge").FindChild("Label_2").GetComponent<UILabel>();
        freshBtn = transform.FindChild("challenge").FindChild("freshBtn").gameObject;
        freshBtn.transform.GetComponent<UIEventListener>().onClick += OnClick;
        freshBtn.transform.GetComponent<TVBtn>().tvonchoose = onchooseotherbtn;

        showTeam = transform.FindChild("showTeam").gameObject;
        showTeam.SetActive(false);
        showTeamPower = showTeam.transform.FindChild("Label_2").GetComponent<UILabel>();
        showTeamBestPos1 = showTeam.transform.FindChild("Label_3").GetComponent<UILabel>();
        showTeamBestPos2 = showTeam.transform.FindChild("Label_4").GetComponent<UILabel>();

        for (int i = 0; i < CatTeams.Length; ++i)
        {
            CatTeams[i] = showTeam.transform.FindChild("Cat_" + (i + 1)).gameObject;
        }

        // Builds the five rank slots and places them in a column at x 297 with y = 130 - 83*i,
        // which gives y values of 130, 47, -36, -119 and -202.
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = transform.FindChild("myranklist").FindChild("myranklist_" + (i + 1)).gameObject;
            TopRankList rankpanel = new TopRankList();
            go.transform.localPosition = new Vector3(297, 130 - 83 * i, 0);
            rankpanel.transform = go.transform;
            // Each slot starts hidden and is shown only when a refresh gives it data.
            rankpanel.Init(0);
            rankpanel.Show(false);
            rankpanel.transform.GetComponent<UIEventListener>().onClick += OnClick;
            rankpanel.transform.GetComponent<TVBtn>().tvonchoose = tvonchoose;
            myranklist.Add(rankpanel);
        }
        myranknum = transform.FindChild("Background/Sprite_myrank/Label_1").GetComponent<UILabel>();
        mybestranknum = transform.FindChild("Background/Sprite_myrank1/Label_1").GetComponent<UILabel>();
        myfightingLabel = transform.FindChild("Background/Label_t").GetComponent<UILabel>();

        for (int i = 0; i < 5; ++i)
        {
            teamPos[i] = transform.FindChild("teamPos/pos" + (i + 1)).gameObject;
        }

        // The rules page reward rows are built once here from myReward2, myReward3 and the loaded
        // rank reward table.
        initTopRulePanel();

        TopRewardPanel.GetInstance().RefHasReward();
       

    }

    /// <summary>
    /// Runs Init lazily, so showing the panel before any explicit Init still wires the widgets
    /// first.
    /// </summary>
    public override void Show(bool b)
    {
        if (!hasInit)
        {
            Init();
        }
        base.Show(b);
        
    }

    /// <summary>
    /// Focus callback for the non-rank buttons: it hides every slot's challengeBtn so that no
    /// challenge button stays visible once focus leaves the rank list.
    /// </summary>
    public void onchooseotherbtn(object obj)
    {
        if (!hasInit)
        {
            return;
        }

        for (int i = 0; i < myranklist.Count; ++i)
        {
            if (myranklist[i].transform != null)
            {
                myranklist[i].transform.FindChild("challengeBtn").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Icon holders in the showTeam popup; refreshShowTeam fills them from index 0 with only the
    /// valid cats, so gaps in a team do not leave empty holders.
    /// </summary>
    GameObject[] CatTeams = new GameObject[5];

    /// <summary>
    /// Scrolls the rules view to page index. A move toward a larger index while the scrollbar is
    /// already at 1 hides Rulexiabtn and stops; a move toward a smaller index while it is at 0, or
    /// any negative index, hides Ruleshangbtn and stops. Otherwise a spring moves the panel to
    /// baseline + clip height * 0.9 * index (clip height 400, index 2 gives baseline + 720).
    /// </summary>
    void RuleScrollViewRun(int index)
    {
        if (RuleScrollbar != null)
        {
            UIScrollBar scro = RuleScrollbar.transform.FindChild("Sprite_s").GetComponent<UIScrollBar>();
            if (RuleScrollViewIndex < index && scro.value >= 1.0f)
            {
                Rulexiabtn.SetActive(false);
                return;
            }
            if ((RuleScrollViewIndex > index && scro.value <= 0.0f) || index < 0)
            {
                Ruleshangbtn.SetActive(false);
                return;
            }

            UIPanel mPanel = RuleScrollView.GetComponent<UIPanel>();
            Vector4 tempcr = mPanel.finalClipRegion;
            Vector3 movePos = new Vector3(mPanel.transform.localPosition.x, RuleScrollViewY + tempcr.w * 0.9f * index, mPanel.transform.localPosition.z);
            SpringPanel.Begin(mPanel.cachedGameObject, movePos, 8.0f);
            RuleScrollViewIndex = index;
            // Only one WaitForTimes runs at a time: a pending one is stopped before the new one
            // starts.
            if (ruleWaitCoroutine != null)
            {
                mono.StopCoroutine(ruleWaitCoroutine);
            }
            ruleWaitCoroutine = mono.StartCoroutine(WaitForTimes(0.2f));
            // These visibility checks read the scrollbar before the spring has moved, so
            // WaitForTimes repeats them 0.2 seconds later.
            if (scro.value >= 1.0f)
            {
                Rulexiabtn.SetActive(false);
            }
            else
            {
                Rulexiabtn.SetActive(true);
            }
            if (RuleScrollViewIndex == 0)
            {
                Ruleshangbtn.SetActive(false);
            }
            else
            {
                Ruleshangbtn.SetActive(true);
            }

        }
    }

    /// <summary>
    /// After the given delay it re-applies the same two button-visibility rules that
    /// RuleScrollViewRun uses, this time against the scrollbar value at that moment.
    /// </summary>
    IEnumerator WaitForTimes(float timelength)
    {

        yield return new WaitForSeconds(timelength);
        UIScrollBar scro = RuleScrollbar.transform.FindChild("Sprite_s").GetComponent<UIScrollBar>();
        if (scro != null)
        {
            if (scro.value >= 1.0f)
            {
                Rulexiabtn.SetActive(false);
            }
            else
            {
                Rulexiabtn.SetActive(true);
            }
            if (RuleScrollViewIndex == 0)
            {
                Ruleshangbtn.SetActive(false);
            }
            else
            {
                Ruleshangbtn.SetActive(true);
            }

        }
          
    }


    void ruleUpBtn(object obj)
    {

        RuleScrollViewRun(RuleScrollViewIndex - 1);
    }

    void ruleDownBtn(object obj)
    {

        RuleScrollViewRun(RuleScrollViewIndex + 1);
    }


    /// <summary>
    /// Builds the reward icons on the rules page: the day and week rows come from the fixed
    /// myReward arrays, and the ranking rows come from DataManager's rankrewards. Slots with no
    /// data are hidden.
    /// </summary>
    void initTopRulePanel()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject item = TopRulePanel.transform.FindChild("Scroll View/UIGrid/day/dayreward01/item0" + (i + 1)).gameObject;
            if (i < myReward2.GetLength(0))
            {
                int rewardType1 = myReward2[i][0];
                int TargetID1 = myReward2[i][1];
                int Count1 = myReward2[i][2];
                itemRewardPanel myitemRewardPanel = new itemRewardPanel();
                myitemRewardPanel.Init(item.transform);
                nguisprite reward1 = GameManager.GetRewardTypeSprite((RewardType)rewardType1, TargetID1);
                // Reward type 4 is the only case that passes true as Refresh's last argument;
                // every other type passes false.
                if (rewardType1 == 4)
                {
                    myitemRewardPanel.Refresh(reward1, GameManager.GetRewardTypeName((RewardType)rewardType1, TargetID1), Count1, true);

                }
                else
                {
                    myitemRewardPanel.Refresh(reward1, GameManager.GetRewardTypeName((RewardType)rewardType1, TargetID1), Count1, false);
                }
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }

        }
        for (int i = 0; i < 3; i++)
        {
            GameObject item = TopRulePanel.transform.FindChild("Scroll View/UIGrid/week/dayreward01/item0" + (i + 1)).gameObject;
            if (i < myReward3.GetLength(0))
            {
                int rewardType1 = myReward3[i][0];
                int TargetID1 = myReward3[i][1];
                int Count1 = myReward3[i][2];
                itemRewardPanel myitemRewardPanel = new itemRewardPanel();
                myitemRewardPanel.Init(item.transform);
                nguisprite reward1 = GameManager.GetRewardTypeSprite((RewardType)rewardType1, TargetID1);
                if (rewardType1 == 4)
                {
                    myitemRewardPanel.Refresh(reward1, GameManager.GetRewardTypeName((RewardType)rewardType1, TargetID1), Count1, true);

                }
                else
                {
                    myitemRewardPanel.Refresh(reward1, GameManager.GetRewardTypeName((RewardType)rewardType1, TargetID1), Count1, false);
                }
                item.SetActive(true);
            }
            else
            {
                item.SetActive(false);
            }

        }


        // Up to ten ranking rows are built; rows past the end of rankrewards are hidden and
        // skipped.
        for (int i = 0; i < 10; i++)
        {
            GameObject item = TopRulePanel.transform.FindChild("Scroll View/UIGrid/paiming/reward0" + (i + 1)).gameObject;
            if (i >= DataManager.GetInstance().catdata.rankrewards.Count)
            {
                item.SetActive(false);
                continue;
            }
            else
            {
                item.SetActive(true);
            } 
            RankReward award =  DataManager.GetInstance().catdata.rankrewards[i];
            // The cast uses Unity's object-to-bool conversion, so rows without a "ranklabel" child
            // keep their items but get no label.
            if ((bool)item.transform.FindChild("ranklabel"))
            {
                UILabel lb = item.transform.FindChild("ranklabel").GetComponent<UILabel>();
                // Label rules: the first row shows a single rank, and the last row shows "above"
                // the previous row's TargetRank. A middle row shows a single rank when it directly
                // follows the previous row, otherwise the range (previous + 1) to its own rank.
                // For example, TargetRanks 1, 2, 5 give labels for rank 1, rank 2 and 3-5.
                if (i == 0)
                {
                    lb.text = "第"+ award.TargetRank + "名 :";
                }
                else if (i+1 == DataManager.GetInstance().catdata.rankrewards.Count)
                {
                    RankReward lastaward = DataManager.GetInstance().catdata.rankrewards[i - 1];
                    lb.text = "大于" + lastaward.TargetRank + "名 :";
                }
                else
                {
                    RankReward lastaward = DataManager.GetInstance().catdata.rankrewards[i - 1];
                    if (award.TargetRank == lastaward.TargetRank + 1)
                    {
                        lb.text = "第" + award.TargetRank + "名 :";
                    }
                    else
                    {
                        lb.text = (lastaward.TargetRank + 1).ToString()+"-"+ award.TargetRank.ToString() + " :";
                    }
                }
            }
            // RewardType, TargetID and Count are parallel lists indexed by j; only the first three
            // rewards of a rank can be shown.
            for (int j = 0; j < 3; j++)
            {
                GameObject itemreward = item.transform.FindChild("item0" + (j + 1).ToString()).gameObject;
                if (j < award.RewardType.Count)
                {
                    int rewardType1 = award.RewardType[j];
                    int TargetID1 = award.TargetID[j];
                    int Count1 = award.Count[j];
                    itemRewardPanel myitemRewardPanel = new itemRewardPanel();
                    myitemRewardPanel.Init(itemreward.transform);
                    nguisprite reward1 = GameManager.GetRewardTypeSprite((RewardType)rewardType1, TargetID1);
                    if (rewardType1 == 4)
                    {
                        myitemRewardPanel.Refresh(reward1, GameManager.GetRewardTypeName((RewardType)rewardType1, TargetID1), Count1, true);

                    }
                    else
                    {
                        myitemRewardPanel.Refresh(reward1, GameManager.GetRewardTypeName((RewardType)rewardType1, TargetID1), Count1, false);
                    }
                    itemreward.SetActive(true);
                }
                else
                {
                    itemreward.SetActive(false);
                }

            }
        }	
    }

    /// <summary>
    /// Starts at 7 so the first reset check happens after 3 seconds of accumulated time; after that
    /// it runs every 10 seconds.
    /// </summary>
    float updataTime = 7.0f;
    /// <summary>
    /// Reset check for reward flags, run off Time.deltaTime accumulated across calls. The daily
    /// part keeps Fight8pmTime as the next 20:00 boundary and clears reward 01 when it passes. The
    /// weekly part clears reward 03 and the win count when the week containing FightWeekTime is
    /// over.
    /// </summary>
    public void updata()
    {
        updataTime += Time.deltaTime;
        if (updataTime >= 10)
        {
            updataTime = 0.0f;
            // A saved value of "0" means no time is stored yet, so a fixed past 20:00 time is
            // written, which triggers the reset branch below.
            if (DataManager.GetInstance().catsavedata.account.Fight8pmTime == "0")
            {
                DataManager.GetInstance().SetFight8pmTime(System.DateTime.Parse("2016-01-01 20:00:00").ToString());
            }
            if (DataManager.GetInstance().catsavedata.account.FightWeekTime == "0")
            {
                DataManager.GetInstance().SetFightWeekTime(System.DateTime.Parse("2016-01-01 12:00:00 AM").ToString());
            }


            System.DateTime decataclusmdt;
            // If parsing fails, the out value is DateTime.MinValue, so the elapsed time is huge
            // and the reset branch is taken.
            System.DateTime.TryParse(DataManager.GetInstance().catsavedata.account.Fight8pmTime, out decataclusmdt);
            System.DateTime currt = GetSeverTime.GetInstance().GetTime();
            System.DateTime leaveoutdt;
            System.DateTime.TryParse(DataManager.GetInstance().catsavedata.account.FightWeekTime, out leaveoutdt);
            System.TimeSpan ts = currt.Subtract(decataclusmdt);
            // At least 4 hours past the stored time, so it is moved to 20:00 of the current date.
            // For example, a stored 20:00 seen at 01:00 next day gives 5 hours, so the stored time
            // becomes 20:00 that day and the difference stays negative until then.
            if (ts.TotalHours >= 4)//8pm
            {
                string datestr1 = currt.ToString("yyyy-MM-dd") + " 20:00:00";
                DataManager.GetInstance().SetFight8pmTime(System.DateTime.Parse(datestr1).ToString());
                DataManager.GetInstance().SetFightTakeReward01(0);
                if (hasInit)
                {
                    RefreshAwardBtn();
                }
                JiangliPanel.GetInstance().RefTopRed();
            }
            else if (ts.TotalHours > 0 && ts.TotalHours < 4 && currt.Hour >= 20)
            {
                System.DateTime nextday = currt.AddDays(1);
                string datestr1 = nextday.ToString("yyyy-MM-dd") + " 20:00:00";
                DataManager.GetInstance().SetFight8pmTime(System.DateTime.Parse(datestr1).ToString());
                DataManager.GetInstance().SetFightTakeReward01(0);
                if (hasInit)
                {
                    RefreshAwardBtn();
                }
                JiangliPanel.GetInstance().RefTopRed();
            }
            // Converts the day of week so Monday is 1 and Sunday is 7; adding it minus one to the
            // elapsed days measures time from the Monday of the stored week.
            int myweekday8 = System.Convert.ToInt32(leaveoutdt.DayOfWeek);
            if (myweekday8 == 0)
            {
                myweekday8 = 7;
            }
            System.TimeSpan routs = currt.Subtract(leaveoutdt);
            // Resets once a full Monday-based week has passed. For example, a stored Wednesday
            // midnight (day 3) resets when 5 days have elapsed, at the next Monday midnight. The
            // new stored time is midnight of the current date.
            if (routs.TotalDays + myweekday8 - 1 >= 7)//覆盖全部周
            {
                string datestr1 = currt.ToString("yyyy-MM-dd") + " 12:00:00 AM";
                DataManager.GetInstance().SetFightWeekTime(System.DateTime.Parse(datestr1).ToString());
                DataManager.GetInstance().SetFightTakeReward03(0);
                DataManager.GetInstance().SetFightPeopleWinCount(0);
                if (hasInit)
                {
                    RefreshAwardBtn();
                }
                JiangliPanel.GetInstance().RefTopRed();
            }
        }
    }

    /// <summary>
    /// Refreshes both the reward panel's buttons and this panel's attempt counter, but only after
    /// Init, because RefreshTimes writes to widgets found there.
    /// </summary>
    public void RefreshAwardBtn()
    {
        if(!hasInit)
        {
            return;
        }
        TopRewardPanel.GetInstance().RefreshAwardBtn();
        RefreshTimes();

    }

    /// <summary>
    /// Refills the attempt count to 5 and clears reward flag 02 and the per-day fight count.
    /// </summary>
    public void RefreshTodayFight()
    {
        DataManager.GetInstance().SetFightTotalCount(5);
        DataManager.GetInstance().SetFightTakeReward02(0);
        DataManager.GetInstance().SetFightPeopleCount(0);
    }

    /// <summary>
    /// Shows the remaining attempts out of 5 using NGUI colour codes. While attempts remain, the
    /// refresh button and its Award_1 marker are hidden; at zero both are shown so more can be
    /// bought.
    /// </summary>
    public void RefreshTimes()
    {
        times.text = "[28A725]" + DataManager.GetInstance().catsavedata.account.FightTotalCount.ToString() + "[5F412A]/5";
        if (DataManager.GetInstance().catsavedata.account.FightTotalCount > 0)
        {
            freshBtn.SetActive(false);
            transform.FindChild("challenge").FindChild("Award_1").gameObject.SetActive(false);
        }
        else
        {
            freshBtn.SetActive(true);
            transform.FindChild("challenge").FindChild("Award_1").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Price of a refill: the first element is cast to CostType and the second is the amount.
    /// </summary>
    int[] refreshCost = {2, 20};
    /// <summary>
    /// Confirm callback of the purchase dialog. Unlike the check in buyTimes, this IsMoneyEnough
    /// call omits the false argument, and the attempt count is then set back to 5.
    /// </summary>
    void buyYes()
    {
        GameManager.IsMoneyEnough((CostType)refreshCost[0], refreshCost[1]);
        DataManager.GetInstance().SetFightTotalCount(5);
        // RefreshTimes is about to hide freshBtn because attempts are now above zero, so if it
        // holds TV focus, focus moves to the first rank slot first.
        if ( transform.GetComponent<ControlUITV>().nowBtn.gameObject == freshBtn)
        {
            transform.GetComponent<ControlUITV>().ChangeChooseBtn(myranklist[0].transform.GetComponent<TVBtn>());
        }
        RefreshTimes();
    }

    void buyNo()
    {
    }

    /// <summary>
    /// Opens a purchase dialog only when no attempts remain and the price is affordable; otherwise
    /// it shows a notice or, when money is short, does nothing here.
    /// </summary>
    public void buyTimes()
    { 
        if (DataManager.GetInstance().catsavedata.account.FightTotalCount > 0)
        {
            NoticePanel.GetInstance().Notice01("挑战次数未用完");
        }
        else if( GameManager.IsMoneyEnough((CostType)refreshCost[0], refreshCost[1], false) )
        {
            NoticePanel.GetInstance().Notice04(buyYes,buyNo, "确认购买挑战次数五次", (CostType)refreshCost[0], refreshCost[1]);
        }
 
    }

    /// <summary>
    /// Entry point for the offline ranking. Init comes first because RefreshTheme and the other
    /// refresh calls skip their work until it has run. Data is then loaded, the panel is shown, and
    /// it is registered with UIControl for TV navigation.
    /// </summary>
    public void openLocalTopRank()
    {
        if (!hasInit)
        {
            Init();
        }
        LocalTopRankData.GetInstance().GetLocalTopRankData();
        GetInstance().RefreshTheme();
        GetInstance().RefreshLocalRightRank(LocalTopRankData.GetInstance().LocalRankData);
        GetInstance().RefreshLeftRank(LocalTopRankData.GetInstance().LocalRankTopTenData);
        GetInstance().RefreshAwardBtn();
        GetInstance().Show(true);
        UIControl.GetInstance().AddPanelUITV(GetInstance().transform.gameObject);
    }

   /// <summary>
   /// Builds the player's own rank entry from saved account data, for the offline ranking where no
   /// server entry exists.
   /// </summary>
   public OneRankData getLocalMyData()
    {
        return new OneRankData
        {
            accountID = DataManager.GetInstance().catsavedata.account.userid,
            rankPosition = DataManager.GetInstance().catsavedata.account.LocalRankPos,
            nikName = DataManager.GetInstance().catsavedata.account.housename,
            totalPower = DataManager.GetInstance().getMoeTotal().ToString(),
            isMyself = true,
            catTeam = DataManager.GetInstance().getMyCats(),
            photo = DataManager.GetInstance().catsavedata.account.headicon,
        };
    }

    /// <summary>
    /// Fills slots in the enumeration order of RankData and numbers them from 1. RankData must hold
    /// no more entries than the five slots; slots past the last entry keep their previous state.
    /// </summary>
    public void RefreshLocalRightRank(Dictionary<int, OneRankData> RankData)
    {
        int index = 0;
        foreach (int key in RankData.Keys)
        {
            OneRankData value = RankData[key];
            myranklist[index].Show(true);
            myranklist[index].Reset(value);
            myranklist[index].setListIndex(index + 1);
            ++index;
        }
        MyData = getLocalMyData();
        refreshMyTopTeam(MyData);
    }
    /// <summary>
    /// Offline win handling: the saved position takes the opponent's position only if that is
    /// better (smaller). The enemy list is then rebuilt and the right list refreshed. The top-ten
    /// cache is reloaded only when the player's position is now within 1 to 10.
    /// </summary>
    public void LocalTopWin(OneRankData edata)
    {
        if (DataManager.GetInstance().catsavedata.account.LocalRankPos > edata.rankPosition)
        {
            DataManager.GetInstance().SetLocalRankPos(edata.rankPosition);
        }
        LocalTopRankData.GetInstance().ReEnemyList();
        GetInstance().RefreshLocalRightRank(LocalTopRankData.GetInstance().LocalRankData);

        if (DataManager.GetInstance().catsavedata.account.LocalRankPos > 0 && DataManager.GetInstance().catsavedata.account.LocalRankPos <= 10)
        {
            GetInstance().RefreshLeftRank(LocalTopRankData.GetInstance().LocalRankTopTenData);
        }
    }

    /// <summary>
    /// Maps the cat personality to one of the six theme labels (1 to 6, with NONE and RANDOM
    /// sharing 6) and activates only label index - 1. An unmatched value leaves index 0, which
    /// keeps the current labels unchanged.
    /// </summary>
    public void RefreshTheme()
    {
        if (!hasInit)
        {
            return;
        }
        int index = 0;
        switch (GameManager.CatCharacter)
        {
            case Personality.BEAUTIFUL:
                index = 1;
                break;
            case Personality.CLEVER:
                index = 2;
                break;
            case Personality.CUTE:
                index = 3;
                break;
            case Personality.HANDSOME:
                index = 4;
                break;
            case Personality.MEEK:
                index = 5;
                break;
            case Personality.NONE:
                index = 6;
                break;
            case Personality.RANDOM:
                index = 6;
                break;
        }
        if(index > 0)
        {
            for (int i = 0; i < themes.Count; ++i)
            {
                if(index -1 == i)
                {
                    themes[i].SetActive(true);
                }
                else
                {
                    themes[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only caches the data; it is displayed when mengzhubtn opens MengZhuPanel.
    /// </summary>
    public void RefreshLeftRank(Dictionary<int, OneRankData> RankData)
    {
        tenTopRankListData = RankData;
    }

    /// <summary>
    /// Fills the five slots from a server ranking keyed 0 to Count-1. The player's own entry goes
    /// into MyData instead of a slot. When there are 7 or more entries, key 2 is skipped; once five
    /// slots are used, the remaining keys are ignored; a missing key hides the slot at the current
    /// index.
    /// </summary>
    public void RefreshRightRank(Dictionary<int, OneRankData> RankData)
    {
        if(!hasInit)
        {
            return;
        }
        int index = 0;
        for( int i = 0; i < RankData.Count;i++)
        {
            OneRankData data;
            data = new OneRankData();
            if (RankData.TryGetValue(i, out data))
            {
                if (data.accountID != 0 && data.accountID == DataManager.GetInstance().catsavedata.account.userid)
                {
                    MyData = data;
                    continue;
                }
                else
                {
                    if (RankData.Count >= 7 && i == 2)
                    {
                        continue;
                    }
                    if (index > 4)
                    {
                        continue;
                    }
                    myranklist[index].Show(true);
                    myranklist[index].Reset(data);
                    myranklist[index].setListIndex(index + 1);
                    ++index;
                }
            }
            else
            {
                myranklist[index].Show(false);
                ++index;
            }
        }
        // An accountID of 0 means no own entry was found, so the team display is left alone and a
        // debug line is logged.
        if (MyData.accountID > 0)
        {
            refreshMyTopTeam(MyData);
        }
        else
        {
            WriteDebugLog.debuglog("没有找到自己的排名！！！！userid=" + DataManager.GetInstance().catsavedata.account.userid);
        }
    }

    /// <summary>
    /// Updates the rank labels and respawns the player's team models. The best rank shows TopOrder
    /// when it is set and better than the current rank (TopOrder 3 with current rank 8 shows 3;
    /// TopOrder 0 shows 8). catTeam is indexed against the five-element teamCat and teamPos arrays.
    /// </summary>
    public void refreshMyTopTeam(OneRankData mydata)
    {
        if (!hasInit)
        {
            return;
        }
        myranknum.text = mydata.rankPosition.ToString();
        myfightingLabel.text = mydata.totalPower.ToString();
        if (DataManager.GetInstance().catsavedata.account.TopOrder != 0 && DataManager.GetInstance().catsavedata.account.TopOrder < mydata.rankPosition)
        {
            mybestranknum.text = DataManager.GetInstance().catsavedata.account.TopOrder.ToString();
        }
        else
        {
            mybestranknum.text = mydata.rankPosition.ToString();
        }

        // Per-slot sorting order base: slot 0 renders at order 3, slot 1 at 2, then slots 2 to 4
        // at 4, 5 and 6, so the second slot is drawn behind the first.
        int[] pos = new int[] { 2, 1, 3, 4, 5 };
        for (int i = 0; i < mydata.catTeam.Count; ++i)
        {
            // The model spawned for this slot on an earlier refresh goes back to the pool before a
            // new one is made, so repeated refreshes do not pile up instances.
            if (teamCat[i] != null)
            {
                if (OutSide.GetInstance().pool.IsSpawned(teamCat[i]))
                {
                    OutSide.GetInstance().pool.Despawn(teamCat[i]);
                }
                teamCat[i] = null;
            }
            if (mydata.catTeam[i].id > 0 && mydata.catTeam[i].lv > 0)
            {
                CatInfo cat = DataManager.GetInstance().GetCat(mydata.catTeam[i].id);
                // The pool prefab name is "Cat0" followed by the id, so id 12 spawns "Cat012".
                string team = "Cat0" + mydata.catTeam[i].id;
                teamCat[i] = OutSide.GetInstance().pool.Spawn(team);
                teamCat[i].parent = transform;
                teamCat[i].position = teamPos[i].transform.position + new Vector3(0, cat.offsetY) * 0.2f;
                // The model is scaled by 65; when mirrow is false the x scale is negated to flip
                // it.
                if (cat.mirrow)
                {
                    teamCat[i].localScale = Vector3.one * 65;
                }
                else
                {
                    teamCat[i].localScale = new Vector3(-1, 1, 1) * 65;
                }

                SkeletonAnimation anim = teamCat[i].FindChild("Skeleton").GetComponent<SkeletonAnimation>();
                anim.GetComponent<Renderer>().sortingOrder = pos[i] + 1;
                anim.state.SetAnimation(0, cat.battleanims[0], true);
            }
        }

    }

    public void FightFail()
    {
    }

    /// <summary>
    /// Counts the win, then acts on rank only if the opponent held a better (smaller) position.
    /// TopOrder records the best position reached. The internal-network build swaps locally through
    /// LocalTopWin; otherwise the exchange is requested from the server with both account ids and
    /// the target position.
    /// </summary>
    public void FightWin()
    {
        WriteDebugLog.debuglog("赢了 ~~~~~~" + MyData.rankPosition + "     " + onFightData.rankPosition);
        DataManager.GetInstance().SetFightPeopleWinCount(DataManager.GetInstance().catsavedata.account.FightPeopleWinCount + 1);
        if (MyData.rankPosition > onFightData.rankPosition)
        {
            if (DataManager.GetInstance().catsavedata.account.TopOrder == 0 || DataManager.GetInstance().catsavedata.account.TopOrder > onFightData.rankPosition)
            {
                DataManager.GetInstance().SetTopOrder(onFightData.rankPosition);
            }
            if (GameManager.IsInternalNetworkPlatform)
            {
                LocalTopWin(onFightData);
            }
            else
            {
                requestFunction.GetInstance().exchangeRank(MyData.accountID, onFightData.accountID, onFightData.rankPosition);
            }
        }
        RefreshAwardBtn();

    }

    /// <summary>
    /// Starts a challenge against enemyRank. It needs at least one cat with id and level above 0
    /// among the first five team slots. While no battle is active and no refresh is pending, it
    /// either opens the purchase flow when attempts are used up, or spends one attempt, counts the
    /// fight and starts the battle.
    /// </summary>
    public void FightWithOther(OneRankData enemyRank)
    {
        int catnum = 0;
        for (int i = 0; i < 5; ++i)
        {
            if (DataManager.GetInstance().getMyCats()[i].id > 0 && DataManager.GetInstance().getMyCats()[i].lv > 0)
            {
                catnum++;
            }
        }
        if (catnum <= 0)
        {
            NoticePanel.GetInstance().Notice01("没有上阵猫咪");
            return;
        }
        if (!Battle.GetInstance().transform.gameObject.activeInHierarchy && !isGetRefreshData)
        {

            if (DataManager.GetInstance().catsavedata.account.FightTotalCount <= 0)
            {
                buyTimes();
                return;
            }
            DataManager.GetInstance().SetFightTotalCount(DataManager.GetInstance().catsavedata.account.FightTotalCount - 1);
            DataManager.GetInstance().SetFightPeopleCount(DataManager.GetInstance().catsavedata.account.FightPeopleCount + 1);
            RefreshAwardBtn();
            // Stored before the battle starts so FightWin can compare against this opponent.
            onFightData = enemyRank;
            Battle.GetInstance().StartFight(DataManager.GetInstance().getMyCats(), enemyRank.catTeam, GameManager.CatCharacter);
            if (!GameManager.IsInternalNetworkPlatform)
            {
                requestFunction.GetInstance().saveSelfRank();
            }

        }
    }


    /// <summary>
    /// Makes btn the initial TV focus when it carries a TVBtn; a null btn or one without TVBtn is
    /// ignored.
    /// </summary>
    public void selectSelf(GameObject btn)
    {
        if(btn == null)
        {
            return;
        }

        if( btn.transform.GetComponent<TVBtn>() != null )
        {
            transform.GetComponent<ControlUITV>().SetInitChooseBtn(btn.transform.GetComponent<TVBtn>());
        }
    }

    /// <summary>
    /// index is the one-based slot number; 0 or less hides the popup. The popup is moved to the
    /// slot's height and, for a filled entry, shows power, best rank (only for the player's own
    /// entry) and the valid cats compacted into the first icon holders. For a team of ids 5, 0, 7,
    /// holders 0 and 1 show cats 5 and 7.
    /// </summary>
    void refreshShowTeam(int index)
    {
        if(!hasInit)
        {
            return;
        }
        if (index <= 0)
        {
            showTeam.SetActive(false);
            return;
        }
        if (myranklist[index - 1] != null)
        {
            showTeam.transform.position = new Vector3(showTeam.transform.position.x, myranklist[index - 1].transform.position.y, 0);
        }
        OneRankData rank = myranklist[index - 1].myRank;
        // For an entry with accountID 0 the labels and icons keep their previous content, yet the
        // popup is still shown below.
        if (rank.accountID != 0)
        {
            showTeamPower.text = rank.totalPower;
            if (rank.accountID == DataManager.GetInstance().catsavedata.account.userid)
            {
                showTeamBestPos1.gameObject.SetActive(true);
                showTeamBestPos2.gameObject.SetActive(true);
                if (DataManager.GetInstance().catsavedata.account.TopOrder != 0 && DataManager.GetInstance().catsavedata.account.TopOrder < rank.rankPosition)
                {
                    showTeamBestPos2.text = DataManager.GetInstance().catsavedata.account.TopOrder.ToString();
                }
                else
                {
                    showTeamBestPos2.text = rank.rankPosition.ToString();
                }
            }
            else
            {
                showTeamBestPos1.gameObject.SetActive(false);
                showTeamBestPos2.gameObject.SetActive(false);
            }
            int catnum = 0;
            for (int i = 0; i < CatTeams.Length; ++i)
            {
                CatTeams[i].SetActive(false);
                if (i < rank.catTeam.Count && rank.catTeam[i].id != 0 && rank.catTeam[i].lv > 0)
                {

                    CatIconPanel myCatIconPanel = new CatIconPanel();
                    myCatIconPanel.transform = CatTeams[catnum].transform;
                    myCatIconPanel.Init();
                    myCatIconPanel.Reset(rank.catTeam[i]);
                    CatTeams[catnum].SetActive(true);
                    catnum++;
                }
            }
        }
        showTeam.SetActive(true);
    }

    /// <summary>
    /// Focus callback for rank slots. For a button under "myranklist", btnIndex is reduced by one
    /// and passed as refreshChoose's one-based slot number; any other button passes 0, which clears
    /// all challenge buttons and hides the popup.
    /// </summary>
    void tvonchoose(object obj)
    {
        TVBtn btn = (TVBtn)obj;
        if (btn != null && btn.transform.parent.gameObject.name == "myranklist")
        {
            refreshChoose(btn.btnIndex - 1);
        }
        else
        {
            refreshChoose(0);
        }
    }

    /// <summary>
    /// Shows the challenge button only on slot number index (1 to 5) and updates the team popup for
    /// that slot.
    /// </summary>
    void refreshChoose(int index)
    {
        for (int i = 0; i < 5; ++i)
        {
            if (i + 1 == index)
            {
                myranklist[i].setChallengeBtn(true);
            }
            else
            {
                myranklist[i].setChallengeBtn(false);
            }
        }
        refreshShowTeam(index);
    }

    /// <summary>
    /// The popup is visible exactly when the chosen button's name contains "rank_player".
    /// </summary>
    public void onChooseBtn(GameObject btn)
    {

        string k = (btn).name;
        string match = "rank_player";
        if (k.IndexOf(match) > -1)
        {
            showTeam.SetActive(true);
        }
        else
        {
            showTeam.SetActive(false);
        }
    }
    /// <summary>
    /// Dispatches clicks by object name. "buyTimes" and "freshBtn" both open the purchase flow,
    /// helpBtn and guizebtn both open the rules panel on page 0, and rank slot names "myranklist_1"
    /// to "myranklist_5" select that slot. Panels opened here are registered with UIControl, and
    /// closed ones are removed from it.
    /// </summary>
    void OnClick(GameObject obj)
    {

        if (obj.name == "CloseBtn")
        {
            transform.gameObject.SetActive(false);
            UIControl.GetInstance().ClosePanelUITV(GetInstance().transform.gameObject);


        }
        else if (obj.name == "buyTimes")
        {
            buyTimes();
        }
        else if (obj.name == "freshBtn")
        {
            buyTimes();
        }
        else if (obj.name == "helpBtn")
        {
            UIControl.GetInstance().AddPanelUITV(TopRulePanel);
            TopRulePanel.SetActive(true);
            rulePanelScript.pageTo(0);
        }
        else if (obj.name == "CloseBtn_1")
        {
            UIControl.GetInstance().ClosePanelUITV(TopRulePanel);
            TopRulePanel.SetActive(false);

        }
        else
        {
            for (int i = 0; i < 5; ++i)
            {
                if (obj.name == "myranklist_" + (i + 1).ToString())
                {
                    refreshChoose(i + 1);
                    break;
                }
            }

            if (obj.name == "guizebtn")
            {
                UIControl.GetInstance().AddPanelUITV(TopRulePanel);
                TopRulePanel.SetActive(true);
                rulePanelScript.pageTo(0);
            }
            if (obj.name == "mengzhubtn")
            {
                MengZhuPanel.GetInstance().Show(true);
                MengZhuPanel.GetInstance().refreshList(tenTopRankListData);
                UIControl.GetInstance().AddPanelUITV(MengZhuPanel.GetInstance().transform.gameObject);

            }
            if (obj.name == "jianglibtn")
            {
                TopRewardPanel.GetInstance().Show(true);
                TopRewardPanel.GetInstance().RefreshAwardBtn();
                UIControl.GetInstance().AddPanelUITV(TopRewardPanel.GetInstance().transform.gameObject);
            }
        }
    }
}
