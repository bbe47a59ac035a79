/*
 * Confirmation popup for upgrading a timed work. ShowPrestigeLayer writes the price text, rebinds
 * the button to the given work and shows the layer. Confirming hides the layer, upgrades the work
 * and sends an upgrade tracking event.
 */
using I2.Loc;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class PrestigeView : PopUpView
{
    [SerializeField]
    private Button DoPrestigeButton = null;

    [SerializeField]
    protected TMPro.TextMeshProUGUI DescriptionText = null;

    private LayerConfig layerConfig;

    void Awake()
    {
        layerConfig = GetComponent<LayerConfig>();
    }

    public void ShowPrestigeLayer(TimedWork timedWork)
    {
        SetText(timedWork.WorkData);
        // Old listeners are cleared so that one click upgrades only the work passed in most
        // recently.
        DoPrestigeButton.onClick.RemoveAllListeners();
        DoPrestigeButton.onClick.AddListener(() =>
        {
            MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Hide, -1f);
            timedWork.UpgradeWork();

            // The tracked level is read after UpgradeWork has run, then increased by one.
            SpilGames.Unity.Spil.Instance.TrackUpgradeEvent(timedWork.WorkData.ConfigID, (timedWork.WorkData.Level + 1).ToString(), null, 0, null, null);
        });
        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show, -1f);
    }

    void SetText(WorkData data)
    {
        // The text is the localized description, the formatted upgrade price and the TMP tag of
        // the upgrade currency.
        DescriptionText.text = ScriptLocalization.Get("Turn Up Description") + " " + data.GetUpgradePrice().ToText() + data.GetUpgradeCurrency().GetTMPTag();
    }
}
