using QuadaTix.Framework;
using UnityEngine;

/// <summary>
/// The bar of currencies: each CurrencyView child shows its currency's amount and how full it is
/// against the cap.
/// </summary>
public class CurrencyBarView : View
{
    public void Init()
    {
        foreach (var currencyView in GetComponentsInChildren<CurrencyView>())
        {
            UpdateCurrencyBar(currencyView.CurrencyConfig.ID);
        }
    }

    public void UpdateCurrencyBar(string configId)
    {
        var currency = MonoSingleton<PlayerManager>.Instance.Data.Currencies.Find(item => item.ConfigID == configId);
        if (currency == null)
            return;

        foreach (var currencyView in GetComponentsInChildren<CurrencyView>())
        {
            if (currencyView.CurrencyConfig.ID == configId)
            {
                currencyView.UpdateAmount(ConvertNumber.ToText(currency.Amount));
                currencyView.UpdateFill(currency.Max > 0 ? (float)(currency.Amount / currency.Max) : 1f);
            }
        }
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
