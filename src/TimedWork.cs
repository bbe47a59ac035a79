using System;
using QuadaTix.Framework;
using UnityEngine;

/// <summary>
/// Runs one job's timed work: starting pays and stamps the start time, the bar fills over the
/// duration at the game's speed, and the end pays the output. A job with a troll starts again by
/// itself.
/// </summary>
public class TimedWork : MonoBehaviour
{
    public static TimedWork Selected;

    protected WorkData workData;

    private BaseWorkView view;
    private bool isPaused = true;
    /// <summary>
    /// Milliseconds of work done in this run, at the game's time scale.
    /// </summary>
    private double elapsed;

    public WorkData WorkData
    {
        get { return workData; }
        set { workData = value; }
    }

    public BaseWorkView View
    {
        get
        {
            if (view == null)
                view = GetComponent<BaseWorkView>();
            return view;
        }
    }

    public bool IsPaused
    {
        get { return isPaused; }
    }

    public bool IsRunning
    {
        get { return workData != null && workData.IsRunning; }
        set { workData.IsRunning = value; }
    }

    public virtual void Init(WorkData data)
    {
        workData = data;
        workData.Controller = this;
    }

    /// <summary>
    /// The second flag also shows the play button while paused and hides it while running.
    /// </summary>
    public void SetPaused(bool paused, bool updateButtons)
    {
        isPaused = paused;
        if (updateButtons)
            View.SetPlayButton(paused);
    }

    /// <summary>
    /// A running job, one at its currency's cap or one that cannot pay its start does not start.
    /// </summary>
    public void StartWork()
    {
        if (workData == null || IsRunning || IsCapReached() || !CanPayStart())
            return;

        PayStart();
        SetStartTime(ServerTime.GetCurrentSyncedTime());
        elapsed = 0;
        IsRunning = true;
        SetPaused(false, true);
        MonoSingleton<EventManager>.Instance.FireStartWork(workData.ConfigID);
    }

    /// <summary>
    /// Resumes a job that still ran when the game stopped; the time away is already paid, so a job
    /// that restarts by itself keeps only its current cycle.
    /// </summary>
    public void StartContinue()
    {
        double duration = GetDuration();
        elapsed = (ServerTime.GetCurrentSyncedTime() - GetStartTime()).TotalMilliseconds;
        if (HasAutostart() && elapsed >= duration)
        {
            elapsed %= duration;
            SetStartTime(ServerTime.GetCurrentSyncedTime().AddMilliseconds(-elapsed));
        }
        SetPaused(false, true);
    }

    /// <summary>
    /// A pause stops the gadget's countdown; refreshing the view on the way back starts it again.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (!pause && workData != null)
            UpdateUI();
    }

    private void Update()
    {
        if (workData == null || isPaused)
            return;
        // A run that the offline calculation ended goes back to idle.
        if (!IsRunning)
        {
            EndWork();
            return;
        }

        elapsed += Time.deltaTime * 1000.0 * GetTimeScale() * MonoSingleton<Config>.Instance.CheatTimeScale;
        double duration = GetDuration();
        UpdateFillAmount((float)Math.Min(1.0, elapsed / duration));
        if (elapsed < duration)
            return;

        GiveOutput();
        EndWork();
        if (HasAutostart())
            StartWork();
    }

    public virtual void UpgradeWork()
    {
        if (!MonoSingleton<PlayerManager>.Instance.PayCurrency(workData.GetUpgradeCurrency(), workData.GetUpgradePrice()))
            return;

        workData.Level++;
        workData.Reset();
        MonoSingleton<EventManager>.Instance.FireUpgrade(workData.ConfigID, workData.Level + 1);
        View.TriggerLevelUpAnimation();
        UpdateUI();
        // Paying refreshed the buttons at the old level; the new level has its own price.
        UpgradeButton.UpdateButtonAction();
    }

    public void UpdateUI()
    {
        View.UpdateUI();
    }

    public void RemoveTroll()
    {
        if (workData.TrollSlots.Count == 0)
            return;

        var troll = (HelperData)workData.TrollSlots[0];
        workData.TrollSlots.Remove(troll);
        workData.Reset();
        HelperManager.ToggleHelper(troll);
        UpdateUI();
    }

    public void RemoveGadget()
    {
        if (workData.GadgetSlot.Count == 0)
            return;

        var gadget = (HelperData)workData.GadgetSlot[0];
        workData.GadgetSlot.Remove(gadget);
        workData.Reset();
        HelperManager.RemoveHelperFromInventory(gadget);
        UpdateUI();
    }

    public bool HasHelper(HelperData helperData)
    {
        return workData != null && (workData.TrollSlots.GetSlots<BaseData>().Contains(helperData) || workData.GadgetSlot.GetSlots<BaseData>().Contains(helperData));
    }

    /// <summary>
    /// How fast a run goes: the game's speed.
    /// </summary>
    protected virtual float GetTimeScale()
    {
        return MonoSingleton<PlayerManager>.Instance.TimeScale;
    }

    protected virtual void UpdateFillAmount(float amount)
    {
    }

    public virtual bool IsCapReached()
    {
        return false;
    }

    protected virtual void SetStartTime(DateTime time)
    {
        workData.SetStartTime(time);
    }

    protected virtual DateTime GetStartTime()
    {
        return workData.GetStartTime();
    }

    /// <summary>
    /// Every job pays its XP; the jobs pay their currency on top.
    /// </summary>
    protected virtual void GiveOutput()
    {
        MonoSingleton<PlayerManager>.Instance.Data.Xp += workData.GetXP();
    }

    /// <summary>
    /// In milliseconds.
    /// </summary>
    public virtual double GetDuration()
    {
        return workData.GetDuration();
    }

    protected virtual void EndWork()
    {
        IsRunning = false;
        elapsed = 0;
        SetPaused(true, true);
        UpdateFillAmount(0f);
    }

    public virtual bool CanPayStart()
    {
        return true;
    }

    protected virtual void PayStart()
    {
    }

    protected virtual bool HasAutostart()
    {
        return false;
    }
}
