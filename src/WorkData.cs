/*
 * Saved state of one timed work item: a running flag, a start time, and slots for helpers and one
 * gadget. Duration, output and XP are built from the current level's base values plus percentage
 * bonuses from slotted helpers, then cached in fields where 0 means "not yet computed"; they stay
 * stale until Reset clears them. Changing IsRunning or calling SetStartTime saves the player data.
 * At levels 99 and 199 the upgrade price and currency switch to prestige values.
 */
using System;
using QuadaTix.Framework;
using UnityEngine;

[Serializable]
public class WorkData : BaseData
{
    [SerializeField] private bool isRunning;

    [SerializeField] protected BaseDataSlots trollSlots;

    [SerializeField] protected BaseDataSlots gadgetSlot;

    /// <summary>
    /// Start time as UTC FileTime ticks; GetStartTime converts it back.
    /// </summary>
    [SerializeField] private long startTime;

    #region Properties

    public bool IsRunning
    {
        get
        {
            return this.isRunning;
        }
        set
        {
            bool wasRunning = this.isRunning;
            this.isRunning = value;

            // Saves only on a real change and only when no helper is slotted in TrollSlots.
            if (wasRunning != value && !HasAutoStart())
            {
                PlayerManager.Instance.Data.Save();
            }
        }
    }

    public BaseDataSlots TrollSlots
    {
        get
        {
            return this.trollSlots;
        }
        set
        {
            this.trollSlots = value;
        }
    }

    public BaseDataSlots GadgetSlot
    {
        get
        {
            return this.gadgetSlot;
        }
        set
        {
            this.gadgetSlot = value;
        }
    }

    #endregion

    #region Methods

    public bool HasAutoStart()
    {
        return this.TrollSlots.Count > 0;
    }

    public void SetStartTime(DateTime time)
    {
        this.startTime = time.ToFileTimeUtc();
        PlayerManager.Instance.Data.Save();
    }

    public DateTime GetStartTime()
    {
        return DateTime.FromFileTimeUtc(this.startTime);
    }

    /// <summary>
    /// Cached scaled duration; because 0 means "not computed", a true result of 0 is recalculated
    /// on every call.
    /// </summary>
    protected double duration = 0;

    public virtual double GetDuration()
    {
        if (this.duration == 0)
        {
            BaseLevel level = this.GetCurrentLevel<BaseLevel>();
            double duration = level.BaseDuration;

            int trollCount = this.TrollSlots.Count;
            for (int i = 0; i < trollCount; i++)
            {
                HelperLevel helperLevel = this.TrollSlots[i].GetCurrentLevel<HelperLevel>();

                // Each helper adds its percentage of the running total, so bonuses compound: base
                // 60 with two helpers at -10 gives 54, then 48.6, then 48600 after the ×1000.
                duration += (duration / 100.0) * helperLevel.timeMultiplicator;
            }

            this.duration = duration * 1000.0f;

            if (this is PrankData)
            {
                // Prank work is cut 10% per star multiplier step: a multiplier of 2 scales the
                // result by 0.81.
                this.duration *= Mathf.Pow(0.9f, PlayerManager.Instance.Data.PrankStarMultiplier);
            }
        }

        return this.duration;
    }

    public double GetDurationWithGadget()
    {
        double duration = GetDuration();
        duration += this.GetGadgetDuration();

        return duration;
    }

    public double GetGadgetDuration()
    {

        if (GadgetSlot.Count == 1)
        {
            HelperLevel helperLevel = ((HelperData)GadgetSlot[0]).Cfg.Level[GadgetSlot[0].Level];

            // The gadget bonus is a percentage of the cached duration and is not cached itself:
            // duration 48600 with a -20 gadget gives -9720, so GetDurationWithGadget returns
            // 38880.
            return GetDuration() / 100.0 * helperLevel.timeMultiplicator;
        }

        return 0;
    }

    protected double output = 0;

    public double GetOutput()
    {
        if (this.output == 0)
        {
            BaseLevel level = this.GetCurrentLevel<BaseLevel>();
            double output = level.BaseOutput;

            int trollCount = this.TrollSlots.Count;
            for (int i = 0; i < trollCount; i++)
            {
                HelperLevel helperLevel = ((HelperData)this.TrollSlots[i]).Cfg.Level[this.TrollSlots[i].Level];

                // Unlike duration, output bonuses are all percentages of BaseOutput and add
                // linearly: base 100 with helpers at +10 and +5 gives 115, floored below.
                output += (level.BaseOutput / 100.0) * helperLevel.outcomeMultiplicator;
            }

            if (GadgetSlot.Count == 1)
            {
                HelperLevel helperLevel = ((HelperData)GadgetSlot[0]).Cfg.Level[GadgetSlot[0].Level];

                output += (level.BaseOutput / 100.0) * helperLevel.outcomeMultiplicator;
            }

            this.output = Math.Floor(output);
        }
        return this.output;
    }

    /// <summary>
    /// Cached like duration, with the gadget's bonus; a call that ignores the gadget works its
    /// value out anew and leaves the cache alone.
    /// </summary>
    private double xp = 0;

    public double GetXP(bool ignoreGadget = false)
    {
        // ignoreGadget skips both reading and writing the cache, so the cached value always
        // includes any gadget.
        if (this.xp == 0 || ignoreGadget)
        {
            var level = this.GetCurrentLevel<BaseLevel>();
            double xp = level.XP;

            double xpResult = xp;
            int trollCount = this.TrollSlots.Count;
            for (int i = 0; i < trollCount; i++)
            {
                // XP bonuses add linearly on the level's base XP like output, but the sum is not
                // floored.
                xpResult += (xp / 100.0) * this.TrollSlots[i].GetCurrentLevel<HelperLevel>().xpMultiplicator;
            }

            if (GadgetSlot.Count == 1 && !ignoreGadget)
            {
                HelperLevel helperLevel = ((HelperData)GadgetSlot[0]).Cfg.Level[GadgetSlot[0].Level];

                xpResult += (xp / 100.0) * helperLevel.xpMultiplicator;
            }

            if (ignoreGadget)
                return xpResult;
            this.xp = xpResult;
        }
        return this.xp;
    }

    public virtual void Reset()
    {
        this.duration = 0;
        this.output = 0;
        this.xp = 0;
    }

    public HelperLevel GetGadgetLevel()
    {
        // Returns null when no gadget is slotted; only slot 0 is ever read.
        if (this.GadgetSlot.Count == 0) return null;

        int currentLevel = this.GadgetSlot[0].Level;
        return ((HelperData)this.GadgetSlot[0]).Cfg.Level[currentLevel];
    }

    public BaseLevel GetLevel()
    {
        return this.BaseCfg.Level[this.Level];
    }

    #endregion

    #region Config and Upgrade
    private WorkConfig baseCfg;
    public new WorkConfig BaseCfg
    {
        get
        {
            if (this.baseCfg == null)
            {
                // Looked up by ConfigID once and kept; being declared with new, it is only used
                // where the object is typed as WorkData, not through a BaseData reference.
                this.baseCfg = (WorkConfig)Config.Instance.GetConfig(this.ConfigID);
            }

            return this.baseCfg;
        }
    }

    private TimedWork controller;

    public TimedWork Controller
    {
        get { return controller; }
        set { controller = value; }
    }

    public CurrencyConfig GetUpgradeCurrency()
    {
        var cfg = this.GetConfig<WorkConfig>();

        // Levels 99 and 199 are prestige steps: upgrading from them costs the prestige currency
        // and a fixed prestige cost instead of the level table's price.
        if (Level == 99 || Level == 199)
        {
            return cfg.PrestigeCurrency;
        }

        return cfg.UpgradeCurrency;
    }

    public double GetUpgradePrice()
    {
        var cfg = this.GetConfig<WorkConfig>();

        if (Level == 99)
        {
            return cfg.FirstPrestigeCost;
        }

        if (Level == 199)
        {
            return cfg.SecondPrestigeCost;
        }

        return cfg.GetCurrentLevel(Level).UpgradePrice;

    }

    #endregion
}
