/*
 * Drives the outdoor screen of a running game by clicking UI paths under Op, then checks account
 * and save values. NeedyCat advances game time until some outdoor cat is unfed and still at level
 * 0, and OpenCare selects that cat by its place in the outdoor list, so the care tests call
 * NeedyCat first and OpenCare after it. Where a purchase should succeed, the test adds exactly its
 * cost and expects a goldfish balance of zero afterwards; where it should fail, nothing is added.
 */
using System.Linq;
using Xunit;

public class OutsideTests
{
    const string Op = "UI/OutSideUI/OutSideOperation/";

    // A cat outside that asks for care (needs are re-rolled every 2 minutes).
    static CatOutside NeedyCat()
    {
        // Each turn waits 121 seconds, just past the two-minute re-roll, for at most ten turns; if
        // no such cat has appeared by then, First below throws and the test fails.
        for (int i = 0; i < 10 && !OutSide.GetInstance().catsoutside.Any(c => !c.hasfeed && Game.Data_.GetCatSave(c.catinfo.id).lv == 0); i++)
            Game.Wait(121);
        return OutSide.GetInstance().catsoutside.First(c => !c.hasfeed && Game.Data_.GetCatSave(c.catinfo.id).lv == 0);
    }

    static void OpenCare(CatOutside cat)
    {
        Game.Click(Op + "movement/ChooseCatBtn");
        // Panel entries are named from Cat01 while IndexOf counts from 0, so the third outdoor cat
        // maps to Cat03.
        Game.Click(Op + "ChooseCatPanel(Clone)/Scroll View/UIGrid/Cat0" + (OutSide.GetInstance().catsoutside.IndexOf(cat) + 1));
    }

    [Fact]
    public void TendingACatAdoptsIt()
    {
        using (new Game())
        {
            CatOutside cat = NeedyCat();
            int id = cat.catinfo.id;
            // Favor is raised to one short of the cat's catinfo.favor, so one tending completes it
            // and the saved level goes from 0 to 1.
            Game.Data_.AddCatFavor(id, cat.catinfo.favor - 1);
            Game.Data_.AddGoldFish(5);
            OpenCare(cat);
            Game.Click(Op + "FeedPanel(Clone)/Option04");
            Game.Until(() => !Game.Active(Op + "FeedPanel(Clone)"));
            Assert.Equal(1, Game.Data_.GetCatSave(id).lv);
            Assert.Equal(cat.catinfo.catname, Game.Find("UI/NoticePanel/Notice03/catname").GetComponent<UILabel>().text);
            Assert.Equal(0, Game.Account.goldfish);
            Assert.Equal(1, Game.Account.playcatcount);
            Assert.Equal(1, Game.Account.feedcount.Sum());
            var missions = Game.Data_.catsavedata.dailybagssave;
            // Only the total over missions 3 to 5 is checked, so the tending may count toward any
            // one of them.
            Assert.Equal(1, missions.Where(b => b.id >= 3 && b.id <= 5).Sum(b => b.currentcount));
            Assert.Equal(1, missions.Single(b => b.id == 8).currentcount);
            Assert.True(cat.hasfeed);
        }
    }

    [Fact]
    public void BuyingAToyPlacesIt()
    {
        using (new Game())
        {
            Game.Click(Op + "movement/ToyBtn");
            Game.Click(Op + "ToyPanel/Scroll View/UIGrid/Toy01/button1");
            ToyInfo toy = Game.Account.randomToys[0];
            Game.Data_.AddGoldFish(toy.price);
            Game.Click(Op + "ToyPanel/BuyToyPanel/Toy01");
            Assert.True(Game.Data_.hasToy(toy.id));
            Assert.Equal(0, Game.Account.goldfish);
            Assert.True(Game.Active("GameObject/Outside/Toy0" + toy.id));
            Assert.True(Game.Active(Op + "PutToyPanel"));
            Game.Click(Op + "PutToyPanel/ContinueBtn");
            Assert.False(Game.Active(Op + "PutToyPanel"));

            Game.Data_.AddRefreshTicket(1);
            Game.Click(Op + "movement/ToyBtn");
            Game.Click(Op + "ToyPanel/Scroll View/UIGrid/Toy01/button1");
            Game.Click(Op + "ToyPanel/BuyToyPanel/RefreshBtn");
            Assert.Equal(0, Game.Account.refreshticket);
            Assert.Equal(3, Game.Account.randomToys.Count);
            // One ticket pays for one re-roll of three offers, none of which may be a toy already
            // owned, such as the one just bought.
            Assert.DoesNotContain(Game.Account.randomToys, t => Game.Data_.hasToy(t.id));
        }
    }

    [Fact]
    public void TooLittleCurrencyIsRefused()
    {
        using (new Game())
        {
            Game.Click(Op + "movement/ToyBtn");
            Game.Click(Op + "ToyPanel/Scroll View/UIGrid/Toy01/button1");
            var offers = Game.Account.randomToys.Select(t => t.id).ToList();
            Game.Click(Op + "ToyPanel/BuyToyPanel/Toy01");
            Game.Click(Op + "ToyPanel/BuyToyPanel/RefreshBtn");
            Assert.DoesNotContain(offers, id => Game.Data_.hasToy(id));
            // With no goldfish added and no refresh ticket, both the purchase and the refresh
            // leave the offer list unchanged and the buy panel open.
            Assert.Equal(offers, Game.Account.randomToys.Select(t => t.id).ToList());
            Assert.True(Game.Active(Op + "ToyPanel/BuyToyPanel"));
            Game.Click(Op + "ToyPanel/BuyToyPanel/CloseBtn");
            Game.Click(Op + "ToyPanel/CloseBtn");

            CatOutside cat = NeedyCat();
            OpenCare(cat);
            Game.Click(Op + "FeedPanel(Clone)/Option04");
            Game.Wait(5);
            Assert.False(cat.hasfeed);
            Assert.Equal(0, Game.Account.playcatcount);
            Assert.Equal(0, Game.Data_.GetCatSave(cat.catinfo.id).favor);
            Assert.True(Game.Active(Op + "FeedPanel(Clone)/Option01"));
        }
    }
}
