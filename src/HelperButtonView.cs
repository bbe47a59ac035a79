/*
 * Shows a helper slot with a fill bar that tracks how far a timed helper has run. Init stores the
 * helper data. While its elapsed server time is within the config duration, Init starts a
 * countdown that updates once per second. Once the duration is exceeded, the bar is filled and the
 * gadget is removed from the TimedWork job.
 */
using System;
using System.Collections;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class HelperButtonView : MonoBehaviour
{
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Sprite Gadget;
    [SerializeField]
    private Image FillAmount;
    [NonSerialized]
    private HelperData data;
    private Button button;

    public HelperData Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }

    public void Init(HelperData data, TimedWork controller)
    {
        this.data = data;
        // Starts the countdown only while the gadget's duration has not run out; an expired one
        // shows a full bar, as the countdown ends, and leaves its job.
        if (GetSecondsRunning() <= GetDuration())
        {
            // The coroutine runs on CoroutineManager rather than on this component, so
            // deactivating this button's object does not stop it.
            MonoSingleton<CoroutineManager>.Instance.StartCoroutine(CountDown(controller));
            return;
        }
        UpdateFillAmount(1f);
        controller.RemoveGadget();
    }

    public void SetAsGadget()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        button.image.sprite = Gadget;
    }

    private IEnumerator CountDown(TimedWork controller)
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        while (GetSecondsRunning() <= GetDuration())
        {
            // Fill is elapsed time over duration; for example, 30 s of 120 s gives 0.25.
            UpdateFillAmount(GetSecondsRunning() / GetDuration());
            yield return wait;
        }
        UpdateFillAmount(1f);
        controller.RemoveGadget();
        yield return null;
    }

    private float GetSecondsRunning()
    {
        return (float)(ServerTime.GetCurrentSyncedTime() - data.GetStartTime()).TotalSeconds;
    }

    private float GetDuration()
    {
        return data.Cfg.Duration;
    }

    private void UpdateFillAmount(float amount)
    {
        // A button with no fill image assigned skips the update.
        if (!(FillAmount == null))
        {
            FillAmount.fillAmount = amount;
        }
    }
}
