/*
 * Base class for one inventory category. It owns the item container and the list of spawned item
 * views, and it clears the container's existing children once, on the first UpdateCategory call.
 * It also spawns item prefabs for subclasses, which call the base UpdateCategory first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCategoryView : MonoBehaviour
{
    public Category Category;
    [SerializeField]
    private GameObject itemPrefab;
    [SerializeField]
    private Transform container;
    protected string description;
    protected InventoryItemView itemView;
    private bool isInit;
    protected List<InventoryItemView> itemViews = new List<InventoryItemView>();

    private void Init()
    {
        int childCount = container.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Object.Destroy(container.GetChild(i).gameObject);
        }
        isInit = true;
    }

    public virtual void UpdateCategory(InventoryFilter filter)
    {
        if (!isInit)
        {
            Init();
        }
    }

    protected virtual InventoryItemView SpawnPrefabIntoContainer()
    {
        GameObject newItem = Object.Instantiate(itemPrefab, container);
        newItem.transform.localScale = Vector3.one;
        // Requires a ScrollRect on the container's parent; the value 1 scrolls it back to the top
        // each time an item is spawned.
        container.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        return newItem.GetComponent<InventoryItemView>();
    }
}
