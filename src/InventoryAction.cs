/// <summary>
/// List of possible actions on one inventory item (add to work, upgrade or just inspect)
/// </summary>
public enum InventoryAction {
    /// <summary>
    /// ShowOnly is zero, so an unset action defaults to inspecting only.
    /// </summary>
    ShowOnly = 0,
    AddToWork = 1,
    Upgrade = 2
}
