/*
 * Drives the cat menus through clicks and key presses: browsing and reading a cat's detail,
 * feeding fruit, raising skills and friendship, managing the battle team, the learn page and the
 * rock-paper-scissors game. Each test opens a fresh Game in a using block and seeds its save
 * through DataManager, usually with Adopt, before touching the UI. It then asserts on labels,
 * active objects and save fields. Clicks go by scene path, built from the Menu, List and Choose
 * prefixes or from a live Transform through PathOf. OpenCat and TapCat depend on the list's remote
 * focus: a first tap moves it and a second tap opens the ring.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CatTests
{
    const string Menu = "UI/OutSideUI/OutSideOperation/movement/";
    const string List = "UI/Common/CatListPanel/";
    /// <summary>
    /// Choose sits under List, so the rings opened from the cat menu (CatInfochoose) and from the
    /// team menu (CatTeamchoose) share one prefix.
    /// </summary>
    const string Choose = List + "CatDetail/ChooseOperation/";

    /// <summary>
    /// Game.Find can return null for a path that is not there, so a wrong path fails here with a
    /// null reference rather than an assertion message.
    /// </summary>
    static string Text(string path) { return Game.Find(path).GetComponent<UILabel>().text; }

    // Adopts cat id the way feeding would (favor up to level 1).
    static CatSave Adopt(int id)
    {
        // The amount added is GetCat's favor figure for that id, and the save is read only
        // afterwards, so the returned CatSave already holds the new name and level the tests
        // compare.
        Game.Data_.AddCatFavor(id, Game.Data_.GetCat(id).favor);
        return Game.Data_.GetCatSave(id);
    }

    /// <summary>
    /// Builds the path root first by recursion: a Cat01 under UIGrid under Scroll View yields
    /// ".../Scroll View/UIGrid/Cat01", the form Game.Click takes.
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    // A tap on the cat icon that has the remote focus.
    static void TapFocusedCat() { Game.Click(PathOf(CatListPanel.GetInstance().catIcon.transform)); }

    // Taps cat id's icon: the first tap moves the focus to it, the second opens its ring.
    static void TapCat(int id)
    {
        // The icon is chosen by the id its catinfo shows, not by its position; if no icon shows
        // that cat, Find gives null and .transform throws.
        Transform icon = CatListPanel.GetInstance().caticonpanelList.Find(p => p.catinfo.id == id).transform;
        // The extra tap happens only when another cat holds the focus; when this cat already has
        // it, the single tap below opens the ring, with no second tap landing on an open ring.
        if (CatListPanel.GetInstance().catinfo.id != id) Game.Click(PathOf(icon));
        Game.Click(PathOf(icon));
    }

    // CatBtn puts the focus on the first cat; a tap on it opens its operation ring.
    static void OpenCat()
    {
        Game.Click(Menu + "CatBtn");
        TapFocusedCat();
        // Fails at once if the ring did not open, before callers click paths under Choose that
        // would not be active.
        Assert.True(Game.Active(Choose + "CatInfochoose"));
    }

    [Fact]
    public void BrowseCatsAndReadDetail()
    {
        // Dispose runs even when an assertion throws: it fails the test on any logged engine error
        // and deletes the temporary save folder.
        using (new Game())
        {
            CatSave cat = Adopt(10);
            Game.Click(Menu + "CatBtn");
            // CatBtn puts the focus on the first cat, which is the adopted cat 10.
            Assert.Equal(10, CatListPanel.GetInstance().catinfo.id);
            Assert.Equal(cat.name, Text("UI/Common/CatInfoPanel/CatDetail/detail/nameLabel"));
            // The level label reads level 1 straight after Adopt.
            Assert.Equal("等级:1", Text("UI/Common/CatInfoPanel/CatDetail/detail/LvLabel"));
            // An arrow moves the remote focus to a cat not yet adopted: its detail says so and a tap opens nothing.
            Game.Key("RightArrow");
            Assert.NotEqual(10, CatListPanel.GetInstance().catinfo.id);
            Assert.Equal("未领养", Text("UI/Common/CatInfoPanel/CatDetail/detail/LvLabel"));
            // A tap on a cat that is not adopted leaves the ring closed, which the next assertion
            // checks.
            TapFocusedCat();
            Assert.False(Game.Active(Choose + "CatInfochoose"));
            // LeftArrow undoes the RightArrow, bringing the focus back to cat 10, whose tap does
            // open the ring.
            Game.Key("LeftArrow");
            Assert.Equal(10, CatListPanel.GetInstance().catinfo.id);
            TapFocusedCat();
            Assert.True(Game.Active(Choose + "CatInfochoose"));
        }
    }

    [Fact]
    public void FeedFruit()
    {
        using (new Game())
        {
            CatSave cat = Adopt(10);
            // Three of nut 4, so a single feed and a feed-all can both be traced by count.
            Game.Data_.AddNut(4, 3);   // beauty fruit, +1..3 beauty each
            OpenCat();
            Game.Click(Choose + "CatInfochoose/infoLeftBtn");
            string fruit = List + "CatDetail/EatInfoPanel/Scroll View/UIGrid/Fruit(Clone)";
            Game.Click(fruit);
            // A single feed uses one fruit, 3 → 2, and adds its 1..3 to add[0].
            Game.Click(fruit + "/ChoosePanel/btnonce");
            Assert.Equal(2, Game.Data_.GetCountNut(4));
            Assert.InRange(Game.Data_.GetCatSave(10).add[0], 1, 3);
            // Feed-all eats the remaining two, so the count is 0 and add[0] holds three fruits'
            // worth: 3 × 1..3 = 3..9.
            Game.Click(fruit + "/ChoosePanel/btnall");
            Assert.Equal(0, Game.Data_.GetCountNut(4));
            Assert.InRange(Game.Data_.GetCatSave(10).add[0], 3, 9);
        }
    }

    [Fact]
    public void UpgradeSkill()
    {
        using (new Game())
        {
            Adopt(10);
            // 105 rope: enough for the level-1 and level-2 costs the next clicks take (100, then
            // 5), with nothing over.
            Game.Data_.GetReward(RewardType.ROPE, 0, 105);
            OpenCat();
            Game.Click(Choose + "CatInfochoose/UpdateSkillBtn");
            string panel = List + "CatDetail/UpdateSkillPanel/";
            Game.Click(panel + "updateBtn01");
            Assert.Equal(1, Game.Data_.GetCatSave(10).skillslevel[0]);
            // Level 1 took 100 of the 105 rope.
            Assert.Equal(5, Game.Account.rope);
            Game.Click(panel + "updateBtn01");
            Assert.Equal(2, Game.Data_.GetCatSave(10).skillslevel[0]);
            Assert.Equal(0, Game.Account.rope);
            // Too little rope is refused; slot 2 stays shut below level 10.
            Game.Click(panel + "updateBtn01");
            Assert.Equal(2, Game.Data_.GetCatSave(10).skillslevel[0]);
            Assert.False(Game.Active(panel + "updateBtn02"));
        }
    }

    [Fact]
    public void RaiseFriendship()
    {
        using (new Game())
        {
            Adopt(10);
            // One toy group is enough for friendship level 1; toy01count drops to 0 after the
            // upgrade.
            Game.Data_.GetReward(RewardType.ACOUNTTOYGROUP, 0, 1);
            OpenCat();
            Game.Click(Choose + "CatInfochoose/UpdateFriendShipBtn");
            string panel = List + "CatDetail/UpdateFriendShipPanel/";
            Game.Click(panel + "UpdateFriendBtn");
            Assert.Equal(1, Game.Data_.GetCatSave(10).friendshiplevel);
            Assert.Equal(0, Game.Account.toy01count);
            Game.Wait(1);   // the effect plays; the panel takes no click meanwhile
            // Level 1 costs 3 of each toy: refused with 2.
            Game.Data_.GetReward(RewardType.ACOUNTTOYGROUP, 0, 2);
            // The effect is over, so the next click reaches the panel.
            Assert.False(Game.Active(panel + "play"));
            Game.Click(panel + "UpdateFriendBtn");
            Assert.Equal(1, Game.Data_.GetCatSave(10).friendshiplevel);
            // Refused: the toys granted are not taken and the level stays 1.
            Assert.Equal(2, Game.Account.toy03count);
        }
    }

    const string Slots = "UI/Common/CatTeamPanel/BattleMember/UpBattleOperation/btnpanel/";

    [Fact]
    public void ManageTheTeam()
    {
        using (new Game())
        {
            Adopt(10);
            Game.Click(Menu + "CatTeamBtn");
            TapFocusedCat();
            Game.Click(Choose + "CatTeamchoose/teamUpBtn");
            // changeBtn02 is the second of five slots; battlemember lists the slots by cat id with
            // 0 for an empty slot.
            Game.Click(Slots + "changeBtn02");
            Assert.Equal("0,10,0,0,0", Game.Account.battlemember);
            TapFocusedCat();
            // teamDownBtn clears the cat's slot back to 0.
            Game.Click(Choose + "CatTeamchoose/teamDownBtn");
            Assert.Equal("0,0,0,0,0", Game.Account.battlemember);
        }
    }

    [Fact]
    public void AFullTeamTakesNoSixthCat()
    {
        using (new Game())
        {
            foreach (int id in new[] { 10, 11, 12, 13, 14, 15 }) Adopt(id);
            // The first five cats go on the team through the data, not the UI, so the team starts
            // full.
            foreach (int id in new[] { 10, 11, 12, 13, 14 }) Game.Data_.UpBattleMember(id);
            Game.Click(Menu + "CatTeamBtn");
            // A cat already on the team is not put up again.
            TapCat(12);
            Game.Click(Choose + "CatTeamchoose/teamUpBtn");
            // For a cat already on the team, the team-up button shows no slot buttons.
            Assert.False(Game.Active(Slots + "changeBtn01"));
            // Closes the ring so the next TapCat starts with none open.
            Game.Click(Choose + "CloseBtn2");
            // The sixth cat takes the slot it is put in; the team stays five.
            TapCat(15);
            Game.Click(Choose + "CatTeamchoose/teamUpBtn");
            Game.Click(Slots + "changeBtn01");
            // Cat 15 replaces cat 10 in slot 1 and the other four stay, so cat 10 is off the team.
            Assert.Equal("15,11,12,13,14", Game.Account.battlemember);
            Assert.False(Game.Data_.isOnBattle(10));
        }
    }

    [Fact]
    public void OpenTheLearnPage()
    {
        using (new Game())
        {
            CatSave cat = Adopt(10);
            Game.Click(Menu + "LearnBtn");
            string page = "UI/Common/LearnPanel(Clone)/";
            // The count reads "1/N": one cat met (the adopted one) out of N, the entries whose
            // open flag is set.
            Assert.EndsWith("1/" + LearnPanelCats(), Text(page + "countLabel"));
            Assert.Equal("???", Text(page + "detail/nameLabel"));   // cat 1, never met
            Game.Click(page + "Scroll View/UIGrid/Cat010");
            Assert.Equal(Game.Data_.GetCat(10).catname, Text(page + "detail/nameLabel"));
            // The grid entry of an adopted cat shows the adopted text, and its detail shows the
            // real name.
            Assert.Equal("已领养", Text(page + "Scroll View/UIGrid/Cat010/lvLabel"));
            Game.Click(page + "CloseBtn");
            Assert.False(Game.Active(page + "detail"));
        }
    }

    /// <summary>
    /// Counts catsinfo entries with open set; this is the total the learn page's count label is
    /// checked against.
    /// </summary>
    static int LearnPanelCats() { return Game.Data_.catdata.catsinfo.FindAll(c => c.open).Count; }

    [Fact]
    public void PlayRockPaperScissors()
    {
        using (new Game())
        {
            Adopt(10);
            // One stamina point: the first game uses it up and the second must be bought.
            Game.Data_.SetHpCount(1);
            Game.Click(Menu + "GameBtn");
            Game.Click("UI/Common/GamePanel(Clone)/StoneBtn");
            string stone = "UI/Common/GamePanel(Clone)/StonePanel(Clone)/";
            string icon = stone + "Scroll View/UIGrid/Cat01";   // the first icon: the one cat adopted
            // As in the cat list, the first tap moves the focus to the icon and the second chooses
            // it.
            Game.Click(icon);
            Game.Click(icon);
            // Confirming spends the stamina (1 → 0) and counts one game in gametotal[0].
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(0, Game.Account.hp);
            Assert.Equal(1, Game.Data_.GetCatSave(10).gametotal[0]);
            // Three decided rounds (a draw is played again), then the result grants 1..3 to one trait.
            string game = stone + "StoneScissors(Clone)/";
            // Clicks while the game's button is active, at most 30 times, so a run of draws cannot
            // loop forever; the assertion below fails if 30 were not enough.
            for (int i = 0; i < 30 && Game.Active(game + "StoneBtn"); i++) Game.Click(game + "StoneBtn");
            Assert.False(Game.Active(game + "StoneBtn"));
            // The cat had no trait points before, so the sum over add is the whole reward.
            Assert.InRange(Game.Data_.GetCatSave(10).add.Sum(), 1, 3);
            Game.Click("UI/NoticePanel/NoticeGame01/OkBtn8");
            // No stamina left: five more cost 10 goldfish.
            Game.Data_.AddGoldFish(10);
            int gold = Game.Account.goldfish;
            // With no stamina, a single tap on the focused icon brings up the buy prompt.
            Game.Click(icon);
            Game.Click("UI/NoticePanel/Notice04/YesBtn");
            Assert.Equal(5, Game.Account.hp);
            Assert.Equal(gold - 10, Game.Account.goldfish);
            // Buying refills stamina (hp 5) for 10 goldfish without starting a game: gametotal
            // stays 1.
            Assert.Equal(1, Game.Data_.GetCatSave(10).gametotal[0]);
        }
    }
}
