/*
 * Holds the saved progress of one quest: an active flag, a priority and the inherited level, which
 * counts completed rounds. The config's QuestType decides what is measured and which display
 * checks apply. GetCount reads live progress from the player data, GetTarget and GetReward scale
 * with the level, and NextQuest advances the level, raises the priority and deactivates the quest.
 * Currency quests measure the currency's running total, so Reset resets that total through the
 * PlayerManager.
 */
using UnityEngine;
using QuadaTix.Framework;
using System;

[System.Serializable]
public class QuestData : BaseData
{
    QuestConfig cfg;
    [SerializeField] bool isActive;
    [SerializeField] int priority;

    /// <summary>
    /// Cached room or prank that the quest tracks; it is not serialized and is filled on first use.
    /// </summary>
    WorkData workData;

    public QuestData(string ID)
    {
        ConfigID = ID;
    }

    public QuestConfig Cfg
    {
        get
        {
            if (cfg == null)
            {
                cfg = (QuestConfig)MonoSingleton<Config>.Instance.GetConfig(ConfigID);
            }

            return cfg;
        }
    }

    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            isActive = value;
            MonoSingleton<PlayerManager>.Instance.Save();

            // Activating a quest resets its progress source, so only progress made from then on
            // counts.
            if (isActive)
                Reset();
        }
    }

    /// <summary>
    /// A stored 0 means "not set" and falls back to the config priority when read, so setting the
    /// priority to 0 brings the config value back.
    /// </summary>
    public int Priority
    {
        get
        {
            if (priority == 0)
                priority = Cfg.priority;
            return priority;
        }
        set
        {
            priority = value;
            MonoSingleton<PlayerManager>.Instance.Save();
        }
    }

    /// <summary>
    /// Hides an upgrade quest when its room or prank cannot be found or sits at level 99, 199 or
    /// 299, and hides gadget and troll quests until that helper type is unlocked.
    /// </summary>
    public bool CanDisplay()
    {
        if (Cfg.QuestType == QuestType.PrankRoomUpgrades)
        {
            if (workData == null)
                workData = MonoSingleton<PlayerManager>.Instance.GetWorkDataById(Cfg.affectedRoomPrank.ID);

            if (workData == null)
                return false;

            if (workData.Level == 99 || workData.Level == 199 || workData.Level == 299)
                return false;
        }
        if (Cfg.QuestType == QuestType.Gadgets && !MonoSingleton<PlayerManager>.Instance.HasHelperUnlocked(HelperType.Gadget))
            return false;
        if (Cfg.QuestType == QuestType.Trolls && !MonoSingleton<PlayerManager>.Instance.HasHelperUnlocked(HelperType.Troll))
            return false;

        return true;
    }

    /// <summary>
    /// Troll quests count hired helpers whose config type is Troll. Upgrade quests return level +
    /// 1, so a room at level 4 counts as 5. A Currency quest without a currency, and any other
    /// type, return 0.
    /// </summary>
    public double GetCount()
    {
        switch (Cfg.QuestType)
        {
            case QuestType.Trolls:
                {
                    double count = 0;
                    for (int a = 0; a < MonoSingleton<PlayerManager>.Instance.Data.Items.Count; ++a)
                        if (MonoSingleton<PlayerManager>.Instance.Data.Items[a].Cfg.helperType == HelperType.Troll)
                            count++;
                    return count;
                }
            case QuestType.Gadgets:
                return MonoSingleton<PlayerManager>.Instance.Data.PlayerStats.GadgetsUsed;
            case QuestType.PlayerLevel:
                return MonoSingleton<PlayerManager>.Instance.Data.Level;
            case QuestType.PrankRoomUpgrades:
                if (workData == null)
                    workData = MonoSingleton<PlayerManager>.Instance.GetWorkDataById(Cfg.affectedRoomPrank.ID);
                return workData.Level + 1;
            case QuestType.Currency:
                if (Cfg.affectedCurrency != null)
                {
                    return MonoSingleton<PlayerManager>.Instance.GetCurrencyTotal(Cfg.affectedCurrency.ID);
                }
                break;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// The priority grows by the new level: at level 2 with priority 10, the quest moves to level 3
    /// with priority 13. Reset is called directly because setting IsActive to false does not call
    /// it.
    /// </summary>
    public void NextQuest()
    {
        Level++;
        Priority += Level;
        IsActive = false;
        Reset();
    }

    public void Reset()
    {
        switch (Cfg.QuestType)
        {
            case QuestType.Trolls:
                break;
            case QuestType.Gadgets:
                break;
            case QuestType.PlayerLevel:
                break;
            case QuestType.PrankRoomUpgrades:
                break;
            case QuestType.Currency:
                if (Cfg.affectedCurrency != null)
                {
                    MonoSingleton<PlayerManager>.Instance.ResetCurrencyTotal(Cfg.affectedCurrency.ID);
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Level 0 uses the base target. Otherwise a nonzero multiplier makes it geometric, so base 100
    /// with 1.5 at level 2 gives 225; a multiplier of 0 makes it linear, so base 100 plus 20 per
    /// level at level 3 gives 160.
    /// </summary>
    public double GetTarget()
    {
        if (Level == 0)
        {
            return Cfg.BaseTarget;
        }

        if (Cfg.TargetMultiplicator != 0)
            return Math.Round(Cfg.BaseTarget * Math.Pow(Cfg.TargetMultiplicator, Level));
        else
            return Math.Round(Cfg.BaseTarget + Level * Cfg.TargetAdditionPerLevel);
    }

    /// <summary>
    /// Geometric from level 1: base 50 with multiplier 2 at level 3 gives 400, and a multiplier of
    /// 0 gives 0 from level 1 on.
    /// </summary>
    public double GetReward()
    {
        if (Level == 0)
        {
            return Cfg.BaseReward;
        }

        return Math.Round(Cfg.BaseReward * Math.Pow(Cfg.RewardMultiplicator, Level));
    }
}
