/*
 * Helper asset with type, text, sprites, upgrade currency, duration and per-level values.
 */
using System;
using QuadaTix.Framework;
using UnityEngine;

[CreateAssetMenu(fileName = "NewHelper", menuName = "Config/Helper", order = 1)]
public class HelperConfig : UnlockableConfig
{
    public HelperType helperType;

    public string Description;
    public Sprite Sprite,SpriteIcon;

    public CurrencyConfig UpgradeCurrency;
    public int Duration;

    /// <summary>
    /// Gadgets cost UnlockPrice scaled by a tenth of the player's level, so 1000 at level 5 gives
    /// 500; other helper types cost UnlockPrice unchanged.
    /// </summary>
    public ulong GetPrice()
    {
        if (helperType == HelperType.Gadget)
        {
            var value = UnlockPrice * MonoSingleton<PlayerManager>.Instance.GetCurrentLevelInfo().CurrentLevel * 0.1;
            return Convert.ToUInt64(value);
        }
        return UnlockPrice;
    }

    public HelperLevel[] Level;
}
