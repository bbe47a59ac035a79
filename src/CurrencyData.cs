/*
 * Holds one currency's current amount, a running total of all increases and a cap. Setting the
 * amount adds any gain to the total, refreshes the currency bar, saves the player data and fires
 * the shared view update. Max is not serialized; after loading, PlayerData restores it from
 * config.
 */
using QuadaTix.Framework;
using UnityEngine;

[System.Serializable]
public class CurrencyData
{
    [SerializeField] string configId;
    [SerializeField] double amount;
    [SerializeField] double total;
    double max;

    public CurrencyData(string id, double amount, double max)
    {
        ConfigID = id;
        this.amount = amount;
        this.max = max;
    }

    public string ConfigID
    {
        get { return configId; }
        set { configId = value; }
    }

    public double Amount
    {
        get { return amount; }
        set
        {
            // Only gains count toward Total: going from 50 to 80 adds 30, while going from 80 to
            // 20 adds nothing.
            if(value - amount > 0)
                Total += (value - amount);
            amount = value;
            ((CurrencyBarView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.CurrencyBar).View).UpdateCurrencyBar(configId);
            MonoSingleton<PlayerManager>.Instance.Data.Save();

            if (View.UpdateView != null)
                View.UpdateView();
        }
    }

    public double Total
    {
        get { return total; }
        set
        {
            total = value;

            if (View.UpdateView != null)
                View.UpdateView();
        }
    }

    public double Max
    {
        get { return max; }
        set
        {
            max = value;
            ((CurrencyBarView)Singleton<LayerManager>.Instance.GetLayerEntry(Layer.CurrencyBar).View).UpdateCurrencyBar(configId);
            MonoSingleton<PlayerManager>.Instance.Data.Save();
        }
    }

    /// <summary>
    /// Sets the cap without refreshing the bar or saving, as PlayerData does when it restores caps
    /// from config at startup.
    /// </summary>
    public void SetMaxSilent(double max)
    {
        this.max = max;
    }

    public bool IsAtMax()
    {
        if (amount >= max)
            return true;
        else
            return false;
    }
}
