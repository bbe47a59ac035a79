/*
 * Room asset whose 300-entry level table is rebuilt from BaseValues and the growth factors each
 * time the asset is validated. Every level gets the base input and its own array of currency caps.
 * Levels split into tiers of 100, each with different rules for caps, output steps, price growth
 * and duration. XP rises by XPMulti on every level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "NewRoom", menuName = "Config/Room", order = 1)]
public class RoomConfig : WorkConfig
{
    public RoomType RoomType;

    public float coolDown;
    public Sprite Sprite;
    public CurrencyConfig InputCurrency;
    public CurrencyConfig OutputCurrency;

    public RoomLevel BaseValues;
    public double OutputMulti = 1.2;

    public double DurationMulti = 0.99855;
    public double UpgradePriceMulti = 1.093328;
    public double XPMulti = 1.2;
    public double CapMulti = 1.2;

    public double CapMulti2 = 1.0110457;

    [Space]

    public RoomLevel[] Level;

    void OnValidate()
    {
        CalculateLevels();
    }

    void CalculateLevels()
    {
        Level = new RoomLevel[300];

        for (var i = 0; i < 300; i++)
        {
            Level[i] = new RoomLevel();
            Level[i].BaseInput = BaseValues.BaseInput;
            // Each level gets a fresh cap array, so levels share no CurrencyCap objects with each
            // other or with BaseValues.
            Level[i].CurrencyCaps = new CurrencyCap[BaseValues.CurrencyCaps.Length];

            if (i == 0)
            {
                for (var j = 0; j < BaseValues.CurrencyCaps.Length; j++)
                {
                    Level[i].CurrencyCaps[j] = new CurrencyCap();
                    Level[i].CurrencyCaps[j].CurrencyConfig = BaseValues.CurrencyCaps[j].CurrencyConfig;
                    Level[i].CurrencyCaps[j].Max = BaseValues.CurrencyCaps[j].Max;
                }
                Level[i].BaseOutput = BaseValues.BaseOutput;
                Level[i].BaseDuration = BaseValues.BaseDuration;
                Level[i].UpgradePrice = BaseValues.UpgradePrice;
                Level[i].XP = BaseValues.XP;
            }
            else if (0 < i && i < 100)
            {
                for (var j = 0; j < BaseValues.CurrencyCaps.Length; j++)
                {
                    Level[i].CurrencyCaps[j] = new CurrencyCap();
                    Level[i].CurrencyCaps[j].CurrencyConfig = BaseValues.CurrencyCaps[j].CurrencyConfig;
                    // First-tier caps grow from the base: Max 100 with CapMulti 1.2 gives 144 at
                    // level 2.
                    Level[i].CurrencyCaps[j].Max = BaseValues.CurrencyCaps[j].Max * System.Math.Pow(CapMulti, i);
                }

                if ((i + 1) % 10 == 0)
                {
                    // Every tenth level sets output to the base plus (i + 1) / 10 in integer
                    // division, and other levels carry it over: base 3 gives 4 at i = 9 and 5 at i
                    // = 19.
                    Level[i].BaseOutput = BaseValues.BaseOutput + ((i + 1) / 10);
                }
                else
                {
                    Level[i].BaseOutput = Level[i - 1].BaseOutput;
                }

                Level[i].BaseDuration = BaseValues.BaseDuration * System.Math.Pow(DurationMulti, i);
                Level[i].UpgradePrice = Level[i - 1].UpgradePrice * UpgradePriceMulti;
                Level[i].XP = Level[i - 1].XP + XPMulti;
            }
            else if (100 <= i && i < 200)
            {
                for (var j = 0; j < BaseValues.CurrencyCaps.Length; j++)
                {
                    Level[i].CurrencyCaps[j] = new CurrencyCap();
                    Level[i].CurrencyCaps[j].CurrencyConfig = BaseValues.CurrencyCaps[j].CurrencyConfig;
                    // Later tiers grow caps from the previous level by CapMulti2 instead.
                    Level[i].CurrencyCaps[j].Max = Level[i - 1].CurrencyCaps[j].Max * CapMulti2;
                }

                var level = i - 100;
                // Output rises by 1 every 5th level of this tier, at i = 104, 109 and so on.
                if ((level + 1) % 5 == 0)
                {
                    Level[i].BaseOutput = Level[i - 1].BaseOutput + 1;
                }
                else
                {
                    Level[i].BaseOutput = Level[i - 1].BaseOutput;
                }

                // The duration exponent counts from the start of the tier, so level 100 has
                // BaseDuration again and shortens from there; level 200 does the same.
                Level[i].BaseDuration = BaseValues.BaseDuration * System.Math.Pow(DurationMulti, level);
                // Price growth per level is UpgradePriceMulti raised to 1.25 here and to 1.5 in
                // the last tier.
                Level[i].UpgradePrice = Level[i - 1].UpgradePrice * System.Math.Pow(UpgradePriceMulti, 1.25);
                Level[i].XP = Level[i - 1].XP + XPMulti;
            }
            else if (200 <= i && i <= 300)
            {
                for (var j = 0; j < BaseValues.CurrencyCaps.Length; j++)
                {
                    Level[i].CurrencyCaps[j] = new CurrencyCap();
                    Level[i].CurrencyCaps[j].CurrencyConfig = BaseValues.CurrencyCaps[j].CurrencyConfig;
                    Level[i].CurrencyCaps[j].Max = Level[i - 1].CurrencyCaps[j].Max * CapMulti2;
                }

                var level = i - 200;
                // Output rises by 1 every 3rd level of this tier.
                if ((level + 1) % 3 == 0)
                {
                    Level[i].BaseOutput = Level[i - 1].BaseOutput + 1;
                }
                else
                {
                    Level[i].BaseOutput = Level[i - 1].BaseOutput;
                }

                Level[i].BaseDuration = BaseValues.BaseDuration * System.Math.Pow(DurationMulti, level);
                Level[i].UpgradePrice = Level[i - 1].UpgradePrice * System.Math.Pow(UpgradePriceMulti, 1.5);
                Level[i].XP = Level[i - 1].XP + XPMulti;
            }
        }
    }
}
