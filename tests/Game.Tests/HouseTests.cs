/*
 * Covers the house: buying and switching indoor scenes, buying and placing furniture, the gift
 * odds that furniture raises, placing cats up to the room furniture gives, tending a cat's need
 * and the repeating gift round. Tests set furniture levels, cat levels, placement and gift time
 * through DataManager, then GoHouse unlocks the house, walks the menus in and checks the sceneNN
 * object. PutCatIcon looks the icon up when called, because icon names follow sorted order, not
 * cat ids. The gift test drives the round by backdating housegifttime each pass and closes each
 * notice as it appears.
 */
using System;
using System.Linq;
using Xunit;

public class HouseTests
{
    const string H = "UI/HouseUI/HouseOperation/";

    // Through the menus, as a player who has the house (the game unlocks it when a reward closes), into its scene.
    static void GoHouse(int scene = 1)
    {
        // Unlocks through the data instead of the reward notice the game uses, so any test can
        // enter.
        Game.Data_.UnlockHouse();
        Game.Click("UI/OutSideUI/OutSideOperation/movement/ChangeSceneBtn");
        Game.Click("UI/Common/ChangeScenePanel/HouseBtn");
        Assert.Equal(GameMode.HOUSE, GameManager.gamemode);
        // "0" is prefixed to the number, so the path fits scenes 1 to 9 ("scene01" to "scene09").
        Assert.True(Game.Active("GameObject/House(Clone)/scene0" + scene));
    }

    [Fact]
    public void BuyASceneThenSwitchBack()
    {
        using (new Game())
        {
            GoHouse();
            Game.Data_.AddGoldFish(300);
            int goldfish = Game.Account.goldfish;
            Game.Click(H + "movement/ChooseHouseBtn");
            Game.Click(H + "ChooseHousePanel/scene02");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(1, Game.Data_.GetSceneSave(2).hasbuy);
            Assert.Equal(2, Game.Data_.GetIndoorScene());
            // Scene 2 costs 300 goldfish, charged once on purchase.
            Assert.Equal(goldfish - 300, Game.Account.goldfish);
            Assert.True(Game.Active("GameObject/House(Clone)/scene02"));
            Assert.False(Game.Active("GameObject/House(Clone)/scene01"));

            // Switching to scene 1, already owned, needs no prompt and costs nothing.
            Game.Click(H + "ChooseHousePanel/scene01");
            Assert.Equal(1, Game.Data_.GetIndoorScene());
            Assert.Equal(goldfish - 300, Game.Account.goldfish);
            Assert.True(Game.Active("GameObject/House(Clone)/scene01"));
        }
    }

    [Fact]
    public void ASceneNeedsItsPriceAndTheCastleVip8()
    {
        using (new Game())
        {
            GoHouse();
            // Spends the whole balance, leaving 0, so the scene 2 purchase below is refused for
            // want of goldfish.
            Game.Data_.MinusGoldFish(Game.Account.goldfish);
            Game.Click(H + "movement/ChooseHouseBtn");
            Game.Click(H + "ChooseHousePanel/scene02");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(0, Game.Data_.GetSceneSave(2).hasbuy);

            Game.Data_.AddGoldFish(2000);
            Game.Click(H + "ChooseHousePanel/scene04");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(0, Game.Data_.GetSceneSave(4).hasbuy);
            // Even with 2000 goldfish, scene 4 is refused: nothing is charged and the indoor scene
            // stays 1.
            Assert.Equal(2000, Game.Account.goldfish);
            Assert.Equal(1, Game.Data_.GetIndoorScene());
        }
    }

    [Fact]
    public void BuyFurniturePlacesIt()
    {
        using (new Game())
        {
            GoHouse();
            Game.Data_.AddGoldFish(50);
            int goldfish = Game.Account.goldfish;
            Game.Click(H + "movement/DecorationBtn");
            Game.Click(H + "DecorationPanel/Scroll View/UIGrid/Furniture01");
            Game.Click(H + "DecorationPanel/BuyFurniturePanel/Scroll View/UIGrid/Furniture01");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(1, Game.Data_.catsavedata.furnituresave[0].lv);
            // Furniture 1 costs 50 goldfish.
            Assert.Equal(goldfish - 50, Game.Account.goldfish);
            Assert.True(Game.Active("GameObject/House(Clone)/Furniture01"));
            Assert.True(Game.Active(H + "PutFurniturePanel"));
            // The place-furniture panel opens after buying and closes on ContinueBtn.
            Game.Click(H + "PutFurniturePanel/ContinueBtn");
            Assert.False(Game.Active(H + "PutFurniturePanel"));
        }
    }

    [Fact]
    public void EveryShownPieceRaisesTheGiftChances()
    {
        using (new Game())
        {
            // Piece 7 is set too but stands in scene 2, so only pieces 1 to 6 count in scene 1.
            for (int id = 1; id <= 7; id++) Game.Data_.SetFurnitureLevel(id, 1);
            GoHouse();
            // pieces 1-6 stand in scene 1 (piece 7 in scene 2): 15 % each, plus their own
            Assert.Equal(15 + 18, House.GetInstance().songdaoju);
            Assert.Equal(15 + 21, House.GetInstance().hangandu);
            Assert.Equal(9, House.GetInstance().issonglitwo);
        }
    }

    // The PutCatPanel icon that shows this cat (icons are filled in sorted order).
    static string PutCatIcon(int cat)
    {
        // Finds the icon whose id is this cat and uses its object name, which the sorted fill may
        // not tie to the id.
        return H + "PutCatPanel/Scroll View/UIGrid/" + PutCatPanel.GetInstance().caticonpanelList.Find(i => i.id == cat).transform.name;
    }

    [Fact]
    public void PutCatsInUpToTheFurnitureCapAndTakeOneOut()
    {
        using (new Game())
        {
            Game.Data_.SetFurnitureLevel(1, 1);
            Game.Data_.SetCatLevel(4, 1);
            Game.Data_.SetCatLevel(5, 1);
            GoHouse();
            Game.Click(H + "movement/PutCatBtn");
            Game.Click(PutCatIcon(4));
            Assert.True(Game.Data_.GetCatSave(4).putinscene);
            // A placed cat gets a HouseCat object that is active in the scene.
            Assert.True(HouseChooseCatPanel.GetInstance().GetHoustCAt(4).transform.gameObject.activeInHierarchy);

            // one piece of furniture makes room for one cat
            Game.Click(PutCatIcon(5));
            Assert.False(Game.Data_.GetCatSave(5).putinscene);
            // GetHoustCAt gives null for a cat with no HouseCat, so the refused cat has none.
            Assert.Null(HouseChooseCatPanel.GetInstance().GetHoustCAt(5));

            // A tap on a placed cat's icon takes it out: the flag clears and its HouseCat goes.
            Game.Click(PutCatIcon(4));
            Assert.False(Game.Data_.GetCatSave(4).putinscene);
            Assert.Null(HouseChooseCatPanel.GetInstance().GetHoustCAt(4));
            Game.Click(H + "PutCatPanel/CloseBtn");
        }
    }

    [Fact]
    public void ACatOnItsFurnitureTakesOnePlace()
    {
        using (new Game())
        {
            // Scene 3 shows piece 2 (every scene's) and piece 10, whose cats include 13; 13 also has its own spot by piece 2.
            Game.Data_.BuyScene(3);
            Game.Data_.SetIndoorScene(3);
            Game.Data_.SetFurnitureLevel(2, 1);
            Game.Data_.SetFurnitureLevel(10, 1);
            Game.Data_.SetCatLevel(13, 1);
            Game.Data_.SetCatLevel(7, 1);
            Game.Data_.SetCatPutInScene(13, 1);
            GoHouse(3);
            // Although cat 13 belongs to piece 10 and also has its own spot by piece 2, it is
            // listed once.
            Assert.Single(PutCatPanel.GetInstance().catobj, c => c.id == 13);
            // Out and in again through the panel; two pieces make room for cat 7 too.
            Game.Click(H + "movement/PutCatBtn");
            Game.Click(PutCatIcon(13));
            // The first tap takes cat 13 out and the second puts it back in.
            Game.Click(PutCatIcon(13));
            // Two pieces give room for two cats, so cat 7 fits beside cat 13.
            Game.Click(PutCatIcon(7));
            Assert.True(Game.Data_.GetCatSave(7).putinscene);
            // Putting cat 13 back through the panel still lists it once.
            Assert.Single(PutCatPanel.GetInstance().catobj, c => c.id == 13);
        }
    }

    [Fact]
    public void TendAHouseCatThatNeedsCare()
    {
        using (new Game())
        {
            Game.Data_.SetFurnitureLevel(1, 1);
            Game.Data_.SetCatLevel(4, 1);
            Game.Data_.SetCatPutInScene(4, 1);
            Game.Data_.SetHouseGiftTime(30);
            GoHouse();
            // the house's 15-minute round gives each cat in it a need
            HouseCat cat = HouseChooseCatPanel.GetInstance().GetHoustCAt(4);
            // Entering the scene has already run a round, so the placed cat has a need.
            Assert.True(cat.hasfeed);
            CatSave save = Game.Data_.GetCatSave(4);
            // Saved before the care so the changes can be compared; feedcount is summed because
            // the check only needs its total to rise by one.
            int favor = save.favor, lv = save.lv, cared = Game.Account.feedcount.Sum();
            Game.Click(H + "movement/ChooseCatBtn");
            Game.Click(H + "ChooseCatPanel/Scroll View/UIGrid/Cat(Clone)");
            Assert.True(Game.Active(H + "FeedPanel"));
            Game.Click(H + "FeedPanel/Option01");
            // Eight seconds pass before the need is checked as cleared and the panel as closed.
            Game.Wait(8);
            Assert.False(cat.hasfeed);
            Assert.Equal(cared + 1, Game.Account.feedcount.Sum());
            // Either a level or favor rise counts as care paid out.
            Assert.True(save.lv > lv || save.favor > favor);
            Assert.False(Game.Active(H + "FeedPanel"));
        }
    }

    [Fact]
    public void HouseCatsBringGiftsAndGrowFond()
    {
        using (new Game())
        {
            Game.Data_.SetFurnitureLevel(1, 1);
            Game.Data_.SetCatLevel(4, 1);
            Game.Data_.SetCatPutInScene(4, 1);
            Game.Data_.SetHouseGiftTime(30);
            GoHouse();
            Account a = Game.Account;
            CatSave cat = Game.Data_.GetCatSave(4);
            // Sums silverfish, cans and nut 4, so a gift of any of these kinds raises it.
            Func<int> wealth = () => a.silverfish + a.can + Game.Data_.GetCountNut(4);
            // A level counts for 1000 favor, so a level-up shows as growth even if favor falls: lv
            // 1 with favor 40 is 1040, lv 2 with favor 0 is 2000.
            Func<int> fondness = () => cat.lv * 1000 + cat.favor;
            int wealth0 = wealth(), fondness0 = fondness();
            // Up to 400 passes, until both a gift and a fondness gain have been seen.
            for (int i = 0; i < 400 && (wealth() == wealth0 || fondness() == fondness0); i++)
            {
                // four minutes on since the last round
                a.housegifttime = GetSeverTime.GetInstance().GetTime().AddMinutes(-5);
                int w = wealth(), f = fondness();
                Game.Wait(0.1f);
                // Each notice is clicked only after its value rose, because Game.Click asserts an
                // empty answer and clicking a notice that is not there would not give one.
                if (wealth() > w) Game.Click("UI/NoticePanel/Notice06/OkBtn5");
                if (fondness() > f) Game.Click("UI/NoticePanel/Notice05/OkBtn4");
                // a cat that levels up says so next
                if (cat.lv * 1000 > f) Game.Click("UI/NoticePanel/Notice07/OkBtn6");
            }
            Assert.True(wealth() > wealth0 && fondness() > fondness0);
            // After the rounds the next gift time is set more than 20 minutes ahead of the server
            // time.
            Assert.True(a.housegifttime > GetSeverTime.GetInstance().GetTime().AddMinutes(20));
        }
    }
}
