/*
 * Ends the gadget-inventory step when its close button is pressed or the Inventory layer hides.
 * The step is started by step 21's ForceStart. Removing its events also sends a tutorial-complete
 * tracking event through the SpilGames Unity SDK.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep22GadgetsInventoryView : TutorialView
{
    [SerializeField] private Button closeButton;

    protected override void InitEvents()
    {
        closeButton.onClick.AddListener(TutorialEnd);
        Events.Instance.OnLayerChange += OnLayerChange;
    }

    private void OnLayerChange(Layer layer, UIAction action)
    {
        // Shows of the Inventory layer and changes to other layers pass through without ending the
        // step.
        if (layer != Layer.Inventory) return;
        if (action != UIAction.Hide) return;

        TutorialEnd();
    }

    private void OnBuyItem(HelperConfig itemConfig)
    {
        if (itemConfig.helperType == HelperType.Gadget) TutorialEnd();
    }

    protected override void RemoveEvents()
    {
        Events.Instance.OnLayerChange -= OnLayerChange;
        SpilGames.Unity.Spil.Instance.TrackTutorialCompleteEvent();
    }
}
