/*
 * On each currency change, starts the server-room step if the configured room is affordable and
 * allowed by the player's level, is not yet among the player's rooms, and no pop-up is showing.
 * The step ends when that room is found to be owned, or when the RoomInfo layer shows.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep15ServerRoomView : TutorialView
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
            // Because this sits inside the affordability test, an owned room whose price cannot
            // currently be met leaves the step as it is.
            if (MonoSingleton<PlayerManager>.Instance.Data.Rooms.Find(item => item.ConfigID == roomConfig.ID) != null)
            {
                TutorialEnd();
                return;
            }

            // With a pop-up showing, the step is deferred to the next currency change.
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
