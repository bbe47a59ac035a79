/*
 * Each currency change runs the same gate as the other room steps for the configured room:
 * affordable, level-allowed, not owned and no pop-up. When the gate passes, the step starts.
 * Finding the room already owned, or any show of the RoomInfo layer, ends the step.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep16AdRoomInfoView : TutorialView
{
    [SerializeField] private RoomConfig roomConfig;

    protected override void InitEvents()
    {
        Events.Instance.OnLayerChange               += OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnCurrencyChange += OnCurrencyChange;
    }

    private void OnCurrencyChange(string configID, double amount)
    {
        if (MonoSingleton<PlayerManager>.Instance.HasEnough(roomConfig.UnlockCurrency, roomConfig.UnlockPrice) &&
            MonoSingleton<PlayerManager>.Instance.HasRightLevel(roomConfig))
        {
            // The ownership check is only reached when the room is affordable, so it cannot end
            // the step on its own.
            if (MonoSingleton<PlayerManager>.Instance.Data.Rooms.Find(item => item.ConfigID == roomConfig.ID) != null)
            {
                TutorialEnd();
                return;
            }
            
            // A showing pop-up defers the start until a later currency change.
            if (PopUpView.PopUpShown) return;

            TutorialStart();
        }
    }

    private void OnLayerChange(Layer layer, UIAction action)
    {
        if (layer == Layer.RoomInfo && action == UIAction.Show)
        {
            TutorialEnd();
        }
    }

    protected override void RemoveEvents()
    {
        Events.Instance.OnLayerChange               -= OnLayerChange;
        MonoSingleton<EventManager>.Instance.OnCurrencyChange -= OnCurrencyChange;
    }
}
