using System.Collections.Generic;
using System.IO;
using Host;
using LitJson;
using Xunit;

public class RuleTests
{
    static CatNum Num(uint n, CatNumUnit u = CatNumUnit.NONE) { return new CatNum(u, n); }

    [Fact]
    public void CatNumCarriesBorrowsAndFormats()
    {
        // Base 1000: a sum carries into the next unit, at exactly 1000 too.
        Assert.Equal("1001", (Num(999) + Num(2)).ShowNum());
        CatNum thousand = Num(999) + Num(1);
        Assert.True(thousand >= Num(1, CatNumUnit.A1) && thousand <= Num(1, CatNumUnit.A1));
        Assert.True(thousand == Num(1, CatNumUnit.A1) && thousand != Num(1) && thousand != null);
        Assert.Equal("1200", (Num(600) * 2).ShowNum());
        // A difference borrows from a higher unit; below zero it is zero.
        Assert.Equal("999", (Num(1, CatNumUnit.A1) - Num(1)).ShowNum());
        Assert.Equal("0", (Num(1) - Num(2)).ShowNum());
        // A ratio counts the higher units of the dividend.
        Assert.Equal(4f, Num(2, CatNumUnit.A1) / Num(500));
        // 100 and more of a unit show with its sign; the short form reads it back.
        Assert.Equal("150!", Num(150, CatNumUnit.A1).ShowNum());
        Assert.Equal("150!", CatNum.SHORTSringToCatNum("150!").ShowNum());
        // The long form (every unit) reads back as it was written, the highest units too.
        CatNum big = Num(7, CatNumUnit.N) + Num(5, CatNumUnit.A3) + Num(42);
        CatNum back = CatNum.LONGStringToCatnum(big.ToString());
        Assert.Equal(big.ToString(), back.ToString());
        Assert.Equal("0", CatNum.LONGStringToCatnum(new CatNum().ToString()).ShowNum());
        // A plain number shows by the digits of its whole part.
        Assert.Equal("1.2百万", CatNum.ShowNum(1234567.5f));
        Assert.Equal("1.2亿", CatNum.ShowNum(123456789f));
    }

    static JsonData Get(string url)
    {
        string doc = null;
        RequestForPHP.GetInstance().GetForHttp(RequestForPHP.base_url + url, d => doc = d);
        Game.Until(() => doc != null);
        return JsonMapper.ToObject(doc);
    }

    [Fact]
    public void SavedArchiveComesBackWithTheTeam()
    {
        using (var game = new Game())
        {
            DataManager data = Game.Data_;
            // A house or cat name may hold the form's own separators.
            Game.Account.housename = "Tom&Jerry+1%";
            RequestForPHP.GetInstance().LoginToPHP();
            Game.Until(() => Game.Account.userid > 0);
            data.AddCatFavor(12, data.GetCat(12).favor * 3);
            data.AddCatSkillLevel(12, 2);
            data.AddCatFriendLevel(12);
            data.AddNutToCat(12, Personality.CUTE, 7);
            data.UpBattleMember(12);
            data.GetCatSave(12).name = "A&B=C+1%";
            List<CatSave> team = data.getMyCats();

            RequestForPHP.GetInstance().SaveDataToPHP();
            Game.Until(() => !loadingPanel.startLoading.Contains("SaveDataToPHP"));
            JsonData archive = Get(RequestForPHP.getData_url + "user_id=" + Game.Account.userid)["data"];
            Assert.Equal(GameManager.UploadSavedata(), archive["info"].ToString());
            List<CatSave> back = RequestForPHP.GetInstance().JsonStringToListCatSave(archive["cat_team"].ToString());
            Assert.Equal(team.Count, back.Count);
            for (int i = 0; i < team.Count; i++)
            {
                Assert.Equal(team[i].id, back[i].id);
                if (team[i].id == 0) continue;
                Assert.Equal(team[i].name, back[i].name);
                Assert.Equal(team[i].lv, back[i].lv);
                Assert.Equal(team[i].friendshiplevel, back[i].friendshiplevel);
                Assert.Equal(team[i].skillslevel, back[i].skillslevel);
                Assert.Equal(team[i].add, back[i].add);
            }
            // The house name is the player's name in the server's ranking.
            JsonData place = Get(RequestForPHP.get_my_rank_url + "user_id=" + Game.Account.userid)["data"]["rank_position"];
            JsonData around = Get(RequestForPHP.get_my_rank_list_url + "position=" + place)["data"];
            Assert.Equal("Tom&Jerry+1%", around[around.Count - 1]["nickname"].ToString());
            // A reply that is not JSON (here a page from a file) fails the request: the loading ends with an error.
            Directory.CreateDirectory(Path.Combine(game.Data, "api"));
            File.WriteAllText(Path.Combine(game.Data, "api", "getranktopten"), "<html>busy</html>");
            RequestForPHP.base_url = new System.Uri(game.Data + "/").AbsoluteUri;
            RequestForPHP.GetInstance().GetRankTopTen();
            Game.Until(() => loadingPanel.startLoading.Count == 0);
            Assert.Contains("GetRankTopTen", loadingPanel.phpError);
        }
    }

    [Fact]
    public void GuideStepSurvivesARestart()
    {
        using (var game = new Game(guide: true, enter: false))
        {
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideBuyToy);
            Session.Start(game.Data, Game.Url);
            Game.Until(() => Game.Data_.initsave && Game.Find("StartMenu/starting/Btn") != null);
            game.Enter();
            Assert.True(Guide.GetInstance().checkGuide(NormalGuideType.GuideBuyToy));
            Assert.True(Game.Active("UI/GuideBuyToy(Clone)/1"));
            Assert.True(Guide.GetInstance().checkGuide(MagicGuideType.GuideMagic));
        }
    }
}
