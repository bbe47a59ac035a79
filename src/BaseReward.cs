/*
 * Serializable reward: a currency, an amount and a level multiplier.
 */
using System;

[Serializable]
public class BaseReward
{
    public CurrencyConfig Currency;
    public double Amount;
    public double LevelMultiplicator;
}
