/*
 * Holds the player's saved data and answers questions about it: currency amounts, caps and totals,
 * work items looked up by config ID, item purchases, and the player's level derived from XP.
 * Adding currency fires a change event, plays a collect sound and refreshes the upgrade buttons.
 * GetCurrentLevelInfo recomputes the level only when XP crosses the cached threshold. It writes
 * the result to Data.Level and fires a level-changed event and a leaderboard report for each level
 * gained. Every currency lookup goes through GetCurrencyById, which logs an error and returns null
 * when the ID is absent.
 */
using System;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;


public class PlayerManager : MonoSingleton<PlayerManager>
{
    public PlayerData Data;

    public float TimeScale
    {
        get
        {
            return timeScale;
        }
        set
        {
            timeScale = value;
        }
    }

    public Sprite GetAvatarSprite()
    {
        // Returns the sprite of the config for the current avatar, or null when the lookup gives
        // none.
        var avatarConfig = (AvatarConfig)MonoSingleton<Config>.Instance.GetConfig(Data.CurrentAvatar);
        if (avatarConfig != null)
        {
            return avatarConfig.Sprite;
        }

        return null;
    }

    public bool BuyItem(HelperConfig itemConfig)
    {

        // Pays first and adds the item only on success. A null unlock currency makes PayCurrency
        // fail, and a price of 0 succeeds without touching any currency.
        if (PayCurrency(itemConfig.UnlockCurrency, itemConfig.GetPrice()))
        {
            AddItem(itemConfig);
            return true;
        }
        else
        {
            print("not enough currency");
        }

        return false;
    }

    public void AddItem(HelperConfig itemConfig)
    {
        HelperData helperData = HelperManager.GiveItem(itemConfig);
        // The item is always given, but it is placed with AddHelper only when the inventory is not
        // being shown.
        if (Singleton<Events>.Instance.GameplayStatus != GameplayStatus.InventoryShow)
            HelperManager.AddHelper(helperData);
        MonoSingleton<EventManager>.Instance.FireBuyItem(itemConfig);
    }

    public double GetCurrencyAmount(string configID)
    {
        return GetCurrencyById(configID).Amount;
    }

    public double GetCurrencyMax(string configID)
    {
        return GetCurrencyById(configID).Max;
    }

    public double GetCurrencyTotal(string configID)
    {
        return GetCurrencyById(configID).Total;
    }

    public void AddCurrencyAmount(string configID, double amount, bool ignoreCap = false)
    {
        var currency = GetCurrencyById(configID);

        // Without ignoreCap, the new amount is clamped to Max: with Max 100 and Amount 90, adding
        // 25 sets Amount to 100. An Amount already above Max is left unchanged, and Total is not
        // touched here.
        if (currency.Max < currency.Amount + amount)
        {
            if (ignoreCap)
                currency.Amount += amount;
            else
            {
                if (currency.Max - currency.Amount >= 0)
                    currency.Amount += currency.Max - currency.Amount;
            }
        }
        else
        {
            currency.Amount += amount;
        }

        // Fires the event with the new amount, plays a sound named after the currency ID and
        // refreshes the upgrade buttons.
        MonoSingleton<EventManager>.Instance.FireCurrencyChange(configID, GetCurrencyAmount(configID));
        MonoSingleton<SoundManager>.Instance.Play("Collect_" + configID, SoundManager.SoundType.Soundeffect, false, 1, 0, 0);
        UpgradeButton.UpdateButtonAction();
    }

    public void AddCurrencyMax(CurrencyCap currencyCap)
    {
        var currency = GetCurrencyById(currencyCap.CurrencyConfig.ID);
        // Caps add up: each CurrencyCap adds its Max here and RemoveCurrencyMax subtracts the same
        // value, so the two calls must be paired; Amount is not clamped when Max drops.
        currency.Max += currencyCap.Max;
    }

    public void RemoveCurrencyMax(CurrencyCap currencyCap)
    {
        var currency = GetCurrencyById(currencyCap.CurrencyConfig.ID);
        currency.Max -= currencyCap.Max;
    }

    public void ResetCurrencyTotal(string configID)
    {
        var currency = GetCurrencyById(configID);
        currency.Total = 0;
    }


    /// <summary>
    /// A null config fails, and a zero amount succeeds before any lookup. Otherwise the amount is
    /// deducted only if it is fully covered, and unlike AddCurrencyAmount no change event is fired.
    /// </summary>
    public bool PayCurrency(CurrencyConfig config, double amount)
    {
        if (config == null)
            return false;

        if (amount == 0)
            return true;

        CurrencyData currency = GetCurrencyById(config.ID);

        if (currency.Amount >= amount)
        {
            currency.Amount -= amount;
            UpgradeButton.UpdateButtonAction();
            return true;
        }
        return false;
    }

    public bool HasEnough(CurrencyConfig config, int amount)
    {
        return HasEnough(config, (double)amount);
    }

    /// <summary>
    /// The null rule is the opposite of PayCurrency's: a null config counts as having enough.
    /// </summary>
    public bool HasEnough(CurrencyConfig config, double amount)
    {
        if (config == null)
            return true;

        var currency = GetCurrencyById(config.ID);

        if (currency.Amount >= amount)
            return true;

        return false;
    }

    public bool IsCapReached(string id)
    {
        var currency = GetCurrencyById(id);
        if (currency == null)
            Debug.LogError(id + " not found");
        if (currency.IsAtMax())
            return true;

        return false;
    }

    private CurrencyData GetCurrencyById(string id)
    {
        CurrencyData cur = Data.Currencies.Find((item) => item.ConfigID == id);

        if (cur == null)
            Debug.LogError(id + " not found");

        return cur;
    }

    public WorkData GetWorkDataById(string id)
    {
        // Pranks are searched before rooms, so an ID present in both resolves to the prank; the
        // result is null when neither has it.
        WorkData wd = Data.Pranks.Find(item => item.ConfigID == id);
        if (wd == null)
        {
            wd = Data.Rooms.Find(item => item.ConfigID == id);
        }
        return wd;
    }

    /// <summary>
    /// XP threshold at which the cached level info expires; the initial -1 forces the first call to
    /// compute.
    /// </summary>
    internal double lastCalcXP = -1;

    private LevelInfo currentLevelInfo = null;

    private float timeScale = 1f;

    public void Save()
    {
        Data.Save();
    }

    public bool HasRightLevel(UnlockableConfig config)
    {
        // Goes through GetCurrentLevelInfo, so this check can recompute the level and fire
        // level-up events.
        return config.PlayerLevelNeeded <= GetCurrentLevelInfo().CurrentLevel;
    }

    /// <summary>
    /// True if any helper config of the type is unlocked at the current level; this says nothing
    /// about whether the player owns one.
    /// </summary>
    public bool HasHelperUnlocked(HelperType type)
    {
        foreach (HelperConfig helperConfig in MonoSingleton<Config>.Instance.HelperConfigs)
        {
            if (helperConfig.helperType == type && HasRightLevel(helperConfig))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Matches by equality, so only configs first unlocked at exactly this level are returned, in
    /// the order helpers, pranks, rooms, avatars, social pranks.
    /// </summary>
    public List<UnlockableConfig> GetUnlockedItems(ulong level)
    {
        List<UnlockableConfig> configs = new List<UnlockableConfig>();
        foreach (var cfg in MonoSingleton<Config>.Instance.HelperConfigs)
        {
            if (cfg.PlayerLevelNeeded == level)
                configs.Add(cfg);
        }
        foreach (var cfg in MonoSingleton<Config>.Instance.PrankConfigs)
        {
            if (cfg.PlayerLevelNeeded == level)
                configs.Add(cfg);
        }
        foreach (var cfg in MonoSingleton<Config>.Instance.RoomConfigs)
        {
            if (cfg.PlayerLevelNeeded == level)
                configs.Add(cfg);
        }
        foreach (var cfg in MonoSingleton<Config>.Instance.AvatarConfigs)
        {
            if (cfg.PlayerLevelNeeded == level)
                configs.Add(cfg);
        }
        foreach (var cfg in MonoSingleton<Config>.Instance.SocialPrankConfigs)
        {
            if (cfg.PlayerLevelNeeded == level)
                configs.Add(cfg);
        }
        return configs;
    }

    public Dictionary<CurrencyConfig, double> GetRewards(ulong level)
    {
        Dictionary<CurrencyConfig, double> dic = new Dictionary<CurrencyConfig, double>();

        // Rewards scale from level 1, which uses exponent 0. Level 0 wraps this unsigned value,
        // and the cap below then limits the exponent.
        level -= 1;

        foreach (var reward in MonoSingleton<Config>.Instance.Rewards)
        {
            ulong exp = level;
            if (exp > MonoSingleton<Config>.Instance.RewardLevelCap)
                exp = MonoSingleton<Config>.Instance.RewardLevelCap;
            // Each reward is Amount times LevelMultiplicator raised to the exponent, rounded down:
            // Amount 10, multiplier 1.5 and level 3 give 10 * 2.25 = 22.5, floored to 22. Adding
            // throws if two rewards share a currency.
            double p = reward.Amount * Math.Pow(reward.LevelMultiplicator, exp);
            p = Math.Floor(p);
            dic.Add(reward.Currency, p);
        }
        return dic;
    }


    /// <summary>
    /// Cached until Xp reaches lastCalcXP. After a recalculation lastCalcXP holds the next
    /// threshold, so gains below that threshold return the cached info. Xp going down also keeps
    /// the cached info.
    /// </summary>
    public LevelInfo GetCurrentLevelInfo()
    {
        if (Data.Xp < lastCalcXP)
            return currentLevelInfo;

        // The level setter's listeners ask again while this runs; they get the cached info.
        lastCalcXP = double.MaxValue;



        ulong level = 1;
        double lastXP = 0;

        double usedBaseNeed = MonoSingleton<Config>.Instance.BaseXP;

        double nextXP = usedBaseNeed;
        // Walks up from level 1. Each step multiplies the span by LevelMulti (times an extra 1.5
        // below level 6), and the threshold becomes lastXP plus the new span. With BaseXP 100,
        // LevelMulti 2 and Xp 500, level 2 starts at 100 with span 300 and threshold 400. Xp
        // passes that threshold, so level 3 starts at 400 with span 900 and threshold 1300, and
        // the loop stops.
        while (Data.Xp >= usedBaseNeed)
        {
            level++;
            lastXP = usedBaseNeed;
            if (level < 6)
            {
                nextXP *= MonoSingleton<Config>.Instance.LevelMulti * 1.5;
            }
            else
            {
                nextXP *= MonoSingleton<Config>.Instance.LevelMulti;
            }
            // if any of these fails, we hit the limit and the level clamps at that point
            if (lastXP + nextXP <= lastXP)
            {
                Debug.LogError("warning! datatype limit reached");
                break;
            }
            usedBaseNeed = lastXP + nextXP;
        }


        // Data.Level is written before the events fire, so listeners read the new level.
        ulong oldlevel = Data.Level;
        currentLevelInfo = new LevelInfo(level, lastXP, nextXP);
        Data.Level = level;
        lastCalcXP = (lastXP + nextXP);



        // Fires one event per level gained, so going from 3 to 5 fires for 4 and then 5; level 1
        // is never announced.
        ulong levelDif = level - oldlevel;
        ulong current = 0;
        for (ulong i = 0; i < levelDif; i++)
        {
            current = (oldlevel + i) + 1;
            if (current > 1)
            {
                Print.Log("level up! Player Level:" + current, Color.green);
                MonoSingleton<EventManager>.Instance.FireLevelChanged(current);

                Social.ReportScore((long)current, "LEADERBOARD_ID_PLACEHOLDER", (b) => LeaderboardCallback(b));
            }
        }



        // The view refresh runs on every recalculation, even when the level did not change.
        if (View.UpdateView != null)
        {
            View.UpdateView();
        }
        return currentLevelInfo;
    }

    private void LeaderboardCallback(bool b)
    {
        print("XXXXXXXXX LEADER BOARD " + b);
    }
}
