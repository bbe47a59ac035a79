/*
 * In-app purchase asset with store IDs, product type and a rage amount that remote config can
 * override.
 */
using System;
using System.Collections.Generic;
using SpilGames.Unity;
using SpilGames.Unity.Helpers;
using UnityEngine;
using UnityEngine.Purchasing;

[CreateAssetMenu(fileName = "NewIAP", menuName = "Config/IAP", order = 1)]
public class IAPConfig : BaseConfig
{
    public Sprite Sprite;

    public string GooglePlayID;
    public string AppleID;

    public ProductType ProductType;

    public int DefaultRageAmount;

    /// <summary>
    /// Parses the remote "GameConfig" JSON and reads the entry keyed by this asset's ID. A missing
    /// entry converts to 0, and 0 falls back to DefaultRageAmount.
    /// </summary>
    public int GetRageAmount()
    {
        object outValue;
        var config = (Dictionary<string, object>)MiniJsonExtensions.HashtableFromJson(Spil.Instance.GetConfigValue("GameConfig"));
        config.TryGetValue(ID, out outValue);
        var value = Convert.ToInt32(outValue);
        if (value == 0)
            return DefaultRageAmount;
        return value;
    }

    public string GetIAPID()
    {
        return GooglePlayID;
    }
}
