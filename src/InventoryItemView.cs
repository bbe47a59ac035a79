/*
 * Displays one helper config in the inventory: icon, name, a description built from the config,
 * and the button that the category views set. Init must run before Config or the description is
 * used, since both read the stored config.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemView : MonoBehaviour
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private TextMeshProUGUI nameText;
    [SerializeField]
    private TextMeshProUGUI descriptionText;
    [SerializeField]
    private TextMeshProUGUI amountText;
    [SerializeField]
    private InventoryItemButton button;
    private HelperConfig config;

    public InventoryItemButton Button
    {
        get
        {
            return button;
        }
        set
        {
            button = value;
        }
    }

    public HelperConfig Config => config;

    public void Init(HelperConfig config)
    {
        this.config = config;
        SetItemInfos(config.Sprite, config.Name, string.Empty);
    }

    public void SetItemInfos(Sprite sprite, string name, string amount)
    {
        icon.sprite = sprite;
        nameText.text = name;
        SetDescriptionText();
    }

    /// <summary>
    /// Lines are added in a fixed order: duration for gadgets, then the outcome, time and XP
    /// multipliers of level 0, each only when non-zero. For example, a 90 s gadget with outcome 10
    /// and time -5 reads "Duration 1:30", "Outcome +10 % " and "Time -5 % ", each ending in a
    /// newline.
    /// </summary>
    private void SetDescriptionText()
    {
        string text = string.Empty;
        if (config.helperType == HelperType.Gadget)
        {
            text = text + I2.Loc.ScriptLocalization.Get("Duration") + " ";
            var span = System.TimeSpan.FromSeconds(config.Duration);
            // Minutes are not wrapped at 60, so 3700 s shows as 61:40.
            var duration = string.Format("{0}:{1:00}", (int)span.TotalMinutes, span.Seconds);
            text += duration;
            text += "\n";
        }
        if (config.Level[0].outcomeMultiplicator != 0f)
        {
            text = text + I2.Loc.ScriptLocalization.Get("Outcome") + " ";
            // Only positive values get a plus; negative ones carry their own minus sign.
            if (config.Level[0].outcomeMultiplicator > 0f)
            {
                text += "+";
            }
            text = text + config.Level[0].outcomeMultiplicator + " % ";
            text += "\n";
        }
        if (config.Level[0].timeMultiplicator != 0f)
        {
            text = text + I2.Loc.ScriptLocalization.Get("Time") + " ";
            if (config.Level[0].timeMultiplicator > 0f)
            {
                text += "+";
            }
            text = text + config.Level[0].timeMultiplicator + " % ";
            text += "\n";
        }
        if (config.Level[0].xpMultiplicator != 0f)
        {
            text = text + I2.Loc.ScriptLocalization.Get("XP") + " ";
            if (config.Level[0].xpMultiplicator > 0f)
            {
                text += "+";
            }
            text = text + config.Level[0].xpMultiplicator + " % ";
            text += "\n";
        }
        descriptionText.text = text;
    }
}
