using System.Collections.Generic;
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
        Assert.Equal("1200", (Num(600) * 2).ShowNum());
        // A difference borrows from a higher unit; below zero it is zero.
        Assert.Equal("999", (Num(1, CatNumUnit.A1) - Num(1)).ShowNum());
        Assert.Equal("0", (Num(1) - Num(2)).ShowNum());
        // 100 and more of a unit show with its sign; the short form reads it back.
        Assert.Equal("150!", Num(150, CatNumUnit.A1).ShowNum());
        Assert.Equal("150!", CatNum.SHORTSringToCatNum("150!").ShowNum());
        // The long form (every unit) reads back as it was written, the highest units too.
        CatNum big = Num(7, CatNumUnit.N) + Num(5, CatNumUnit.A3) + Num(42);
        CatNum back = CatNum.LONGStringToCatnum(big.ToString());
        Assert.Equal(big.ToString(), back.ToString());
        Assert.Equal("0", CatNum.LONGStringToCatnum(new CatNum().ToString()).ShowNum());
    }

    [Fact]
    public void SavedArchiveComesBackWithTheTeam()
    {
        using (new Game())
        {
            DataManager data = Game.Data_;
            RequestForPHP.GetInstance().LoginToPHP();
            Game.Until(() => Game.Account.userid > 0);
            data.AddCatFavor(12, data.GetCat(12).favor * 3);
            data.AddCatSkillLevel(12, 2);
            data.AddCatFriendLevel(12);
            data.AddNutToCat(12, Personality.CUTE, 7);
            data.UpBattleMember(12);
            List<CatSave> team = data.getMyCats();

            RequestForPHP.GetInstance().SaveDataToPHP();
            Game.Until(() => !loadingPanel.startLoading.Contains("SaveDataToPHP"));
            string doc = null;
            RequestForPHP.GetInstance().GetForHttp(RequestForPHP.base_url + RequestForPHP.getData_url + "user_id=" + Game.Account.userid, d => doc = d);
            Game.Until(() => doc != null);

            JsonData archive = JsonMapper.ToObject(doc)["data"];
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
