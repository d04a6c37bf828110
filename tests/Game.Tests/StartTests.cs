/*
 * Checks the start-up path: entering the game creates both database files in the game's data
 * folder, builds the UI and advances the first guide. It also checks that the announcement stays
 * up until it is confirmed, and that the save written on first start is loaded back unchanged
 * after a restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using LitJson;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartBuildsTheSaveAndEntersMain()
    {
        using (var game = new Game())
        {
            Assert.True(File.Exists(Path.Combine(game.Data, "Config.db")));
            Assert.True(File.Exists(Path.Combine(game.Data, "SaveData.db")));
            Assert.NotNull(Game.Find("UI"));
            Assert.Equal((int)NormalGuideType.GuideOuther, Game.Account.guideList[0]);
        }
    }

    [Fact]
    public void StartShowsTheAnnouncementUntilOk()
    {
        using (var game = new Game(enter: false))
        {
            Game.Until(() => Game.Active("StartMenu/noticeObj"));
            Assert.Equal("欢迎", Game.Find("StartMenu/noticeObj/Scroll View/title01").GetComponent<UILabel>().text);
            Assert.Equal("活动", Game.Find("StartMenu/noticeObj/Scroll View/title02").GetComponent<UILabel>().text);
            Game.Click("StartMenu/noticeObj/OkBtn");
            Assert.False(Game.Active("StartMenu/noticeObj"));
            game.Enter();
            Assert.NotNull(GameManager.application);
        }
    }

    [Fact]
    public void FirstStartSaveComesBackOnRestart()
    {
        using (var game = new Game(enter: false))
        {
            game.Enter();
            // The save is serialized to JSON before restarting so the reloaded data can be
            // compared as a whole string.
            string saved = JsonMapper.ToJson(Game.Data_.catsavedata);
            // Restarting on the same data folder and URL makes start-up read the files that the
            // first run wrote.
            Session.Start(game.Data, Game.Url);
            // Comparison waits until the save is marked initialized and the start button exists,
            // so it is not made against a half-loaded save.
            Game.Until(() => Game.Data_.initsave && Game.Find("StartMenu/starting/Btn") != null);
            Assert.Equal(saved, JsonMapper.ToJson(Game.Data_.catsavedata));
        }
    }
}
