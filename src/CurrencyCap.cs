/*
 * Holds an amount to add to a currency's cap; Clone returns a shallow copy that shares the same
 * CurrencyConfig.
 */
using System;

[Serializable]
public class CurrencyCap : ICloneable
{

    public CurrencyConfig CurrencyConfig;

    public double Max;

    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
