/*
 * On any currency change, tests whether the configured room is affordable and allowed by the
 * player's level. If the room is already owned, the step ends. Otherwise, unless a pop-up is
 * showing, the lists scroll to the top, the room info view's back button is hidden and the step
 * starts. Showing the RoomInfo layer ends it.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep10BuildLaundryRoomView : TutorialView
{
    [SerializeField] private RoomConfig roomConfig;
    [SerializeField] private RoomInfoView roomInfoView;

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
            // The ownership test sits inside the affordability test, so an owned room the player
            // cannot currently afford does not end the step here.
            if (MonoSingleton<PlayerManager>.Instance.Data.Rooms.Find(item => item.ConfigID == roomConfig.ID) != null)
            {
                TutorialEnd();
                return;
            }

            // While a pop-up is up, nothing starts, and the next currency change tries again.
            if (PopUpView.PopUpShown) return;

            foreach (var scrollRect in this.scrollRects) scrollRect.verticalNormalizedPosition = 1f;

            // The back button stays hidden until step 11 turns it back on when this room unlocks.
            roomInfoView.SetBackButton(false);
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
