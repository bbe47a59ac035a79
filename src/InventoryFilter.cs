/// <summary>
/// List of different filter options for the inventory visibility
/// </summary>
public enum InventoryFilter {
    /// <summary>
    /// ShowBoth is its own value, not the other two combined as flags.
    /// </summary>
    ShowBuyable = 0,
    ShowOwned = 1,
    ShowBoth = 2
}
