/// <summary>
/// Possible UI actions the player can execute.
/// </summary>
public enum UIAction {
    /// <summary>
    /// None is zero, so an unset UIAction field reads as None.
    /// </summary>
    None = 0,
    Show = 1,
    Hide = 2,
    Toggle = 3
}
