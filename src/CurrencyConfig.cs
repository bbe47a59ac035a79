/*
 * Currency asset with a start cap, an icon and sprites for its upgrade, hire and build buttons.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "NewCurrency", menuName = "Config/Currency", order = 1)]
public class CurrencyConfig : BaseConfig
{
    public double StartCap = 10f;
    public Sprite Sprite;

    [Space]
    public Sprite UpgradeButtonSprite;
    public Sprite UpgradeButtonSpriteDisabled;

    [Space]
    public Sprite HireButtonSprite;
    public Sprite HireButtonSpriteDisabled;

    [Space]
    public Sprite BuildButtonSprite;
    public Sprite BuildButtonSpriteDisabled;

    /// <summary>
    /// Builds a TextMeshPro inline sprite tag into the "Currencies" sprite asset, using the object
    /// name rather than ID or the localized Name.
    /// </summary>
    public string GetTMPTag()
    {
        return "<sprite=\"Currencies\" name=" + name + ">";
    }
}
