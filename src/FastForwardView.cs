/*
 * Runs a timed fast-forward for an ad room. StartFastForward shows this layer, sets the player's
 * time scale to 5 and the sound pitch to 2, and starts a coroutine that counts down to the room's
 * end time. When the countdown ends, the coroutine hides the layer and restores scale 1 and pitch
 * 1.
 */
using System;
using System.Collections;
using QuadaTix.Framework;
using TMPro;
using UnityEngine;

public class FastForwardView : View
{
    [SerializeField]
    private TextMeshProUGUI timerText;
    private LayerConfig layerConfig;

    private void Awake()
    {
        layerConfig = GetComponent<LayerConfig>();
    }

    public void StartFastForward(RoomData adRoomData)
    {
        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show);
        MonoSingleton<PlayerManager>.Instance.TimeScale = 5f;
        MonoSingleton<SoundManager>.Instance.OverridePitch(2f);
        StartCoroutine(CountDown(adRoomData));
    }

    private IEnumerator CountDown(RoomData adRoomData)
    {
        // The end time is the room's start plus its duration in milliseconds; if that moment has
        // already passed, the loop is skipped and the settings are restored at once.
        DateTime endTime = adRoomData.GetStartTime().AddMilliseconds(adRoomData.GetDuration());
        TimeSpan theTimeLeft = endTime - ServerTime.GetCurrentSyncedTime();
        double timeLeft = theTimeLeft.TotalSeconds;
        // The loop counts down frame time from the starting gap, while the label re-reads server
        // time each frame.
        while (timeLeft > 0.0)
        {
            timeLeft -= Time.deltaTime;
            theTimeLeft = endTime - ServerTime.GetCurrentSyncedTime();
            // Hours are not wrapped at 24, so 1 h 5 min 9 s shows as 1:05:09.
            timerText.text = $"{(int)theTimeLeft.TotalHours}:{theTimeLeft.Minutes:00}:{theTimeLeft.Seconds:00}";
            yield return new WaitForEndOfFrame();
        }
        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Hide);
        MonoSingleton<PlayerManager>.Instance.TimeScale = 1f;
        MonoSingleton<SoundManager>.Instance.OverridePitch(1f);
        yield return null;
    }

    public override void onShow()
    {
    }

    public override void onHide()
    {
    }

    public override void onRefresh()
    {
    }
}
