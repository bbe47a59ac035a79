/// <summary>
/// List of possible gameplay statuses to let functions now what state the gameplay is
/// </summary>
public enum GameplayStatus {
    /// <summary>
    /// None is zero, so an unset GameplayStatus field reads as None.
    /// </summary>
    None = 0,
    Base = 1,
    InventoryShow = 2,
    InventoryAddHelper = 3,
    InventoryUpgrade = 4
}
