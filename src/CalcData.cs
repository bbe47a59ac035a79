/*
 * Carries one work item's timing, outcome and XP, each with a gadget variant, as input to
 * BackgroundCalculation. Clone makes a shallow copy that shares the same WorkData.
 */
using System;

public class CalcData : ICloneable
{
    public float GadgetTime { get; set; }
    public float Duration { get; set; }
    public float DurationWithGadget { get; set; }
    public double Outcome { get; set; }

    public double OutcomeWithGadget { get; set; }
    public double XP { get; set; }
    public double XPWithGadget { get; set; }
    public WorkData WorkData { get; set; }

    /// <summary>
    /// Returns the larger of Duration and GadgetTime, and DurationWithGadget is not considered.
    /// </summary>
    public float GetLongestDuration()
    {
        if (Duration > GadgetTime)
        {
            return Duration;
        }
        else
        {
            return GadgetTime;
        }
    }

    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class PrankCalcData : CalcData
{
}

public class RoomCalcData : CalcData
{
}
