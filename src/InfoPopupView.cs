/*
 * Shows a reward pop-up and grants the rewards when its button is clicked. ShowInfoPopUp writes
 * the XP, clicks, trollars and rage amounts and rebinds the button. It then waits until no other
 * pop-up and no tutorial layer is open before showing itself. The click adds the rewards to the
 * player's data, saves, and hides the pop-up.
 */
using System.Collections;
using System.Collections.Generic;
using QuadaTix.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfoPopupView : PopUpView
{
    [SerializeField]
    private TextMeshProUGUI xp, clicks, trollar, rage;
    [SerializeField]
    private Button btn;
    private LayerConfig config;

    private void Awake()
    {
        config = GetComponent<LayerConfig>();
    }

    public void ShowInfoPopUp(Dictionary<string, double> rewards)
    {
        // Clearing old listeners stops a reused pop-up from granting an earlier reward set along
        // with the new one.
        btn.onClick.RemoveAllListeners();
        xp.text = "0";
        clicks.text = "0";
        trollar.text = "0";
        rage.text = "0";
        // Keys other than the four shown are not displayed, but GiveRewards still grants them.
        foreach (KeyValuePair<string, double> reward in rewards)
        {
            switch (reward.Key)
            {
                case "XP":
                    xp.text = ConvertNumber.ToText(reward.Value);
                    break;
                case "clicks":
                    clicks.text = ConvertNumber.ToText(reward.Value);
                    break;
                case "trollars":
                    trollar.text = ConvertNumber.ToText(reward.Value);
                    break;
                case "rage":
                    rage.text = ConvertNumber.ToText(reward.Value);
                    break;
            }
        }
        btn.onClick.AddListener(delegate
        {
            GiveRewards(rewards);
            MonoSingleton<UIManager>.Instance.Switch(config, UIAction.Hide);
        });
        StartCoroutine(WaitForOtherPopups());
    }

    private IEnumerator WaitForOtherPopups()
    {
        while (PopUpShown || TutorialView.TutorialLayerOpen)
        {
            yield return new WaitForEndOfFrame();
        }
        MonoSingleton<UIManager>.Instance.Switch(config, UIAction.Show);
        yield return null;
    }

    private void GiveRewards(Dictionary<string, double> rewards)
    {
        foreach (KeyValuePair<string, double> reward in rewards)
        {
            if (reward.Key == "XP")
            {
                MonoSingleton<PlayerManager>.Instance.Data.Xp += reward.Value;
            }
            else
            {
                // Every key besides XP is treated as a currency ID and added without bypassing the
                // cap.
                MonoSingleton<PlayerManager>.Instance.AddCurrencyAmount(reward.Key, reward.Value, ignoreCap: false);
            }
        }
        MonoSingleton<PlayerManager>.Instance.Data.ForceSave();
    }
}
