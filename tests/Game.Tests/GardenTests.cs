/*
 * Drives the garden: hiring and upgrading fishers and gardeners, fishing income online and
 * offline, planting, speeding up and harvesting trees. Each test seeds worker levels, garden saves
 * and currency through DataManager. GoGarden then walks the scene-change menus, and the test
 * clicks garden panels and checks Account fields and garden saves. Nuts sums every nut save so a
 * harvest is measured as a difference, whatever fruit it gives. The offline test builds its Game
 * without entering and backdates lastOnlineTime, so the game's own Enter computes the offline pay.
 */
using System;
using Xunit;

public class GardenTests
{
    const string G = "UI/GardenUI/GardenOperation/";

    // Through the menus, as a player past the guide (the game unlocks the garden then).
    static void GoGarden()
    {
        // Fails early unless the save was put past the guide (Game's default guide: false), which
        // is when the existing comment says the garden unlocks.
        Assert.True(Game.Account.unlockgarden);
        Game.Click("UI/OutSideUI/OutSideOperation/movement/ChangeSceneBtn");
        Game.Click("UI/Common/ChangeScenePanel/GardenBtn");
        Assert.Equal(GameMode.GARDEN, GameManager.gamemode);
        // Both the mode and the spawned scene object are checked, so a menu that only changes one
        // of them fails here.
        Assert.True(Game.Active("GameObject/Garden(Clone)"));
    }

    /// <summary>
    /// Total of all nut counts; 0 when there are no nut saves.
    /// </summary>
    static int Nuts()
    {
        int n = 0;
        foreach (NutSave s in Game.Data_.catsavedata.nutssave) n += s.count;
        return n;
    }

    [Fact]
    public void HireAndUpgradeWorkersThenFishersPay()
    {
        using (new Game())
        {
            GoGarden();
            Account a = Game.Account;
            Game.Click(G + "movement/WorkerBtn");
            Game.Click(G + "WorkerPanel/Fisher01");
            // The first click on a fisher that is not hired hires it at level 1, entry 0 of
            // fisherList.
            Assert.Equal(1, a.fisherList[0]);
            Assert.True(Game.Active("GameObject/Garden(Clone)/Fisher01"));

            // an upgrade costs silverfish: refused without, paid with
            Game.Click(G + "WorkerPanel/Fisher01");
            // Confirming an upgrade without silverfish leaves the fisher at level 1.
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(1, a.fisherList[0]);
            Game.Data_.AddSilverFish(2000);
            Game.Click(G + "WorkerPanel/Fisher01");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(2, a.fisherList[0]);
            // The 2000 silverfish pay exactly for level 2, leaving 0, so later catches are all
            // that show in the balance.
            Assert.Equal(0, a.silverfish);
            Game.Click(G + "WorkerPanel/Gardener01");
            Assert.Equal(1, a.gardenerList[0]);
            // Hiring gardener 1 opens plot 01 in the scene.
            Assert.True(Game.Active("GameObject/Garden(Clone)/pieceopen/01"));
            Game.Click(G + "WorkerPanel/CloseBtn");

            // a level-2 fisher lands 10 silverfish every 7 to 12 seconds
            Game.Wait(13);
            // Thirteen seconds exceeds the 12-second longest wait, so at least one catch has
            // landed; the balance started at 0 and grows by 10 a catch, so it is a multiple of 10.
            Assert.True(a.silverfish >= 10 && a.silverfish % 10 == 0);
        }
    }

    [Fact]
    public void AnEmptyPlotWithoutAGardenerHiresOne()
    {
        using (new Game())
        {
            GoGarden();
            Game.Click(G + "movement/PieceBtn");
            // Plot 2 has no gardener, so a tap opens the worker panel instead of a plot.
            Game.Click(G + "PiecePanel/Piece2");
            Assert.True(Game.Active(G + "WorkerPanel"));
            Game.Click(G + "WorkerPanel/WokerDetailPanel/UpdateBtn");
            // The hire lands in entry 1 of gardenerList, the one for plot 2.
            Assert.Equal(1, Game.Account.gardenerList[1]);
        }
    }

    [Fact]
    public void OfflineFishingPaysUpToTheFishersCap()
    {
        // enter: false stops before the start button, so the save can be changed before the game
        // reads it on entering.
        using (var game = new Game(enter: false))
        {
            Game.Data_.SetFisherLv(1, 1);
            // One day back, written as a string the game parses again.
            Game.Account.lastOnlineTime = GetSeverTime.GetInstance().GetTime().AddDays(-1).ToString();
            game.Enter();
            // Read after Enter but before the garden opens, so the difference is what going to the
            // garden pays.
            int silverfish = Game.Account.silverfish;
            GoGarden();
            // 5 a catch, 6 catches a minute for a day, but a level-1 fisher holds 3000
            Assert.InRange(Game.Account.silverfish - silverfish, 3000, 3005);
            Assert.Contains("count \"3000\"", Game.Show("UI/NoticeReward"));
            // from now on the offline time counts from here
            Assert.True(DateTime.Parse(Game.Account.lastOnlineTime) > GetSeverTime.GetInstance().GetTime().AddMinutes(-1));
        }
    }

    [Fact]
    public void PlantATreeOnAFreePlot()
    {
        using (new Game())
        {
            Game.Data_.SetGardenerLv(1, 1);
            Game.Data_.AddSilverFish(2000);
            GoGarden();
            Game.Click(G + "movement/TreeBtn");
            Game.Click(G + "TreePanel/TreeIcon02");
            // Tree 2 on plot 1 costs 1000 of the 2000 silverfish.
            Game.Click(G + "PutTreePanel/Piece1");
            Assert.Equal(2, Game.Data_.getGardenSave(1).treeid);
            Assert.Equal(1000, Game.Account.silverfish);
            Assert.True(Game.Active(G + "TreeUI01"));

            // one gardener tends one plot
            Game.Click(G + "movement/TreeBtn");
            Game.Click(G + "TreePanel/TreeIcon02");
            Assert.Single(Game.Data_.catsavedata.gardensave);
            Assert.Equal(1000, Game.Account.silverfish);
        }
    }

    [Fact]
    public void SpeedUpATreeThenHarvestIt()
    {
        using (new Game())
        {
            Game.Data_.SetGardenerLv(1, 1);
            // Plot 1 now holds tree 1, still growing, so tapping it brings up the speed-up prompt.
            Game.Data_.SetGardenSave(1, 1);
            GoGarden();
            Game.Click(G + "movement/PieceBtn");
            Game.Click(G + "PiecePanel/Piece1");
            // still growing: the speed-up costs 10 goldfish, refused without them
            Assert.Equal(1, Game.Data_.getGardenSave(1).treeid);
            Assert.Contains("X10", Game.Show(G + "PiecePanel/SpeedUpPanel"));
            Game.Click(G + "PiecePanel/SpeedUpPanel/yesBtn");
            // After the refusal the plot still holds tree 1, and a tap shows the prompt again.
            Game.Click(G + "PiecePanel/Piece1");
            Assert.Equal(1, Game.Data_.getGardenSave(1).treeid);

            Game.Data_.AddGoldFish(10);
            Game.Click(G + "PiecePanel/SpeedUpPanel/yesBtn");
            // The 10 goldfish are spent and the tree is ready at once.
            Assert.Equal(0, Game.Account.goldfish);
            int nuts = Nuts();
            Game.Click(G + "PiecePanel/Piece1");
            // Harvesting clears the plot's id to 0.
            Assert.Equal(0, Game.Data_.getGardenSave(1).id);
            // an apple tree bears one fruit and one more at 100%
            Assert.Equal(nuts + 2, Nuts());
        }
    }

    [Fact]
    public void ATreeIsReadyOnlyAfterItsTime()
    {
        using (new Game())
        {
            Game.Data_.SetGardenerLv(1, 1);
            Game.Data_.SetGardenerLv(2, 1);
            // Both plots hold a pear tree; plot 1 started 26 minutes ago (short of 27) and plot 2
            // started 28 minutes ago (past it).
            Game.Data_.SetGardenSave(1, 2);
            Game.Data_.SetGardenSave(2, 2);
            // a pear tree takes 30 minutes, 27 with a level-1 gardener
            Game.Data_.getGardenSave(1).starttime = GetSeverTime.GetInstance().GetTime().AddMinutes(-26);
            Game.Data_.getGardenSave(2).starttime = GetSeverTime.GetInstance().GetTime().AddMinutes(-28);
            GoGarden();
            int nuts = Nuts();
            Game.Click(G + "movement/PieceBtn");
            Game.Click(G + "PiecePanel/Piece1");
            // Plot 1 is not ready: the tap keeps the tree and adds no nuts, only the speed-up
            // prompt, which noBtn closes.
            Assert.Equal(2, Game.Data_.getGardenSave(1).treeid);
            Assert.Equal(nuts, Nuts());
            Game.Click(G + "PiecePanel/SpeedUpPanel/noBtn");
            Game.Click(G + "PiecePanel/Piece2");
            Assert.Equal(0, Game.Data_.getGardenSave(2).id);
            // Plot 2 is past its time and harvests, yielding 2 or 3 nuts.
            Assert.InRange(Nuts() - nuts, 2, 3);
        }
    }
}
