/*
 * Drives the game end to end through its UI: each test builds a Game inside a using block, seeds
 * save data through Game.Data_, presses buttons by hierarchy path with Game.Click, lets frames run
 * with Game.Wait or Game.Until, and then checks account and save values. The helpers before the
 * tests build those paths from shared prefixes and chain the usual steps: Start, Team to field
 * cats, OpenLevel to reach a level's ready panel, and FightLevel to start a fight and let it
 * finish. The arena tests first call OpenArena, which waits for the rank list to show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Path prefixes that the helpers and tests join with child names; a segment ending in (Clone)
    /// names an object Unity made by instantiating a prefab.
    /// </summary>
    const string Menu = "UI/OutSideUI/OutSideOperation/movement/";
    const string Match = "UI/Common/MatchPanel(Clone)/";
    const string Levels = Match + "LevelsPanel/";
    const string Ready = Match + "MatchReadyPanel(Clone)/";
    const string Fight = "UI/FightUI/FightOperation/";
    const string Top = "UI/Common/TopPanel/";

    // A player past the first-run guide has the house open too (else leaving a fight starts the
    // cat-upgrade guide).
    static Game Start()
    {
        Game game = new Game();
        Game.Data_.UnlockHouse();
        return game;
    }

    // Cats adopted at level lv and put on the team in turn.
    static void Team(int lv, params int[] ids)
    {
        // For each id the favor added is that cat's own favor value times lv, so Team(20, 10) adds
        // 20 times cat 10's favor, and the cat then joins the battle team.
        foreach (int id in ids)
        {
            Game.Data_.AddCatFavor(id, Game.Data_.GetCat(id).favor * lv);
            Game.Data_.UpBattleMember(id);
        }
    }

    static void OpenLevel(int chapter, int slot)
    {
        Game.Click(Menu + "MatchBtn");
        // Chapter and slot follow a literal 0, so the names come out two-digit only for 1 to 9:
        // OpenLevel(1, 2) clicks personalBtn01 and then LevelBtn02, while a slot of 10 would give
        // LevelBtn010.
        Game.Click(Match + "PersonalPanel/Scroll View/UIGrid/personalBtn0" + chapter);
        Game.Click(Levels + "Scroll View/UIGrid/LevelBtn0" + slot);
    }

    // StartBtn, then frames until the fight has ended (the "battle" scene is loaded over "main").
    static void FightLevel()
    {
        Game.Click(Ready + "StartBtn");
        // The mode is checked straight after the click; the 90 frames of Wait are all the time the
        // fight gets to finish, and the asserts that follow rely on it having ended.
        Assert.Equal(GameMode.FIGHT, GameManager.gamemode);
        Game.Wait(90);
    }

    /// <summary>
    /// Reads the text of the UILabel on the object at path; the lose test parses two of these as
    /// integers to compare scores.
    /// </summary>
    static string Text(string path) { return Game.Find(path).GetComponent<UILabel>().text; }

    /// <summary>
    /// Save record for one level id; its lv holds the stars earned, 0 for a level not yet won.
    /// </summary>
    static FightLevelSave Level(int id) { return Game.Data_.getFightLevelSave(id); }

    [Fact]
    public void WinAStoryLevel()
    {
        using (Start())
        {
            // One cat at level 20 is enough to win level 1 of chapter 1.
            Team(20, 10);
            int silver = Game.Account.silverfish;
            OpenLevel(1, 1);
            FightLevel();
            Assert.NotNull(Game.Find("battlescene"));
            Assert.Equal(1, Level(1).lv);
            Assert.Equal(2, Game.Data_.GetLevelRecord());
            Assert.Equal(silver + 200, Game.Account.silverfish);   // every drop of a level below 4 stars
            Assert.Equal(1, Game.Data_.GetCountNut(4));
            Assert.Equal(5, Game.Data_.getCleanCount(1, 1));         // no attempt used below 4 stars
            Game.Click(Fight + "WinPanel/OverBtn");
            Assert.Equal(GameMode.OUTSIDE, GameManager.gamemode);
            Assert.Null(Game.Find("battlescene"));
        }
    }

    [Fact]
    public void LoseAStoryLevel()
    {
        using (Start())
        {
            // With one level-1 cat the fight is lost; level 1 is first given 1 star so that slot 2
            // can be opened.
            Team(1, 1);
            Game.Data_.SetFightLevel(1, Personality.BEAUTIFUL, 1);
            int silver = Game.Account.silverfish;
            OpenLevel(1, 2);
            FightLevel();
            Assert.Equal(0, Level(2).lv);
            Assert.Equal(2, Game.Data_.GetLevelRecord());
            Assert.Equal(silver, Game.Account.silverfish);
            Assert.True(int.Parse(Text(Fight + "LosePanel/selfscoreLabel")) < int.Parse(Text(Fight + "LosePanel/themscoreLabel")));
            // Leaving after a loss offers the first-charge gift.
            Game.Click(Fight + "LosePanel/OverBtn2");
            Assert.Equal(GameMode.OUTSIDE, GameManager.gamemode);
            // Assert.Same checks that the panel now shown is the gift panel's own ControlUITV
            // instance.
            Assert.Same(Game.Find("UI/Common/FirstGiftPanel").GetComponent<ControlUITV>(), UIControl.NowShowPanelUITV);
        }
    }

    [Fact]
    public void StarsStopAtFourAndOnlyMasteredLevelsUseAttempts()
    {
        using (Start())
        {
            Team(20, 10);
            // A later chapter stays shut until the one before is through.
            Game.Click(Menu + "MatchBtn");
            Game.Click(Match + "PersonalPanel/Scroll View/UIGrid/personalBtn02");
            Assert.False(Game.Active(Levels));
            // Closing the match panel lets OpenLevel start again from the menu button.
            Game.Click(Match + "CloseBtn");

            // Level 1 starts at 3 stars; a win takes it to 4 without using an attempt, since
            // attempts are counted only for a level already at 4 before the fight.
            Game.Data_.SetFightLevel(1, Personality.BEAUTIFUL, 3);
            OpenLevel(1, 1);
            FightLevel();
            Assert.Equal(4, Level(1).lv);
            Assert.Equal(5, Game.Data_.getCleanCount(1, 1));
            Game.Click(Fight + "WinPanel/OverBtn");
            // A second win at 4 stars keeps 4 and uses one attempt, 5 to 4.
            OpenLevel(1, 1);
            FightLevel();
            Assert.Equal(4, Level(1).lv);
            Assert.Equal(4, Game.Data_.getCleanCount(1, 1));
            Assert.Equal(4, Game.Data_.GetLevelStars(1));
        }
    }

    [Fact]
    public void SweepAMasteredLevelAndBuyItsAttemptsBack()
    {
        using (Start())
        {
            // Level 1 is mastered at 4 stars and level 2 has 3, so only level 1 can be swept.
            Game.Data_.SetFightLevel(1, Personality.BEAUTIFUL, 4);
            Game.Data_.SetFightLevel(2, Personality.CLEVER, 3);
            int silver = Game.Account.silverfish;
            OpenLevel(1, 1);
            // One CleanBtn spends all five attempts at once, 5 to 0.
            Game.Click(Ready + "CleanBtn");
            Assert.Equal(0, Game.Data_.getCleanCount(1, 1));
            Assert.True(Game.Account.silverfish >= silver + 5 * 800);   // five runs of the 800-silverfish drop
            // With no attempts left a reset needs VIP 1 or more, then costs goldfish.
            Game.Click(Ready + "CleanBtn");
            // Without VIP the YesBtn on the reset panel changes nothing.
            Game.Click(Ready + "CleanPanel/YesBtn");
            Assert.Equal(0, Game.Data_.getCleanCount(1, 1));
            // After SetTotalMoneyCount(6), SetVIPLevel is expected to give VIP 1; the 10 added
            // goldfish cover one reset at 5.
            Game.Data_.SetTotalMoneyCount(6);
            Game.Data_.SetVIPLevel();
            Game.Data_.AddGoldFish(10);
            int gold = Game.Account.goldfish;
            Game.Click(Ready + "CleanBtn");
            Game.Click(Ready + "CleanPanel/YesBtn");
            Assert.Equal(5, Game.Data_.getCleanCount(1, 1));
            Assert.Equal(1, Game.Data_.getResetCleanCount(1, 1));
            Assert.Equal(gold - 5, Game.Account.goldfish);
            // VIP 1 allows one reset a day.
            Game.Click(Ready + "CleanBtn");
            Assert.Equal(0, Game.Data_.getCleanCount(1, 1));
            gold = Game.Account.goldfish;
            // A second reset on the same day is refused: attempts stay 0 and no goldfish are
            // taken.
            Game.Click(Ready + "CleanBtn");
            Game.Click(Ready + "CleanPanel/YesBtn");
            Assert.Equal(0, Game.Data_.getCleanCount(1, 1));
            Assert.Equal(gold, Game.Account.goldfish);
            // A level below 4 stars is not swept.
            Game.Click(Ready + "CloseBtn");
            Game.Click(Levels + "Scroll View/UIGrid/LevelBtn02");
            Game.Click(Ready + "CleanBtn");
            Assert.Equal(5, Game.Data_.getCleanCount(1, 2));
        }
    }

    [Fact]
    public void OneKeySweepNeedsTheCard()
    {
        using (Start())
        {
            Game.Data_.SetFightLevel(1, Personality.BEAUTIFUL, 4);
            Game.Data_.SetFightLevel(2, Personality.CLEVER, 4);
            Game.Click(Menu + "MatchBtn");
            Game.Click(Match + "PersonalPanel/Scroll View/UIGrid/personalBtn01");
            // Before SetMouthCardEndTime the one-key sweep leaves the attempts at 5.
            Game.Click(Levels + "OneKeyCleanBtn");
            Assert.Equal(5, Game.Data_.getCleanCount(1, 1));
            Game.Data_.SetMouthCardEndTime();
            int silver = Game.Account.silverfish;
            Game.Click(Levels + "OneKeyCleanBtn");
            // With the card each mastered level of the chapter is swept to 0, here levels 1 and 2,
            // while level 3, not set in this test, keeps its 5.
            Assert.Equal(0, Game.Data_.getCleanCount(1, 1));
            Assert.Equal(0, Game.Data_.getCleanCount(1, 2));
            Assert.Equal(5, Game.Data_.getCleanCount(1, 3));
            Assert.True(Game.Account.silverfish >= silver + 10 * 800);
            // One-key reset: both levels for 5 goldfish each.
            Game.Data_.SetTotalMoneyCount(6);
            Game.Data_.SetVIPLevel();
            Game.Data_.AddGoldFish(10);
            int gold = Game.Account.goldfish;
            // The reset asks for confirmation on Notice04 and then refills both levels, 2 times 5
            // = 10 goldfish.
            Game.Click(Levels + "OneKeyRefreshBtn");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(5, Game.Data_.getCleanCount(1, 1));
            Assert.Equal(5, Game.Data_.getCleanCount(1, 2));
            Assert.Equal(gold - 10, Game.Account.goldfish);
        }
    }

    [Fact]
    public void ClaimChapterStarChests()
    {
        using (Start())
        {
            for (int id = 1; id <= 8; id++) Game.Data_.SetFightLevel(id, Personality.BEAUTIFUL, 4);   // 32 stars: chests 1 and 2
            int silver = Game.Account.silverfish, can = Game.Account.can, gold = Game.Account.goldfish;
            Game.Click(Menu + "MatchBtn");
            string chests = Match + "xingxingRewardPanel(Clone)/";
            // The panel opens on the first chest it can give; a click on another moves the focus there, the next claims it.
            Game.Click(Match + "PersonalPanel/Scroll View/UIGrid/levelreward01");
            Game.Click(chests + "Reward02");
            Game.Click(chests + "Reward02");
            // The list holds one flag per chest of chapter 1, where 1 means claimed.
            Assert.Equal(new List<int> { 0, 1, 0 }, Game.Data_.GetLevelRewardBigLv(1));
            Assert.Equal(gold + 20, Game.Account.goldfish);
            // Chest 1 likewise, once.
            Game.Click(chests + "Reward01");
            Game.Click(chests + "Reward01");
            Assert.Equal(new List<int> { 1, 1, 0 }, Game.Data_.GetLevelRewardBigLv(1));
            Assert.Equal(silver + 2000, Game.Account.silverfish);
            Assert.Equal(can + 3, Game.Account.can);
            Game.Click(chests + "Reward01");
            Assert.Equal(silver + 2000, Game.Account.silverfish);
            // Chest 3 needs 40 stars.
            Game.Click(chests + "Reward03");
            // With 32 of the 40 stars both clicks leave chest 3 unclaimed.
            Game.Click(chests + "Reward03");
            Assert.Equal(new List<int> { 1, 1, 0 }, Game.Data_.GetLevelRewardBigLv(1));
        }
    }

    // Four cats unlock the arena; these five at level 40 make the team.
    static void OpenArena()
    {
        Team(40, 30, 31, 32, 33, 34);
        Game.Click(Menu + "TopBtn");
        // Waits, with no frame limit passed, until row 5 of the rank list is active, since every
        // arena test clicks that row next.
        Game.Until(() => Game.Active(Top + "myranklist/myranklist_5"));
    }

    [Fact]
    public void ChallengeInTheArenaAndBuyAttempts()
    {
        using (Start())
        {
            OpenArena();
            Assert.True(Game.Account.unlockpk);
            int me = RequestForPHP.GetInstance().MyRankPosition;
            int attempts = Game.Account.FightTotalCount;
            string row = Top + "myranklist/myranklist_5";
            Game.Click(row);
            Game.Click(row + "/challengeBtn");
            // The click alone uses one attempt and counts one challenge, before the fight has
            // ended.
            Assert.Equal(attempts - 1, Game.Account.FightTotalCount);
            Assert.Equal(1, Game.Account.FightPeopleCount);
            Game.Until(() => Game.Account.FightPeopleWinCount == 1, 60);
            int them = TopPanel.GetInstance().onFightData.rankPosition;
            // A lower rankPosition is a better place, so the win must be against someone ranked
            // above.
            Assert.True(them < me);
            Assert.Equal(them, Game.Account.TopOrder);
            // The server swapped the two places.
            Game.Until(() => TopPanel.GetInstance().MyData.rankPosition == them && !TopPanel.GetInstance().isGetRefreshData);
            Game.Wait(5);
            Game.Click(Fight + "WinPanelTop/TopOverBtn");
            Assert.Equal(GameMode.OUTSIDE, GameManager.gamemode);
            // With no attempts left a challenge offers five more for 20 silverfish.
            Game.Data_.SetFightTotalCount(0);
            Game.Data_.AddSilverFish(20);
            int silver = Game.Account.silverfish;
            Game.Click(row);
            Game.Click(row + "/challengeBtn");
            // With no attempts left no fight starts; the mode stays OUTSIDE while the offer waits
            // for its YesBtn.
            Assert.Equal(GameMode.OUTSIDE, GameManager.gamemode);
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(5, Game.Account.FightTotalCount);
            Assert.Equal(silver - 20, Game.Account.silverfish);
        }
    }

    [Fact]
    public void TheLocalArenaOpensOnAnInternalBuild()
    {
        // Set before Start and cleared in finally, so the variable is gone again even when an
        // assertion fails.
        Environment.SetEnvironmentVariable("GAME_INTERNAL", "1");
        try
        {
            using (Start())
            {
                OpenArena();
                // On such a build opening the arena keeps a LocalTopRank table in the save data.
                Assert.True(Game.Data_.isHaveTableInTheSaveData("LocalTopRank"));
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_INTERNAL", null);
        }
    }

    [Fact]
    public void ASkippedArenaWinCounts()
    {
        using (Start())
        {
            OpenArena();
            int me = RequestForPHP.GetInstance().MyRankPosition;
            Game.Click(Top + "myranklist/myranklist_5");
            Game.Click(Top + "myranklist/myranklist_5/challengeBtn");
            // Five frames let the fight begin before it is paused and skipped.
            Game.Wait(5);
            Game.Click(Fight + "PauseBtn");
            Game.Click(Fight + "PausePanel/SkipBtn");
            Game.Until(() => Game.Account.FightPeopleWinCount == 1, 10);
            Assert.Equal(TopPanel.GetInstance().onFightData.rankPosition, Game.Account.TopOrder);
            Assert.True(Game.Account.TopOrder < me);
        }
    }

    [Fact]
    public void ClaimArenaRewards()
    {
        using (Start())
        {
            OpenArena();
            Game.Click(Top + "OtherBtn/jianglibtn");
            string panel = "UI/Common/TopRewardPanel/";
            RankReward reward = Game.Data_.GetMyRankReward(RequestForPHP.GetInstance().MyRankPosition);
            // Expected goldfish is the current amount plus the goldfish part of this rank's
            // reward; RewardType and Count run in parallel, and a reward with no goldfish makes
            // IndexOf give -1 and the lookup throw.
            int gold = Game.Account.goldfish + reward.Count[reward.RewardType.IndexOf((int)RewardType.GOLDFISH)];
            Game.Click(panel + "RewardList_1/AwardBtn_1");
            Assert.Equal(1, Game.Account.FightTakeReward01);
            Assert.Equal(gold, Game.Account.goldfish);
            Game.Click(panel + "RewardList_1/AwardBtn_1");
            Assert.Equal(gold, Game.Account.goldfish);
            // Three challenges and ten wins are needed for the others.
            int silver = Game.Account.silverfish;
            Game.Click(panel + "RewardList_2/AwardBtn_2");
            Game.Click(panel + "RewardList_3/AwardBtn_3");
            Assert.Equal(silver, Game.Account.silverfish);
            Assert.Equal(0, Game.Account.FightTakeReward02);
            // Three challenges meet the need of reward 2, which gives 5000 silverfish and 3 rope;
            // reward 3 stays untaken without ten wins.
            Game.Data_.SetFightPeopleCount(3);
            int rope = Game.Account.rope;
            Game.Click(panel + "RewardList_2/AwardBtn_2");
            Assert.Equal(1, Game.Account.FightTakeReward02);
            Assert.Equal(silver + 5000, Game.Account.silverfish);
            Assert.Equal(rope + 3, Game.Account.rope);
            Assert.Equal(0, Game.Account.FightTakeReward03);
        }
    }
}
