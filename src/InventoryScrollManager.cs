/*
 * Fills this object with one prefab copy for each unplaced unit of every unlocked part.
 * updateInventory first destroys all existing children and then recreates them from the counts in
 * the save data, so it can be called again whenever those counts change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//creates all placed items in the inventory
public class InventoryScrollManager : MonoBehaviour
{
    public GameObject gridItemPrefab;
    // Start is called before the first frame update
    void Start()
    {
        updateInventory();
    }

    public void updateInventory()
    {
        List<GameObject> allChildren = new List<GameObject>();
        foreach (Transform child in this.transform)
        {
            allChildren.Add(child.gameObject);
        }

        allChildren.ForEach(child => Destroy(child));

        // Starts at type 1, so hulls (type 0) never appear here; types 1 to 4 are the drill,
        // engine, battery and booster arrays.
        for (int i = 1; i < 5; i++)
        {
            for (int j = 0; j < Properties.data.savedData.staticGridItems[i].Length; j++)
            {
                if (Properties.data.savedData.staticGridItems[i][j].isUnlocked)
                {
                    // Starting at placedCount creates inventory minus placedCount copies. For
                    // example, the Steel Drill in a new save has inventory 1 and placedCount 1, so
                    // no copy is made. If placedCount is not below inventory, none is made.
                    for (int a = Properties.data.savedData.staticGridItems[i][j].placedCount; a < Properties.data.savedData.staticGridItems[i][j].inventory; a++)
                    {
                        GameObject gridItemObject = Instantiate(gridItemPrefab, transform);
                        GridItem gridItem = gridItemObject.GetComponent<GridItem>();
                        gridItem.itemType = i;
                        gridItem.itemTier = j;
                    }
                }
            }
        }
    }
}
