/// <summary>
/// The four tab-categories in the inventory
/// (Changing number or order will mess up serialized data)
/// </summary>
public enum Category {
    Trolls = 0,
    Gadgets = 1,
    Rooms = 2,
    /// <summary>
    /// Values run from 0 to 3 without gaps, one per tab.
    /// </summary>
    Pranks =3
}
