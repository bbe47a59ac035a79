/// <summary>
/// Fixed snapshot of a player level built by PlayerManager.GetCurrentLevelInfo: the level, LastXP
/// as the total XP where that level began, and NextXP as the XP span to the next level.
/// </summary>
public class LevelInfo
{
    ulong currentLevel;
    double lastXP;
    double nextXP;

    public LevelInfo(ulong currentLevel, double lastXP, double nextXP)
    {
        this.currentLevel = currentLevel;
        this.lastXP = lastXP;
        this.nextXP = nextXP;
    }

    public ulong CurrentLevel
    {
        get
        {
            return currentLevel;
        }
    }

    public double LastXP
    {
        get
        {
            return lastXP;
        }
    }

    public double NextXP
    {
        get
        {
            return nextXP;
        }
    }
}
