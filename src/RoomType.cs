/// <summary>
/// Room roles numbered 0 to 4, with Default as zero.
/// </summary>
public enum RoomType {
    Default = 0,
    Production = 1,
    Storage = 2,
    Upgrading = 3,
    WatchAd = 4
}
