/*
 * The settings popup: sound and music toggles, achievement and leaderboard buttons, debug buttons
 * and an ID readout. Start wires the buttons once. While the popup is shown, UpdateView runs every
 * frame through Updater: it handles Escape and mirrors the Play Games sign-in state onto the
 * buttons. onShow subscribes and onHide unsubscribes, so the per-frame work runs only while the
 * popup is visible.
 */
using System.Collections.Generic;
using SpilGames.Unity;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class SettingsView : PopUpView
{
    [SerializeField] private TMPro.TextMeshProUGUI SpilUserIDText;
    [SerializeField] private Button SoundButton;
    [SerializeField] private Button MusicButton;

    [SerializeField] private Button AchievementsButton;
    [SerializeField] private Button LeaderBoardButton;

    [SerializeField] private List<Button> DebugButtons;

    [SerializeField] private LoginLogoutServices LoginLogoutButton;

    /// <summary>
    /// Sign-in state from the previous frame; used to detect a change from signed in to signed out.
    /// </summary>
    private bool lastState;

    private void Start()
    {
        // Child 0 is an overlay that is shown while the setting is off.
        SoundButton.transform.GetChild(0).gameObject.SetActive(!MonoSingleton<SoundManager>.Instance.AllowSoundeffect);
        SoundButton.onClick.AddListener(()=>
        {
            // Toggles first, then reads the flag again, so the overlay matches the new setting.
            MonoSingleton<SoundManager>.Instance.EnableDisableSound(SoundManager.SoundType.Soundeffect);
            SoundButton.transform.GetChild(0).gameObject.SetActive(!MonoSingleton<SoundManager>.Instance.AllowSoundeffect);
        });

        MusicButton.transform.GetChild(0).gameObject.SetActive(!MonoSingleton<SoundManager>.Instance.AllowMusic);
        MusicButton.onClick.AddListener(()=>
        {
            MonoSingleton<SoundManager>.Instance.EnableDisableSound(SoundManager.SoundType.Music);
            MusicButton.transform.GetChild(0).gameObject.SetActive(!MonoSingleton<SoundManager>.Instance.AllowMusic);
        });

        LeaderBoardButton.onClick.AddListener(ShowLeaderboard);

        DestroyDebugObjects();
        
        MonoSingleton<EventManager>.Instance.OnGameServiceLoggedIn += (state)=>
        {
            AchievementsButton.interactable = state;
            LeaderBoardButton.interactable = state;
        };

        
    }

    private void DestroyDebugObjects()
    {
        // Debug buttons are kept only when InitManager reports debug mode.
        if (!MonoSingleton<InitManager>.Instance.Debug)
        {
            foreach(Button b in DebugButtons)
            {
                Destroy(b.gameObject);
            }
        }
    }

    private void ShowLeaderboard()
    {
        // This static flag is set before the leaderboard UI opens and is not reset here.
        BackgroundCalculationManager.DontStartBackgroundCalc = true;

        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID");
    }

    private void UpdateView()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape hides settings with a 0.1 argument and shows the game's current layer.
            MonoSingleton<UIManager>.Instance.Switch(Layer.Settings, UIAction.Hide, 0.1f);
            MonoSingleton<UIManager>.Instance.Switch(MonoSingleton<GameManager>.Instance.CurrentLayer, UIAction.Show);
        }

        var state = GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();

        // Only the change from signed in to signed out writes the pref; staying signed out does
        // not write it again.
        if (lastState && !state)
        {
            PlayerPrefs.SetInt("GPGSloggedout", 1);
        }

        lastState = state;

        // Applied every frame while open, so these values override the ones set by the sign-in
        // event handler.
        AchievementsButton.interactable = state;
        LeaderBoardButton.interactable = state;
        LoginLogoutButton.SetButtonState(state);
        
    }

    public override void onShow() 
    {
        base.onShow();

        SpilUserIDText.text = "UserID: " + Spil.Instance.GetSpilUserId() + "\nDeviceID: " + Spil.Instance.GetDeviceId();

        MonoSingleton<Updater>.Instance.OnUpdate += UpdateView;
    }

    public override void onHide() 
    {
        base.onHide();
        MonoSingleton<Updater>.Instance.OnUpdate -= UpdateView;
    }

    public override void onRefresh()
    {
        
    }
}
