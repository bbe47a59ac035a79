/*
 * Shows one currency's amount and fill bar with tweened feedback. Awake records the start
 * positions of the icon and the amount text so each UpdateAmount can reset them before shaking
 * again. Start sets the icon from CurrencyConfig, which must be assigned by then. UpdateFill
 * colours the bar between lowColor and highColor and starts looping shakes when the bar is nearly
 * full.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class CurrencyView : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI amountText;
    [SerializeField] Image fill;

    [SerializeField] Color lowColor;
    [SerializeField] Color highColor;Vector3 iconStartPos;
    Vector3 amountStartPos;
    public CurrencyConfig CurrencyConfig;
    Image icon;

    /// <summary>
    /// Looks up the child named Icon once and caches it.
    /// </summary>
    public Image Icon
    {
        get
        {
            if (icon == null)
                icon = transform.Find("Icon").GetComponent<Image>();
            return icon;
        }
    }

    private void Awake()
    {
        iconStartPos = Icon.rectTransform.anchoredPosition;
        amountStartPos = amountText.rectTransform.localPosition;
    }

    void Start()
    {
        Icon.sprite = CurrencyConfig.Sprite;
    }

    public void UpdateAmount(string text)
    {
        // Resetting before the new tweens stops repeated shakes from drifting the text and icon
        // away from their start positions.
        ResetScaleAndPos();

        amountText.rectTransform.DOKill();
        amountText.rectTransform.DOPunchScale(Vector2.one * 0.15f, 0.2f, 0, 0);
        amountText.text = text;
        Icon.rectTransform.DOKill();
        Icon.rectTransform.DOShakePosition(0.5f, 10, 10, 90, true);
    }

    void ResetScaleAndPos()
    {
        Icon.rectTransform.anchoredPosition = iconStartPos;
        Icon.rectTransform.localScale = Vector3.one;
        amountText.rectTransform.localPosition = amountStartPos;
        amountText.rectTransform.localScale = Vector3.one;
    }

    public void UpdateFill(float fillAmount)
    {
        fill.fillAmount = fillAmount;
        // Color.Lerp clamps its factor, so 0.5 gives the midpoint colour and values outside 0 to 1
        // give the end colours.
        fill.color = Color.Lerp(lowColor, highColor, fillAmount);
        // From 90% full the text shakes in a loop; the loops of an earlier call are killed first,
        // and below 90% only the next UpdateAmount kill or reset stops them.
        if (fillAmount >= 0.9)
        {
            amountText.rectTransform.DOKill();
            amountText.rectTransform.DOShakePosition(0.15f, 10, 10).SetLoops(-1);
            amountText.rectTransform.DOShakeScale(0.5f, 0.5f).SetLoops(-1);
        }
    }

}
