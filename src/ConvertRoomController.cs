/*
 * Controller for rooms that turn one currency into another: the button starts work, starting pays
 * the current level's BaseInput in the input currency, and finishing adds workData.GetOutput() of
 * the output currency. The start time is also stored in workData and read back from it.
 */
using System;
using QuadaTix.Framework;
using UnityEngine;

public class ConvertRoomController : BaseRoomController
{
    public override void Init(RoomData roomData)
    {
        base.Init(roomData);
        // Turned back on after base Init has switched it off.
        View.SetPlayButton(true);
    }

    public override void TriggerButton()
    {
        base.TriggerButton();
        StartWork();
    }

    protected override void UpdateFillAmount(float amount)
    {
        GetComponent<RoomView>().UpdateFillAmount(amount);
    }

    protected override void SetStartTime(DateTime time)
    {
        base.SetStartTime(time);
        workData.SetStartTime(time);
    }

    public override bool IsCapReached()
    {
        // A room with no output currency never counts as capped.
        if (Data.Cfg.OutputCurrency == null)
        {
            return false;
        }

        return MonoSingleton<PlayerManager>.Instance.IsCapReached(Data.Cfg.OutputCurrency.ID);
    }

    protected override void GiveOutput()
    {
        base.GiveOutput();
        MonoSingleton<PlayerManager>.Instance.AddCurrencyAmount(Data.Cfg.OutputCurrency.ID, workData.GetOutput());
    }

    public override double GetDuration()
    {
        // Any filled gadget slot switches to the gadget duration.
        if (Data.GadgetSlot.Count != 0)
        {
            return workData.GetDurationWithGadget();
        }
        return workData.GetDuration();
    }

    protected override DateTime GetStartTime()
    {
        return workData.GetStartTime();
    }

    protected override void EndWork()
    {
        base.EndWork();
        // IsRunning is cleared only after the base EndWork has run.
        IsRunning = false;
    }

    public override bool CanPayStart()
    {
        return MonoSingleton<PlayerManager>.Instance.HasEnough(Data.Cfg.InputCurrency, workData.GetCurrentLevel<RoomLevel>().BaseInput);
    }

    protected override void PayStart()
    {
        base.PayStart();
        MonoSingleton<PlayerManager>.Instance.PayCurrency(Data.Cfg.InputCurrency, workData.GetCurrentLevel<RoomLevel>().BaseInput);
    }

    protected override bool HasAutostart()
    {
        return Data.HasAutoStart();
    }
}
