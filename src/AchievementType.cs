/// <summary>
/// Numbered kinds of achievement progress, from unlocking and upgrading pranks to checking levels.
/// </summary>
public enum AchievementType {
    PranksUnlocked = 0,
    PranksUpgraded = 1,
    TrollsHired = 2,
    GadgetsBought = 3,
    ClickbaitsShared = 4,
    QuestsCollected = 5,
    PrankXUnlocked = 6,
    RoomXUnlocked = 7,
    PrankIsLevel = 8,
    RoomIsLevel = 9
}
