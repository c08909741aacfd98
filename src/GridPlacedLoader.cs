/*
 * Rebuilds the placed parts on the grid from the save data, records new placements and empties the
 * grid on request. Start creates one prefab copy per saved record, anchors it at the record's
 * stored fractional position with a 100x100 size, and copies type, tier and position into its
 * GridItem. saveItem appends a record built from the item's converted UI position. clearGrid
 * returns every placed part to the inventory counts, empties the record list and the occupancy
 * grid, rebuilds the inventory list, and then destroys the grid's child objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridPlacedLoader : MonoBehaviour
{
    public GameObject gridItemPrefab;
    public InventoryScrollManager inventory;
    public ErrorPopup popup;
    public Dropdown dropdown;
    // Start is called before the first frame update
    void Start()
    {
        // Anchor min and max are set to the same point with zero offsets, so each item sits at a
        // fixed fraction of this parent's rectangle whatever its pixel size.
        for (int i = 0; i < Properties.data.savedData.placedItems.Count; i++)
        {
            SavedItem item = Properties.data.savedData.placedItems[i];
            GameObject gridItemObject = Instantiate(gridItemPrefab, transform);
            ((RectTransform)gridItemObject.transform).anchorMin = new Vector3(item.posX, item.posY, 0);
            ((RectTransform)gridItemObject.transform).anchorMax = new Vector3(item.posX, item.posY, 0);
            ((RectTransform)gridItemObject.transform).offsetMin = new Vector2(0, 0);
            ((RectTransform)gridItemObject.transform).offsetMax = new Vector2(0, 0);
            ((RectTransform)gridItemObject.transform).sizeDelta = new Vector2(100, 100);
            GridItem gridItem = gridItemObject.GetComponent<GridItem>();
            gridItem.itemType = item.type;
            gridItem.itemTier = item.tier;
            gridItem.placedPos = new Vector3(item.posX, item.posY, 0);
            gridItem.placedLoaded = true;
        }
    }

    /// <summary>
    /// The item's world position is converted to the same fractional form that Start reads back as
    /// anchors.
    /// </summary>
    public void saveItem(GridItem gridItem)
    {
        Vector2 uiPos = gridItem.convertScreenPointToUI(gridItem.GetComponent<RectTransform>().position);
        Properties.data.savedData.placedItems.Add(new SavedItem(uiPos.x, uiPos.y, gridItem.itemType, gridItem.itemTier));
    }

    public void clearGrid()
    {
        List<SavedItem> itemList = Properties.data.savedData.placedItems;

        //remove from grid
        for (int i = 0; i < itemList.Count; i++)
        {
            // This must run before the records are removed, because it reads type and tier from
            // each record; lowering placedCount is what makes InventoryScrollManager list the part
            // again.
            Properties.data.savedData.staticGridItems[itemList[i].type][itemList[i].tier].placedCount--;
        }
        // itemList refers to the same list as placedItems, so this empties the saved records;
        // walking from the end keeps each index valid while removing.
        for (int i = itemList.Count - 1; i >= 0; i--)
        {
            Properties.data.savedData.placedItems.RemoveAt(i);
        }

        //clear grid
        for (int i = 0; i < Properties.data.savedData.grid.GetLength(0); i++)
        {
            for (int j = 0; j < Properties.data.savedData.grid.GetLength(1); j++)
            {
                // The grid keeps the dimensions set by initializeGrid; only its cell values are
                // reset to 0.
                Properties.data.savedData.grid[i, j] = 0;
            }
        }

        // Runs after the counts above are lowered, so the rebuilt inventory includes every part
        // that was just taken off the grid.
        inventory.updateInventory();

        //remove items
        List<GameObject> allChildren = new List<GameObject>();
        // Children are gathered into a separate list first, so the transform's child collection is
        // not enumerated while objects are being destroyed.
        foreach (Transform child in this.transform)
        {
            allChildren.Add(child.gameObject);
        }

        allChildren.ForEach(child => Destroy(child));
        dropdown.Show();
        popup.closePopup();
    }

}
