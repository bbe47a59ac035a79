/*
 * Wraps the rewarded-video SDK: Init subscribes to its four ad callbacks and asks for the first
 * video, and those callbacks keep AdAvailable and the three UnityEvents in step with the SDK. When
 * no video is offered, a new request is queued on the Timer until the retry budget is spent. When
 * a video ends, completed or dismissed, sound and the loading screen are restored, completion
 * listeners are cleared and the next video is requested.
 */
using SpilGames.Unity;
using SpilGames.Unity.Base.SDK;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.Events;

public class AdsManager : MonoSingleton<AdsManager> {

	[HideInInspector]
	public UnityEvent AdCompleted;
	[HideInInspector]
	public UnityEvent AdDismissed;
	[HideInInspector]
	public UnityEvent AdIsAvailable;

	[SerializeField]
	private float RetryAfterSeconds = 10;

	[SerializeField]
    private int RetryCount = 6;

	public bool AdAvailable { get; private set; }

	/// <summary>
	/// call on first start, after setting player data
	/// </summary>
	public void Init()
	{
        // register callbacks
        Spil.Instance.OnAdAvailable += OnAdAvailable;
        Spil.Instance.OnAdNotAvailable += OnAdNotAvailable;
        Spil.Instance.OnAdStarted += OnAdStarted;
        Spil.Instance.OnAdFinished += OnAdFinished;

		RequestAd();		
	}

	public void RequestAd()
	{
        Spil.Instance.RequestRewardVideo();
    }

    public void WatchAd()
	{
        Spil.Instance.PlayVideo();		
	}

    private void OnAdAvailable(enumAdType adType)
    {
        AdAvailable = true;
        AdIsAvailable.Invoke();
        print("Ad available");
    }

    private void OnAdNotAvailable(enumAdType adType)
    {
        AdAvailable = false;
        print("Ad NOT available. retrying in "+ RetryAfterSeconds + " seconds.");

        // With the budget spent no retry is queued, but RequestAd called after a finished ad still
        // asks for a new video.
        if (RetryCount == 0)
            return;

        Timer.Instance.Add(RetryAfterSeconds, RequestAd);

        RetryCount--;
    }
    
    private void OnAdStarted()
    {
        print("ad start");
        // Set when the video starts; OnAdFinished does not clear it.
        BackgroundCalculationManager.DontStartBackgroundCalc = true;
        SoundManager.Instance.Mute(true);
        UIManager.Instance.Switch(Layer.LoadingScreen, UIAction.Show);
    }

    private void OnAdFinished(SpilGames.Unity.Base.SDK.SpilAdFinishedResponse response)
    {
        print("ad finish - Response: " + response.reason);
        SoundManager.Instance.Mute(false);
        UIManager.Instance.Switch(Layer.LoadingScreen, UIAction.Hide);

        // A dismissed ad gives no reward and drops the completion listeners.
        if(response.reason == "dismiss")
        {
            // The "dismiss" branch fires AdDismissed instead of AdCompleted, so reward listeners
            // never run for it.
            AdDismissed.Invoke();
            AdCompleted.RemoveAllListeners();
            AdAvailable = false;
            RequestAd();

            return;
        }

        AdCompleted.Invoke();
        // Listeners are one-shot: anyone wanting the reward must add a listener again before each
        // WatchAd.
        AdCompleted.RemoveAllListeners();
        AdAvailable = false;
        RequestAd();
    }
}
