/*
 * Checks screen handling on a small level-2 save: the back key and exit question, the brief menu
 * block after a tap, the remembered layer, the debug time cheat and how large numbers show. Player
 * saves prank 1 at a chosen level.
 */
using Newtonsoft.Json.Linq;

/// <summary>Jobs 27 to 30: the back key, the menu, the debug time and the numbers.</summary>
public class ScreenTests
{
    static Game Player(int prankLevel = 0)
    {
        return new Game().Saved(new JObject { ["level"] = 2, ["xp"] = 150, ["pranks"] = new JArray(Game.Work("prank 1", prankLevel)) });
    }

    [Fact]
    public void TheBackKeyOpensTheExitLayerOnTheMainLayersAndYesQuits()
    {
        // Four prints are asked for, but the quit after YesButton leaves three. The first back
        // only closes Settings.
        using var game = Player().Play("tap SettingsButton", "back", "wait 0.1", "print", "back", "wait 0.1", "print", "back", "wait 0.1", "print", "tap YesButton", "wait 0.2", "print");
        Assert.DoesNotContain("[ExitLayer]", game.Screens[0]);
        Assert.DoesNotContain("[Settings]", game.Screens[0]);
        Assert.Contains("Question: Leave the game?", game.Screen);
        Assert.Equal(3, game.Screens.Length);
    }

    [Fact]
    public void AMenuTapBrieflyBlocksTheMenuAndTheCurrentLayerIsRemembered()
    {
        // Right after the Quests tap the other menu buttons are disabled. After 0.4 s they work
        // again, and leaving Settings with back returns to Quests.
        using var game = Player().Play("tap QuestsButton", "print", "wait 0.4", "tap SettingsButton", "back", "wait 0.1", "print");
        var blocked = game.Screens[0];
        Assert.Contains("[MainMenu/PranksButton] Pranks (disabled)", blocked);
        Assert.Contains("[MainMenu/ShopButton] Shop (disabled)", blocked);
        Assert.Contains("[Quests]", game.Screen);
        Assert.DoesNotContain("[Pranks]", game.Screen);
        Assert.Equal("Pranks", game.Line("MainMenu/PranksButton"));
        Assert.Equal("Quests (disabled)", game.Line("MainMenu/QuestsButton"));
    }

    [Fact]
    public void TheDebugTimeCheatRaisesTheCheatScaleShownBesideThePlayerScale()
    {
        using var game = Player().PlayDebug("print", "tap SettingsButton", "tap TimeCheatButton", "tap PrankButton", "wait 0.3", "print");
        Assert.Contains("TimeScale: 1/1", game.Screens[0]);
        Assert.Equal("10/1", game.Line("TimeScale"));
        Assert.Contains("Aspect is: 0.5625", game.Log);
        Assert.Contains("sound: Collect_clicks", game.Log);
    }

    [Fact]
    public void LargeValuesShowWithTheirThousandsSuffix()
    {
        using var game = Player(99).Play("print");
        Assert.Equal("16.4k[clicks]", game.Line("PrankRow#1/InfoVisible/OutcomeText"));
        // The conditional yields null unless the upgrade button reads disabled. The check
        // therefore needs both the 5 rage price and the disabled state.
        Assert.Equal("5 [rage]", game.Line("PrankRow#1/UpgradeButton") is string s && s.EndsWith("(disabled)") ? s.Replace(" (disabled)", "") : null);
    }
}
