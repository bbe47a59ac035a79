/*
 * Serializable numbers for one work level: outputs, duration, upgrade prices, slot count and XP.
 */
using System;
using I2.Loc;
using QuadaTix.Framework;
using UnityEngine;

[System.Serializable]
public class BaseLevel : BaseBaseLevel, ICloneable
{
    public double BaseOutput;
    public double BaseOutput1;
    public double BaseOutput2;
    public double BaseDuration;
    public double UpgradePrice, UpgradePrice1, UpgradePrice2;
    public int TrollSlotsCount = 1;
    public double XP = 10;

    /// <summary>
    /// MemberwiseClone gives a shallow copy.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
