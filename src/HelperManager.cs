/*
 * Moves helper items between inventory and the selected work. GiveItem stamps new helper data with
 * synced server time and stores it. AddHelperToWork puts an item into the work's gadget or troll
 * slot and marks it in use.
 */
using UnityEngine;
using QuadaTix.Framework;

public static class HelperManager 
{
    public static HelperData GiveItem(HelperConfig helperConfig)
    {
        var itemData = new HelperData();
        itemData.ConfigID = helperConfig.ID;
        itemData.SetStartTime(ServerTime.GetCurrentSyncedTime());
        PlayerManager.Instance.Data.Items.Add(itemData);

        ((InventoryView)LayerManager.Instance.GetLayerEntry(Layer.Inventory).View).UpdateAllCategories();

        return itemData;
    }

    public static void ToggleHelper(HelperData searchedItemData)
    {
        // The in-use flag is flipped, not set, so calling this twice on the same item restores its
        // old state.
        searchedItemData.InUse = !searchedItemData.InUse;

        ((InventoryView)LayerManager.Instance.GetLayerEntry(Layer.Inventory).View).UpdateAllCategories();
    }

    public static void AddHelper(HelperData itemData)
    {
        AddHelperToWork(itemData);
    }

    public static void RemoveHelperFromInventory(HelperData itemData)
    {
        PlayerManager.Instance.Data.Items.Remove(itemData);
    }

    /// <summary>
    /// TimedWork.Selected must be set first; otherwise the call only logs an error and returns.
    /// </summary>
    public static void AddHelperToWork(HelperData itemData)
    {
        TimedWork work = TimedWork.Selected;

        if (work == null)
        {
            Debug.LogError("NO WORK SELECTED");
            return;
        }

        if (itemData.Cfg.helperType == HelperType.Gadget)
        {
            // Any current occupant is removed before adding, so this path leaves one item in the
            // slot.
            if (work.WorkData.GadgetSlot.Count > 0)
                work.RemoveGadget();

            work.WorkData.GadgetSlot.Add(itemData);
        }
        else
        {
            if (work.WorkData.TrollSlots.Count > 0)
                work.RemoveTroll();

            work.WorkData.TrollSlots.Add(itemData);
        }

        // This check runs after the new helper is slotted, so an auto-start can see it.
        if (work.WorkData.HasAutoStart())
            work.StartWork();
        ToggleHelperAndHideInventory(itemData);

        work.WorkData.Controller.UpdateUI();

        // Clearing the selection makes every later placement select a work again.
        TimedWork.Selected = null;
    }

    static void ToggleHelperAndHideInventory(HelperData itemData)
    {
        ToggleHelper(itemData);
        UIManager.Instance.Switch(Layer.Inventory, UIAction.Hide);
    }
}
