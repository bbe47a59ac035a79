/*
 * Holds the inventory pop-up's category views and routes updates and visibility to them. Init
 * fills every category, shows the trolls tab, and subscribes the full refresh to View.UpdateView.
 * That refresh does nothing while the inventory layer is not shown. Category views are addressed
 * by a list index that matches the Category enum value.
 */
using System;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;

public class InventoryView : PopUpView
{
    [SerializeField]
    private List<InventoryCategoryView> CategoryViews;
    [SerializeField]
    private List<Transform> Header;
    [SerializeField]
    private GameObject ItemPrefab;

    public void Init()
    {
        UpdateAllCategories();
        ShowCategory(Category.Trolls);
        View.UpdateView += UpdateAllCategories;
    }

    public void UpdateCategory(Category category, InventoryFilter filter = InventoryFilter.ShowBoth)
    {
        foreach (InventoryCategoryView categoryView in CategoryViews)
        {
            // Every view with a matching Category is updated, not just the first.
            if (categoryView.Category == category)
            {
                categoryView.UpdateCategory(filter);
            }
        }
    }

    public void UpdateAllCategories()
    {
        if (Singleton<LayerManager>.Instance.GetAction(Layer.Inventory) != UIAction.Show)
        {
            return;
        }
        for (int i = 0; i < CategoryViews.Count; i++)
        {
            // The index is parsed as the enum's numeric string, so index 0 becomes the Category
            // with value 0; CategoryViews must follow enum order.
            Category category = (Category)Enum.Parse(typeof(Category), i.ToString());
            UpdateCategory(category);
        }
    }

    public void ShowCategory(Category category)
    {
        // Header 0 belongs to the trolls tab and header 1 to every other category.
        if (category == Category.Trolls)
        {
            Header[0].gameObject.SetActive(value: true);
            Header[1].gameObject.SetActive(value: false);
        }
        else
        {
            Header[0].gameObject.SetActive(value: false);
            Header[1].gameObject.SetActive(value: true);
        }
        for (int i = 0; i < CategoryViews.Count; i++)
        {
            if (category == (Category)i)
            {
                CategoryViews[i].gameObject.SetActive(value: true);
            }
            else
            {
                CategoryViews[i].gameObject.SetActive(value: false);
            }
        }
    }

    public void ShowOnlyCategory(Category[] categories, InventoryFilter filter = InventoryFilter.ShowBoth)
    {
        foreach (Category category in categories)
        {
            UpdateCategory(category, filter);
        }
        // The first listed category is the one shown, so the array must not be empty.
        ShowCategory(categories[0]);
    }

    public void ShowAllCategories(InventoryFilter filter = InventoryFilter.ShowBoth)
    {
        foreach (InventoryCategoryView categoryView in CategoryViews)
            categoryView.UpdateCategory(filter);
        ShowCategory(Category.Trolls);
    }

    public override void onRefresh()
    {
    }
}
