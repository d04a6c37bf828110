/*
 * Drives the running game through its UI object paths to check the settings panel, code
 * redemption, the daily reset, scene switching and the quit prompt. Every test runs inside a
 * `using (new Game())` block, and the assertions read the account and save data straight
 * afterwards. The `Redeem` helper only works once the settings panel is open, because its paths
 * sit under the `SettingPanel(Clone)` object, which is why each redeeming test clicks `Setting`
 * first. The same `Game` statics are shared by all tests, so each test sets up the state it needs
 * inside its own block.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    const string Op = "UI/OutSideUI/OutSideOperation/";
    const string Set = "UI/Common/SettingPanel(Clone)/";

    /// <summary>
    /// Types the code into the input field through a host command and requires an empty reply
    /// before clicking the button. It then waits until the loading list is drained and the loading
    /// panel is gone, so the caller's assertions see the finished request rather than a pending
    /// one.
    /// </summary>
    static void Redeem(string code)
    {
        Assert.Equal("", Session.Run("type " + Set + "move/Jihuoma " + code));
        Game.Click(Set + "move/Btn");
        Game.Until(() => loadingPanel.startLoading.Count == 0 && !Game.Active("UI/LoadUI/loadingPanel"));
    }

    [Fact]
    public void SettingsTurnSoundAndMusicOffAndPickAnAvatar()
    {
        using (new Game())
        {
            // Save 0 stays at level 0 and save 1 is raised to level 1, which lets the test treat
            // the grid entries `Cat01` and `Cat02` as one locked cat and one owned cat.
            CatSave locked = Game.Data_.catsavedata.catssave[0];
            CatSave mine = Game.Data_.catsavedata.catssave[1];
            Game.Data_.SetCatLevel(mine.id, 1);
            Game.Click(Op + "movement/Setting");
            Game.Click(Set + "move/SoundBtn");
            Game.Click(Set + "move/MusicBtn");
            // Each click flips its flag from on to 0, and the sound label text follows the flag.
            Assert.Equal(0, Game.Account.soundon);
            Assert.Equal(0, Game.Account.musicon);
            Assert.Equal("已关闭", Game.Find(Set + "move/SoundBtn/Label").GetComponent<UILabel>().text);

            Game.Click(Set + "move/ChangeBtn");
            Game.Click(Set + "ChooseCat(Clone)/Scroll View/UIGrid/Cat01");
            // Picking the level-0 cat leaves the avatar unchanged, which the empty `headicon`
            // shows.
            Assert.Equal(0, locked.lv);
            Assert.Equal("", Game.Account.headicon);
            Game.Click(Set + "ChooseCat(Clone)/Scroll View/UIGrid/Cat02");
            // Picking the owned cat stores the image from its cat data, not from its save.
            Assert.Equal(Game.Data_.GetCat(mine.id).image, Game.Account.headicon);
            Game.Click(Set + "ChooseCat(Clone)/CloseBtn2");
            Assert.Null(Game.Find(Set + "ChooseCat(Clone)"));
        }
    }

    [Fact]
    public void RedeemingACodeGrantsItsReward()
    {
        using (new Game())
        {
            Game.Click(Op + "movement/Setting");
            Redeem("CATFISH");
            // These are the amounts one successful redemption adds to a fresh account.
            Assert.Equal(100, Game.Account.goldfish);
            Assert.Equal(2000, Game.Account.silverfish);
            Assert.Equal(5, Game.Account.can);
        }
    }

    [Fact]
    public void AUsedOrUnknownCodeGrantsNothing()
    {
        using (new Game())
        {
            Game.Click(Op + "movement/Setting");
            Redeem("CATFISH");
            // A second use of the same code and an unknown code both go through the full request,
            // and neither may add anything.
            Redeem("CATFISH");
            Redeem("NOSUCHCODE");
            // one message at most every 1.5 s
            Game.Wait(2);
            // An empty code is rejected with a notice instead of a request.
            Redeem("");
            Assert.Contains("请输入激活码", Game.Show("UI/NoticePanel"));
            // The totals still equal one redemption: 100 and 2000 from the first call only.
            Assert.Equal(100, Game.Account.goldfish);
            Assert.Equal(2000, Game.Account.silverfish);
        }
    }

    [Fact]
    public void ANewDayResetsTheDailyCountsAndSyncs()
    {
        using (new Game())
        {
            // `firstday` is read before the rollover so the test can expect exactly one more day.
            int days = Game.Account.firstday;
            Game.Data_.SetHpCount(1);
            Game.Data_.SetplaycatCount(3);
            Game.Data_.SetTakeDailyReward(true);
            // `ToString` and the later `DateTime.Parse` both use the current culture, so the round
            // trip holds within one run. Backdating by one day makes the next day check see a new
            // day.
            Game.Account.logintime = DateTime.Now.AddDays(-1).ToString();
            // The activity list is fetched anew when next opened (the scene has the activity and pay panels closed).
            requestFunction.GetInstance().hasGetActivity = true;
            ActivityPanel.GetInstance().Show(false);
            PayPanel.GetInstance().Show(false);
            // The wait gives the game's day check time to run before the counters are read back.
            Game.Wait(2);
            // The rollover refills `hp` to 5, clears the play count and the daily reward flag, and
            // stamps today as the login date.
            Assert.Equal(5, Game.Account.hp);
            Assert.Equal(0, Game.Account.playcatcount);
            Assert.False(Game.Account.takedailyreward);
            Assert.Equal(days + 1, Game.Account.firstday);
            Assert.Equal(DateTime.Today, DateTime.Parse(Game.Account.logintime).Date);
            Assert.False(requestFunction.GetInstance().hasGetActivity);
        }
    }

    [Fact]
    public void ChangingSceneNeedsItUnlocked()
    {
        using (new Game())
        {
            // The first `HouseBtn` click happens while the house is still locked, so the mode must
            // stay `OUTSIDE`.
            Game.Click(Op + "movement/ChangeSceneBtn");
            Game.Click("UI/Common/ChangeScenePanel/HouseBtn");
            Assert.Equal(GameMode.OUTSIDE, GameManager.gamemode);
            Game.Data_.UnlockHouse();
            Game.Click("UI/Common/ChangeScenePanel/HouseBtn");
            Assert.Equal(GameMode.HOUSE, GameManager.gamemode);
            Assert.True(Game.Active("UI/HouseUI"));
            Assert.False(Game.Active("GameObject/Outside"));
            // Each scene has its own change-scene button under its own UI root, so the path
            // changes with the mode.
            Game.Click("UI/HouseUI/HouseOperation/movement/ChangeSceneBtn");
            Game.Click("UI/Common/ChangeScenePanel/GardenBtn");
            Assert.Equal(GameMode.GARDEN, GameManager.gamemode);
            Assert.True(Game.Active("UI/GardenUI"));
            Game.Click("UI/GardenUI/GardenOperation/movement/ChangeSceneBtn");
            Game.Click("UI/Common/ChangeScenePanel/OutsideBtn");
            Assert.Equal(GameMode.OUTSIDE, GameManager.gamemode);
            Assert.True(Game.Active("GameObject/Outside"));
            Assert.False(Game.Active("UI/HouseUI"));
        }
    }

    [Fact]
    public void QuittingAsksFirst()
    {
        using (new Game())
        {
            // The three start-up popups are closed in this order, and the wait lets the outside
            // screen settle, so that Escape reaches the quit notice and not a popup.
            Game.Click("UI/DailyReward/OkBtn");
            Game.Click("UI/NoticeReward/reward01/OkBtn");
            Game.Click("UI/NoticePanel/NoticeHouse/OkBtn3");
            Game.Wait(4);
            Game.Key("Escape");
            // Answering "no" hides the notice and leaves no quit request behind.
            Game.Click("UI/NoticePanel/NoticeOutGame/NoExitBtn");
            Assert.False(Game.Active("UI/NoticePanel/NoticeOutGame"));
            Assert.False(EngineLoop.QuitRequested);
            Game.Key("Escape");
            Assert.True(Game.Active("UI/NoticePanel/NoticeOutGame"));
            // by remote: the notice opens on "no", left of it is "yes"
            Game.Key("LeftArrow");
            Game.Key("Return");
            Assert.True(EngineLoop.QuitRequested);
        }
        // on the start screen, the keyboard's and the remote's back keys quit
        foreach (string back in new[] { "Escape", "JoystickButton1" })
            using (new Game(enter: false))
            {
                // Keys are sent only after the start menu's loading panel has gone.
                Game.Until(() => !Game.Active("StartMenu/loadingPanel"));
                Game.Key(back);
                Assert.True(EngineLoop.QuitRequested);
            }
    }
}
