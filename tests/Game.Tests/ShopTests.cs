/*
 * Checks that purchases in the pay panel, gift packs, mystery shop and egg panel grant their
 * rewards only when the payment answer reports success, and the magic-shop guide. Whether a
 * payment succeeds is decided by the `GSDK.PayAnswer` delegate. The nested `Paid` scope swaps in a
 * successful answer and puts the previous one back when it is disposed, so anything bought outside
 * that scope gets the default answer, which the unpaid test shows grants nothing. `Buy` clicks an
 * item's buy button and then the `Notice04` confirm button, and it relies on the pay panel already
 * being open.
 */
using System;
using GSDKUnityLib;
using GSDKUnityLib.Pay;
using Xunit;

public class ShopTests
{
    const string Pay = "UI/Common/PayPanel/";
    const string Gift = "UI/Common/FirstGiftPanel/";
    const string Yes = "UI/NoticePanel/Notice04/YesBtn";

    // The billing stand-in answers paid for the length of the test (only tests may do this).
    sealed class Paid : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the answer that was
        /// in place before the constructor replaces it.
        /// </summary>
        readonly Func<PayInfo, PayResultInfo> unpaid = GSDK.PayAnswer;
        public Paid()
        {
            // Every payment reports success, with an order id of `order` followed by the prop id.
            GSDK.PayAnswer = info => new PayResultInfo { Status = EPayResultStatus.SUCCESS, OrderIDStr = "order" + info.PropID };
        }
        public void Dispose() { GSDK.PayAnswer = unpaid; }
    }

    // The pay panel shows once the server's promotions have come in.
    static void OpenPay()
    {
        Game.Click("UI/OutSideUI/OutSideOperation/movement/PayBtn");
        Game.Until(() => Game.Active("UI/Common/PayPanel"));
    }

    static void Buy(string item)
    {
        // The buy button only opens the confirmation notice, and the purchase starts with the
        // `Yes` click.
        Game.Click(Pay + item + "/buybtn");
        Game.Click(Yes);
    }

    [Fact]
    public void UnpaidTopUpGrantsNothing()
    {
        using (new Game())
        {
            OpenPay();
            Buy("propitems/payitem1");
            Buy("yueka/yuekaitem1");
            Assert.Equal(0, Game.Account.goldfish);
            Assert.Equal(0, Game.Account.totalmoney);
            Assert.Equal(0, Game.Account.vip);
            Assert.Equal(0, Game.Account.monthcount);
            // A default `DateTime` means no month-card end time has been set.
            Assert.Equal(new DateTime(), Game.Data_.GetMouthCardTime());
        }
    }

    [Fact]
    public void PaidTopUpGrantsPackAndCard()
    {
        using (new Game())
        using (new Paid())
        {
            OpenPay();
            // 60 goldfish for 6 yuan, doubled on the first charge of that pack.
            Buy("propitems/payitem1");
            Assert.Equal(120, Game.Account.goldfish);
            Assert.Equal(6, Game.Account.totalmoney);
            // `totalgoldfishact` counts the pack's 60 without the first-charge bonus.
            Assert.Equal(60, Game.Account.totalgoldfishact);
            Assert.Equal(1, Game.Account.vip);
            Assert.Equal("1", Game.Data_.GetCanTakeSingleGoldFish().Split(',')[0]);
            Buy("propitems/payitem1");
            // The second purchase of the same pack is not doubled: 120 + 60 = 180.
            Assert.Equal(180, Game.Account.goldfish);
            // The month card: 150 goldfish now, 30 daily claims, ends in 30 days.
            Buy("yueka/yuekaitem1");
            // 180 + 150 = 330 once the card's immediate goldfish arrive.
            Assert.Equal(330, Game.Account.goldfish);
            Assert.Equal(30, Game.Account.monthcount);
            // The lower bound of 29.9 leaves room for the time that passes between the purchase
            // and this check.
            Assert.InRange((Game.Data_.GetMouthCardTime() - GetSeverTime.GetInstance().GetTime()).TotalDays, 29.9, 30);
            // 37 yuan in all: VIP 2, 31 more to VIP 3; the privilege pages page on.
            Assert.Equal(2, Game.Account.vip);
            Game.Click(Pay + "vipbtn");
            string vip = "UI/Common/VipPrivilegePanel/";
            Assert.Equal("再充值31元可升级为", Game.Find(vip + "vipinfo/Label1").GetComponent<UILabel>().text);
            Assert.Equal("VIP 2 特权", Game.Find(vip + "vipbefor/Sprite1/Label").GetComponent<UILabel>().text);
            // `rightBtn` moves the privilege page up by one VIP level.
            Game.Click(vip + "rightBtn");
            Assert.Equal("VIP 3 特权", Game.Find(vip + "vipbefor/Sprite1/Label").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void GiftPacksNeedPaymentAndGrantOnce()
    {
        using (new Game())
        {
            Game.Click("UI/OutSideUI/OutSideOperation/FirstBtn");
            // Unpaid: the first-charge gift sends to the shop, the daily gift is not bought.
            Game.Click(Gift + "firstgift/btn");
            Game.Click(Gift + "gift01/btn1");
            Assert.Equal(0, Game.Account.takefirstmoneygift);
            Assert.Equal(0, Game.Account.buyGift01);
            Assert.Equal(0, Game.Account.eggticket);
            Assert.Equal(0, Game.Data_.GetCatSave(11).lv);
            using (new Paid())
            {
                Game.Click(Gift + "gift01/btn1");
                Assert.Equal(1, Game.Account.buyGift01);
                Assert.Equal(2, Game.Account.eggticket);
                Assert.Equal(5, Game.Account.rope);
                Assert.Equal(50, Game.Account.goldfish);
                // A second click on the daily gift changes nothing. `totalmoney` staying at 5
                // shows the gift was charged only once.
                Game.Click(Gift + "gift01/btn1");
                Assert.Equal(2, Game.Account.eggticket);
                Assert.Equal(5, Game.Account.totalmoney);

                // The top-up opened the first-charge gift: cats 11 and 28, 20 goldfish.
                Game.Click(Gift + "firstgift/btn");
                Assert.Equal(1, Game.Account.takefirstmoneygift);
                Assert.True(Game.Data_.GetCatSave(11).lv > 0);
                Assert.True(Game.Data_.GetCatSave(28).lv > 0);
                // 50 from the daily gift plus the first-charge gift's 20 gives 70. The repeated
                // claim leaves it there.
                Assert.Equal(70, Game.Account.goldfish);
                Game.Click(Gift + "firstgift/btn");
                Assert.Equal(70, Game.Account.goldfish);

                Game.Click(Gift + "gift02/btn2");
                Assert.Equal(1, Game.Account.buyGift02);
                foreach (int cat in new[] { 24, 25, 29, 30, 37 })
                    Assert.True(Game.Data_.GetCatSave(cat).lv > 0);
                // The second gift adds 100 goldfish on top of its cats: 70 + 100 = 170.
                Assert.Equal(170, Game.Account.goldfish);
            }
        }
    }

    // What the player holds of a mystery-shop reward.
    static int Holding(Mystery m, int target)
    {
        // Each reward type is read from its own account field or save lookup, so a purchase can be
        // checked as before plus `count`.
        Account a = Game.Account;
        switch (m.rewardtype)
        {
            case RewardType.SILVERFISH: return a.silverfish;
            case RewardType.CAN: return a.can;
            case RewardType.NUT: return Game.Data_.GetCountNut(target);
            // A cat is measured in favour points as level times the cat's per-level favour plus
            // the saved favour. For example, level 2 with a per-level favour of 10 and saved
            // favour 3 gives 23.
            case RewardType.CAT: return Game.Data_.GetCatSave(target).lv * Game.Data_.GetCat(target).favor + Game.Data_.GetCatSave(target).favor;
            case RewardType.ACCOUNTTOY01: return a.toy01count;
            case RewardType.REFRESHTICKET: return a.refreshticket;
            case RewardType.ROPE: return a.rope;
            case RewardType.ACOUNTTOYGROUP: return a.toy02count;
            case RewardType.EGGTICKET: return a.eggticket;
        }
        // Any other reward type fails the test outright instead of being compared against an
        // unrelated number.
        throw new ArgumentException("reward " + m.rewardtype);
    }

    [Fact]
    public void MysteryShopSellsEachItemOnceForGoldfish()
    {
        using (new Game())
        {
            Game.Click("UI/OutSideUI/OutSideOperation/movement/MagicShopBtn");
            string grid = "UI/Common/MagicShopPanel(Clone)/Scroll View/UIGrid/";
            MysterySave save = Game.Data_.catsavedata.mysterysave[0];
            Mystery m = Game.Data_.catdata.mysterys.Find(x => x.id == save.id);
            int held = Holding(m, save.targetid);
            // Exactly the item's price is added, so a successful purchase leaves the goldfish
            // balance at 0, which the assertion below checks.
            Game.Data_.AddGoldFish(m.price);
            Game.Click(grid + "item01/btn");
            Game.Click(Yes);
            Assert.Equal(1, save.hasBuy);
            Assert.Equal(0, Game.Account.goldfish);
            Assert.Equal(held + m.count, Holding(m, save.targetid));
            // Bought: not offered again; too little goldfish: not offered.
            Game.Click(grid + "item01/btn");
            Assert.False(Game.Active("UI/NoticePanel/Notice04"));
            // With the balance at 0, the second item cannot be afforded and opens no confirmation.
            Game.Click(grid + "item02/btn");
            Assert.False(Game.Active("UI/NoticePanel/Notice04"));
            Assert.Equal(0, Game.Data_.catsavedata.mysterysave[1].hasBuy);
            // A week later, on the same weekday: the stock is new
            Game.Account.mysterytime = GetSeverTime.GetInstance().GetTime().AddDays(-7);
            Game.Wait(2);
            Assert.All(Game.Data_.catsavedata.mysterysave, x => Assert.Equal(0, x.hasBuy));
        }
    }

    // What a silver egg can give, summed (a cat's favour counted across its levels).
    static int EggWealth()
    {
        // Only the pools an egg may pay into are summed. Any reward therefore raises the total,
        // whichever one comes out.
        Account a = Game.Account;
        int sum = a.silverfish + a.can + a.rope + a.refreshticket;
        foreach (CatSave c in Game.Data_.catsavedata.catssave)
            sum += c.lv * Game.Data_.GetCat(c.id).favor + c.favor;
        return sum;
    }

    // Closes the adoption / level-up notices that hold the egg rewards back.
    static void Settle()
    {
        // The cap of 10 clicks ends the loop even if the panel stays paused.
        for (int i = 0; i < 10 && EggPanel.GetInstance().pause; i++)
            Game.Click("UI/NoticePanel/Notice03/OkBtn2");
    }

    [Fact]
    public void SmashEggsFreeThenForGoldfishOrTickets()
    {
        using (new Game())
        {
            Game.Click("UI/OutSideUI/OutSideOperation/movement/EggBtn");
            string silver = "UI/Common/EggPanel(Clone)/Egg01/";
            // The day's free silver egg.
            int wealth = EggWealth();
            // The day's free egg costs nothing and counts as the first egg.
            Game.Click(silver + "OneBtn");
            Assert.Equal(1, Game.Account.eggCount);
            Assert.True(EggWealth() > wealth);
            Settle();
            // No hammer, no goldfish: refused.
            Game.Click(silver + "OneBtn");
            Assert.Equal(1, Game.Account.eggCount);
            // 10 goldfish an egg.
            Game.Data_.AddGoldFish(10);
            wealth = EggWealth();
            Game.Click(silver + "OneBtn");
            Game.Click(Yes);
            Assert.Equal(0, Game.Account.goldfish);
            Assert.Equal(2, Game.Account.eggCount);
            Assert.True(EggWealth() > wealth);
            Settle();
            // Eight at once for eight hammers; closing the panel hands out what is still to show.
            Game.Data_.AddEggTicket(8);
            wealth = EggWealth();
            Game.Click(silver + "MoreBtn");
            Game.Click(Yes);
            Assert.Equal(0, Game.Account.eggticket);
            // 2 eggs before plus 8 makes 10, and all 8 hammers are used up.
            Assert.Equal(10, Game.Account.eggCount);
            // The rewards are checked only after closing, because closing is what grants the
            // rewards not yet shown.
            Game.Click("UI/Common/EggPanel(Clone)/CloseBtn");
            Assert.True(EggWealth() > wealth);
        }
    }

    [Fact]
    public void MagicGuideGivesGoldfishOnce()
    {
        using (new Game())
        {
            // Setting the current guide before the shop opens makes the magic guide appear when
            // the shop does.
            Guide.GetInstance().setCurrentGuide(MagicGuideType.GuideMagic);
            Game.Click("UI/OutSideUI/OutSideOperation/movement/MagicShopBtn");
            // Three Return presses step through the guide to its end, after which the guide object
            // is removed.
            for (int i = 1; i <= 3; i++) Game.Key("Return");
            Assert.Null(Game.Find("UI/GuideMagic(Clone)"));
            Assert.Equal(50, Game.Account.goldfish);
            // Guide slot 1 advances to `GuideOuther`, which is what keeps the 50-goldfish reward
            // from being given again.
            Assert.Equal((int)MagicGuideType.GuideOuther, Game.Account.guideList[1]);
        }
    }
}
