using System;
using System.Collections.Generic;
using Xunit;

public class SendTests
{
    const string Panel = "UI/Common/SendPanel/";
    const string Detail = Panel + "SendDetail/";
    const string SendBtn = "UI/OutSideUI/OutSideOperation/movement/SendBtn";

    // Cats 1..cats at level 1, missions 1, 7 and 13 (no team conditions), the sign-in taken.
    static void Prepare(int cats)
    {
        for (int id = 1; id <= cats; id++) Game.Data_.SetCatLevel(id, 1);
        foreach (int m in new[] { 1, 7, 13 }) Game.Data_.InsertSend(Game.Data_.getSendInfo(m));
        Game.Click("UI/DailyReward/OkBtn");
    }

    // With ten cats the first SendBtn unlocks the dispatch, the next opens it.
    static void OpenSend()
    {
        Prepare(10);
        Game.Click(SendBtn);
        Game.Click(SendBtn);
    }

    // The team page lists the owned cats by quality (cat 10 first); icons Cat02.. show cats 1..
    // A first click focuses a cat, a second offers the slots, a slot button puts it in.
    static void PickCats(int count)
    {
        Game.Click(Detail + "TeamBtn");
        for (int i = 1; i <= count; i++)
        {
            string icon = Detail + "TeamPanel/Scroll View/UIGrid/Cat0" + (i + 1);
            Game.Click(icon);
            Game.Click(icon);
            Game.Click(Detail + "TeamPanel/BattleMember/UpBattleOperation/btnpanel/changeBtn0" + i);
        }
        Game.Click(Detail + "TeamPanel/CloseBtn3");
    }

    static SendSave Mission(int type)
    {
        foreach (SendSave s in Game.Data_.catsavedata.sendList)
            if (Game.Data_.getSendInfo(s.id).missiontype == type) return s;
        return null;
    }

    [Fact]
    public void SendCatsOnAMissionAndUseASkill()
    {
        using (new Game())
        {
            OpenSend();
            Assert.True(Game.Account.unlockSend);
            Game.Click(Panel + "mission01");
            PickCats(3);
            Game.Click(Detail + "StartBtn");

            Assert.NotEqual("0", Mission(1).starttime);
            Assert.Equal("1,2,3,0,0", Mission(1).cat);
            Assert.True(Game.Data_.isSendingCat(2));

            // a skill costs 30 goldfish
            Game.Data_.AddGoldFish(30);
            int goldfish = Game.Account.goldfish;
            Game.Click(Detail + "skill/skill1Btn");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.NotEqual("0", Mission(1).skill1);
            Assert.Equal(goldfish - 30, Game.Account.goldfish);
        }
    }

    [Fact]
    public void TeamRulesRefreshAndQuit()
    {
        using (new Game())
        {
            // nine cats: the dispatch stays locked
            Prepare(9);
            Game.Click(SendBtn);
            Assert.False(Game.Account.unlockSend);
            Game.Data_.SetCatLevel(10, 1);
            Game.Click(SendBtn);
            Game.Click(SendBtn);

            Game.Click(Panel + "mission01");
            // two cats are too few
            PickCats(2);
            Game.Click(Detail + "StartBtn");
            Assert.Equal("0", Mission(1).starttime);

            // a new mission costs a refresh ticket: none, none taken
            Game.Click(Detail + "TeamBtn");
            Game.Click(Detail + "TeamPanel/RefreshObject/RefreshBtn");
            Assert.Equal(1, Mission(1).id);
            Game.Data_.AddRefreshTicket(1);
            Game.Click(Detail + "TeamPanel/RefreshObject/RefreshBtn");
            Assert.Equal(0, Game.Account.refreshticket);
            Assert.Equal(1, Game.Data_.getSendInfo(Mission(1).id).missiontype);
            Assert.Equal("0", Mission(1).starttime);
            Game.Click(Detail + "TeamPanel/CloseBtn3");
            Game.Click(Detail + "CloseBtn2");

            // quitting a started mission frees its cats and cools it down
            Game.Click(Panel + "mission03");
            PickCats(3);
            Game.Click(Detail + "StartBtn");
            Assert.True(Game.Data_.isSendingCat(1));
            Game.Click(Detail + "QuitBtn");
            Game.Click(Detail + "Notice/YesBtn");
            Assert.Equal("quit", Mission(3).cat);
            Assert.False(Game.Data_.isSendingCat(1));
            Game.Click(Panel + "mission03");
            Assert.False(Game.Active(Detail.TrimEnd('/')));
        }
    }

    [Fact]
    public void CollectMissionResults()
    {
        using (new Game())
        {
            OpenSend();
            Game.Data_.StartSend(new List<int> { 1, 2, 3, 0, 0 }, 1);
            Game.Data_.StartSend(new List<int> { 4, 5, 6, 0, 0 }, 13);
            // both missions' time (one hour) has run out
            foreach (SendSave s in Game.Data_.catsavedata.sendList)
                if (s.starttime != "0") s.starttime = DateTime.Now.AddHours(-2).ToString();
            int silver = Game.Account.silverfish, can = Game.Account.can;

            // a weak team scores grade B: mission 1 pays list A (1000 silverfish, 1 can)
            Game.Click(Panel + "mission01");
            Game.Click(Detail + "OverBtn");
            Assert.Equal(silver + 1000, Game.Account.silverfish);
            Assert.Equal(can + 1, Game.Account.can);
            Assert.Equal("0", Mission(1).starttime);
            Assert.False(Game.Data_.isSendingCat(1));

            // mission 3 gives each cat (level 1, no favor yet) 5..10 favor and some traits
            Game.Click(Panel + "mission03");
            Game.Click(Detail + "OverBtn");
            for (int i = 0; i < 3; i++)
            {
                CatSave cs = Game.Data_.GetCatSave(4 + i);
                Assert.InRange((cs.lv - 1) * Game.Data_.GetCat(cs.id).favor + cs.favor, 5, 10);
            }
            Assert.Equal("0", Mission(3).starttime);
        }
    }
}
