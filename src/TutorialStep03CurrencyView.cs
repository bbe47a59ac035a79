/*
 * A tutorial step driven by the "clicks" currency. It starts when the reported amount is 1, the
 * same event that ends the previous step. It ends when the amount equals the configured prank's
 * base upgrade price.
 */
using QuadaTix.Framework;
using UnityEngine;

public class TutorialStep03CurrencyView : TutorialView
{
    [SerializeField] private PrankConfig prankConfig;
    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnCurrencyChange += OnCurrencyChange;
    }

    private void OnCurrencyChange(string configID, double amount)
    {
        if (configID == "clicks")
        {
            if (amount == 1)
            {
                TutorialStart();
            }

            // Both checks run on every clicks event, and only an exact match with the price ends
            // the step.
            if (amount == prankConfig.BaseValues.UpgradePrice)
            {
                TutorialEnd();
            }
        }
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnCurrencyChange -= OnCurrencyChange;
    }
}
