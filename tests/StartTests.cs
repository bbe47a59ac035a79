/*
 * Runs whole games through the Game harness from scripted input lines (tap, wait, hold, type,
 * back, print) and then checks the printed screens, the log and the JSON save. Each test makes a
 * fresh Game, may seed a save with Saved, plays a script and reads the results through Line,
 * Screen, Screens, Log and Save. The tests cover the first start, resuming a saved game, the debug
 * reset and the two tutorial chains.
 */
using Newtonsoft.Json.Linq;

/// <summary>Jobs 1, 2 and 23: the start, the save, the tutorials.</summary>
public class StartTests
{
    [Fact]
    public void FirstStartShowsTheIntroAndMakesTheStartData()
    {
        // A print before any tap captures the very first screen, which must show the intro and no
        // loading screen.
        using var game = new Game().Play("print");
        Assert.Contains("Welcome, new prankster!", game.Screen);
        Assert.DoesNotContain("[LoadingScreen]", game.Screen);
        // After EndButton closes the intro, the save must hold the start data: firstStart cleared,
        // the three currencies in the order clicks, trollars, rage, five quests, two social pranks
        // and tutorial step 0 finished.
        game.Play("tap EndButton", "print");
        Assert.DoesNotContain("[Intro01]", game.Screen);
        var save = game.Save;
        Assert.False((bool)save["firstStart"]);
        Assert.Equal(new[] { "clicks", "trollars", "rage" }, save["currencies"].Select(c => (string)c["configId"]));
        Assert.Equal(5, save["quests"].Count());
        Assert.Equal(2, save["socialPranks"].Count());
        Assert.True((bool)save["tutorials"].First(t => (int)t["step"] == 0)["finished"]);
    }

    [Fact]
    public void ARestartResumesTheSavedGame()
    {
        // Builds and plays prank 1 once; after 2.6 seconds that run has paid its single click, and
        // the print shows the game resumed without the intro.
        using var game = new Game().Play("tap EndButton", "tap PrankRow#1/UpgradeButton", "tap PrankButton", "wait 2.6");
        game.Play("print");
        Assert.DoesNotContain("[Intro01]", game.Screen);
        Assert.Equal("Whoopee Cushion", game.Line("PrankRow#1/Name"));
        Assert.Equal("1", game.Line("clicks/amountText"));

        // The typed name holds a space and quotes, so the test checks that text entry keeps them
        // as typed.
        using var later = new Game().Saved(new JObject { ["pranks"] = new JArray(Game.Work("prank 1")) })
            .Play("tap PrankButton", "tap ProfileButton", "type inputField Bo \"X\"", "wait 7");
        // Currency index 0 is clicks, so this expects one click after the prank played in this
        // run.
        Assert.Equal(1.0, (double)later.Save["currencies"][0]["amount"]);
        later.Play("print", "tap PrankButton", "tap ProfileButton", "wait 7", "type inputField Zed", "wait 0.5");
        Assert.Equal("Bo \"X\"", later.Line("PlayerNameText"));
        Assert.Equal("Zed", (string)later.Save["playerName"]);
    }

    [Fact]
    public void HoldingTheBottomOfTheScreenInDebugModeResetsTheSaveAndQuits()
    {
        using var game = new Game().Saved(new JObject { ["currencies"] = Game.Currencies(300) });
        // The short hold is printed first and must leave the seeded 300 clicks untouched; only the
        // longer hold followed by the wait resets the save and quits, so just one printed screen
        // is expected to remain.
        game.PlayDebug("tap SettingsButton", "tap MusicButton", "hold 0.05 1", "print", "hold 0.05 3.5", "wait 3", "print");
        Assert.Equal("300", game.Line("clicks/amountText"));
        Assert.Contains("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXX", game.Log);
        Assert.Single(game.Screens);
        Assert.True((bool)game.Save["firstStart"]);
        Assert.Empty(game.Save["pranks"]);
        // After the reset the save is back in its first-start state and PlayerPrefs.json holds an
        // empty object.
        Assert.Equal("{}", File.ReadAllText(Path.Combine(game.Data, "PlayerPrefs.json")));
    }

    [Fact]
    public void TutorialStepsFollowEachOtherAndAreSavedAsFinished()
    {
        // The script builds prank 1, plays it, plays four more times to gather clicks, upgrades
        // it, opens helper slot 1 and goes back; its seven prints give seven screens, one per
        // tutorial state.
        var lines = new List<string> { "tap EndButton", "print", "tap PrankRow#1/UpgradeButton", "print", "tap PrankButton", "wait 2.5", "print" };
        for (int i = 0; i < 4; i++) lines.AddRange(new[] { "tap PrankButton", "wait 2.5" });
        lines.AddRange(new[] { "print", "tap PrankRow#1/UpgradeButton", "print", "tap PrankRow#1/InfoVisible/HelperContainer/HelperSlot#1", "print", "back", "wait 0.1", "print" });
        using var game = new Game().Play(lines.ToArray());
        // Takes the first trimmed Hint line of each screen, or null when a screen shows no hint;
        // the final null means no hint is left after the back.
        var hints = game.Screens.Select(s => s.Split('\n').FirstOrDefault(l => l.Contains("Hint:"))?.Trim()).ToList();
        Assert.Equal(new[] { "Hint: Build your first prank.", "Hint: Tap the prank to play it.", "Hint: Collect clicks to upgrade it.",
            "Hint: Upgrade your prank.", "Hint: Add a troll to your prank.", "Hint: Hire a troll.", null }, hints);
        // Steps 0 to 6 must all be finished, and in that order.
        var finished = game.Save["tutorials"].Where(t => (bool)t["finished"]).Select(t => (int)t["step"]);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, finished);
    }

    [Fact]
    public void TheRoomTutorialStartsOnItsEventsAndChainsFromTheInfoToTheProduction()
    {
        using var game = new Game().Saved(new JObject { ["level"] = 2, ["xp"] = 150, ["currencies"] = Game.Currencies(100), ["pranks"] = new JArray(Game.Work("prank 1")) });
        // Edits the save file that Saved wrote, marking every step from 10 up as unfinished so
        // that the room tutorial can start again; this happens before any Play.
        var save = JObject.Parse(File.ReadAllText(Path.Combine(game.Data, "spil_gamestate.json")));
        foreach (var step in save["tutorials"].Where(t => (int)t["step"] >= 10)) step["finished"] = false;
        File.WriteAllText(Path.Combine(game.Data, "spil_gamestate.json"), save.ToString());
        // The prank run brings up step 10; building, closing the laundry room info and starting
        // its production lead on through steps 11 and 12, with a print after each stage.
        game.Play("tap PrankButton", "wait 2.6", "print", "tap RoomRow#1/UpgradeButton", "tap BuildButton", "wait 0.1", "print",
            "tap TutorialStep11LaundryRoomInfo/CloseButton", "wait 0.1", "print", "tap RoomRow#1/RoomVisible/PlayButton", "wait 0.1", "print");
        var screens = game.Screens;
        Assert.Contains("Hint: Build the laundry room.", screens[0]);
        Assert.Contains("[Ingame]", screens[0]);
        Assert.Contains("Hint: The laundry room turns clicks into trollars.", screens[1]);
        Assert.Contains("Hint: Start the production.", screens[2]);
        Assert.DoesNotContain("Hint:", screens[3]);
        // Only steps 10, 11 and 12 may end finished among the steps from 10 up.
        Assert.Equal(new[] { 10, 11, 12 }, game.Save["tutorials"].Where(t => (int)t["step"] >= 10 && (bool)t["finished"]).Select(t => (int)t["step"]));
    }
}
