using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The four fabricate tabs (drills, engines, batteries, boosters) list every unlocked part of
/// their type with its fabricate cost and how many are owned. Buying one adds it to the
/// inventory.
/// </summary>
public class FabricateScrollManager : MonoBehaviour
{
    //one list per tab, in type order from drills (type 1) to boosters (type 4)
    public Transform[] scrollContents;
    //an entry with a Text and a Button
    public GameObject fabricateItemPrefab;
    public InventoryScrollManager inventoryScrollManager;

    public void updateScrollWindows()
    {
        for (int i = 1; i < 5; i++)
        {
            foreach (Transform child in scrollContents[i - 1])
            {
                Destroy(child.gameObject);
            }

            for (int j = 0; j < Properties.data.savedData.staticGridItems[i].Length; j++)
            {
                StaticGridItem item = Properties.data.savedData.staticGridItems[i][j];
                if (item.isUnlocked)
                {
                    GameObject entry = Instantiate(fabricateItemPrefab, scrollContents[i - 1]);
                    entry.name = "Fabricate" + i + "-" + j;
                    entry.GetComponent<Text>().text = item.name + "\n$" + Utility.numToWord(item.fabricateCost) + "\nOwned: " + item.inventory;
                    int type = i;
                    int tier = j;
                    entry.GetComponent<Button>().onClick.AddListener(() => fabricate(type, tier));
                }
            }
        }
    }

    public void fabricate(int type, int tier)
    {
        StaticGridItem item = Properties.data.savedData.staticGridItems[type][tier];
        if (Properties.data.savedData.money - item.fabricateCost >= 0)
        {
            Properties.data.savedData.money -= item.fabricateCost;
            item.inventory++;
            updateScrollWindows();
            inventoryScrollManager.updateInventory();
            Properties.data.save();
        }
    }
}
