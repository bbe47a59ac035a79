using QuadaTix.Framework;

/// <summary>
/// A room that runs for a watched ad: when the ad completes, the room starts and the game runs fast
/// for its duration.
/// </summary>
public class WatchAdRoomController : BaseRoomController
{
    public override void Init(RoomData roomData)
    {
        base.Init(roomData);
        View.SetPlayButton(true);
    }

    public override void TriggerButton()
    {
        MonoSingleton<AdsManager>.Instance.AdCompleted.AddListener(OnAdCompleted);
        MonoSingleton<AdsManager>.Instance.WatchAd();
    }

    /// <summary>
    /// The room runs on the clock, as FastForwardView counts it down; the fast-forward it starts
    /// does not speed it up.
    /// </summary>
    protected override float GetTimeScale()
    {
        return 1f;
    }

    private void OnAdCompleted()
    {
        StartWork();
        ((FastForwardView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.FastForward).View).StartFastForward(Data);
    }
}
