/*
 * Config fields shared by unlockable content: required player level, unlock currency and price.
 */
using UnityEngine;

public class UnlockableConfig : BaseConfig
{
    public ulong PlayerLevelNeeded;
    public CurrencyConfig UnlockCurrency;
    public ulong UnlockPrice;
}
