/*
 * Serializable counters of player actions, saved inside PlayerData; quests read some of them, such
 * as GadgetsUsed.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStats
{
    public double PranksUnlocked    = 0;
    public double PrankUpgrades     = 0;
    public double RoomsUnlocked     = 0;
    public double RoomsUpgraded     = 0;
    public double HelperHired       = 0;
    public double GadgetsUsed       = 0;
    public double QuestsCollected   = 0;
    public double ClickbaitsShared  = 0;
}
