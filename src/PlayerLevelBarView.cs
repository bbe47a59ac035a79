/*
 * Shows the player's XP bar, level, avatar and name, refreshed once in Start and again on each
 * View.UpdateView broadcast; OnDestroy removes the handler.
 */
using I2.Loc;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelBarView : View
{

    [SerializeField]
    private Image XpBar = null;
    [SerializeField]
    private Image PlayerAvatar = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI XpText = null;
    [SerializeField]
    private TMPro.TextMeshProUGUI PlayerNameText = null;

    void Start()
    {
        UpdateUI();

        View.UpdateView += UpdateUI;
    }

    void OnDestroy()
    {
        View.UpdateView -= UpdateUI;
    }

    private void UpdateUI()
    {
        var levelInfo = MonoSingleton<PlayerManager>.Instance.GetCurrentLevelInfo();

        // The fill is the XP earned past LastXP divided by NextXP; for example, Xp 150, LastXP 100
        // and NextXP 200 give 0.25.
        XpBar.fillAmount = (float)(MonoSingleton<PlayerManager>.Instance.Data.Xp - levelInfo.LastXP) / (float)levelInfo.NextXP;
        XpText.text = "Level " + levelInfo.CurrentLevel;

        PlayerAvatar.sprite = MonoSingleton<PlayerManager>.Instance.GetAvatarSprite();
        PlayerNameText.text = MonoSingleton<PlayerManager>.Instance.Data.PlayerName;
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
