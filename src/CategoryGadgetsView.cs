/*
 * Fills the inventory's gadget category. Each gadget config that the player's level has reached
 * gets one item view, reused by config ID. Its button is set to watch an ad when the unlock price
 * is zero, or to buy otherwise. Only the ShowBoth and ShowBuyable filters add or refresh entries.
 */
using QuadaTix.Framework;

public class CategoryGadgetsView : InventoryCategoryView
{
    public override void UpdateCategory(InventoryFilter filter)
    {
        base.UpdateCategory(filter);
        HelperConfig[] helperConfigs = MonoSingleton<Config>.Instance.HelperConfigs;
        for (int i = 0; i < helperConfigs.Length; i++)
        {
            HelperConfig config = helperConfigs[i];
            if (config.helperType != HelperType.Gadget)
            {
                continue;
            }
            if (filter == InventoryFilter.ShowBoth || filter == InventoryFilter.ShowBuyable)
            {
                if (config.PlayerLevelNeeded > MonoSingleton<PlayerManager>.Instance.GetCurrentLevelInfo().CurrentLevel)
                {
                    continue;
                }
                // Reuses the view spawned on an earlier call, so repeated updates refresh one
                // entry per config instead of stacking copies.
                itemView = itemViews.Find((InventoryItemView item) => item.Config.ID == config.ID);
                if (itemView == null)
                {
                    itemView = SpawnPrefabIntoContainer();
                    itemView.Init(config);
                    itemViews.Add(itemView);
                }
                if (config.UnlockPrice == 0uL)
                {
                    itemView.Button.SetWatchAd(config);
                }
                else
                {
                    itemView.Button.SetBuy(config);
                }
            }
        }
    }
}
