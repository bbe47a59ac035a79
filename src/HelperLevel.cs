/*
 * One helper level: upgrade cost and time plus time, outcome and XP multipliers, each defaulting
 * to 1.
 */
using System;

[Serializable]
public class HelperLevel : BaseBaseLevel
{
    public int UpgradePrice;
    public int UpgradeDuration;
    public float timeMultiplicator = 1;
    public float outcomeMultiplicator = 1;
    public float xpMultiplicator = 1;
}
