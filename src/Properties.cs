/*
 * Holds the single save object that persists across scenes and stores it as a binary file under
 * Application.persistentDataPath, named from saveFile plus ".dat". The first Properties to wake
 * becomes the static data instance and loads the file; any later copy destroys its own GameObject.
 * load deserializes an existing file or creates and saves a fresh SaveData, and then rebuilds the
 * grid array for the selected hull. SaveData bundles progress flags, money, the placed-item
 * records and a catalog of part definitions indexed by type (0 hull, 1 drill, 2 engine, 3 battery,
 * 4 booster) and tier. That catalog's unlock states and counts are saved along with everything
 * else.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

//save and delete data
//save/Load data is accsessed from Property.data.fun
public class Properties : MonoBehaviour
{
    private bool showTutorialInEditor;
    public static Properties data;
    /// <summary>
    /// NonSerialized stops Unity from storing an inspector value, so saveFile is null at Awake
    /// unless other code has set it, and it then falls back to "editor".
    /// </summary>
    [NonSerialized]
    public string saveFile;

    private SaveData pSavedData;

    /// <summary>
    /// Callers change fields of the returned object directly but cannot replace it; only load
    /// assigns the backing field.
    /// </summary>
    public SaveData savedData { get { return pSavedData; } }
    private void Awake()
    {
        // Only the first instance initializes; the static reference is what every other script
        // reads through Properties.data.
        if (data == null)
        {
            // Deleting the editor file before load makes load find no file and write a fresh
            // default save.
            if (showTutorialInEditor && File.Exists(Application.persistentDataPath + "/editor" + ".dat"))
                File.Delete(Application.persistentDataPath + "/editor" + ".dat");

            //save data presists through scenese
            DontDestroyOnLoad(this.gameObject);
            data = this;
            // A null name would produce a path of "/.dat", so the name "editor" is used instead.
            if (saveFile == null)
                saveFile = "editor";
            load();
            // Applied after load so it overrides what was read from disk; it runs on every start
            // of the editor save.
            if (saveFile == "editor")
            {
                if(!showTutorialInEditor)
                    savedData.tutorialComplete = true;
                savedData.firstLoad = false;
            }
        }
        else if (data != this)
        {
            // A second Properties, for example one placed in a scene loaded later, removes itself
            // so the first instance and its data stay the only ones.
            Destroy(this.gameObject);
        }
    }

    //saves data to binary file
    public void save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing file at this path, so each save replaces the whole
        // file with the current data.
        FileStream file = File.Create(Application.persistentDataPath + "/" + saveFile + ".dat");

        bf.Serialize(file, pSavedData);

        file.Close();
    }

    public void load()
    {
        // Reading and writing must use the same path expression, so changing saveFile switches to
        // a different file.
        if (File.Exists(Application.persistentDataPath + "/" + saveFile + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/" + saveFile + ".dat", FileMode.Open);
            try
            {
                // The file must hold a serialized SaveData; the cast depends on that type.
                pSavedData = (SaveData)bf.Deserialize(file);
            }
            catch (SerializationException e)
            {
                // On unreadable data the stream is closed so the file can be deleted; the nested
                // load then finds no file and writes a new default save. Closing again in finally
                // does nothing further. Exceptions other than SerializationException still
                // propagate after the finally block.
                print("Failed to deserialize. Reason: " + e.Message);
                print("Saved data " + saveFile + ".dat has been deleted.");
                file.Close();
                destroyData();
                load();
            }
            finally
            {
                file.Close();
            }
        }
        else
        {
            //create new save file if one does not already exist
            pSavedData = new SaveData();
            // The new data is written at once, so the next start reads a file instead of building
            // defaults again.
            save();
        }
        // The grid is replaced with a new array of zeros on every load, including after a file is
        // read, and its size follows the selected hull.
        savedData.initializeGrid();
    }

    public void destroyData()
    {
        // A missing file only produces a log message, so calling this twice is harmless.
        if (File.Exists(Application.persistentDataPath + "/" + saveFile + ".dat"))
        {
            File.Delete(Application.persistentDataPath + "/" + saveFile + ".dat");
        }
        else
        {
            print("unable to delete file becuase file " + saveFile + " does not exist.");
        }
    }
}

/// <summary>
/// BinaryFormatter needs this attribute on SaveData and on every type it holds, which is why the
/// part and upgrade classes carry it too.
/// </summary>
[System.Serializable]
public class SaveData
{
    public bool tutorialComplete;
    /// <summary>
    /// Field initializers apply only when SaveData is constructed; BinaryFormatter does not run
    /// them on deserialize, so loaded values come entirely from the file.
    /// </summary>
    public long money = 4000;
    public int day;
    public bool firstLoad = true;
    public bool firstRun = true;
    public int installedDrill = -1;

    public bool hasShownBoosterPopup;
    public bool hasMiningGeode;
    public bool hasBeatGame;
    public bool neverShowVideoAd;
    public bool hasShownDrillPopup;
    public bool hasShownBuyPartReminder;

    public bool muteSound;
    public bool muteMusic;

    public int selectedHull;
    public float maxSpeed;
    public float acceleration;
    public float rotationSpeed;
    public float rotationRange;

    /// <summary>
    /// Each record holds the position, type and tier of one part on the grid, and is written by
    /// GridPlacedLoader.saveItem and read back in its Start.
    /// </summary>
    public List<SavedItem> placedItems;
    /// <summary>
    /// Sized by initializeGrid and cleared by GridPlacedLoader.clearGrid.
    /// </summary>
    public int[,] grid;
    public float maxHealth = 1;
    public float maxEnergy = 1;
    public float maxLightRadius = .001f;
    public int[] boosts = { };

    /// <summary>
    /// Equals the number of type arrays in staticGridItems below.
    /// </summary>
    public int ammountOfItemTypes = 5;

    /// <summary>
    /// The catalog is indexed [type][tier]. The StaticGridItem arguments are name, cost,
    /// fabricateCost, isUnlocked, inventory, width and height, and each subclass adds its own
    /// ItemUpgrade values. Because these objects belong to each SaveData, unlock state and counts
    /// are saved per file. For example, hull0 starts unlocked with a grid size of 3, and the Steel
    /// Drill starts unlocked with one 1x1 unit in inventory.
    /// </summary>
    public StaticGridItem[][] staticGridItems =
    {
new StaticGridItem[] {
new Hull(new StaticGridItem("hull0", 2500, 0, true, 0, 0, 0), 3, new ItemUpgrade(100, 5, 130, 500), 300, new ItemUpgrade(12.5f, 3, .5f, 100), new ItemUpgrade(20, 5, 5, 250), new ItemUpgrade(45, 4, 1, 200)),
new Hull(new StaticGridItem("hull1", 5000, 0, false, 0, 0, 0), 4, new ItemUpgrade(1000, 5, 100, 2500), 500, new ItemUpgrade(16, 2, 1, 1000), new ItemUpgrade(50, 5, 5, 1000), new ItemUpgrade(50, 5, 1.5f, 1000)),
new Hull(new StaticGridItem("hull2", 150000, 0, false, 0, 0, 0), 5, new ItemUpgrade(2000, 5, 500, 30000), 525, new ItemUpgrade(19, 2, 1, 15000), new ItemUpgrade(80, 4, 4, 20000), new ItemUpgrade(60, 5, 1.5f, 25000)),
new Hull(new StaticGridItem("hull3", 2000000, 0, false, 0, 0, 0), 6, new ItemUpgrade(5000, 5, 500, 175000), 550, new ItemUpgrade(21.5f, 1, .5f, 100000), new ItemUpgrade(100, 5, 10, 150000), new ItemUpgrade(70, 5, 1.5f, 160000)),
new Hull(new StaticGridItem("hull4", 25000000, 0, false, 0, 0, 0), 7, new ItemUpgrade(10000, 5, 500, 1250000), 575, new ItemUpgrade(22.5f, 3, .75f, 1000000), new ItemUpgrade(175, 5, 15, 1100000), new ItemUpgrade(80, 5, 1, 1200000)),
new Hull(new StaticGridItem("hull5", 125000000, 0, false, 0, 0, 0), 8, new ItemUpgrade(15000, 5, 2500, 10000000), 600, new ItemUpgrade(25, 1, .5f, 7500000), new ItemUpgrade(500, 5, 45, 8000000), new ItemUpgrade(86, 4, 1, 9000000))
},

new StaticGridItem[] {
new Drill(new StaticGridItem("Paper Mache Drill", 1, 1, false, 0, 1, 1) , new ItemUpgrade(1, 1, 99, 1000000000)),
new Drill(new StaticGridItem("Steel Drill", 1000, 0, true, 1, 1, 1) , new ItemUpgrade(2.5f, 1, .25f, 250)),
new Drill(new StaticGridItem("Amethyst Drill", 2500, 500, false, 0, 1, 1) , new ItemUpgrade(3, 5, 1, 1000)),
new Drill(new StaticGridItem("Saphire Drill", 40000, 4000, false, 0, 2, 2) , new ItemUpgrade(10, 5, .5f, 5000)),
new Drill(new StaticGridItem("Emerald Drill", 250000, 25000, false, 0, 2, 2) , new ItemUpgrade(13, 4, .5f, 30000)),
new Drill(new StaticGridItem("Alien Tech", 1500000, 150000, false, 0, 3, 3) , new ItemUpgrade(16, 3, 1, 200000)),
new Drill(new StaticGridItem("Industrial Drill", 10000000, 1000000, false, 0, 3, 3) , new ItemUpgrade(20, 5, 1, 2000000)),
new Drill(new StaticGridItem("Overkill Drill", 100000000, 12500000, false, 0, 4, 4) , new ItemUpgrade(30, 5, 4, 20000000))
},

new StaticGridItem[] {
new Engine(new StaticGridItem("engine0", 1000, 0, true, 1, 2, 2), new ItemUpgrade(150, 5, 10, 750)),
new Engine(new StaticGridItem("engine1", 25000, 2500, false, 0, 2, 2), new ItemUpgrade(250, 5, 12, 5000)),
new Engine(new StaticGridItem("engine2", 200000, 20000, false, 0, 3, 3), new ItemUpgrade(720, 5, 36, 30000)),
new Engine(new StaticGridItem("engine3", 1250000, 125000, false, 0, 3, 3), new ItemUpgrade(1000, 5, 50, 150000)),
new Engine(new StaticGridItem("engine4", 8000000, 800000, false, 0, 4, 4), new ItemUpgrade(2300, 5, 90, 2000000)),
new Engine(new StaticGridItem("engine5", 100000000, 10000000, false, 0, 2, 2), new ItemUpgrade(700, 5, 12, 20000000))
},

new StaticGridItem[] {
new Battery(new StaticGridItem("battery0", 1000, 100, true, 1, 1, 2), new ItemUpgrade(10, 5, 40, 1000)),
new Battery(new StaticGridItem("battery1", 25000, 2500, false, 0, 1, 2), new ItemUpgrade(215, 5, 20, 15000)),
new Battery(new StaticGridItem("battery2", 1000000, 100000, false, 0, 2, 3), new ItemUpgrade(1050, 5, 30, 250000)),
new Battery(new StaticGridItem("battery3", 50000000, 5000000, false, 0, 2, 3), new ItemUpgrade(1800, 5, 40, 20000000))
},

new StaticGridItem[]
{
new Booster(new StaticGridItem("booster0", 1000, 100, true, 1, 2, 1), new ItemUpgrade(1, 1, 1, 500), new ItemUpgrade(5, 3, 1, 100), new ItemUpgrade(1, 2, .25f, 250)),
new Booster(new StaticGridItem("booster1", 5000, 500, false, 0, 2, 1), new ItemUpgrade(1, 2, 1, 2500), new ItemUpgrade(10, 2, 1, 750), new ItemUpgrade(1.25f, 3, .25f, 500)),
new Booster(new StaticGridItem("booster2", 20000, 2000, false, 0, 2, 1), new ItemUpgrade(2, 2, 1, 7500), new ItemUpgrade(10, 3, 1, 2000), new ItemUpgrade(1.5f, 3, .25f, 1500)),
new Booster(new StaticGridItem("booster3", 90000, 9000, false, 0, 2, 1), new ItemUpgrade(2, 2, 1, 30000), new ItemUpgrade(20, 3, 1, 7500), new ItemUpgrade(.5f, 3, .1f, 5000)),
new Booster(new StaticGridItem("booster4", 500000, 50000, false, 0, 3, 2), new ItemUpgrade(2, 3, 1, 150000), new ItemUpgrade(10, 5, 1, 25000), new ItemUpgrade(2, 5, .2f, 25000)),
new Booster(new StaticGridItem("booster5", 3500000, 350000, false, 0, 3, 2), new ItemUpgrade(3, 3, 1, 700000), new ItemUpgrade(15, 5, 1, 200000), new ItemUpgrade(2.25f, 3, .2f, 150000)),
new Booster(new StaticGridItem("booster6", 75000000, 7500000, false, 0, 4, 2), new ItemUpgrade(4, 4, 1, 15000000), new ItemUpgrade(20, 5, 1, 5000000), new ItemUpgrade(3, 5, .2f, 5000000))
}
};

    /// <summary>
    /// A new save starts with the Steel Drill, engine0, battery0 and booster0 already on the grid.
    /// Their placedCount equals their starting inventory of 1, so none of them also appears in the
    /// inventory list.
    /// </summary>
    public SaveData()
    {
        placedItems = new List<SavedItem>();
        staticGridItems[1][1].placedCount = 1;
        staticGridItems[2][0].placedCount = 1;
        staticGridItems[3][0].placedCount = 1;
        staticGridItems[4][0].placedCount = 1;

        // Arguments are x, y, type, tier; type 1 tier 1 is the Steel Drill. The positions are
        // fractions that GridPlacedLoader uses as anchors.
        placedItems.Add(new SavedItem(0.1633333f, 0.1633333f, 1, 1));
        placedItems.Add(new SavedItem(0.6683333f, 0.3316667f, 2, 0));
        placedItems.Add(new SavedItem(0.1633333f, 0.6683333f, 3, 0));
        placedItems.Add(new SavedItem(0.6683333f, 0.8366667f, 4, 0));
    }

    public void initializeGrid()
    {
        // The cast works because every entry in row 0 is a Hull. With the default selectedHull of
        // 0, hull0's gridSize of 3 gives a 3x3 array; a fractional gridSize would be truncated.
        int size = (int)((Hull)staticGridItems[0][selectedHull]).gridSize;
        grid = new int[size, size];
    }
}

/// <summary>
/// A flat, serializable copy of one placed part, stored so it can be recreated after a restart.
/// </summary>
[System.Serializable]
public class SavedItem
{
    public float posX;
    public float posY;
    public int type;
    public int tier;
    public SavedItem(float posXIn, float posYIn, int typeIn, int tierIn)
    {
        posX = posXIn;
        posY = posYIn;
        type = typeIn;
        tier = tierIn;
    }
    public override string ToString()
    {
        return "Placed Item: (" + posX + ", " + posY + ") type: " + type + " tier: " + tier;
    }
}

//constants for values in StaticGridItem
public static class UpgradeConstants
{
    /// <summary>
    /// These static fields are not part of SaveData, so they are never written to the save file.
    /// </summary>
    public static float maxHealth = 2;
    public static float rotationSpeed = 4f / 3f;
    public static float rotationRange = 10f / 9f;
    public static float lightRadius = 1.2f;
    public static float maxSpeed = 2;
    public static float multiplier = 1.1f;
    public static float acceleration = 2;
    public static float energy = 2;
    public static float speedAdder = 1.5f;
    public static float boostTime = 1.5f;
}

/// <summary>
/// Fields shared by all part kinds. inventory is the number of units owned and placedCount the
/// number on the grid; the inventory list shows the difference.
/// </summary>
[System.Serializable]
public class StaticGridItem
{
    public string name;
    public long cost;
    public long fabricateCost;
    public bool isUnlocked;
    public int inventory;
    /// <summary>
    /// The first constructor starts this at 0; SaveData's constructor raises it for the starting
    /// parts.
    /// </summary>
    public int placedCount;
    public int width;
    public int height;

    public StaticGridItem(string nameIn, long costIn, long fabricateCostIn, bool isUnlockedIn, int inventoryIn, int widthIn, int heightIn)
    {
        name = nameIn;
        cost = costIn;
        fabricateCost = fabricateCostIn;
        isUnlocked = isUnlockedIn;
        inventory = inventoryIn;
        placedCount = 0;
        width = widthIn;
        height = heightIn;
    }
    /// <summary>
    /// Every subclass passes a temporary StaticGridItem here, built inline in the catalog; all base
    /// fields are copied from it, including placedCount.
    /// </summary>
    public StaticGridItem(StaticGridItem gridItem)
    {
        name = gridItem.name;
        cost = gridItem.cost;
        fabricateCost = gridItem.fabricateCost;
        isUnlocked = gridItem.isUnlocked;
        inventory = gridItem.inventory;
        placedCount = gridItem.placedCount;
        width = gridItem.width;
        height = gridItem.height;
    }
}

[System.Serializable]
public class Hull : StaticGridItem
{
    /// <summary>
    /// Decides the side length of SaveData.grid through initializeGrid, and is shown as NxN on the
    /// research card.
    /// </summary>
    public float gridSize;
    public ItemUpgrade health;
    public ItemUpgrade maxLightRadius;
    public ItemUpgrade rotationSpeed;
    public ItemUpgrade rotationRange;
    /// <summary>
    /// A plain number for the hull, unlike Battery, whose energy is an ItemUpgrade.
    /// </summary>
    public float energy;

    /// <summary>
    /// The parameter order (gridSize, health, energy, light radius, rotation speed, rotation range)
    /// differs from the field order, and the catalog entries follow the parameter order.
    /// </summary>
    public Hull(StaticGridItem gridItem, float gridSizeIn, ItemUpgrade health, float energy, ItemUpgrade maxLightRadius, ItemUpgrade rotationSpeed, ItemUpgrade rotationRange) : base(gridItem)
    {
        this.health = health;
        this.maxLightRadius = maxLightRadius;
        this.rotationSpeed = rotationSpeed;
        this.rotationRange = rotationRange;
        this.gridSize = gridSizeIn;
        this.energy = energy;
    }
}

[System.Serializable]
public class Drill: StaticGridItem
{
    public ItemUpgrade maxSpeed;

    public Drill(StaticGridItem gridItem, ItemUpgrade maxSpeed) : base(gridItem)
    {
        this.maxSpeed = maxSpeed;
    }
}

[System.Serializable]
public class Engine: StaticGridItem
{
    public ItemUpgrade acceleration;

    public Engine(StaticGridItem gridItem, ItemUpgrade acceleration) : base(gridItem)
    {
        this.acceleration = acceleration;
    }
}

[System.Serializable]
public class Battery : StaticGridItem
{
    public ItemUpgrade energy;

    public Battery(StaticGridItem gridItem, ItemUpgrade energy) : base (gridItem)
    {
        this.energy = energy;
    }
}

[System.Serializable]
public class Booster : StaticGridItem
{
    public ItemUpgrade boostCount;
    public ItemUpgrade speedAdder;
    public ItemUpgrade boostTime;

    public Booster(StaticGridItem gridItem, ItemUpgrade boostCount, ItemUpgrade speedAdder, ItemUpgrade boostTime) : base(gridItem)
    {
        this.boostCount = boostCount;
        this.speedAdder = speedAdder;
        this.boostTime = boostTime;
    }
}

//determines the increase in player strenth and the cost of upgrading
[System.Serializable]
public class ItemUpgrade
{
    public float value;
    public int totalUpgrades;
    public int upgradesPurchased;
    public float step;
    public long cost;
    public float upgradedValue;

    /// <summary>
    /// The arguments are base value, number of available steps, size of each step and cost;
    /// upgradesPurchased is not set here, so it starts at 0.
    /// </summary>
    public ItemUpgrade(float value, int totalUpgrades, float step, long cost)
    {
        this.value = value;
        this.totalUpgrades = totalUpgrades;
        this.step = step;
        this.cost = cost;
        // This is the value after every step is bought. For example, hull0 health (100, 5, 130)
        // gives 100 + 5 * 130 = 750, and the Steel Drill's max speed (2.5, 1, .25) gives 2.75.
        upgradedValue = value + totalUpgrades * step;
    }
}
