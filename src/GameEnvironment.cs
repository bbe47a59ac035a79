/// <summary>
/// Two game environment values, with None as the zero default.
/// </summary>
public enum GameEnvironment {
    None = 0,
    Default = 1
}
