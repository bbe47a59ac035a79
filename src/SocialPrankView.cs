/*
 * One social prank row: icon, name, description, reward, level lock and a cooldown countdown. The
 * panel sets Data, then calls Init, which fills the fixed parts and keeps the texts in step with
 * language changes until the row is destroyed. UpdateUI refreshes the lock and the button and
 * starts a countdown unless one is running. The panel clears coolDownRunning to force a restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class SocialPrankView : MonoBehaviour
{
    private SocialPrankData data;

    [SerializeField] private SocialPrankButton button;

    [SerializeField] private TextMeshProUGUI NameText;
    [SerializeField] private TextMeshProUGUI DescriptionText;
    [SerializeField] private TextMeshProUGUI RewardText;
    [SerializeField] private Image Icon;
    [SerializeField] private GameObject Locked;
    [SerializeField] private GameObject CoolDown;
    [SerializeField] private TextMeshProUGUI CoolDownTimeText;

    /// <summary>
    /// True while DoCoolDown's loop runs; it is public so the panel can reset it.
    /// </summary>
    public bool coolDownRunning;
    Coroutine coolDownRoutine;


    public SocialPrankData Data
    {
        get {return data;}
        set {data = value;}
    }

    public SocialPrankButton Button
    {
        get {return button;}
    }

    public void Init()
    {
        Icon.sprite = data.Cfg.Sprite;
        Icon.color = Color.white;
        button.Data = data;

        UpdateTexts();

        I2.Loc.LocalizationManager.OnLocalizeEvent += UpdateTexts;
    }

    private void OnDestroy()
    {
        I2.Loc.LocalizationManager.OnLocalizeEvent -= UpdateTexts;
    }

    private void UpdateTexts()
    {
        NameText.text = data.Cfg.Name;
        DescriptionText.text = data.Cfg.GetDescription();
        // Only the first reward entry is shown, so the config needs at least one.
        RewardText.text = I2.Loc.ScriptLocalization.Get("Reward") + ": " + ConvertNumber.ToText(data.Cfg.rewards[0].amount) + data.Cfg.rewards[0].Currency.GetTMPTag();
        Locked.GetComponentInChildren<TextMeshProUGUI>().text = I2.Loc.ScriptLocalization.Get("LEVELNEEDED").Replace("[N]", Data.Cfg.PlayerLevelNeeded.ToString());
    }

    public void UpdateUI()
    {
        SetInfos();
        button.UpdateButtonUI();
        // Skipped while a countdown runs; otherwise every refresh would restart it.
        if (!coolDownRunning)
        {
            UpdateCoolDown();
        }
        
    }

    private void SetInfos()
    {
        bool state = MonoSingleton<PlayerManager>.Instance.HasRightLevel(data.Cfg);

        Locked.SetActive(!state);

        // The overlay is hidden only when no countdown is running, so a running countdown keeps it
        // visible.
        if (!coolDownRunning)
        {
            CoolDown.gameObject.SetActive(false);
        }
    }

    private void UpdateCoolDown()
    {
        // Rows without data, and pranks not owned, get no countdown.
        if (data == null) return;

        if (!data.Owned) return;

        // Runs on CoroutineManager's host, so the coroutine's life follows that object, not this
        // row. A countdown still running is stopped first, so only the new one drives the timer.
        if (coolDownRoutine != null)
            MonoSingleton<CoroutineManager>.Instance.StopCoroutine(coolDownRoutine);
        coolDownRoutine = MonoSingleton<CoroutineManager>.Instance.StartCoroutine(DoCoolDown());
    }

    private IEnumerator DoCoolDown()
    {
        coolDownRunning = true;
        DateTime start = data.GetStartTime();
        // Remaining = start + CoolDownTime seconds − synced server time. With a 3600 s cooldown
        // started 1000 s ago, 2600 s remain, shown as "0:43:20".
        TimeSpan span = start.AddSeconds(data.Cfg.CoolDownTime) - ServerTime.GetCurrentSyncedTime();

        CoolDown.gameObject.SetActive(true);

        // The loop bound and the text are both recalculated from server time each frame.
        while (span.TotalSeconds > 0)
        {
            span = start.AddSeconds(data.Cfg.CoolDownTime) - ServerTime.GetCurrentSyncedTime();
            // Hours come from TotalHours, so they can pass 24: 90000 s shows "25:00:00".
            CoolDownTimeText.text = string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
            yield return new WaitForEndOfFrame();
        }

        // If the cooldown had already passed, the loop is skipped and the overlay is hidden again
        // before any frame renders.
        CoolDown.gameObject.SetActive(false);
        coolDownRunning = false;
        yield return null;
    }

}
