/// <summary>
/// Two safe area layouts; IPHONE_X_WIDE implicitly takes the value 1.
/// </summary>
public enum eSafeAreaType
{
    IPHONE_X_TALL = 0,
    IPHONE_X_WIDE
}
