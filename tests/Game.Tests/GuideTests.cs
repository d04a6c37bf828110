/*
 * Plays the whole first-run guide from a new save (guide: true), mostly by pressing Return, and
 * checks the step in guideList[0] and the save after each stage. The counts passed to Enter are
 * the presses each stage takes, so a change in one stage's length shifts every later assertion.
 * Waits cover timed events, Until covers the battle, and notices and rewards are closed by
 * clicking their buttons.
 */
using Xunit;

public class GuideTests
{
    /// <summary>
    /// The current step is entry 0 of guideList, read as a NormalGuideType.
    /// </summary>
    static NormalGuideType Step { get { return (NormalGuideType)Game.Account.guideList[0]; } }

    // Enter on the guide's current step, count times.
    static void Enter(int count)
    {
        // Each Return goes through Game.Key, which asserts the session answered with an empty
        // string.
        for (int i = 0; i < count; i++) Game.Key("Return");
    }

    static void ChangeScene(string menu, string button)
    {
        // menu is the scene's UI root and operation node, such as "OutSideUI/OutSideOperation",
        // because each scene has its own change-scene button.
        Game.Click("UI/" + menu + "/movement/ChangeSceneBtn");
        Game.Click("UI/Common/ChangeScenePanel/" + button);
    }

    [Fact]
    public void FirstRunGuideRunsToTheEnd()
    {
        using (new Game(guide: true))
        {
            Assert.Equal(NormalGuideType.GuideNickName, Step);
            Enter(2);
            // The two presses of the nickname step leave the house named.
            Assert.False(string.IsNullOrEmpty(Game.Account.housename));
            Assert.Equal(NormalGuideType.GuideBuyToy, Step);

            Enter(6);
            Assert.Equal(1, Game.Data_.GetToySave(1).lv);
            Assert.Equal(NormalGuideType.GuideBuyCat, Step);

            // Cat 10 comes after a few seconds; fed, it is adopted (notice), then joins the team.
            Game.Wait(6);
            Enter(4);
            Game.Wait(5);
            Game.Click("UI/NoticePanel/Notice03/OkBtn2");
            Enter(6);
            Assert.True(Game.Data_.GetCatSave(10).lv > 0);
            Assert.Equal(1, Game.Data_.getMyCatsCount());
            Assert.Equal(NormalGuideType.GuideBattle, Step);

            Enter(4);
            // The guided battle plays on its own; the remaining presses wait until its panel 5 is
            // shown.
            Game.Until(() => Game.Active("UI/GuideBattle(Clone)/5"));
            Enter(3);
            Assert.Equal(NormalGuideType.GuideUpdateCat, Step);
            string fight = "UI/FightUI/FightOperation/";
            // The battle can be won or lost, so the test waits for either end button and clicks
            // whichever one appeared.
            Game.Until(() => Game.Active(fight + "WinPanel/OverBtn") || Game.Active(fight + "LosePanel/OverBtn2"));
            Game.Click(Game.Active(fight + "WinPanel/OverBtn") ? fight + "WinPanel/OverBtn" : fight + "LosePanel/OverBtn2");

            Enter(5);
            Assert.Equal(1, Game.Data_.GetCatSave(10).friendshiplevel);
            Assert.Equal(NormalGuideType.GuideBuyFurn, Step);
            Game.Click("UI/NoticeReward/reward01/OkBtn");
            Assert.True(Game.Account.unlockhouse);

            ChangeScene("OutSideUI/OutSideOperation", "HouseBtn");
            Enter(4);
            Assert.Equal(1, Game.Data_.catsavedata.furnituresave.Find(f => f.id == 1).lv);
            Assert.Equal(NormalGuideType.GuidePutCat, Step);

            // Three cats to pick from: the second one, cat 14.
            Enter(3);
            Game.Click("UI/GuidePutCat(Clone)/4/Btn4_2");
            Enter(2);
            Assert.True(Game.Data_.GetCatSave(14).lv > 0);
            Assert.True(Game.Account.unlockgarden);
            // 150 goldfish at this point; the end of the guide brings it to 350.
            Assert.Equal(150, Game.Account.goldfish);
            Assert.Equal(NormalGuideType.GuideGarden, Step);
            Game.Click("UI/NoticeReward/reward01/OkBtn");

            ChangeScene("HouseUI/HouseOperation", "GardenBtn");
            Enter(7);
            Assert.Equal(1, Game.Account.fisherList[0]);
            Assert.Equal(1, Game.Account.gardenerList[0]);
            Assert.Equal(NormalGuideType.GuidePlan, Step);

            // Harvest shows the fruit; closing it brings up the daily sign-in (claimed and closed);
            // then the last step gives 2000 silverfish.
            Enter(8);
            Assert.True(Game.Data_.catsavedata.nutssave.Exists(n => n.count > 0));
            Game.Click("UI/NoticeReward/reward01/OkBtn");
            Game.Click("UI/DailyReward/OkBtn");
            Game.Click("UI/NoticeReward/reward01/OkBtn");
            int silver = Game.Account.silverfish;
            // The silverfish balance was read just before this press, so the difference is the
            // step's 2000 plus any catches.
            Enter(1);
            // (the hired fisher adds a few meanwhile)
            Assert.InRange(Game.Account.silverfish - silver, 2000, 2100);
            Assert.Equal(NormalGuideType.GuideEat, Step);
            Game.Click("UI/NoticeReward/reward01/OkBtn");

            // The fruit step asks for Left.
            ChangeScene("GardenUI/GardenOperation", "OutsideBtn");
            Enter(2);
            // The fruit step waits for the Left key between the two pairs of Return presses.
            Game.Key("LeftArrow");
            Enter(2);
            Assert.Equal(350, Game.Account.goldfish);
            Assert.Equal(NormalGuideType.GuideOuther, Step);
            // At the end the step is GuideOuther and the game no longer reports guiding.
            Assert.False(GameManager.isGuding);
        }
    }
}
