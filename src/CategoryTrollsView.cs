/*
 * Fills the inventory's troll category and orders it. Each troll config that the player's level
 * has reached gets one item view, reused by config ID. Its button follows the saved helper record:
 * buy or watch an ad if none is owned, use if it is owned and idle, and in use otherwise. The list
 * is then sorted and the sibling order rewritten, and the troll working on the selected job is
 * moved to the top.
 */
using System;
using QuadaTix.Framework;

public class CategoryTrollsView : InventoryCategoryView
{
    public override void UpdateCategory(InventoryFilter filter)
    {
        base.UpdateCategory(filter);
        // Remembers the in-use troll that belongs to TimedWork.Selected, so it can be lifted above
        // the sorted order at the end.
        InventoryItemView selectedJobTroll = null;
        HelperConfig[] helperConfigs = MonoSingleton<Config>.Instance.HelperConfigs;
        for (int i = 0; i < helperConfigs.Length; i++)
        {
            HelperConfig config = helperConfigs[i];
            if (config.helperType != HelperType.Troll)
            {
                continue;
            }
            if (filter == InventoryFilter.ShowBoth || filter == InventoryFilter.ShowBuyable)
            {
                if (config.PlayerLevelNeeded > MonoSingleton<PlayerManager>.Instance.GetCurrentLevelInfo().CurrentLevel)
                {
                    continue;
                }
                itemView = itemViews.Find((InventoryItemView item) => item.Config.ID == config.ID);
                if (itemView == null)
                {
                    itemView = SpawnPrefabIntoContainer();
                    itemView.Init(config);
                    itemViews.Add(itemView);
                }
                // Ownership comes from the player's saved items, matched by config ID; no record
                // means the troll is not owned yet.
                HelperData helperData = MonoSingleton<PlayerManager>.Instance.Data.Items.Find((HelperData item) => item.ConfigID == config.ID);
                if (helperData == null)
                {
                    if (config.UnlockPrice == 0uL)
                    {
                        itemView.Button.SetWatchAd(config);
                    }
                    else
                    {
                        itemView.Button.SetBuy(config);
                    }
                }
                else if (!helperData.InUse)
                {
                    itemView.Button.SetUse(helperData);
                }
                else
                {
                    if (TimedWork.Selected != null && TimedWork.Selected.HasHelper(helperData))
                    {
                        selectedJobTroll = itemView;
                    }
                    itemView.Button.SetInUse(helperData);
                }
            }
        }
        itemViews.Sort((InventoryItemView a, InventoryItemView b) => a.Config.ID.CompareTo(b.Config.ID));
        // The resulting order follows ButtonState's declaration order: Remove first, then Add,
        // BuyNormal, BuyPremium, NotEnough, and InUse last.
        itemViews.Sort((InventoryItemView a, InventoryItemView b) => a.Button.State.CompareTo(b.Button.State));
        foreach (InventoryItemView itemView in itemViews)
        {
            // Moving each view to the end in list order makes the container's children match the
            // sorted list.
            itemView.transform.SetAsLastSibling();
        }
        // The selected job's troll goes to the top after the sorted order is laid out.
        if (selectedJobTroll != null)
            selectedJobTroll.transform.SetAsFirstSibling();
    }
}
