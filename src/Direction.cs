/// <summary>
/// List of possible screen directions for quick-scrolling objects (moving charge)
/// </summary>
public enum Direction {
    /// <summary>
    /// A default Direction is Top, not None, because Top holds zero.
    /// </summary>
    None = -2,
    Left = -1,
    Right = 1,
    Top = 0,
    Bottom = 2
}
