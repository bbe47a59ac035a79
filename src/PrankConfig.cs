/*
 * Prank asset whose 300-entry level table is rebuilt from BaseValues and the growth factors each
 * time the asset is validated in the editor. Levels fall into three tiers of 100. Each tier has
 * its own output growth, price multiplier and XP step, and every 25th level gets a boost
 * multiplier.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "NewPrank", menuName = "Config/Prank", order = 1)]
public class PrankConfig : WorkConfig
{
    public string Description;
    public CurrencyConfig GeneratedCurrency;

    public PrankLevel BaseValues;
    public double DurationMulti = 0.99855;

    public double OutputMulti0 = 1.05;
    public double OutputMulti1 = 1.06;
    public double OutputMulti2 = 1.07;
    public double UpgradePriceMulti0 = 1.07;
    public double UpgradePriceMulti1 = 1.14;
    public double UpgradePriceMulti2 = 1.21;
    public double UpgradePrestigeMulti = 1.1;
    public double XPAdd = 1;
    public double boost = 2;
    private double UpgradePriceMulti = 1;
    private int actualLevel;
    public PrankLevel[] Level;

    void OnValidate()
    {
        // Level 0 output and XP are both multiplied by the base duration, so a zero duration would
        // zero them; it is raised to 1 first.
        if (BaseValues.BaseDuration == 0)
            BaseValues.BaseDuration = 1;

        CalculateLevels();
    }

    void CalculateLevels()
    {
        Level = new PrankLevel[300];
        actualLevel = 0;

        for (var i = 0; i < 300; i++)
        {
            Level[i] = new PrankLevel();

            // actualLevel is reset above and stepped on each pass, so it equals i + 1, and the %
            // 25 checks fire at i = 24, 49, 74 and so on.
            actualLevel++;

            if (i == 0)
            {
                // Level 0 scales base output and XP by the base duration: BaseOutput 2 and
                // BaseDuration 5 give output 10.
                Level[i].BaseOutput = (BaseValues.BaseOutput * BaseValues.BaseDuration);
                Level[i].BaseDuration = BaseValues.BaseDuration;
                Level[i].UpgradePrice = BaseValues.UpgradePrice;
                Level[i].XP = (BaseValues.XP * BaseValues.BaseDuration);
            }
            else if (0 < i && i < 100)
            {
                // Price growth steps up at levels 33 and 66 of each tier. Later tiers multiply it
                // by UpgradePrestigeMulti once or twice, so 1.07 * 1.1 = 1.177 from level 100.
                UpgradePriceMulti = UpgradePriceMulti0;
                if (i >= 33)
                    UpgradePriceMulti = UpgradePriceMulti1;
                if (i >= 66)
                    UpgradePriceMulti = UpgradePriceMulti2;

                if (actualLevel % 25 == 0)
                {
                    Level[i].BaseOutput = (Level[i - 1].BaseOutput * boost);
                }
                else
                {
                    // Other levels grow by OutputMulti0, rounded up: 10 * 1.05 = 10.5 becomes 11.
                    Level[i].BaseOutput = (Math.Ceiling((Level[i - 1].BaseOutput * OutputMulti0)));
                }
                // Duration shrinks by DurationMulti per level index across all tiers; with the
                // default 0.99855, level 100 has about 0.865 of the base duration.
                Level[i].BaseDuration = BaseValues.BaseDuration * Math.Pow(DurationMulti, i);
                Level[i].UpgradePrice = Math.Ceiling((Level[i - 1].UpgradePrice * UpgradePriceMulti));
                // XP grows linearly with the level: base XP 10, XPAdd 1 and duration 5 give (10 +
                // 10) * 5 = 100 at level 10.
                Level[i].XP = ((BaseValues.XP + XPAdd * i) * BaseValues.BaseDuration);
            }
            else if (100 <= i && i < 200)
            {
                UpgradePriceMulti = UpgradePriceMulti0 * UpgradePrestigeMulti;
                if (i >= 133)
                    UpgradePriceMulti = UpgradePriceMulti1 * UpgradePrestigeMulti;
                if (i >= 166)
                    UpgradePriceMulti = UpgradePriceMulti2 * UpgradePrestigeMulti;

                if (actualLevel % 25 == 0)
                {
                    Level[i].BaseOutput = (Level[i - 1].BaseOutput * boost);
                }
                else
                {
                    Level[i].BaseOutput = (Math.Ceiling((Level[i - 1].BaseOutput * OutputMulti1)));
                }
                Level[i].BaseDuration = BaseValues.BaseDuration * Math.Pow(DurationMulti, i);
                // From the second tier on, prices are not rounded up.
                Level[i].UpgradePrice = (Level[i - 1].UpgradePrice * UpgradePriceMulti);
                // The XP step becomes XPAdd + 2 here and XPAdd + 5 in the last tier; at level 110
                // with the values above, (10 + 3 * 110) * 5 = 1700.
                Level[i].XP = ((BaseValues.XP + (XPAdd + 2) * i) * BaseValues.BaseDuration);
            }
            else if (200 <= i && i < 300)
            {
                UpgradePriceMulti = UpgradePriceMulti0 * Math.Pow(UpgradePrestigeMulti, 2);
                if (i >= 233)
                    UpgradePriceMulti = UpgradePriceMulti1 * Math.Pow(UpgradePrestigeMulti, 2);
                if (i >= 266)
                    UpgradePriceMulti = UpgradePriceMulti2 * Math.Pow(UpgradePrestigeMulti, 2);

                if (actualLevel % 25 == 0)
                {
                    Level[i].BaseOutput = (Level[i - 1].BaseOutput * boost);
                }
                else
                {
                    Level[i].BaseOutput = (Math.Ceiling((Level[i - 1].BaseOutput * OutputMulti2)));
                }
                Level[i].BaseDuration = BaseValues.BaseDuration * Math.Pow(DurationMulti, i);
                Level[i].UpgradePrice = (Level[i - 1].UpgradePrice * UpgradePriceMulti);
                Level[i].XP = ((BaseValues.XP + (XPAdd + 5) * i) * BaseValues.BaseDuration);
            }
        }
    }
}
