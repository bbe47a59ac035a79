/*
 * Starts the room-info step when the configured room unlocks, turning the room info view's back
 * button back on. The close button ends it. Ending also force-starts step 12 through the layer
 * manager's entry for that layer, which chains the two steps.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep11LaundryRoomInfoView : TutorialView
{
    [SerializeField] private RoomConfig   roomConfig;
    [SerializeField] private RoomInfoView roomInfoView;
    [SerializeField] private Button       CloseButton;

    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUnlock += OnUnlock;

        CloseButton.onClick.AddListener(TutorialEnd);
    }

    private void OnUnlock(string configID)
    {
        if (configID == roomConfig.ID)
        {
            roomInfoView.SetBackButton(true);
            TutorialStart();
        }
    }

    protected override void TutorialEnd()
    {
        base.TutorialEnd();
        // This runs after base.TutorialEnd, so this step finishes first. The entry's component
        // must be a TutorialStep12StartProductionView, because otherwise GetComponent returns
        // null.
        LayerManager.Instance.GetLayerEntry(Layer.TutorialStep12StartProduction)
            .LayerConfig.GetComponent<TutorialStep12StartProductionView>().ForceStart();
    }

    protected override void RemoveEvents()
    {
        MonoSingleton<EventManager>.Instance.OnUnlock -= OnUnlock;
    }
}
