/// <summary>
/// Quest kinds numbered 0 to 4, from hired trolls to currency.
/// </summary>
public enum QuestType {
    Trolls = 0,
    Gadgets = 1,
    PlayerLevel = 2,
    PrankRoomUpgrades = 3,
    Currency = 4
}
