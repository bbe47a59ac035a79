using Newtonsoft.Json.Linq;

/// <summary>Jobs 10, 11, 12 and 26: trolls, gadgets and the inventory.</summary>
public class HelperTests
{
    const string TrollSlot = "PrankRow#1/InfoVisible/HelperContainer/HelperSlot#1", GadgetSlot = "PrankRow#1/InfoVisible/HelperContainer/HelperSlot#2";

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
        using var game = Player(2, 100).Play("tap " + TrollSlot, "print", "tap InventoryItem/button", "wait 2.3", "print");
        Assert.Contains("InventoryItem/nameText: Cheeky Troll", game.Out);
        Assert.DoesNotContain("Grumpy Troll", game.Out);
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
        using var game = Player(3, 100).Content("HelperConfig.json", json => { foreach (var h in json) h["Duration"] = 2; })
            .Play("tap " + GadgetSlot, "print", "tap InventoryItem#2/button", "wait 0.1", "print", "wait 4", "print",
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
    public void TheInventoryShowsOneCategoryOrAllOfThem()
    {
        using var game = Player(2, 0).Play("tap " + TrollSlot, "tap AllTab", "print", "tap GadgetsTab", "print");
        var all = game.Screens[0];
        Assert.Contains("TrollsHeader: Trolls", all);
        Assert.Contains("Trolls/Scroll/Container/InventoryItem/nameText: Cheeky Troll", all);
        Assert.DoesNotContain("Gold Magnet", all);
        Assert.Equal("Gadgets", game.Line("GadgetsHeader"));
        Assert.Equal("Gold Magnet", game.Line("Gadgets/Scroll/Container/InventoryItem#2/nameText"));
        Assert.Null(game.Line("TrollsHeader"));
    }
}
