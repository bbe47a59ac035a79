/*
 * Central hub for game events: each Fire method invokes its event only when at least one handler
 * is subscribed, so raising an event nobody listens to does nothing. Some Fire methods also update
 * player stats first, so the counts are already updated when handlers run. Callers reach the
 * single instance through the MonoSingleton base.
 */
using QuadaTix.Framework;

public class EventManager : MonoSingleton<EventManager>
{
    public delegate void LanguageChange(string language);

    public event LanguageChange OnLanguageChange;

    public void FireLanguageChange(string language)
    {
        if (OnLanguageChange != null)
            OnLanguageChange(language);
    }

    public delegate void FirstStart();

    public event FirstStart OnFirstStart;

    public void FireFirstStart()
    {
        if (OnFirstStart != null)
            OnFirstStart();
    }

    public delegate void FirstTutorial();

    public event FirstTutorial OnFirstTutorial;

    public void FireFirstTutorial()
    {
        if (OnFirstTutorial != null)
            OnFirstTutorial();
    }

    public delegate void OpenInventory();

    public event OpenInventory OnOpenInventory;

    public void FireOpenInventory()
    {
        if (OnOpenInventory != null)
            OnOpenInventory();
    }

    public delegate void BuyItem(HelperConfig itemConfig);

    public event BuyItem OnBuyItem;

    /// <summary>
    /// Any helper type other than Gadget counts as a hired helper, so the two counters together
    /// match the number of purchases.
    /// </summary>
    public void FireBuyItem(HelperConfig itemConfig)
    {
        if (itemConfig.helperType == HelperType.Gadget)
            PlayerManager.Instance.Data.PlayerStats.GadgetsUsed++;
        else PlayerManager.Instance.Data.PlayerStats.HelperHired++;

        if (OnBuyItem != null)
            OnBuyItem(itemConfig);
    }

    public delegate void CurrencyChange(string configID, double amount);

    public event CurrencyChange OnCurrencyChange;

    public void FireCurrencyChange(string configID, double amount)
    {
        if (OnCurrencyChange != null)
            OnCurrencyChange(configID, amount);
    }

    public delegate void Unlock(string configID);

    public event Unlock OnUnlock;

    public void FireUnlock(string configID)
    {
        // The config is looked up again for each check; a config that is neither a prank nor a
        // room changes no stat but still fires the event.
        if (GetConfig(configID) is PrankConfig)
            PlayerManager.Instance.Data.PlayerStats.PranksUnlocked++;

        if (GetConfig(configID) is RoomConfig)
            PlayerManager.Instance.Data.PlayerStats.RoomsUnlocked++;

        if (OnUnlock != null)
            OnUnlock(configID);
    }

    public delegate void Upgrade(string configID, int level);

    public event Upgrade OnUpgrade;

    public void FireUpgrade(string configID, int level)
    {
        // Same counting rule as FireUnlock: prank and room configs bump separate counters, and
        // every other config changes none. The level argument is only passed on to handlers.
        if (GetConfig(configID) is PrankConfig)
            PlayerManager.Instance.Data.PlayerStats.PrankUpgrades++;

        if (GetConfig(configID) is RoomConfig)
            PlayerManager.Instance.Data.PlayerStats.RoomsUpgraded++;

        if (OnUpgrade != null)
            OnUpgrade(configID, level);
    }

    public delegate void LevelChanged(ulong newLevel);

    public event LevelChanged OnLevelChanged;

    public void FireLevelChanged(ulong level)
    {
        // The tracking call is made inside this check, so a level change with no subscribed
        // handler is neither announced nor tracked.
        if (OnLevelChanged != null)
        {
            OnLevelChanged(level);
            
            // The level is sent as its decimal text, e.g. 12 becomes "12", and every other
            // argument is null.
            SpilGames.Unity.Spil.Instance.TrackLevelUpEvent(level.ToString(), "player", null, null, null, null, null);
        }
    }

    public delegate void AfterLevelUp(ulong newLevel);

    public event AfterLevelUp OnAfterLevelUp;

    public void FireAfterLevelUp(ulong level)
    {
        if (OnAfterLevelUp != null)
            OnAfterLevelUp(level);
    }

    public delegate void StartWork(string configID);

    public event StartWork OnStartWork;

    public void FireStartWork(string configID)
    {
        if (OnStartWork != null)
            OnStartWork(configID);
    }

    public delegate void SocialPrankShared();

    public event SocialPrankShared OnSocialPrankShared;

    public void FireSocialPrankShared()
    {
        if (OnSocialPrankShared != null)
            OnSocialPrankShared();
    }

    public delegate void QuestDone(string configID);

    public event QuestDone OnQuestDone;

    public void FireQuestDone(string configID)
    {
        if (OnQuestDone != null)
            OnQuestDone(configID);
    }

    public delegate void GameServiceLoggedIn(bool state);

    public event GameServiceLoggedIn OnGameServiceLoggedIn;

    public void FireGameServiceLoggedIn(bool state)
    {
        if (OnGameServiceLoggedIn != null)
            OnGameServiceLoggedIn(state);
    }

    /// <summary>
    /// All config lookups in this class go through the shared Config instance, keyed by the config
    /// ID string.
    /// </summary>
    private static BaseConfig GetConfig(string configID)
    {
        return Config.Instance.GetConfig(configID);
    }
}
