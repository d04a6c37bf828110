/*
 * Runs a full game per test, opens the reward screens by clicking UI paths, and compares account
 * counters read before and after each claim. OpenActivities takes the sign-in that pops at start,
 * waits until ActivityPanel has its activity time, then opens one tab; most tests call it before
 * clicking any claim button. The payment tests replace GSDK.PayAnswer with a stub that reports
 * success and restore the saved delegate in finally, and the internal-build test clears
 * GAME_INTERNAL the same way, because both are process-wide statics. Tests built with enter: false
 * change the save before Enter, so the start-of-day gifts are computed from it.
 */
using System;
using GSDKUnityLib;
using GSDKUnityLib.Pay;
using Host;
using Xunit;

public class RewardTests
{
    const string Acts = "UI/Common/ActivitiesPanel/";

    // The sign-in is taken first (it pops at start); then ActivitiesBtn fetches the promotions
    // (or reads the local ones on an internal build) and opens the activity page on tab itemN.
    static void OpenActivities(int tab)
    {
        Game.Click("UI/DailyReward/OkBtn");
        Game.Click("UI/OutSideUI/OutSideOperation/ActivitiesBtn");
        // The tab buttons are clicked only after hasGetActivityTime is set; the extra second of
        // game time gives the page a moment after that before the tab click.
        Game.Until(() => ActivityPanel.GetInstance().hasGetActivityTime);
        Game.Wait(1);
        Game.Click(Acts + "Scroll View/UIGrid/item" + tab);
    }

    [Fact]
    public void DailySignInIsTakenOnce()
    {
        using (new Game())
        {
            int silver = Game.Account.silverfish;
            // the sign-in stays until today's gift is taken
            Game.Click("UI/DailyReward/CloseBtn");
            Assert.True(Game.Active("UI/DailyReward"));
            Game.Click("UI/DailyReward/OkBtn");
            Assert.True(Game.Account.takedailyreward);
            // The sign-in gift is 2000 silverfish, and takedailyreward marks it taken, so the
            // repeated press below adds nothing.
            Assert.Equal(silver + 2000, Game.Account.silverfish);
            Assert.False(Game.Active("UI/DailyReward"));
            // a second press gives nothing more
            Game.Click("UI/DailyReward/OkBtn");
            Assert.Equal(silver + 2000, Game.Account.silverfish);
        }
    }

    [Fact]
    public void SevenDayLoginGiftOneADay()
    {
        using (new Game())
        {
            OpenActivities(1);
            int gold = Game.Account.goldfish, silver = Game.Account.silverfish, can = Game.Account.can;
            // Day 1 pays 20 goldfish and 2000 silverfish, and sevenDayIndex counts the gifts taken
            // so far, here 1.
            Game.Click(Acts + "Contents/content1/Scroll View/UIGrid/item1/btn");
            Assert.Equal(gold + 20, Game.Account.goldfish);
            Assert.Equal(silver + 2000, Game.Account.silverfish);
            Assert.Equal(1, Game.Account.sevenDayIndex);
            // day 2's gift waits for tomorrow
            Game.Click(Acts + "Contents/content1/Scroll View/UIGrid/item2/btn");
            Assert.Equal(1, Game.Account.sevenDayIndex);
            Assert.Equal(gold + 20, Game.Account.goldfish);
            // the first was taken yesterday: the page sees it within ten seconds
            Game.Account.sevenDayTime = DateTime.Now.AddDays(-1).ToString();
            Game.Wait(10);
            Game.Click(Acts + "Contents/content1/Scroll View/UIGrid/item2/btn");
            Assert.Equal(2, Game.Account.sevenDayIndex);
            // Day 2 pays 5 cans, and the index moves to 2 only after the stored time of the last
            // gift has been moved back a day.
            Assert.Equal(can + 5, Game.Account.can);
        }
    }

    [Fact]
    public void DailyMissionsAndLivenessChests()
    {
        using (new Game())
        {
            // feeding and bathing three times each (missions 3 and 4, 500 silverfish and 10 liveness each)
            Game.Data_.DailyCount(3, 3);
            Game.Data_.DailyCount(4, 3);
            OpenActivities(3);
            int silver = Game.Account.silverfish, can = Game.Account.can;
            // done missions are listed first, taken ones last
            Game.Click(Acts + "Contents/content3/Scroll View/UIGrid/item1/btn");
            // The same path is clicked twice: once mission 3 or 4 is taken it moves to the end of
            // the list, so item1 is then the other finished mission.
            Game.Click(Acts + "Contents/content3/Scroll View/UIGrid/item1/btn");
            Assert.Equal(1, Game.Data_.GetDailySave(3).taken);
            Assert.Equal(1, Game.Data_.GetDailySave(4).taken);
            // Two missions at 500 silverfish each give 1000, and their 10 liveness each make 20.
            Assert.Equal(silver + 1000, Game.Account.silverfish);

            // 20 liveness opens the first chest (2000 silverfish, 2 cans), once; not the second (40)
            Game.Click(Acts + "Contents/content3/Reward01");
            Assert.Equal(1, Game.Account.LivenessTaken[0]);
            // 1000 from the missions plus 2000 from the chest gives 3000.
            Assert.Equal(silver + 3000, Game.Account.silverfish);
            Assert.Equal(can + 2, Game.Account.can);
            Game.Click(Acts + "Contents/content3/Reward01");
            Game.Click(Acts + "Contents/content3/Reward02");
            // The repeated Reward01 click and the Reward02 click both leave silverfish at +3000;
            // the second chest needs 40 liveness and only 20 were earned.
            Assert.Equal(0, Game.Account.LivenessTaken[1]);
            Assert.Equal(silver + 3000, Game.Account.silverfish);
        }
    }

    [Fact]
    public void BuyingAToyDoesTheToyMission()
    {
        using (new Game())
        {
            string op = "UI/OutSideUI/OutSideOperation/";
            Game.Click(op + "movement/ToyBtn");
            Game.Click(op + "ToyPanel/Scroll View/UIGrid/Toy01/button1");
            // Exactly the first offer's price is added, so the purchase on the next line goes
            // through.
            Game.Data_.AddGoldFish(Game.Account.randomToys[0].price);
            Game.Click(op + "ToyPanel/BuyToyPanel/Toy01");
            // A purchase opens PutToyPanel, as OutsideTests also checks, so it is dismissed before
            // the activities are opened.
            Game.Click(op + "PutToyPanel/ContinueBtn");
            // mission 7 "购买玩具": 2 cans
            OpenActivities(3);
            int can = Game.Account.can;
            // The toy mission is the only finished mission, so it is listed first as item1.
            Game.Click(Acts + "Contents/content3/Scroll View/UIGrid/item1/btn");
            Assert.Equal(1, Game.Data_.GetDailySave(7).taken);
            Assert.Equal(can + 2, Game.Account.can);
        }
    }

    [Fact]
    public void OnlineTimeReward()
    {
        using (new Game())
        {
            OpenActivities(6);
            // the first reward (1000 silverfish) needs five minutes online
            Game.Data_.addOnlineTime(290 - Game.Account.onlinetime, false);
            int silver = Game.Account.silverfish;
            Game.Click(Acts + "Contents/content6/takebtn01");
            // At 290 seconds the claim is refused and silverfish is unchanged.
            Assert.Equal(silver, Game.Account.silverfish);
            Game.Wait(12);
            // After twelve seconds of game time the counter reads exactly 300, and the claim below
            // pays 1000.
            Assert.Equal(300, Game.Account.onlinetime);
            Game.Click(Acts + "Contents/content6/takebtn01");
            Assert.Equal(silver + 1000, Game.Account.silverfish);
            // Once the first reward is taken, the current online reward becomes the next one,
            // which needs 600 seconds.
            Assert.Equal(600, Game.Data_.getCurrentOnlineReward().needtime);
        }
    }

    [Fact]
    public void ClaimAnAchievement()
    {
        using (new Game())
        {
            // ten cats: "猫咪收藏家I" (achievement 15: 20 goldfish, 2000 silverfish)
            for (int id = 1; id <= 10; id++) Game.Data_.SetCatLevel(id, 1);
            Game.Click("UI/DailyReward/OkBtn");
            Game.Click("UI/OutSideUI/OutSideOperation/movement/JiangliBtn");
            // item2 opens the achievement tab, whose row item1 (8) holds the cat collection
            // achievement.
            Game.Click("UI/Common/JiangliPanel/item2");
            int gold = Game.Account.goldfish, silver = Game.Account.silverfish;
            Game.Click("UI/Common/JiangliPanel/Contents/content2/Scroll View/UIGrid/item1 (8)/btn");
            Assert.Equal(1, Game.Data_.GetAchieveSave(15).taken);
            Assert.Equal(gold + 20, Game.Account.goldfish);
            Assert.Equal(silver + 2000, Game.Account.silverfish);
            // the row moves on to 30 cats, not yet reached
            Assert.False(Game.Active("UI/Common/JiangliPanel/Contents/content2/Scroll View/UIGrid/item1 (8)/btn"));
        }
    }

    // A top-up through the pay page, the billing answering paid.
    static void Pay(int item)
    {
        // Each purchase needs the buy button and then Notice04's confirmation; item 1 is 6 yuan
        // and item 2 brings the total to 36, so it is 30 yuan.
        Game.Click("UI/Common/PayPanel/propitems/payitem" + item + "/buybtn");
        Game.Click("UI/NoticePanel/Notice04/YesBtn");
    }

    [Fact]
    public void RechargeEventsFromTheServer()
    {
        // The original answer is kept so finally can restore it whether or not the test passes.
        Func<PayInfo, PayResultInfo> unpaid = GSDK.PayAnswer;
        GSDK.PayAnswer = info => new PayResultInfo { Status = EPayResultStatus.SUCCESS };
        try
        {
            using (new Game())
            {
                OpenActivities(5);
                string once = Acts + "Contents/content5/Scroll View/UIGrid/item1/btn";
                string total = Acts + "Contents/content4/Scroll View/UIGrid/item1/btn";
                int can = Game.Account.can, eggs = Game.Account.eggticket, tickets = Game.Account.refreshticket;
                // single top-up of 6 yuan: 1 egg hammer, 5 cans, once a top-up
                Game.Click(once);
                Pay(1);
                Game.Click(once);
                Assert.Equal(can + 5, Game.Account.can);
                Assert.Equal(eggs + 1, Game.Account.eggticket);
                // A third click after the same single top-up adds no cans.
                Game.Click(once);
                Assert.Equal(can + 5, Game.Account.can);

                // cumulative 20 yuan: not at 6, then at 36 (2 egg hammers, 3 refresh tickets), once
                Game.Click(Acts + "Scroll View/UIGrid/item4");
                Game.Click(total);
                // At 6 yuan paid in total, the 20-yuan goal is not reached and no egg hammers are
                // added.
                Assert.Equal(eggs + 1, Game.Account.eggticket);
                Pay(2);
                Game.Click(total);
                // One hammer from the single top-up plus two from the 20-yuan goal gives 3.
                Assert.Equal(eggs + 3, Game.Account.eggticket);
                Assert.Equal(tickets + 3, Game.Account.refreshticket);
                Game.Click(total);
                Assert.Equal(eggs + 3, Game.Account.eggticket);
            }
        }
        finally
        {
            GSDK.PayAnswer = unpaid;
        }
    }

    [Fact]
    public void BuyAVipGiftPack()
    {
        using (new Game())
        {
            // VIP 1 (6 yuan paid in all): its pack costs 10 goldfish, VIP 2's stays locked
            Game.Data_.SetTotalMoneyCount(6);
            // SetVIPLevel recomputes the level from the total set just before, here 6 yuan giving
            // VIP 1.
            Game.Data_.SetVIPLevel();
            Game.Data_.AddGoldFish(10);
            OpenActivities(2);
            int gold = Game.Account.goldfish, can = Game.Account.can;
            Game.Click(Acts + "Contents/content2/Scroll View/UIGrid/item2/btn");
            // The VIP 2 pack is locked, so clicking it takes no goldfish.
            Assert.Equal(gold, Game.Account.goldfish);

            Game.Click(Acts + "Contents/content2/Scroll View/UIGrid/item1/btn");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            // 10 goldfish paid back, 6 fruit #14, 3 rope
            Assert.Equal(gold, Game.Account.goldfish);
            Assert.Equal(6, Game.Data_.GetCountNut(14));
            // GetVIPGiftBuy holds one comma-separated flag per VIP level, starting at VIP 1; "1"
            // marks that pack as bought.
            Assert.Equal("1", Game.Data_.GetVIPGiftBuy().Split(',')[0]);

            // VIP 5's pack gives cat #30; at its top level the cat comes as goldfish instead
            Game.Data_.SetTotalMoneyCount(192);
            Game.Data_.SetVIPLevel();
            Game.Data_.GetCatSave(30).lv = GameManager.catmaxlevel;
            // RefVipGift rereads the level so the panel offers the VIP 5 pack after the total has
            // been raised to 192.
            ActivityPanel.GetInstance().RefVipGift();
            Game.Data_.AddGoldFish(50);
            gold = Game.Account.goldfish;
            Game.Click(Acts + "Contents/content2/Scroll View/UIGrid/item5/btn");
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            // gold is read after the 50 goldfish are added, and the check expects exactly the
            // cat's goldfish return on top, so the pack's price does not show in the final
            // balance.
            Assert.Equal(gold + GameManager.getreturnGoldFishByQuality(Game.Data_.GetCat(30).quality), Game.Account.goldfish);
        }
    }

    [Fact]
    public void VipGiftPacksRenewOnMondays()
    {
        using (new Game())
        {
            // VIP 1's pack was bought after this week's renewal: it stays bought all week
            DateTime now = DateTime.Now;
            // Shifting DayOfWeek by 6 modulo 7 counts days since Monday: Monday gives 0, Sunday 6,
            // and a Wednesday goes back 2 days to Monday 00:00.
            DateTime monday = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
            Game.Data_.SetTotalMoneyCount(6);
            Game.Data_.SetVIPLevel();
            // One second after Monday midnight counts as this week's renewal, so the purchase on
            // the next line stays in force.
            Game.Data_.SetLastRefVIPgiftTime(monday.AddSeconds(1));
            Game.Data_.BuyVIPGift(1);
            OpenActivities(2);
            Assert.Equal("1", Game.Data_.GetVIPGiftBuy().Split(',')[0]);
            // bought before it: a new week, on sale again
            Game.Data_.SetLastRefVIPgiftTime(monday.AddSeconds(-1));
            ActivityPanel.GetInstance().RefVipGift();
            Assert.Equal("0", Game.Data_.GetVIPGiftBuy().Split(',')[0]);
        }
    }

    [Fact]
    public void RechargeEventsOnAnInternalBuild()
    {
        Func<PayInfo, PayResultInfo> unpaid = GSDK.PayAnswer;
        GSDK.PayAnswer = info => new PayResultInfo { Status = EPayResultStatus.SUCCESS };
        // The variable is set before the Game is created, and finally clears it so later tests
        // fetch promotions from the server again.
        Environment.SetEnvironmentVariable("GAME_INTERNAL", "1");
        try
        {
            using (new Game())
            {
                // the promotions are this week's local ones, kept in the save's LocalActivity table
                OpenActivities(5);
                Assert.True(Game.Data_.isHaveTableInTheSaveData("LocalActivity"));
                string once = Acts + "Contents/content5/Scroll View/UIGrid/item1/btn";
                int rope = Game.Account.rope, eggs = Game.Account.eggticket;
                // single top-up of 6 yuan: 30 rope, 3 egg hammers
                Game.Click(once);
                Pay(1);
                Game.Click(once);
                // The local table's single top-up reward is 30 rope and 3 egg hammers.
                Assert.Equal(rope + 30, Game.Account.rope);
                Assert.Equal(eggs + 3, Game.Account.eggticket);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_INTERNAL", null);
            GSDK.PayAnswer = unpaid;
        }
    }

    [Fact]
    public void CardDailyGoldfish()
    {
        // Entering is delayed so the month card exists before the start-of-day gifts are computed.
        using (var game = new Game(enter: false))
        {
            // a month card bought: 30 daily gifts of 50 goldfish, offered when the day starts
            Game.Data_.SetMouthCardEndTime();
            game.Enter();
            int gold = Game.Account.goldfish;
            // The card's daily gift appears in UI/Reward, and OkBtn takes it.
            Game.Click("UI/Reward/OkBtn");
            Assert.Equal(gold + 50, Game.Account.goldfish);
            // Taking one of the 30 gifts leaves 29.
            Assert.Equal(29, Game.Account.monthcount);
        }
    }

    [Fact]
    public void ExpiredCardGivesNoDailyGoldfish()
    {
        using (var game = new Game(enter: false))
        {
            // the month card ran out yesterday with gifts unused; the super card runs on
            Game.Data_.SetMouthCardEndTime();
            Game.Data_.SetSuperMonthCardEndTime();
            // The month card's end is moved to yesterday after being set, so only the super card
            // is still running.
            Game.Account.mouthcard = DateTime.Now.AddDays(-1);
            game.Enter();
            int gold = Game.Account.goldfish;
            Game.Click("UI/Reward/OkBtn");
            // The 100 goldfish come from the super card alone: monthcount stays at 30 unused while
            // supermonthcount drops to 29.
            Assert.Equal(gold + 100, Game.Account.goldfish);
            Assert.Equal(30, Game.Account.monthcount);
            Assert.Equal(29, Game.Account.supermonthcount);
        }
    }

    [Fact]
    public void EveryKindOfRewardLandsInTheSave()
    {
        using (var game = new Game())
        {
            DataManager d = Game.Data_;
            Account a = Game.Account;
            int gold = a.goldfish, silver = a.silverfish, can = a.can, rope = a.rope, tickets = a.refreshticket, eggs = a.eggticket;
            int[] toys = { a.toy01count, a.toy02count, a.toy03count };
            int nuts = d.GetCountNut(3);
            int aLevels = 0;
            for (int id = 20; id <= 29; id++) aLevels += d.GetCatSave(id).lv;
            // Cat 30 is set to the top level first, so the CAT reward below is paid as goldfish.
            d.SetCatLevel(30, GameManager.catmaxlevel);

            d.GetReward(RewardType.GOLDFISH, 0, 5);
            d.GetReward(RewardType.COIN, 0, 5);
            // 100 here and 50 from GetRewardGift at the end make the expected +150.
            d.GetReward(RewardType.SILVERFISH, 0, 100);
            d.GetReward(RewardType.CAN, 0, 2);
            d.GetReward(RewardType.NUT, 3, 4);
            d.GetReward(RewardType.CAT, 1, d.GetCat(1).favor);       // adopts cat 1
            d.GetReward(RewardType.CAT, 30, 40);                      // a max-level cat: goldfish instead
            d.GetReward(RewardType.RANDOMCATA, 0, 1);                 // one level to some A cat
            d.GetReward(RewardType.ACCOUNTTOY01, 0, 1);
            d.GetReward(RewardType.ACCOUNTTOY02, 0, 2);
            d.GetReward(RewardType.ACCOUNTTOY03, 0, 3);
            // The toy group adds one of each toy, so the toy counts rise by 1+1, 2+1 and 3+1,
            // which are the 2, 3 and 4 checked below.
            d.GetReward(RewardType.ACOUNTTOYGROUP, 0, 1);
            d.GetReward(RewardType.ROPE, 0, 3);
            d.GetReward(RewardType.TOY, 2, 1);
            d.GetReward(RewardType.FURNITURE, 3, 1);
            d.GetReward(RewardType.REFRESHTICKET, 0, 2);
            d.GetReward(RewardType.EGGTICKET, 0, 2);
            // The five stat rewards on cat 2 are expected to give its add list as 1, 2, 3, 4, 5 in
            // this order; FEVERUP 3 shows as favor 3.
            d.GetRewardGift(RewardType.BEAUTIFULUP, 2, 1);
            d.GetRewardGift(RewardType.CLEVERUP, 2, 2);
            d.GetRewardGift(RewardType.CUTEUP, 2, 3);
            d.GetRewardGift(RewardType.HANDSOMEUP, 2, 4);
            d.GetRewardGift(RewardType.MEEKUP, 2, 5);
            d.GetRewardGift(RewardType.FEVERUP, 2, 3);
            d.GetRewardGift(RewardType.CAT, 3, d.GetCat(3).favor);   // adopts cat 3
            d.GetRewardGift(RewardType.SILVERFISH, 0, 50);           // other kinds as GetReward

            // the save read back by a new start
            Session.Start(game.Data, Game.Url);
            Game.Until(() => Game.Data_.initsave && Game.Find("StartMenu/starting/Btn") != null);
            a = Game.Account;
            Assert.Equal(gold + 10 + GameManager.getreturnGoldFishByQuality(CatQuality.S), a.goldfish);
            Assert.Equal(silver + 150, a.silverfish);
            Assert.Equal(can + 2, a.can);
            Assert.Equal(nuts + 4, d.GetCountNut(3));
            Assert.Equal(1, d.GetCatSave(1).lv);
            Assert.Equal(GameManager.catmaxlevel, d.GetCatSave(30).lv);
            int aLevelsNow = 0;
            for (int id = 20; id <= 29; id++) aLevelsNow += d.GetCatSave(id).lv;
            Assert.Equal(aLevels + 1, aLevelsNow);
            Assert.Equal(new[] { toys[0] + 2, toys[1] + 3, toys[2] + 4 }, new[] { a.toy01count, a.toy02count, a.toy03count });
            Assert.Equal(rope + 3, a.rope);
            Assert.Equal(1f, d.GetToySave(2).lv);
            Assert.Equal(1, d.catsavedata.furnituresave.Find(f => f.id == 3).lv);
            Assert.Equal(tickets + 2, a.refreshticket);
            Assert.Equal(eggs + 2, a.eggticket);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, d.GetCatSave(2).add.ToArray());
            Assert.Equal(3, d.GetCatSave(2).favor);
            Assert.Equal(1, d.GetCatSave(3).lv);
        }
    }
}
