using System.IO;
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
}
