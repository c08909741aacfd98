/*
 * Shows one upgrade panel for the research item passed to setConnectedItem and lets the player buy
 * stat upgrades for it. setConnectedItem stores the item and calls setUpWindow, which activates
 * the panel indexed by the item's type, sets the title and fills that panel from the saved grid
 * item at staticGridItems[type][tier]. Each upgrade button looks up that saved item again, checks
 * the purchase limit and the player's money, and applies one step. It then redraws the panel, and
 * the redraw calls Properties.data.save(). The saved data under Properties.data is shared state
 * that every refresh and purchase reads and writes directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchUpgradeWindow : MonoBehaviour
{
    //public members
    public AudioSource mainAudio;
    public AudioClip upgradeSound;
    /// <summary>
    /// Needs an entry for each type id below (0 to 4), because Start, setUpWindow and
    /// closeUpgradeWindow all index it by type.
    /// </summary>
    public GameObject[] windows;//one panel per item type, used for setting active

    //private members
    ResearchItem connectedItem;

    //ui members
    public Text titleText;

    //hull
    public Image hullItemImage;
    /// <summary>
    /// Slot order follows setUpHullWindow. Info texts use five entries, with grid size first. The
    /// button box, button, cost and indicator arrays use four: health, rotation speed, rotation
    /// range and light radius.
    /// </summary>
    public Text[] hullInfoTexts;
    public Text[] hullButtonBoxTexts;
    public Text[] hullCostTexts;
    public Text[] hullButtonTexts;
    public UpgradeIndicator[] hullUpgradeIndicators;

    //drill
    public Image drillItemImage;
    /// <summary>
    /// The drill, engine and battery panels each use two info entries (item size, then their one
    /// stat) and one entry in every other array.
    /// </summary>
    public Text[] drillInfoTexts;
    public Text[] drillButtonBoxTexts;
    public Text[] drillCostTexts;
    public Text[] drillButtonTexts;
    public UpgradeIndicator[] drillUpgradeIndicators;

    //engine
    public Image engineItemImage;
    public Text[] engineInfoTexts;
    public Text[] engineButtonBoxTexts;
    public Text[] engineCostTexts;
    public Text[] engineButtonTexts;
    public UpgradeIndicator[] engineUpgradeIndicators;

    //battery
    public Image batteryItemImage;
    public Text[] batteryInfoTexts;
    public Text[] batteryButtonBoxTexts;
    public Text[] batteryCostTexts;
    public Text[] batteryButtonTexts;
    public UpgradeIndicator[] batteryUpgradeIndicators;

    //booster
    public Image boosterItemImage;
    /// <summary>
    /// Booster arrays follow boost count, speed increase and boost time. Info texts put item size
    /// first, so they need four entries.
    /// </summary>
    public Text[] boosterInfoTexts;
    public Text[] boosterButtonBoxTexts;
    public Text[] boosterCostTexts;
    public Text[] boosterButtonTexts;
    public UpgradeIndicator[] boosterUpgradeIndicators;

    //const
    //general type ids
    const int hullId = 0;
    const int drillId = 1;
    const int engineId = 2;
    const int batteryId = 3;
    const int boosterId = 4;

    //animation members
    public GameObject moneyPopup;
    public GameObject trash;
    public GameObject moneyLocation;
    public Camera gameCamera;

    /// <summary>
    /// Spawns a copy of the moneyPopup prefab under trash and labels it with the amount spent. The
    /// prefab needs a Text component on its root object.
    /// </summary>
    void moneyPopupUI(long partCost)
    {
        GameObject obj = Instantiate(moneyPopup, trash.transform);
        obj.GetComponent<Text>().text = "$" + Utility.numToWord(partCost);
    }

    void Start()
    {
        // Start runs once, on the first frame this object is active. If setConnectedItem has
        // already supplied an item, the window stays open; otherwise every panel and the window
        // itself are hidden.
        if (connectedItem == null)
        {
            for (int i = 0; i < 5; ++i)
            {
                windows[i].SetActive(false);
            }
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for opening the window. The item must be non-null, with itemType from 0 to 4 and
    /// a tier that exists in staticGridItems, because setUpWindow indexes by both without checking.
    /// </summary>
    public void setConnectedItem(ResearchItem researchItemIn)
    {
        connectedItem = researchItemIn;
        setUpWindow();
    }

    void setUpWindow()
    {
        // Hiding every panel first means only the new item's panel is visible when the window is
        // reused for a different type.
        for (int i = 0; i < 5; ++i)
        {
            windows[i].SetActive(false);
        }
        windows[connectedItem.itemType].SetActive(true);

        //HEADER
        string typeString = string.Empty;
        // A type with no matching case leaves typeString empty, so the title starts with " Tier".
        switch (connectedItem.itemType)
        {
            case hullId:
                typeString = "Hull";
                break;
            case drillId:
                typeString = "Drill";
                break;
            case engineId:
                typeString = "Engine";
                break;
            case batteryId:
                typeString = "Battery";
                break;
            case boosterId:
                typeString = "Booster";
                break;
        }
        // Tiers are counted from zero, so tier 0 shows as "Hull Tier 1" and tier 2 as "Hull Tier
        // 3".
        titleText.text = typeString + " Tier " + (connectedItem.tier + 1);

        // Only one panel-specific setup runs, chosen by the same type id that picked the active
        // panel.
        if (connectedItem.itemType == hullId)
        {
            setUpHullWindow();
        }
        else if (connectedItem.itemType == drillId)
        {
            setUpDrillWindow();
        }
        else if (connectedItem.itemType == engineId)
        {
            setUpEngineWindow();
        }
        else if (connectedItem.itemType == batteryId)
        {
            setUpBatteryWindow();
        }
        else if (connectedItem.itemType == boosterId)
        {
            setUpBoosterWindow();
        }
    }

    #region windows

    /// <summary>
    /// Copies the item's sprite and tint, then writes the Hull's current values, value/upgraded
    /// pairs, step sizes, costs and purchase counts into the matching hull slots.
    /// </summary>
    void setUpHullWindow()
    {
        hullItemImage.sprite = connectedItem.itemImage.sprite;
        hullItemImage.color = connectedItem.itemImage.color;

        // The cast assumes the entry in this slot is a Hull; any other type throws at the cast.
        Hull hull = (Hull)Properties.data.savedData.staticGridItems[hullId][connectedItem.tier];

        hullInfoTexts[0].text = "Grid Size: " + hull.gridSize + "x" + hull.gridSize;
        hullInfoTexts[1].text = "Health: " + hull.health.value.ToString("0");
        // "0.#" keeps at most one decimal, so 2.74 shows as 2.7 and 3.0 as 3. "0" rounds to a
        // whole number.
        hullInfoTexts[2].text = "Rotation Speed: " + hull.rotationSpeed.value.ToString("0.#");
        hullInfoTexts[3].text = "Rotation Range: ±" + hull.rotationRange.value.ToString("0.#") + "°";
        hullInfoTexts[4].text = "Light Radius: " + hull.maxLightRadius.value.ToString("0.#");

        hullButtonBoxTexts[0].text = "Health: " + hull.health.value.ToString("0") + "/" + hull.health.upgradedValue.ToString("0");
        hullButtonBoxTexts[1].text = "Rotation Speed: " + hull.rotationSpeed.value.ToString("0.#") + "/" + hull.rotationSpeed.upgradedValue.ToString("0.#");
        hullButtonBoxTexts[2].text = "Rotation Range: ±" + hull.rotationRange.value.ToString("0.#") + "/" + hull.rotationRange.upgradedValue.ToString("0.#") + "°";
        hullButtonBoxTexts[3].text = "Light Radius: " + hull.maxLightRadius.value.ToString("0.#") + "/" + hull.maxLightRadius.upgradedValue.ToString("0.#");

        hullButtonTexts[0].text = "+" + hull.health.step.ToString("0");
        hullButtonTexts[1].text = "+" + hull.rotationSpeed.step.ToString("0.#");
        hullButtonTexts[2].text = "+" + hull.rotationRange.step.ToString("0.#");
        hullButtonTexts[3].text = "+" + hull.maxLightRadius.step.ToString("0.#");

        hullCostTexts[0].text = "$" + Utility.numToWord(hull.health.cost);
        hullCostTexts[1].text = "$" + Utility.numToWord(hull.rotationSpeed.cost);
        hullCostTexts[2].text = "$" + Utility.numToWord(hull.rotationRange.cost);
        hullCostTexts[3].text = "$" + Utility.numToWord(hull.maxLightRadius.cost);

        // Indicators receive the purchased and total counts, the same pair the upgrade buttons
        // compare before allowing a purchase.
        hullUpgradeIndicators[0].set(hull.health.upgradesPurchased, hull.health.totalUpgrades);
        hullUpgradeIndicators[1].set(hull.rotationSpeed.upgradesPurchased, hull.rotationSpeed.totalUpgrades);
        hullUpgradeIndicators[2].set(hull.rotationRange.upgradesPurchased, hull.rotationRange.totalUpgrades);
        hullUpgradeIndicators[3].set(hull.maxLightRadius.upgradesPurchased, hull.maxLightRadius.totalUpgrades);

        // Every refresh ends with a save, including the refresh after each purchase, so changed
        // money and stats are passed to Properties.data.save() right away.
        Properties.data.save();
    }

    /// <summary>
    /// Fills the drill panel the same way as the hull panel, for its single upgradeable stat, max
    /// speed.
    /// </summary>
    void setUpDrillWindow()
    {
        drillItemImage.sprite = connectedItem.itemImage.sprite;
        drillItemImage.color = connectedItem.itemImage.color;

        Drill drill = (Drill)Properties.data.savedData.staticGridItems[drillId][connectedItem.tier];

        drillInfoTexts[0].text = "Item Size: " + drill.width + "x" + drill.height;
        // "0.##" allows up to two decimals, so 1.234 shows as 1.23 and 2.0 as 2.
        drillInfoTexts[1].text = "Max Speed: " + drill.maxSpeed.value.ToString("0.##");

        drillButtonBoxTexts[0].text = "Max Speed: " + drill.maxSpeed.value.ToString("0.##") + "/" + drill.maxSpeed.upgradedValue.ToString("0.##");

        drillButtonTexts[0].text = "+" + drill.maxSpeed.step.ToString("0.##");

        drillCostTexts[0].text = "$" + Utility.numToWord(drill.maxSpeed.cost);

        drillUpgradeIndicators[0].set(drill.maxSpeed.upgradesPurchased, drill.maxSpeed.totalUpgrades);

        Properties.data.save();
    }

    void setUpEngineWindow()
    {
        engineItemImage.sprite = connectedItem.itemImage.sprite;
        engineItemImage.color = connectedItem.itemImage.color;

        // From here on, setups index by connectedItem.itemType rather than their id constant. The
        // two are equal whenever setUpWindow chose this panel.
        Engine engine = (Engine)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        engineInfoTexts[0].text = "Item Size: " + engine.width + "x" + engine.height;
        engineInfoTexts[1].text = "Horsepower: " + engine.acceleration.value.ToString("0.##");

        engineButtonBoxTexts[0].text = "Horsepower: " + engine.acceleration.value.ToString("0.##") + "/" + engine.acceleration.upgradedValue.ToString("0.##");

        engineButtonTexts[0].text = "+" + engine.acceleration.step.ToString("0.##");

        engineCostTexts[0].text = "$" + Utility.numToWord(engine.acceleration.cost);

        engineUpgradeIndicators[0].set(engine.acceleration.upgradesPurchased, engine.acceleration.totalUpgrades);

        Properties.data.save();
    }

    /// <summary>
    /// Same pattern for the battery, whose one upgradeable stat is energy, shown as whole numbers.
    /// </summary>
    void setUpBatteryWindow()
    {
        batteryItemImage.sprite = connectedItem.itemImage.sprite;
        batteryItemImage.color = connectedItem.itemImage.color;

        Battery battery = (Battery)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        batteryInfoTexts[0].text = "Item Size: " + battery.width + "x" + battery.height;
        batteryInfoTexts[1].text = "Energy: " + battery.energy.value.ToString("0");

        batteryButtonBoxTexts[0].text = "Energy: " + battery.energy.value.ToString("0") + "/" + battery.energy.upgradedValue.ToString("0");

        batteryButtonTexts[0].text = "+" + battery.energy.step.ToString("0");

        batteryCostTexts[0].text = "$" + Utility.numToWord(battery.energy.cost);

        batteryUpgradeIndicators[0].set(battery.energy.upgradesPurchased, battery.energy.totalUpgrades);

        Properties.data.save();
    }

    /// <summary>
    /// The booster panel has three upgradeable stats, each with its own text, cost and indicator
    /// slot in the same index order.
    /// </summary>
    void setUpBoosterWindow()
    {
        boosterItemImage.sprite = connectedItem.itemImage.sprite;
        boosterItemImage.color = connectedItem.itemImage.color;

        Booster booster = (Booster)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        boosterInfoTexts[0].text = "Item Size: " + booster.width + "x" + booster.height;
        boosterInfoTexts[1].text = "Boost Count: " + booster.boostCount.value.ToString("0");
        boosterInfoTexts[2].text = "Speed Increase: " + booster.speedAdder.value.ToString("0.#");
        boosterInfoTexts[3].text = "Boost Time: " + booster.boostTime.value.ToString("0.#");

        boosterButtonBoxTexts[0].text = "Boost Count: " + booster.boostCount.value.ToString("0") + "/" + booster.boostCount.upgradedValue.ToString("0");
        boosterButtonBoxTexts[1].text = "Speed Increase: " + booster.speedAdder.value.ToString("0.#") + "/" + booster.speedAdder.upgradedValue.ToString("0.#");
        boosterButtonBoxTexts[2].text = "Boost Time: " + booster.boostTime.value.ToString("0.#") + "/" + booster.boostTime.upgradedValue.ToString("0.#");

        boosterButtonTexts[0].text = "+1";
        // Step labels here allow two decimals while the values above allow one, so a step of 0.25
        // shows as +0.25 and the value as one decimal.
        boosterButtonTexts[1].text = "+" + booster.speedAdder.step.ToString("0.##");
        boosterButtonTexts[2].text = "+" + booster.boostTime.step.ToString("0.##");

        boosterCostTexts[0].text = "$" + Utility.numToWord(booster.boostCount.cost);
        boosterCostTexts[1].text = "$" + Utility.numToWord(booster.speedAdder.cost);
        boosterCostTexts[2].text = "$" + Utility.numToWord(booster.boostTime.cost);

        boosterUpgradeIndicators[0].set(booster.boostCount.upgradesPurchased, booster.boostCount.totalUpgrades);
        boosterUpgradeIndicators[1].set(booster.speedAdder.upgradesPurchased, booster.speedAdder.totalUpgrades);
        boosterUpgradeIndicators[2].set(booster.boostTime.upgradesPurchased, booster.boostTime.totalUpgrades);

        Properties.data.save();
    }

    #endregion

    #region UpgradeButtons

    /// <summary>
    /// Buys one health step for the connected hull tier. Nothing changes when every upgrade is
    /// already bought or the money would go below zero.
    /// </summary>
    public void hullUpgradeHealthButton()
    {
        Hull hull = (Hull)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = hull.health;

        // Example: with 3 of 5 bought, money 500 and cost 200, 500 - 200 = 300 >= 0, so the
        // purchase goes through. At 5 of 5, or with money 150, it is refused silently.
        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            hull.health.value += itemUpgrade.step;
            hull.health.upgradesPurchased += 1;
            // The refresh runs before the sound and popup, so the panel shows the new value and
            // count, and the save is made, before any feedback plays.
            setUpHullWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule as the health button, applied to rotation speed.
    /// </summary>
    public void hullUpgradeRotationSpeedButton()
    {
        Hull hull = (Hull)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = hull.rotationSpeed;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            hull.rotationSpeed.value += itemUpgrade.step;
            hull.rotationSpeed.upgradesPurchased += 1;
            setUpHullWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule, applied to rotation range.
    /// </summary>
    public void hullUpgradeRotationRangeButton()
    {
        Hull hull = (Hull)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = hull.rotationRange;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            hull.rotationRange.value += itemUpgrade.step;
            hull.rotationRange.upgradesPurchased += 1;
            setUpHullWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule, applied to the maximum light radius.
    /// </summary>
    public void hullUpgradeLightRadiusButton()
    {
        Hull hull = (Hull)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = hull.maxLightRadius;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            hull.maxLightRadius.value += itemUpgrade.step;
            hull.maxLightRadius.upgradesPurchased += 1;
            setUpHullWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule for the drill's max speed. The drill panel is redrawn afterwards.
    /// </summary>
    public void drillUpgradeSpeedButton()
    {
        Drill drill = (Drill)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = drill.maxSpeed;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            drill.maxSpeed.value += itemUpgrade.step;
            drill.maxSpeed.upgradesPurchased += 1;
            setUpDrillWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule for the engine's acceleration, shown as horsepower.
    /// </summary>
    public void engineAccelerationButton()
    {
        Engine engine = (Engine)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = engine.acceleration;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            engine.acceleration.value += itemUpgrade.step;
            engine.acceleration.upgradesPurchased += 1;
            setUpEngineWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule for battery energy, with one extra popup check after a purchase.
    /// </summary>
    public void batteryEnergyButton()
    {
        Battery battery = (Battery)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = battery.energy;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            battery.energy.value += itemUpgrade.step;
            battery.energy.upgradesPurchased += 1;
            setUpBatteryWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);

            // Opens popup 15 after the fifth energy purchase on the first battery tier. The count
            // rises by one per purchase, so it equals 5 only once and the popup shows a single
            // time.
            if (connectedItem.tier == 0 && battery.energy.upgradesPurchased == 5)
            {
                ErrorPopup.p.openPopup(15);
            }
        }
    }

    /// <summary>
    /// Buys one boost count step. All three booster buttons redraw the whole booster panel.
    /// </summary>
    public void boosterCountButton()
    {
        Booster booster = (Booster)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = booster.boostCount;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            booster.boostCount.value += itemUpgrade.step;
            booster.boostCount.upgradesPurchased += 1;
            setUpBoosterWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule, applied to the booster's speed increase.
    /// </summary>
    public void boosterSpeedButton()
    {
        Booster booster = (Booster)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = booster.speedAdder;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            booster.speedAdder.value += itemUpgrade.step;
            booster.speedAdder.upgradesPurchased += 1;
            setUpBoosterWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    /// <summary>
    /// Same purchase rule, applied to boost time.
    /// </summary>
    public void boostTimeButton()
    {
        Booster booster = (Booster)Properties.data.savedData.staticGridItems[connectedItem.itemType][connectedItem.tier];

        ItemUpgrade itemUpgrade = booster.boostTime;

        if (itemUpgrade.upgradesPurchased < itemUpgrade.totalUpgrades && (Properties.data.savedData.money - itemUpgrade.cost) >= 0)
        {
            Properties.data.savedData.money -= itemUpgrade.cost;
            booster.boostTime.value += itemUpgrade.step;
            booster.boostTime.upgradesPurchased += 1;
            setUpBoosterWindow();
            mainAudio.PlayOneShot(upgradeSound, 0.5f);
            moneyPopupUI(itemUpgrade.cost);
        }
    }

    #endregion

    /// <summary>
    /// With an item connected, this hides only that item's panel and hands the rest of closing to
    /// the item's own closeUpgradeWindow. Without one, it deactivates every panel and this object,
    /// as Start does.
    /// </summary>
    public void closeUpgradeWindow()
    {
        if (connectedItem != null)
        {
            windows[connectedItem.itemType].SetActive(false);
            connectedItem.closeUpgradeWindow();
        }
        else
        {
            for (int i = 0; i < 5; ++i)
            {
                windows[i].SetActive(false);
            }
            this.gameObject.SetActive(false);
        }
    }
}
