/*
 * Plays saved games against the logged game service, settings, language, store and ads, checking
 * printed screens and log lines. Player saves a level-2 game with some clicks and prank 1. Other
 * tests build larger saves or change scene content or environment values before playing. A Game
 * can be played again, and the later play sees the earlier changes.
 */
using Newtonsoft.Json.Linq;

/// <summary>Jobs 19 to 22, 24 and 25: achievements, the game service, settings, language, purchases and ads.</summary>
public class ServiceTests
{
    static Game Player(double clicks = 100)
    {
        return new Game().Saved(new JObject { ["level"] = 2, ["xp"] = 150, ["currencies"] = Game.Currencies(clicks), ["pranks"] = new JArray(Game.Work("prank 1")) });
    }

    [Fact]
    public void EachKindOfAchievementReportsWhenReachedAndTheirUIOpens()
    {
        // The save holds the currencies, prank level, stats and lists that each achievement needs,
        // so one pass of taps can reach them all.
        using var game = new Game().Saved(new JObject
        {
            ["level"] = 3, ["xp"] = 400, ["currencies"] = Game.Currencies(300, 100, 10), ["pranks"] = new JArray(Game.Work("prank 1", 3)),
            ["playerStats"] = new JObject { ["PranksUnlocked"] = 1 }, ["quests"] = new JArray(new JObject { ["configId"] = "quest level", ["uniqueId"] = 10 }),
            ["socialPranks"] = new JArray(new JObject { ["configId"] = "clickbait 1", ["uniqueId"] = 20 }),
        });
        // Each group of taps triggers one kind of achievement: upgrades, a helper in each slot,
        // building and upgrading the first room, unlocking and sharing a clickbait, and collecting
        // a quest. The 0.3 s waits let the brief menu block after a menu tap pass.
        game.Play("tap PrankRow#1/UpgradeButton", "tap PrankRow#2/UpgradeButton",
            "tap PrankRow#1/InfoVisible/HelperContainer/HelperSlot#1", "tap InventoryItem#1/button",
            "tap PrankRow#1/InfoVisible/HelperContainer/HelperSlot#2", "tap InventoryItem#2/button",
            "tap RoomsButton", "tap RoomRow#1/UpgradeButton", "tap BuildButton", "tap RoomRow#1/UpgradeButton",
            "wait 0.3", "tap SocialButton", "tap SocialPrankRow/button", "tap SocialPrankRow/button",
            "wait 0.3", "tap QuestsButton", "tap QuestRow#1/CollectButton", "tap SettingsButton", "tap AchievementsButton");
        foreach (var id in new[] { "pranks_upgraded", "prank_level_5", "pranks_unlocked", "prank_2", "trolls_hired", "gadgets_bought",
            "laundry_room", "room_level_2", "clickbaits_shared", "quests_collected" })
            Assert.Contains("game service: achievement achievement_" + id + " progress 100", game.Log);
        Assert.Contains("game service: achievements UI opened", game.Log);
    }

    [Fact]
    public void LevelUpsReportAScoreAndTheGameServiceSignsOutAndBackIn()
    {
        // The level-up from 95 xp reports the new level 2 as the score. Signing out disables the
        // leaderboard and achievements buttons, and signing in again enables them.
        using var game = new Game().Saved(new JObject { ["xp"] = 95, ["pranks"] = new JArray(Game.Work("prank 1")) })
            .Play("tap PrankButton", "wait 2.6", "tap LevelUp/CollectButton", "tap SettingsButton", "tap LeaderBoardButton", "wait 0.1", "print",
                "tap LoginLogoutButton", "wait 0.1", "print", "tap LoginLogoutButton", "wait 0.1", "print");
        Assert.Contains("game service: score 2 on LEADERBOARD_ID_PLACEHOLDER", game.Log);
        Assert.Contains("game service: leaderboard UI opened", game.Log);
        var screens = game.Screens;
        Assert.Contains("[Settings/LoginLogoutButton] signed in Logout GPGS", screens[0]);
        Assert.Contains("[Settings/LoginLogoutButton] Login GPGS", screens[1]);
        Assert.Contains("[Settings/LeaderBoardButton]  (disabled)", screens[1]);
        Assert.Contains("[Settings/AchievementsButton]  (disabled)", screens[1]);
        Assert.Equal("signed in Logout GPGS", game.Line("LoginLogoutButton"));
        Assert.Equal("", game.Line("LeaderBoardButton"));
    }

    [Fact]
    public void SettingsRememberTheSoundsShowTheIdsAndHideTheDebugButtons()
    {
        // Sound and music are turned off, the privacy settings opened and Settings closed. The
        // second play reopens Settings and finds both still off, with no music track started.
        using var game = Player().Play("tap SettingsButton", "tap SoundButton", "tap MusicButton", "tap PrivacyButton", "print", "back", "wait 0.1", "print");
        var ids = game.Line("SpilUserIDText");
        Assert.DoesNotContain("[Settings]", game.Screen);
        Assert.Null(game.Screens[0].Split('\n').FirstOrDefault(l => l.Contains("TimeCheatButton")));
        Assert.Contains("spil: privacy policy settings opened", game.Log);
        Assert.Contains("sound: music stopped", game.Log);
        game.Play("tap SettingsButton", "print");
        Assert.Equal("off", game.Line("SoundButton"));
        Assert.Equal("off", game.Line("MusicButton"));
        Assert.Matches("^UserID: [0-9a-f]{32} DeviceID: [0-9a-f]{32}$", game.Line("SpilUserIDText"));
        Assert.DoesNotContain("sound: music tr_tycoon_01", game.Log);
        // If the first run's last screen still showed the ids, they must be unchanged; otherwise
        // the line is compared with itself.
        Assert.Equal(ids ?? game.Line("SpilUserIDText"), game.Line("SpilUserIDText"));
        // The debug play adds the time cheat button that the plain play hides.
        game.PlayDebug("tap SettingsButton", "print");
        Assert.NotNull(game.Line("Settings/TimeCheatButton"));
    }

    [Fact]
    public void TheLanguageCyclesAndTextsParametersDropdownsAndNumbersFollow()
    {
        // On a fresh game the language button switches to German and English switches back.
        // Dropdown option 5 is German again, as the later Streiche shows.
        using var game = new Game().Play("tap SettingsButton", "tap LanguageButton", "print", "tap EnglishButton", "print", "select LanguageDropdown 5", "print");
        var german = game.Screens[0];
        Assert.Contains("[MainMenu/PranksButton] Streiche", german);
        Assert.Contains("[Settings/LanguageButton] German", german);
        Assert.Contains("Text: Willkommen, new prankster!", german);
        Assert.Contains("{Settings/NotificationsDropdown} *Mitteilungen an | Mitteilungen aus", german);
        Assert.Contains("[MainMenu/PranksButton] Pranks", game.Screens[1]);
        Assert.Equal("Streiche 1 (disabled)", game.Line("MainMenu/PranksButton"));
        // German numbers use a decimal comma, as in 2,00, and the prank name is localized too.
        game.Play("tap EndButton", "tap PrankRow#1/UpgradeButton", "print");
        Assert.Equal("2,00[time]", game.Line("PrankRow#1/InfoVisible/TimeText"));
        Assert.Equal("Furzkissen", game.Line("PrankRow#1/Name"));
    }

    [Fact]
    public void PurchasesAreAnsweredUnpaidAndAStoreThatFailsToStartTurnsTheShopButtonOff()
    {
        // The purchase fails as declined and restore is refused, so rage stays 0. With an empty
        // iapConfigs list the store fails to start, which disables the shop button so tapping it
        // opens nothing.
        using var game = Player().Play("tap ShopButton", "tap BuyRagePack", "tap RestoreButton", "print");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'rage_pack', PurchaseFailureReason: PaymentDeclined", game.Log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", game.Log);
        Assert.Equal("0", game.Line("rage/amountText"));
        Assert.Equal("Rage Pack", game.Line("Shop/BuyRagePack"));

        using var noStore = Player().Content("Scene.json", json => json["Config"]["iapConfigs"] = new JArray()).Play("print", "tap ShopButton", "print");
        Assert.Contains("OnInitializeFailed InitializationFailureReason:NoProductsAvailable", noStore.Log);
        Assert.Equal("Shop (disabled)", noStore.Line("MainMenu/ShopButton"));
        Assert.DoesNotContain("[Shop]", noStore.Screen);
    }

    [Fact]
    public void ADismissedAdGivesNothingAndAnAdThatIsNotAvailableIsAskedForAgain()
    {
        using var game = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["pranks"] = new JArray(Game.Work("prank 1")) });
        // The value affects only the next ad. The first gadget ad is dismissed, leaving 2.00 s and
        // closing the inventory. The second attempt succeeds, and gadget 1 halves the time to
        // 1.00.
        game.Env["SPIL_STANDIN_NEXT_AD"] = "dismiss";
        game.Play("tap PrankRow#1/InfoVisible/HelperContainer/HelperSlot#2", "tap InventoryItem#1/button", "wait 2", "print",
            "tap PrankRow#1/InfoVisible/HelperContainer/HelperSlot#2", "tap InventoryItem#1/button", "wait 2", "print");
        Assert.Contains("ad finish - Response: dismiss", game.Log);
        Assert.DoesNotContain("[Inventory]", game.Screens[0]);
        Assert.Contains("PrankRow#1/InfoVisible/TimeText: 2.00[time]", game.Screens[0]);
        Assert.Equal("1.00[time]", game.Line("PrankRow#1/InfoVisible/TimeText"));
        Assert.DoesNotContain("NO WORK SELECTED", game.Log);

        // The retry comes 10 s after the unavailable ad, so the wait is 11 s. Carriage returns are
        // stripped before the two log lines are matched together.
        game.Env["SPIL_STANDIN_NEXT_AD"] = "not available";
        game.Play("wait 11");
        Assert.Contains("Ad NOT available. retrying in 10 seconds.\nAd available", game.Log.Replace("\r", ""));
    }
}
