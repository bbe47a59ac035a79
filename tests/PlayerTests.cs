/*
 * Plays saved games through level-ups, quests, social pranks, the profile, the currency and xp
 * bars, and the info popup that pays for time away. It checks printed screens and the log. Each
 * test builds its save inline with the level, xp, currencies and lists it depends on. Several
 * tests chain a second or third game to cover one more variant.
 */
using Newtonsoft.Json.Linq;

/// <summary>Jobs 13 to 18: level-ups, quests, social pranks, the profile, the bars and offline earnings.</summary>
public class PlayerTests
{
    [Fact]
    public void ALevelUpListsItsUnlocksAndRewardsAndAWatchedAdDoublesThemBeforeCollect()
    {
        var social = new JArray(new JObject { ["configId"] = "clickbait 1", ["uniqueId"] = 20 });
        // With 95 xp and no saved level, one 2.00 s run of prank 1 (10 xp) crosses the level-2
        // threshold of 100, and the 2.6 s wait lets it finish. The ad doubles the rewards before
        // Collect, so 15 trollars become 30 and rage ends at 2.
        using var game = new Game().Saved(new JObject { ["xp"] = 95, ["pranks"] = new JArray(Game.Work("prank 1")), ["socialPranks"] = social })
            .Play("tap PrankButton", "wait 2.6", "print", "tap WatchAdButton", "wait 1.6", "print", "tap LevelUp/CollectButton", "print");
        var shown = game.Screens[0];
        Assert.Contains("Header: You are level 2!", shown);
        Assert.Contains("UnlockContainer/Gift#3/Amount: Fake Spider", shown);
        Assert.Contains("UnlockContainer/Gift#8/Amount: Quest slot", shown);
        Assert.Contains("GiftContainer/Gift#1/Amount: 15", shown);
        Assert.Contains("GiftContainer/Gift#2/Amount: 2", game.Screens[1]);
        Assert.Equal("30", game.Line("trollars/amountText"));
        Assert.Equal("2", game.Line("rage/amountText"));
        Assert.Equal("fill 0.02", game.Line("XpBar"));
        Assert.DoesNotContain("[LevelUp]", game.Screen);
    }

    [Fact]
    public void QuestSlotsOpenByLevelAndCollectingADoneQuestPaysItAndBringsTheNext()
    {
        var quests = new JArray(new[] { "quest level", "quest upgrades", "quest clicks" }.Select((q, i) => new JObject { ["configId"] = q, ["uniqueId"] = 10 + i }));
        // At level 3 two quest rows are open and the third needs level 4. Quest level is already
        // met (fill 1.00), and prank 1 saved at level 1 shows as 2/3. Collecting pays 50 clicks
        // once, and the immediate second tap pays nothing more. The row moves to Reach level 3
        // with a reward of 75, which fits 50 × 1.5.
        using var game = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["quests"] = quests, ["pranks"] = new JArray(Game.Work("prank 1", 1)) })
            .Play("tap QuestsButton", "print", "tap QuestRow#1/CollectButton", "tap QuestRow#1/CollectButton", "wait 1", "print");
        var before = game.Screens[0];
        Assert.Contains("QuestRow#1/NameText: Reach level 2", before);
        Assert.Contains("QuestRow#1/FillAmount: fill 1.00", before);
        Assert.Contains("QuestRow#2/NameText: Get Whoopee Cushion to level 3", before);
        Assert.Contains("QuestRow#2/ProgressText: 2/3", before);
        Assert.Contains("QuestRow#3/Locked/LevelNeededText: Level 4 needed", before);
        Assert.Contains("[MainMenu/QuestsButton] Quests 1", before);
        Assert.Equal("Reach level 3", game.Line("QuestRow#1/NameText"));
        Assert.Equal("Collect 75[clicks]", game.Line("QuestRow#1/CollectButton"));
        Assert.Equal("50", game.Line("clicks/amountText"));

        var shown = new JArray(new[] { "quest level", "quest upgrades" }.Select((q, i) => new JObject { ["configId"] = q, ["uniqueId"] = 10 + i }));
        // A second game checks that the upgrade quest keeps row 2 after the player leaves Quests,
        // upgrades prank 1 and comes back.
        using var later = new Game().Saved(new JObject { ["level"] = 2, ["xp"] = 150, ["quests"] = shown })
            .Play("tap QuestsButton", "wait 0.3", "tap PranksButton", "wait 0.3", "tap PrankRow#1/UpgradeButton", "tap QuestsButton", "wait 0.3", "print");
        Assert.Equal("Get Whoopee Cushion to level 3", later.Line("QuestRow#2/NameText"));
    }

    [Fact]
    public void ASocialPrankIsUnlockedThenSharedForItsRewardsThenCoolsDown()
    {
        var social = new JArray(new JObject { ["configId"] = "clickbait 2", ["uniqueId"] = 21 }, new JObject { ["configId"] = "clickbait 1", ["uniqueId"] = 20 });
        // Unlocking the first row costs 10 clicks (100 to 90) and drops the Social badge from 2 to
        // 1. Sharing pays 20 trollars and 1 rage through the reward popup and starts the cooldown.
        // The cooldown may already read 0:00:19 after the 0.2 s waits.
        using var game = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["currencies"] = Game.Currencies(100), ["socialPranks"] = social })
            .Play("tap SocialButton", "print", "tap SocialPrankRow#1/button", "print", "tap SocialPrankRow#1/button", "wait 0.2", "print", "tap PrankReward/CollectButton", "wait 0.2", "print");
        var screens = game.Screens;
        Assert.Contains("[MainMenu/SocialButton] Social 2", screens[0]);
        Assert.Contains("SocialPrankRow#1/button] 10 [clicks]", screens[0]);
        Assert.Contains("SocialPrankRow#1/button] Share", screens[1]);
        Assert.Contains("[MainMenu/SocialButton] Social 1", screens[1]);
        Assert.Contains("GiftContainer/Gift#1/Amount: 20", screens[2]);
        Assert.Equal("20", game.Line("trollars/amountText"));
        Assert.Equal("1", game.Line("rage/amountText"));
        Assert.Equal("90", game.Line("clicks/amountText"));
        Assert.Matches(@"^0:00:(19|20)$", game.Line("SocialPrankRow#1/CoolDown/CoolDownTimeText"));
    }

    [Fact]
    public void TheProfileTakesANameAndAnAvatarUnlockedByLevelAndCountsNewUnlocks()
    {
        using var game = new Game().Saved(new JObject { ["xp"] = 95, ["pranks"] = new JArray(Game.Work("prank 1")) })
            .Play("tap PrankButton", "wait 2.6", "tap LevelUp/CollectButton", "print", "tap ProfileButton", "type inputField Ada", "tap AvatarRow#2", "print");
        Assert.Contains("[PlayerLevelBar/ProfileButton] 1", game.Screens[0]);
        Assert.Equal("", game.Line("PlayerLevelBar/ProfileButton"));
        Assert.Equal("Ada", game.Line("PlayerNameText"));
        Assert.Equal("image avatar 2", game.Line("PlayerAvatar"));
        Assert.Equal("Level 3 needed image avatar 3 (disabled)", game.Line("AvatarRow#3"));
    }

    [Fact]
    public void TheBarsShowAmountsAgainstCapsAndTheLevelNameAndAvatar()
    {
        // Currencies(250, 100, 50) sets clicks, trollars and rage. The fills 250/1000, 100/500 and
        // 50/100 give caps of 1000, 500 and 100 at level 3.
        using var game = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["currencies"] = Game.Currencies(250, 100, 50), ["playerName"] = "Bo", ["currentAvatar"] = "avatar 3" })
            .Play("print");
        Assert.Equal("250", game.Line("clicks/amountText"));
        Assert.Equal("fill 0.25", game.Line("clicks/fill"));
        Assert.Equal("fill 0.20", game.Line("trollars/fill"));
        Assert.Equal("fill 0.50", game.Line("rage/fill"));
        Assert.Equal("Level 3", game.Line("XpText"));
        Assert.Equal("fill 0.15", game.Line("XpBar"));
        Assert.Equal("Bo", game.Line("PlayerNameText"));
        Assert.Equal("image avatar 3", game.Line("PlayerAvatar"));
    }

    [Fact]
    public void TimeAwayIsPaidThroughTheInfoPopupAtStartAndAfterAPause()
    {
        var items = new JArray(new JObject { ["configId"] = "troll 1", ["uniqueId"] = 7, ["inUse"] = true });
        // Prank 1 with its troll started 60 s before load. The first print is the info popup,
        // whose 60 clicks and 660 xp fit 60 runs at 1 click and 11 xp. Collecting adds 60 to the
        // saved 100, and the substring 16 matches 160.
        using var game = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["currencies"] = Game.Currencies(100), ["items"] = items,
            ["pranks"] = new JArray(Game.Work("prank 1", troll: 7, startedSecondsAgo: 60), Game.Work("prank 2")) })
            .Play("print", "tap InfoPopup/btn", "wait 0.1", "print", "tap SettingsButton", "tap LeaderBoardButton", "back",
                "tap PrankRow#2/Comic/ComicVisible/PrankButton", "pause", "wait 4", "resume", "wait 0.3", "print", "tap InfoPopup/btn", "wait 0.1", "print");
        var start = game.Screens[0];
        Assert.Contains("  clicks: 60", start);
        Assert.Contains("  xp: 660", start);
        Assert.Contains("clicks/amountText: 16", game.Screens[1]);
        // Prank 2 is started and the game is paused for 4 s; resuming shows the popup again. Prank
        // 2's fill is back at 0.00 and its button shows, so the run that ended during the pause
        // was paid through that popup.
        Assert.Contains("[InfoPopup/btn]", game.Screens[2]);
        Assert.Equal("fill 0.00", game.Line("PrankRow#2/InfoVisible/FillAmount"));
        Assert.Contains("[Pranks/Scroll/Container/PrankRow#2/Comic/ComicVisible/PrankButton]", game.Screen);
        Assert.Contains("GAME is paused", game.Log);

        var gadget = new JArray(items[0], new JObject { ["configId"] = "gadget 2", ["uniqueId"] = 9, ["inUse"] = true, ["startTime"] = DateTime.UtcNow.AddSeconds(-10).ToFileTimeUtc() });
        // A gadget started 10 s before load joins the troll on the same 60 s of work, and the
        // popup's xp line expects 495.
        using var boosted = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["items"] = gadget, ["pranks"] = new JArray(Game.Work("prank 1", troll: 7, gadget: 9, startedSecondsAgo: 60)) })
            .Play("print");
        Assert.Equal("495", boosted.Line("xp"));

        var trolls = new JArray(items[0], new JObject { ["configId"] = "troll 1", ["uniqueId"] = 8, ["inUse"] = true });
        // Rage at 99 sits one below its cap of 100, so the popup's rage line expects just 1.
        using var rooms = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["items"] = trolls, ["currencies"] = Game.Currencies(0, 499, 99),
            ["rooms"] = new JArray(Game.Work("laundry room", troll: 7, startedSecondsAgo: 60), Game.Work("office", troll: 8, startedSecondsAgo: 60)) });
        // The office is rewritten into a room that turns 1 click into 1 rage every 3 s for 15 xp.
        rooms.Content("RoomConfig.json", json =>
        {
            var office = json.First(r => (string)r["name"] == "office");
            office["RoomType"] = 1;
            office["InputCurrency"] = "clicks";
            office["OutputCurrency"] = "rage";
            office["BaseValues"] = new JObject { ["BaseInput"] = 1, ["BaseOutput"] = 1, ["BaseDuration"] = 3, ["XP"] = 15 };
        }).Play("print");
        Assert.Equal("1", rooms.Line("rage"));
        Assert.Equal("18", rooms.Line("xp"));
    }
}
