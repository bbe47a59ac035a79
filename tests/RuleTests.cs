/*
 * Builds the scene once in this process and calls game classes directly. It covers work values
 * under helpers, currency caps and payments, xp levels and rewards, offline earnings, quest
 * growth, number text, level tables, slot reload, rage amounts and localized parameters.
 * SceneFixture writes a minimal save before building the scene. Every test touches the same
 * PlayerManager.Instance data, so several set the values they need first or clear what they added
 * at the end.
 */
using System.Reflection;
using QuadaTix.Framework;
using UnityEngine;

/// <summary>The scene the host builds, run in this process for the rule tests (once: the game keeps
/// its state in static singletons).</summary>
public sealed class SceneFixture
{
    public SceneFixture()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("rules").FullName;
        // The empty object's json is replaced whole by this literal. It sets no first start,
        // avatar 1, the three currencies with no amounts, and tutorial steps 0 to 22 finished.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "spil_gamestate.json"), JsonUtility.ToJson(new { }).Replace("{}",
            "{\"firstStart\":false,\"currentAvatar\":\"avatar 1\",\"currencies\":[{\"configId\":\"clicks\"},{\"configId\":\"trollars\"},{\"configId\":\"rage\"}],"
            + "\"tutorials\":[" + string.Join(",", Enumerable.Range(0, 23).Select(i => "{\"step\":" + i + ",\"finished\":true}")) + "]}"));
        SceneBuilder.Build(false);
        // Five 0.03 s frames let the scene's startup run before any test reads the singletons.
        for (int i = 0; i < 5; i++) Engine.Frame(0.03f);
    }
}

/// <summary>The rules the jobs rest on, through the game's own classes.</summary>
public class RuleTests : IClassFixture<SceneFixture>
{
    static PlayerManager Player => PlayerManager.Instance;

    /// <summary>
    /// Single throws unless exactly one loaded asset of type T has that name.
    /// </summary>
    static T Asset<T>(string name) where T : BaseConfig => Resources.LoadAll<T>("").Single(a => a.name == name);

    static CurrencyData Currency(string id) => Player.Data.Currencies.Find(c => c.ConfigID == id);

    /// <summary>
    /// Adding the item to the player's items lets slots resolve it. Items added this way stay for
    /// later tests.
    /// </summary>
    static HelperData Helper(string id)
    {
        var helper = new HelperData { ConfigID = id };
        Player.Data.Items.Add(helper);
        return helper;
    }

    [Fact]
    public void WorkDurationOutputAndXPFollowTheirTrollAndGadget()
    {
        // Prank 2 at level 0 gives 2000 duration, 4 output and 20 xp. Setting a slot leaves the
        // duration at 2000 until Reset recomputes it, and the troll then gives 1600 (×0.8), 6
        // (×1.5) and 22 (×1.1).
        var prank = new PrankData(Asset<PrankConfig>("prank 2"));
        Assert.Equal((2000.0, 4.0, 20.0), (prank.GetDuration(), prank.GetOutput(), prank.GetXP()));

        prank.TrollSlots.SetSlots(new List<HelperData> { Helper("troll 1") });
        Assert.Equal(2000.0, prank.GetDuration());
        prank.Reset();
        Assert.Equal((1600.0, 6.0, 22.0), (prank.GetDuration(), prank.GetOutput(), prank.GetXP()));

        // Gadget 2 lifts output to 14 and leaves time at 1600. GetXP(true) still gives the troll's
        // 22, while GetXP() gives 32.
        prank.GadgetSlot.SetSlots(new List<HelperData> { Helper("gadget 2") });
        prank.Reset();
        Assert.Equal((1600.0, 14.0, 22.0), (prank.GetDurationWithGadget(), prank.GetOutput(), prank.GetXP(true)));
        Assert.Equal(32.0, prank.GetXP());

        // Replacing it with gadget 1 halves 1600 to 800, and GetGadgetDuration reports the change
        // as −800.
        prank.GadgetSlot.SetSlots(new List<HelperData> { Helper("gadget 1") });
        prank.Reset();
        Assert.Equal(800.0, prank.GetDurationWithGadget());
        Assert.Equal(-800.0, prank.GetGadgetDuration());

        prank.Level = 24;
        prank.Reset();
        Assert.Equal(Math.Floor(Asset<PrankConfig>("prank 2").Level[24].BaseOutput * 2.5), prank.GetOutput());
    }

    [Fact]
    public void CurrenciesAreCappedUnlessToldOtherwiseAndPaymentsNeedEnough()
    {
        // Clicks cap at 1000, so 900 + 250 stops at 1000. ignoreCap goes past it to 1050, and a
        // capped add while above the cap leaves 1050 as it is.
        var clicks = Currency("clicks");
        clicks.Amount = 900;
        Player.AddCurrencyAmount("clicks", 250);
        Assert.Equal(1000, clicks.Amount);
        Assert.True(Player.IsCapReached("clicks"));
        Player.AddCurrencyAmount("clicks", 50, ignoreCap: true);
        Assert.Equal(1050, clicks.Amount);
        Player.AddCurrencyAmount("clicks", 10);
        Assert.Equal(1050, clicks.Amount);

        var config = Asset<CurrencyConfig>("clicks");
        // A failed payment leaves the amount unchanged. Paying all of it or 0 succeeds. A null
        // config fails to pay but counts as having enough.
        Assert.False(Player.PayCurrency(config, 2000));
        Assert.Equal(1050, clicks.Amount);
        Assert.True(Player.PayCurrency(config, 1050));
        Assert.Equal(0, clicks.Amount);
        Assert.True(Player.PayCurrency(config, 0));
        Assert.False(Player.PayCurrency(null, 0));
        Assert.True(Player.HasEnough(null, 5.0));
        Assert.False(Player.HasEnough(config, 1));

        // A cap adds to the max (1000 + 500), and removing it restores 1000. Clicks are left at 0
        // for later tests.
        var cap = new CurrencyCap { CurrencyConfig = config, Max = 500 };
        Player.AddCurrencyMax(cap);
        Assert.Equal(1500, clicks.Max);
        Player.RemoveCurrencyMax(cap);
        Assert.Equal(1000, clicks.Max);
    }

    [Fact]
    public void LevelsFollowTheXPThresholdsAndRewardsGrowUpToTheCap()
    {
        // Quest gadgets displays only from level 2, and xp 100 is exactly the level-2 threshold.
        var gadgets = new QuestData("quest gadgets");
        Assert.True(new QuestData("quest trolls").CanDisplay());
        Assert.False(gadgets.CanDisplay());
        Player.Data.Xp = 100;
        Assert.Equal(2ul, Player.GetCurrentLevelInfo().CurrentLevel);
        Assert.True(gadgets.CanDisplay());
        // At 150 xp, level 2 spans 100 to 225. At 900 the level is 4, starting at 831.25, and
        // GetCurrentLevelInfo also writes 4 into Data.Level.
        Player.Data.Xp = 150;
        var info = Player.GetCurrentLevelInfo();
        Assert.Equal((2ul, 100.0, 225.0), (info.CurrentLevel, info.LastXP, info.NextXP));
        Player.Data.Xp = 900;
        info = Player.GetCurrentLevelInfo();
        Assert.Equal((4ul, 831.25), (info.CurrentLevel, info.LastXP));
        Assert.Equal(4ul, Player.Data.Level);

        // Level 4 rewards 33 trollars and 1 rage. Levels 36 and 80 give the same trollars, so the
        // growth has stopped by level 36.
        var rewards = Player.GetRewards(4).ToDictionary(r => r.Key.name, r => r.Value);
        Assert.Equal(33, rewards["trollars"]);
        Assert.Equal(1, rewards["rage"]);
        Assert.Equal(Player.GetRewards(36)[Asset<CurrencyConfig>("trollars")], Player.GetRewards(80)[Asset<CurrencyConfig>("trollars")]);
        Assert.Equal(new[] { "gadget 1", "gadget 2", "prank 2", "laundry room", "vault", "ad room", "avatar 2" }, Player.GetUnlockedItems(2).Select(c => c.name));
    }

    [Fact]
    public void OfflineEarningsAreCappedAndXPFollowsTheCappedTime()
    {
        // With clicks at 900, only 100 fit under the 1000 cap, so the 100 s run yields 100 clicks.
        // The expected xp is 5 × 100/3 ≈ 166.67.
        Currency("clicks").Amount = 900;
        var withTroll = new PrankData(Asset<PrankConfig>("prank 1"));
        withTroll.TrollSlots.SetSlots(new List<HelperData> { Helper("troll 1") });
        // Slotless has no troll, and slow's 500 s exceeds the 100 s given. The first is expected
        // to stop after its run and the second to stay running.
        var slotless = new PrankData(Asset<PrankConfig>("prank 2")) { IsRunning = true };
        var slow = new PrankData(Asset<PrankConfig>("prank 3")) { IsRunning = true };
        var items = new List<CalcData>
        {
            new PrankCalcData { WorkData = withTroll, Duration = 5, Outcome = 10, XP = 20 },
            new PrankCalcData { WorkData = slotless, Duration = 50, Outcome = 100, XP = 100 },
            new PrankCalcData { WorkData = slow, Duration = 500, Outcome = 1000, XP = 1000 },
        };
        var result = new BackgroundCalculation().DoCalculation(100, items, 900);
        Assert.Equal(100, result["clicks"]);
        Assert.Equal(5 * (100 / 3.0), result["XP"], 6);
        Assert.False(slotless.IsRunning);
        Assert.True(slow.IsRunning);

        // At the cap there is no room left, so the result is 0 clicks.
        Currency("clicks").Amount = 1000;
        Assert.Equal(0, new BackgroundCalculation().DoCalculation(100, items.Take(1).ToList(), 1000)["clicks"]);
    }

    [Fact]
    public void QuestTargetsAndRewardsGrowWithTheQuestLevel()
    {
        // The numbers fit each quest level doubling the click target (10 → 80 at level 3) and
        // multiplying rewards by 1.5, rounded up (2 → 6.75 → 7, 50 → 168.75 → 169). The level
        // target rises by 1 (2 → 5).
        var clicks = new QuestData("quest clicks");
        var level = new QuestData("quest level");
        Assert.Equal((10.0, 2.0, 2.0, 50.0), (clicks.GetTarget(), clicks.GetReward(), level.GetTarget(), level.GetReward()));
        clicks.Level = 3;
        level.Level = 3;
        Assert.Equal((80.0, 7.0, 5.0, 169.0), (clicks.GetTarget(), clicks.GetReward(), level.GetTarget(), level.GetReward()));
        Assert.Equal(3, level.Priority);
        level.NextQuest();
        Assert.Equal((4, 7), (level.Level, level.Priority));

        // A prank at level 99 hides quest upgrades, and the prank list is cleared afterwards so
        // other tests see none.
        Player.Data.Pranks.Add(new PrankData(Asset<PrankConfig>("prank 1")) { Level = 99 });
        Assert.False(new QuestData("quest upgrades").CanDisplay());
        Player.Data.Pranks.Clear();
    }

    [Fact]
    public void NumbersShowAThousandsSuffixWithOneTruncatedDecimal()
    {
        // The decimal is cut, not rounded. 999.9 stays 999, 1990 gives 1.9k rather than 2.0k, and
        // 1234567890 gives 1.2B.
        Assert.Equal("999", ConvertNumber.ToText(999.9));
        Assert.Equal("1.9k", ConvertNumber.ToText(1990));
        Assert.Equal("2.5M", ConvertNumber.ToText(2500000));
        Assert.Equal("1.2B", ConvertNumber.ToText(1234567890));
        Assert.Equal("7", ConvertNumber.ToText(7));
        Assert.Equal("1.5k", 1500.0.ToText());
    }

    [Fact]
    public void PrankAndRoomLevelTablesFollowTheirBands()
    {
        // Prank 1 has 300 levels. Output doubles at level 24, and the price grows ×1.14 rounded up
        // at 33 and ×1.07 × 1.1 at 100. Duration shrinks ×0.99855 per level, so 2 × 0.99855^150 ≈
        // 1.61 at level 150.
        var prank = Asset<PrankConfig>("prank 1");
        Assert.Equal(300, prank.Level.Length);
        Assert.Equal((1.0, 2.0, 5.0, 10.0), (prank.Level[0].BaseOutput, prank.Level[0].BaseDuration, prank.Level[0].UpgradePrice, prank.Level[0].XP));
        Assert.Equal((2.0, 6.0, 12.0), (prank.Level[1].BaseOutput, prank.Level[1].UpgradePrice, prank.Level[1].XP));
        Assert.Equal(prank.Level[23].BaseOutput * 2, prank.Level[24].BaseOutput);
        Assert.Equal(Math.Ceiling(prank.Level[32].UpgradePrice * 1.14), prank.Level[33].UpgradePrice);
        Assert.Equal(prank.Level[99].UpgradePrice * 1.07 * 1.1, prank.Level[100].UpgradePrice, 6);
        Assert.Equal(2 * Math.Pow(0.99855, 150), prank.Level[150].BaseDuration, 9);

        var vault = Asset<RoomConfig>("vault");
        // The vault's first cap grows ×1.2 per level: 1000 × 1.2² = 1440 at level 2. Laundry input
        // stays 10 at every level, and level 300 lies past the table, giving null.
        Assert.Equal(1000 * 1.2 * 1.2, vault.Level[2].CurrencyCaps[0].Max, 6);
        Assert.Equal(vault.Level[99].CurrencyCaps[1].Max * 1.0110457, vault.Level[100].CurrencyCaps[1].Max, 6);
        var laundry = Asset<RoomConfig>("laundry room");
        Assert.Equal((5.0, 6.0, 7.0), (laundry.Level[8].BaseOutput, laundry.Level[9].BaseOutput, laundry.Level[19].BaseOutput));
        Assert.Equal(3.0, laundry.Level[100].BaseDuration);
        Assert.All(laundry.Level, l => Assert.Equal(10, l.BaseInput));
        Assert.Null(laundry.GetCurrentLevel(300));
    }

    [Fact]
    public void SlotsPointAtTheirItemsAgainAfterAReload()
    {
        // Slots serialize as their items' uniqueIds. Adding the unknown id 99999 to the json shows
        // that reload drops ids with no matching item and points the rest at the very object in
        // Player.Data.Items. FromJsonOverwrite rebuilds the prank list, hence NotSame.
        var troll = Helper("troll 1");
        var prank = new PrankData(Asset<PrankConfig>("prank 1"));
        prank.TrollSlots.SetSlots(new List<HelperData> { troll });
        Player.Data.Pranks.Add(prank);
        var json = JsonUtility.ToJson(Player.Data);
        Assert.Contains("\"trollSlots\":{\"slotIDs\":[" + troll.uniqueId + "]}", json);

        JsonUtility.FromJsonOverwrite(json.Replace("\"slotIDs\":[" + troll.uniqueId + "]", "\"slotIDs\":[" + troll.uniqueId + ",99999]"), Player.Data);
        BaseDataSlots.InitAll();
        var reloaded = Player.Data.Pranks.Last();
        Assert.NotSame(prank, reloaded);
        Assert.Same(Player.Data.Items.Find(i => i.uniqueId == troll.uniqueId), reloaded.TrollSlots[0]);
        Assert.Equal(1, reloaded.TrollSlots.Count);
        // Clearing the pranks and putting each currency's max back to its StartCap undoes what
        // this test left in the shared data.
        Player.Data.Pranks.Clear();
        foreach (var currency in Player.Data.Currencies)
            currency.SetMaxSilent(Asset<CurrencyConfig>(currency.ConfigID).StartCap);
    }

    [Fact]
    public void TheRageAmountComesFromTheRemoteConfigElseFromItsDefault()
    {
        // The rage pack yields 25. A new config with a default of 3 yields 3 once OnValidate has
        // been sent to it.
        Assert.Equal(25, Asset<IAPConfig>("rage pack").GetRageAmount());
        var other = ScriptableObject.CreateInstance<IAPConfig>();
        other.name = "small pack";
        other.DefaultRageAmount = 3;
        Engine.Send(other, "OnValidate");
        Assert.Equal(3, other.GetRageAmount());
    }

    [Fact]
    public void LocalizedTextsFillTheirParameters()
    {
        // A LocalizedString converts from its term and back to the term's text. Setting NAME fills
        // the INTRO text with Bo, an unknown parameter reads as null, and the global parameter
        // registry is among the managers.
        I2.Loc.LocalizedString term = "LEVELNEEDED";
        Assert.Equal("Level [N] needed", (string)term);
        var go = new GameObject("text");
        var text = go.AddComponent<TMPro.TextMeshProUGUI>();
        var parameters = go.AddComponent<I2.Loc.LocalizationParamsManager>();
        go.AddComponent<I2.Loc.Localize>().Term = "INTRO";
        parameters.SetParameterValue("NAME", "Bo");
        Assert.StartsWith("Welcome, Bo!", text.text);
        Assert.Equal("Bo", parameters.GetParameterValue("NAME"));
        Assert.Null(parameters.GetParameterValue("OTHER"));
        Assert.Contains(I2.Loc.LocalizationManager.ParamManagers, m => m is I2.Loc.RegisterGlobalParameters);
    }
}
