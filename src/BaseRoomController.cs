/*
 * Base room controller over TimedWork: Init binds a RoomData to the work and its view, calls
 * SetPaused(true, false), routes the view's StartWork event to TriggerButton, registers the
 * level's currency caps and hides the play button, and each upgrade swaps the previous level's
 * caps for the current ones.
 */
#define AUTO_START
using QuadaTix.Framework;
using UnityEngine;

public class BaseRoomController : TimedWork
{
    protected bool initialized;
    public RoomData Data
    {
        get
        {
            return (RoomData)workData;
        }
        set
        {
            workData = value;
        }
    }

    public bool Initialized => initialized;

    public virtual void Init(RoomData roomData)
    {
        if (roomData == null)
        {
            return;
        }

        WorkData = roomData;
        View.Data = roomData;
        View.UpdateUI();

        SetPaused(true, false);
        View.StartWork += TriggerButton;

        InitCaps();
        initialized = true;

        View.SetPlayButton(false);
        WorkData.Controller = this;

    }

    public virtual void InitCaps()
    {
        // Caps are added only on the pass where i equals Level, so they are added once, and a
        // Level at or past Cfg.Level.Length adds none.
        for (int i = 0; i < Data.Cfg.Level.Length; i++)
        {
            foreach (CurrencyCap cap in Data.GetCurrentLevel<RoomLevel>().CurrencyCaps)
            {
                if (i == workData.Level)
                {
                    MonoSingleton<PlayerManager>.Instance.AddCurrencyMax(cap);
                }
            }
        }
    }

    public override void UpgradeWork()
    {
        base.UpgradeWork();
        UpdateCaps();
    }

    protected override void UpdateFillAmount(float amount)
    {
        View.UpdateFillAmount(amount);
    }

    public virtual void UpdateCaps()
    {
        int currentLevel = workData.Level;
        for (int i = 0; i < currentLevel + 1; i++)
        {
            foreach (CurrencyCap cap in Data.GetCurrentLevel<RoomLevel>().CurrencyCaps)
            {
                if (i == currentLevel)
                {
                    MonoSingleton<PlayerManager>.Instance.AddCurrencyMax(cap);
                }
            }
            // Pass currentLevel - 1 removes the previous level's caps, then pass currentLevel adds
            // the current ones; at level 3 pass 2 removes level-2 caps, and level 0 only adds.
            if (i == currentLevel - 1)
            {
                foreach (var cap in Data.GetLevel<RoomLevel>(currentLevel - 1).CurrencyCaps)
                {
                    MonoSingleton<PlayerManager>.Instance.RemoveCurrencyMax(cap);
                }
            }
        }
    }

    public virtual void TriggerButton() { }

    public override bool IsCapReached()
    {
        return false;
    }
}
