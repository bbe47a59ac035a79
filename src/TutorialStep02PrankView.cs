/*
 * A tutorial step that starts when "prank 1" is unlocked and ends when a "clicks" currency change
 * reports an amount of exactly 1.
 */
using QuadaTix.Framework;
using UnityEngine;

public class TutorialStep02PrankView : TutorialView
{
    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnCurrencyChange += OnCurrencyChange;
        MonoSingleton<EventManager>.Instance.OnUnlock += OnUnlock;
    }

    private void OnUnlock(string configID)
    {
        if (configID == "prank 1")
        {
            TutorialStart();
        }
    }

    private void OnCurrencyChange(string configID, double amount)
    {
        // The amount is a double compared with ==, so only an exact 1 ends the step.
        if (configID == "clicks" && amount == 1)
        {
            TutorialEnd();
        }
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUnlock -= OnUnlock;
        MonoSingleton<EventManager>.Instance.OnCurrencyChange -= OnCurrencyChange;
    }
}
