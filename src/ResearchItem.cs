/*
 * Drives one research card for the part at [itemType][tier]. On start it finds its sprite and the
 * shared upgrade window through scene object names, shows the unlock price, and switches the card
 * to its unlocked look if the part is already unlocked. unlockPart spends money, marks the part
 * unlocked and writes the save. openUpgradeWindow hands this card to the window, and
 * closeUpgradeWindow refreshes the stat texts before hiding it, so values changed in the window
 * appear on the card. updateText formats each part type's stats into the texts array.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchItem : MonoBehaviour
{
    public AudioClip sound;

    public int itemType;
    public int tier;
    GameObject upgradeWindowObject;
    ResearchUpgradeWindow upgradeWindow;
    public Image itemImage;
    public Button unlockButton;
    public Image unlockImage;
    public Text unlockText;
    public Button upgradeButton;
    public Image upgradeImage;
    public Text upgardeText;
    public Text[] texts;

    public Text unlockPartText;

    const int hullId = 0;
    const int drillId = 1;
    const int engineId = 2;
    const int batteryId = 3;
    const int boosterId = 4;
    // Start is called before the first frame update
    void Start()
    {
        // Depends on scene objects named "UIManager" and "UpgradeWindowMainParent". The window is
        // taken as the first child of its parent, so the window itself can start inactive.
        itemImage.sprite = GameObject.Find("UIManager").GetComponent<UIManagerUpgrade>().itemSprites[itemType].tier[tier];
        // Both branches below replace this text with the real price.
        unlockPartText.text = "UnlockAnd\nBuyPart" + "\n$" + 0;
        upgradeWindowObject = GameObject.Find("UpgradeWindowMainParent").transform.GetChild(0).gameObject;
        upgradeWindow = upgradeWindowObject.GetComponent<ResearchUpgradeWindow>();
        if(itemType == hullId)
        {
            if(Properties.data.savedData.staticGridItems[hullId][tier].isUnlocked)
                enableUnlockedPart();
            // Hull cards use a different label from other parts; prices are formatted through
            // Utility.numToWord.
            unlockPartText.text = "UnlockAnd\nBuyPart\n$" + Utility.numToWord(Properties.data.savedData.staticGridItems[hullId][tier].cost);
            
        }
        else
        {
            if (Properties.data.savedData.staticGridItems[itemType][tier].isUnlocked)
                enableUnlockedPart();
            unlockPartText.text = "UnlockPart\n$" + Utility.numToWord(Properties.data.savedData.staticGridItems[itemType][tier].cost);

        }

        updateText();
    }

    public void updateText()
    {
        // The texts array must be long enough for the type: six entries for a hull, three for a
        // drill, two for an engine or a battery, and four for a booster. Each cast relies on every
        // entry in that row being of the matching subclass.
        if(itemType == hullId)
        {
            Hull item = (Hull)Properties.data.savedData.staticGridItems[hullId][tier];
            texts[0].text = "Grid Size: " + item.gridSize + "x" + item.gridSize;
            texts[1].text = "Health: " + item.health.value.ToString("0");
            texts[2].text = "Rotation Speed: " + item.rotationSpeed.value.ToString("0.#");
            texts[3].text = "Rotation Range: ±" + item.rotationRange.value.ToString("0.#") + "°";
            texts[4].text = "Light Radius: " + item.maxLightRadius.value.ToString("0.#");
            texts[5].text = "Energy: " + item.energy.ToString("0");
        }
        else if(itemType == drillId)
        {
            Drill item = (Drill)Properties.data.savedData.staticGridItems[itemType][tier];
            texts[0].text = "Item Size: " + item.width + "x" + item.height;
            texts[1].text = "Max Speed: " + item.maxSpeed.value.ToString("0.##");
            texts[2].text = "\"" + item.name + "\"";

        }
        else if (itemType == engineId)
        {
            Engine item = (Engine)Properties.data.savedData.staticGridItems[itemType][tier];
            texts[0].text = "Item Size: " + item.width + "x" + item.height;
            texts[1].text = "Horsepower: " + item.acceleration.value.ToString("0");

        }
        else if (itemType == batteryId)
        {
            Battery item = (Battery)Properties.data.savedData.staticGridItems[itemType][tier];
            texts[0].text = "Item Size: " + item.width + "x" + item.height;
            texts[1].text = "Energy: " + item.energy.value.ToString("0");

        }
        else if (itemType == boosterId)
        {
            Booster item = (Booster)Properties.data.savedData.staticGridItems[itemType][tier];
            texts[0].text = "Item Size: " + item.width + "x" + item.height;
            // Booster values use default float formatting, with no format string.
            texts[1].text = "Boost Count: " + item.boostCount.value;
            texts[2].text = "Speed Increase: " + item.speedAdder.value;
            texts[3].text = "Boost Time: " + item.boostTime.value;
        }
    }

    public void unlockPart()
    {
        // The purchase is allowed when money would reach exactly 0. For example, with the starting
        // 4000, hull1 at 5000 would leave -1000, so nothing happens. Unlocking does not add
        // inventory.
        if(Properties.data.savedData.money - Properties.data.savedData.staticGridItems[itemType][tier].cost >= 0)
        {
            Properties.data.savedData.money -= Properties.data.savedData.staticGridItems[itemType][tier].cost;
            Properties.data.savedData.staticGridItems[itemType][tier].isUnlocked = true;
            enableUnlockedPart();
            GameObject.Find("Main Camera").GetComponent<AudioSource>().PlayOneShot(sound);
            // The reminder appears at most once, only after the tutorial, and never for hulls.
            if (Properties.data.savedData.tutorialComplete && !Properties.data.savedData.hasShownBuyPartReminder && itemType != hullId)
            {
                Properties.data.savedData.hasShownBuyPartReminder = true;
                ErrorPopup.p.openPopup(14);
            }
        }
        // Writes the save whether or not the purchase went through.
        Properties.data.save();
    }

    /// <summary>
    /// Only switches the card to its unlocked look; nothing in this class switches it back.
    /// </summary>
    void enableUnlockedPart()
    {
        unlockButton.interactable = false;
        unlockImage.color = Color.black;
        unlockText.color = new Color(.23529f, .23529f, .23529f, 1);

        upgradeButton.interactable = true;
        upgradeImage.color = new Color(.4627f, .4627f, .4627f, 1);
        upgardeText.color = Color.black;
    }

    public void openUpgradeWindow()
    {
        // The window is given this card before it becomes active, so it already knows which part
        // to show when it appears.
        upgradeWindow.setConnectedItem(this);
        upgradeWindowObject.SetActive(true);
        GameObject.Find("Main Camera").GetComponent<AudioSource>().PlayOneShot(sound);
    }

    public void closeUpgradeWindow()
    {
        // Refreshed before hiding so upgrades bought in the window show on this card.
        updateText();
        upgradeWindowObject.SetActive(false);
    }
}
