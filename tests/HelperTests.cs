/*
 * Plays saved games through scripted taps, waits and prints, and checks what helpers do to the
 * first prank row. A troll, hired or taken from the inventory, shortens the work and lets it
 * restart without a tap. A gadget, bought with clicks or taken for an ad, changes the output or
 * the time until its duration runs out. The inventory lists one category or all of them. Each test
 * builds its save through Player or by hand, then reads Screens in print order.
 */
using Newtonsoft.Json.Linq;

/// <summary>Jobs 10, 11, 12 and 26: trolls, gadgets and the inventory.</summary>
public class HelperTests
{
    /// <summary>
    /// Slot #1 of the first prank row's helper container holds the troll and slot #2 the gadget,
    /// and the assertions below rely on that split.
    /// </summary>
    const string TrollSlot = "PrankRow#1/InfoVisible/HelperContainer/HelperSlot#1", GadgetSlot = "PrankRow#1/InfoVisible/HelperContainer/HelperSlot#2";

    /// <summary>
    /// Level 2 gets 150 xp and any other level 400. These sit inside the level-2 range of 100 to
    /// 225 and the level-3 range of 225 to 831.25 that RuleTests asserts. Prank 1 is saved in every
    /// case, and items default to none.
    /// </summary>
    static Game Player(int level, double clicks, JArray items = null)
    {
        return new Game().Saved(new JObject
        {
            ["level"] = level, ["xp"] = level == 2 ? 150 : 400, ["currencies"] = Game.Currencies(clicks), ["items"] = items ?? new JArray(),
            ["pranks"] = new JArray(Game.Work("prank 1")),
        });
    }

    [Fact]
    public void HiringATrollPutsItIntoTheWorkWhichThenRestartsByItselfWithTheBonus()
    {
        // Clicks go from 100 to 91 over the hire and the runs. The 2.3 s wait outlasts one 1.60 s
        // run, so the missing PrankButton shows that the work restarted by itself.
        using var game = Player(2, 100).Play("tap " + TrollSlot, "print", "tap InventoryItem/button", "wait 2.3", "print");
        Assert.Contains("InventoryItem/nameText: Cheeky Troll", game.Out);
        Assert.DoesNotContain("Grumpy Troll", game.Out);
        // The troll takes the base 2.00 s down to 1.60 (×0.8) and the 10 xp up to 11.
        Assert.Equal("1.60[time]", game.Line("PrankRow#1/InfoVisible/TimeText"));
        Assert.Equal("11[xp]", game.Line("PrankRow#1/InfoVisible/XPText"));
        Assert.Equal("image troll 1 icon fill 0.00", game.Line(TrollSlot));
        Assert.Equal("91", game.Line("clicks/amountText"));
        Assert.DoesNotContain("PrankRow#1/Comic/ComicVisible/PrankButton", game.Screen);
        Assert.DoesNotContain("[Inventory]", game.Screen);
    }

    [Fact]
    public void AnOwnedTrollIsUsedRemovedAndUsedAgain()
    {
        var troll = new JArray(new JObject { ["configId"] = "troll 1", ["uniqueId"] = 7, ["inUse"] = false });
        // Five prints: the slot offers Use, and using it gives 1.60 s. The filled slot then offers
        // Remove, and removing brings back 2.00 s and Use. Using it again closes the inventory.
        using var game = Player(2, 0, troll).Play("tap " + TrollSlot, "print", "tap InventoryItem/button", "print",
            "tap " + TrollSlot, "print", "tap InventoryItem/button", "print", "tap InventoryItem/button", "print");
        var screens = game.Screens;
        Assert.Contains("InventoryItem/button] Use", screens[0]);
        Assert.Contains("TimeText: 1.60[time]", screens[1]);
        Assert.Contains("InventoryItem/button] Remove", screens[2]);
        Assert.Contains("TimeText: 2.00[time]", screens[3]);
        Assert.Contains("InventoryItem/button] Use", screens[3]);
        Assert.Contains("TimeText: 1.60[time]", screens[4]);
        Assert.DoesNotContain("[Inventory]", screens[4]);
    }

    [Fact]
    public void AGadgetIsBoughtOrWatchedForAndLeavesTheWorkWhenItExpires()
    {
        // Every helper's Duration becomes 2, so the gadget runs out during the 4 s wait even with
        // the pause and resume in between. Buying gadget 2 for 30 clicks leaves 100 − 30 = 70 and
        // lifts the outcome from 1 to 3. After expiry the outcome is back to 1, and gadget 1,
        // taken second, halves 2.00 to 1.00.
        using var game = Player(3, 100).Content("HelperConfig.json", json => { foreach (var h in json) h["Duration"] = 2; })
            .Play("tap " + GadgetSlot, "print", "tap InventoryItem#2/button", "wait 0.1", "print", "pause", "resume", "wait 4", "print",
                "tap " + GadgetSlot, "tap InventoryItem#1/button", "wait 2", "print");
        var screens = game.Screens;
        Assert.Contains("InventoryItem#2/button] 30 [clicks]", screens[0]);
        Assert.Contains("OutcomeText: 3[clicks]", screens[1]);
        Assert.Contains("HelperSlot#2] image gadget 2 icon", screens[1]);
        Assert.Contains("clicks/amountText: 70", screens[1]);
        Assert.Contains("OutcomeText: 1[clicks]", screens[2]);
        Assert.DoesNotContain("image gadget 2 icon", screens[2]);
        Assert.Equal("1.00[time]", game.Line("PrankRow#1/InfoVisible/TimeText"));
        Assert.StartsWith("image gadget 1 icon", game.Line(GadgetSlot));
    }

    [Fact]
    public void AGadgetThatRanOutBeforeTheStartLeavesItsWork()
    {
        // The gadget is in use with a start time far in the past, stored as UTC file time. It has
        // run out by load, so the outcome and the gadget slot show no boost.
        var gadget = new JArray(new JObject { ["configId"] = "gadget 2", ["uniqueId"] = 9, ["inUse"] = true, ["startTime"] = new DateTime(2022, 1, 1).ToFileTimeUtc() });
        using var game = new Game().Saved(new JObject { ["level"] = 3, ["xp"] = 400, ["items"] = gadget, ["pranks"] = new JArray(Game.Work("prank 1", gadget: 9)) }).Play("print");
        Assert.Equal("1[clicks]", game.Line("PrankRow#1/InfoVisible/OutcomeText"));
        Assert.Equal("fill 0.00", game.Line(GadgetSlot));
    }

    [Fact]
    public void TheInventoryShowsOneCategoryOrAllOfThem()
    {
        using var game = Player(2, 0).Play("tap " + TrollSlot, "tap GadgetsTab", "print", "tap AllTab", "print");
        var all = game.Screen;
        Assert.Contains("TrollsHeader: Trolls", all);
        Assert.Contains("Trolls/Scroll/Container/InventoryItem/nameText: Cheeky Troll", all);
        Assert.DoesNotContain("Gold Magnet", all);
        var gadgets = game.Screens[0];
        Assert.Contains("GadgetsHeader: Gadgets", gadgets);
        Assert.Contains("Gadgets/Scroll/Container/InventoryItem#2/nameText: Gold Magnet", gadgets);
        Assert.DoesNotContain("TrollsHeader", gadgets);
    }
}
