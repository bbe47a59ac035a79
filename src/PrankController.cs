/*
 * Timed work controller for a prank. Init binds the PrankData to the view, draws it, starts paused
 * and hooks the view's StartWork so a press starts the timer. Starting costs nothing, and each
 * completion adds the generated currency through PlayerManager. The cap check, the duration and
 * autostart all come from the prank data.
 */
using UnityEngine;

public class PrankController : TimedWork
{
    public PrankData Data
    {
        get
        {
            return (PrankData)workData;
        }
        set
        {
            workData = value;
        }
    }

    public override void Init(WorkData data)
    {
        base.Init(data);
        // The cast throws here if the data is not PrankData.
        this.workData = (PrankData)data;
        View.Data = workData;
        View.UpdateUI();

        SetPaused(true, false);
        View.StartWork += TriggerButton;
    }

    public void TriggerButton()
    {
        StartWork();
    }

    protected override void UpdateFillAmount(float amount)
    {
        base.UpdateFillAmount(amount);
        View.UpdateFillAmount(amount);
    }

    public override bool CanPayStart()
    {

        return true;
    }

    protected override void GiveOutput()
    {
        base.GiveOutput();
        // The output is cast to ulong before it is added, dropping any fraction; 12.7 adds 12.
        QuadaTix.Framework.MonoSingleton<PlayerManager>.Instance.AddCurrencyAmount(Data.Cfg.GeneratedCurrency.ID, (ulong)workData.GetOutput());
    }

    public override bool IsCapReached()
    {
        return QuadaTix.Framework.MonoSingleton<PlayerManager>.Instance.IsCapReached(Data.Cfg.GeneratedCurrency.ID);
    }

    public override double GetDuration()
    {
        // A filled gadget slot switches to the gadget duration.
        if (Data.GadgetSlot.Count != 0)
            return workData.GetDurationWithGadget();

        return workData.GetDuration();
    }

    protected override bool HasAutostart()
    {
        return Data.HasAutoStart();
    }

   
}
