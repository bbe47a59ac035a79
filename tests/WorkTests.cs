/*
 * Checks pranks and rooms end to end: building, running, upgrading, prestige, storage caps,
 * production and the ad room. Each test seeds a player through Player, plays a script and compares
 * printed lines, the output, the log or the save. Currencies passed to Game.Currencies are taken
 * in the order clicks, trollars, rage, as the start tests show for the save.
 */
using Newtonsoft.Json.Linq;

/// <summary>Jobs 3 to 9: pranks and rooms.</summary>
public class WorkTests
{
    /// <summary>
    /// Seeds a save at the given level with a matching XP value: level 1 gets 0, level 2 gets 150,
    /// level 3 gets 400 and any other level gets 900. Works whose configId starts with "prank" go
    /// into pranks and all others into rooms, so Work("laundry room") lands in rooms.
    /// </summary>
    static Game Player(int level, JArray currencies, params JObject[] works)
    {
        double xp = level == 1 ? 0 : level == 2 ? 150 : level == 3 ? 400 : 900;
        return new Game().Saved(new JObject
        {
            ["level"] = level, ["xp"] = xp, ["currencies"] = currencies,
            ["pranks"] = new JArray(works.Where(w => ((string)w["configId"]).StartsWith("prank"))),
            ["rooms"] = new JArray(works.Where(w => !((string)w["configId"]).StartsWith("prank"))),
        });
    }

    [Fact]
    public void BuildingAPrankPaysItsPriceAndBringsTheRowAlive()
    {
        // 100 clicks fall to 80, so prank 2 costs 20; prank 3 stays locked at level 2, showing its
        // level-4 need and a disabled 200-click price.
        using var game = Player(2, Game.Currencies(100), Game.Work("prank 1")).Play("print", "tap PrankRow#2/UpgradeButton", "tap PrankRow#3/UpgradeButton", "print");
        Assert.Equal("Level 4 needed", game.Line("PrankRow#3/Locked/LevelNeededText"));
        Assert.Equal("80", game.Line("clicks/amountText"));
        Assert.Equal("Fake Spider", game.Line("PrankRow#2/Name"));
        Assert.Equal("4[clicks]", game.Line("PrankRow#2/InfoVisible/OutcomeText"));
        Assert.Equal("200 [clicks] (disabled)", game.Line("PrankRow#3/UpgradeButton"));
        Assert.Contains("try to unlock prank 2", game.Log);
    }

    [Fact]
    public void RunningAPrankFillsItsBarThenPaysItsCurrencyAndXP()
    {
        // Prank 2 starts with 0 clicks; after 1.2 seconds its bar must be part full, and after 2.7
        // seconds in all it has paid 4 clicks and moved the XP bar.
        using var game = Player(2, Game.Currencies(0), Game.Work("prank 2")).Play("tap PrankRow#2/Comic/ComicVisible/PrankButton", "wait 1.2", "print", "wait 1.5", "print");
        var fill = game.Screens[0].Split('\n').First(l => l.Contains("PrankRow#2/InfoVisible/FillAmount"));
        // The fill value follows the text "fill " and is parsed with the invariant culture, so the
        // decimal point reads the same on any machine.
        Assert.InRange(double.Parse(fill.Split("fill ")[1], System.Globalization.CultureInfo.InvariantCulture), 0.3, 0.8);
        Assert.Contains("cpsText: 2", game.Out);
        Assert.Equal("4", game.Line("clicks/amountText"));
        Assert.Equal("fill 0.31", game.Line("XpBar"));
    }

    [Fact]
    public void UpgradingPaysAndRaisesTheLevelAndAtLevel99ThePrestigePopupAsksFirst()
    {
        // With 10 clicks and 8 rage, upgrading prank 1 leaves 5 clicks, so that upgrade costs 5;
        // prank 2 at level 99 opens the prestige popup, which asks for 5 rage.
        using var game = Player(2, Game.Currencies(10, 0, 8), Game.Work("prank 1"), Game.Work("prank 2", 99)).Play(
            "tap PrankRow#1/UpgradeButton", "print", "tap PrankRow#2/UpgradeButton", "print", "tap DoPrestigeButton", "print");
        var first = game.Screens[0];
        Assert.Contains("PrankRow#1/LevelText: Level: 2", first);
        Assert.Contains("PrankRow#1/InfoVisible/OutcomeText: 2[clicks]", first);
        Assert.Contains("clicks/amountText: 5", first);
        Assert.Contains("DescriptionText: Turn it up! This costs 5[rage]", game.Screens[1]);
        // Confirming prestige resets prank 2 to level 1, leaves 8 - 5 = 3 rage and closes the
        // popup.
        Assert.Equal("Level: 1", game.Line("PrankRow#2/LevelText"));
        Assert.Equal("fill 1.00", game.Line("PrankRow#2/InfoVisible/Stars/Star1"));
        Assert.Equal("fill 0.01", game.Line("PrankRow#2/InfoVisible/Stars/Star2"));
        Assert.Equal("18.4M [clicks] (disabled)", game.Line("PrankRow#2/UpgradeButton"));
        Assert.Equal("3", game.Line("rage/amountText"));
        Assert.DoesNotContain("[Prestige]", game.Screen);
    }

    [Fact]
    public void BuildingARoomOpensItsInfoToBuyAndAStorageRoomRaisesTheCaps()
    {
        // 550 clicks fall to 500, so the Vault costs 50; after the build, both currency bars are
        // expected at a quarter.
        using var game = Player(2, Game.Currencies(550, 250)).Play("tap RoomsButton", "tap RoomRow#2/UpgradeButton", "print", "tap BuildButton", "print");
        Assert.Contains("RoomName: Vault", game.Out);
        Assert.Contains("[RoomInfo/BuildButton]", game.Out);
        Assert.Equal("500", game.Line("clicks/amountText"));
        Assert.Equal("fill 0.25", game.Line("clicks/fill"));
        Assert.Equal("fill 0.25", game.Line("trollars/fill"));
        Assert.Equal("Vault", game.Line("RoomRow#2/RoomVisible/Name"));
        Assert.DoesNotContain("[RoomInfo]", game.Screen);
    }

    [Fact]
    public void AProductionRoomPaysItsInputThenItsOutputAndStopsAtTheOutputCap()
    {
        // Starting production takes 10 clicks at once (100 to 90), and after 3.6 seconds it has
        // paid 5 trollars.
        using var game = Player(2, Game.Currencies(100, 0), Game.Work("laundry room")).Play("tap RoomsButton", "tap PlayButton", "print", "wait 3.6", "print");
        Assert.Contains("clicks/amountText: 90", game.Screens[0]);
        Assert.Equal("5", game.Line("trollars/amountText"));

        // With 500 trollars already held, the room must not start: clicks stay at 100 and its bar
        // at 0.
        using var full = Player(2, Game.Currencies(100, 500), Game.Work("laundry room")).Play("tap RoomsButton", "tap PlayButton", "wait 0.5", "print");
        Assert.Equal("100", full.Line("clicks/amountText"));
        Assert.Equal("fill 0.00", full.Line("RoomRow#1/RoomVisible/ProgressBarContainer/FillAmount"));
    }

    [Fact]
    public void ARoomsInfoButtonShowsItsNameDescriptionAndImage()
    {
        using var game = Player(2, Game.Currencies(0), Game.Work("laundry room")).Play("tap RoomsButton", "tap InfoButton", "print");
        Assert.Equal("Laundry Room", game.Line("RoomName"));
        Assert.Equal("Turns clicks into trollars.", game.Line("RoomDescription"));
        Assert.Equal("image laundry", game.Line("RoomImage"));
        // An already built room shows its info without a build button.
        Assert.Null(game.Line("RoomInfo/BuildButton"));
    }

    [Fact]
    public void WatchingTheAdRoomsAdStartsItAndRunsTheGameFiveTimesAsFastForItsDuration()
    {
        // Content shortens the ad room's BaseDuration to 3 in RoomConfig.json before play; after
        // the ad closes, the first print must show a 1/5 time scale, a timer near zero and no ad
        // button, and the later one a normal time scale with the fast-forward screen gone and the
        // sound pitch back to 1.
        using var game = Player(2, Game.Currencies(0), Game.Work("ad room"))
            .Content("RoomConfig.json", json => json.First(r => (string)r["name"] == "ad room")["BaseValues"]["BaseDuration"] = 3)
            .PlayDebug("tap RoomsButton", "tap WhatchAdButton", "wait 2", "print", "wait 3", "print");
        Assert.Contains("ad finish - Response: close", game.Log);
        var fast = game.Screens[0];
        Assert.Contains("TimeScale: 1/5", fast);
        Assert.Matches(@"timerText: 0:00:0[0-2]", fast);
        Assert.DoesNotContain("WhatchAdButton", fast);
        Assert.Equal("1/1", game.Line("TimeScale"));
        Assert.DoesNotContain("[FastForward]", game.Screen);
        Assert.Contains("sound: pitch 1", game.Log);
    }
}
