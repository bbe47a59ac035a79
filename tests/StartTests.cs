public class StartTests
{
    [Fact]
    public void FirstStartShowsTheIntroAndBuildingPrankOnePaysClicks()
    {
        using var game = new Game().Play("print", "tap EndButton", "tap PrankRow#1/UpgradeButton", "tap PrankButton", "wait 1.5", "print");
        Assert.Contains("Welcome, new prankster!", game.Out);
        Assert.DoesNotContain("[LoadingScreen]", game.Screen);
        Assert.Equal("1", game.Line("clicks/amountText"));
        Assert.Equal("Whoopee Cushion", game.Line("PrankRow#1/Name"));
    }
}
