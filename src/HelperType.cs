/// <summary>
/// List of the two main helper-types in the game (Trolls and Gadgets)
/// </summary>
public enum HelperType {
    /// <summary>
    /// Troll and Gadget share 0 and 1 with Category's Trolls and Gadgets.
    /// </summary>
    Troll = 0,
    Gadget = 1
}
