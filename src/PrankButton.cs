/*
 * Forwards presses to the PrankView three parents up and picks a random interaction sound numbered
 * 1 to 4, once at start and again after each press.
 */
using QuadaTix.Framework;
using UnityEngine;

public class PrankButton : BaseButton
{
    PrankView prankview;

    private void Start()
    {
        RandomSound();

    }

    private void RandomSound()
    {
        Sound = "Prank_Interaction_" + Random.Range(1, 5);
    }

    protected override void ButtonAction()
    {
        if (prankview == null)
            prankview = transform.parent.parent.parent.GetComponent<PrankView>();

        prankview.TriggerButton();
        RandomSound();
    }
}
