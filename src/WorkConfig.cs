/*
 * Base config for rooms and pranks. It adds level data, animation prefabs, upgrade and prestige
 * currencies, and two prestige costs.
 */
using QuadaTix.Framework;
using UnityEngine;

public abstract class WorkConfig : UnlockableConfig
{
    [System.NonSerialized]
    public BaseLevel[] Level;
    [SerializeField] public GameObject[] AnimationPrefabs;

    public CurrencyConfig UpgradeCurrency;
    public CurrencyConfig PrestigeCurrency;
    public double FirstPrestigeCost  = 100;
    public double SecondPrestigeCost = 1000;

    /// <summary>
    /// Returns null for config types other than RoomConfig and PrankConfig, and for an index at or
    /// past the end of the array, for example index 5 on an array of five levels.
    /// </summary>
    public BaseLevel GetCurrentLevel(int levelIndex)
    {
        BaseLevel[] list = null;
        if (this is RoomConfig)
        {
            list = (this as RoomConfig).Level;
        }
        else if (this is PrankConfig)
        {
            list = (this as PrankConfig).Level;
        }
        else
        {
            return null;
        }

        if (list.Length <= levelIndex)
        {
            return null;
        }

        return list[levelIndex];
    }
}
