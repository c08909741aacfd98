/*
 * Runs the between-days upgrade screen. Start sets up the main, research and fabricate tabs, the
 * hull dropdown and the stats panel, and it starts the first day on a first load. The shared state
 * lives in Properties.data.savedData. calculateHeroProperties reads the items placed under
 * placedItems and writes the ship's derived stats into savedData. updateStatsTexts and nextDay
 * read those stats only after a fresh call to it. Update watches how many items are placed; when
 * that count changes, it recomputes the stats, toggles the dropdown blocker and saves. The game
 * also saves on quit, pause and focus messages. nextDay advances the day and loads scene 1, or it
 * first offers a reward video.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

public class UIManagerUpgrade : MonoBehaviour {
    /// <summary>
    /// Holds one sprite per tier. itemSprites is indexed by item type id and then by tier; for
    /// example, itemSprites[hullId].tier[i] is the image for hull i in the dropdown.
    /// </summary>
    [System.Serializable]
    public class ItemType{
        public Sprite[] tier;
    }

    public int startingMainSubMenu;
    public int startingResearchSubMenu;
    public int startingFabricatePartsSubMenu;

    public ItemType[] itemSprites;
    public Text[] statsTexts;

    public GameObject[] mainSubMenus;
    public Image[] mainImages;
    public Text[] mainTexts;
    
    public Image[] researchImages;
    public GameObject[] researchSubMenus;


    public Image[] fabricateImages;
    public GameObject[] fabricateSubMenus;

    public GameObject placedItems;
    /// <summary>
    /// Update compares this count with placedItems' current child count to detect items being added
    /// or removed. It starts at 0.
    /// </summary>
    private int lastPlacedItemsChildCount;

    public GameObject dropdownBlocker;
    public Dropdown dropdown;
    public GameObject dropdownContent;
    public GridBoxGenerator gridBoxGenerator;
    public FabricateScrollManager fabricateScrollManager;
    public InventoryScrollManager inventoryScrollManager;
    public GameObject loading;

    public AudioSource audioSource;
    public AudioClip[] audioClips;

    public Text currentDay;

    /// <summary>
    /// These ids index the first level of staticGridItems and itemSprites, and they are compared
    /// with GridItem.itemType.
    /// </summary>
    private const int hullId      = 0;
    private const int drillId     = 1;
    private const int engineId    = 2;
    private const int batteryId   = 3;
    private const int boosterId   = 4;

    GameObject UIHolder;
	//Save Data
	public void save(){
		Properties.data.save();
	}

    void OnApplicationQuit(){
        save();
    }

    void OnApplicationPause()
    {
        save();
    }

    void OnApplicationFocus()
    {
        save();
    }

    void Awake() {

        UIHolder = GameObject.Find("UIHolder");
    }

    void Start() {
        // Banner and interstitial ads are removed on entering this screen. A reward video is
        // requested again only when the noVideoAdLoaded flag says none is loaded, and the flag is
        // cleared first.
        AdManager.instance.destroyBanner();
        AdManager.instance.destroyInterstitial();

        if (AdManager.instance.noVideoAdLoaded)
        {
            AdManager.instance.noVideoAdLoaded = false;
            AdManager.instance.RequestRewardBasedVideo();
        }
        // Multi-touch stays off while this screen is open. loadScene turns it back on before
        // leaving.
        Input.multiTouchEnabled = false;

        currentDay.text = "Day: " + Properties.data.savedData.day;

        activateButtonMain(startingMainSubMenu);
        activateButtonResearch(startingResearchSubMenu);
        activateButtonFabricate(startingFabricatePartsSubMenu);
        updateDropdown();
        updateStatsTexts();

        // The blocker is shown whenever at least one item is placed and hidden when the grid is
        // empty. Update keeps it in sync afterwards.
        if (placedItems.transform.childCount == 0) {
            dropdownBlocker.SetActive(false);
        }
        else {
            dropdownBlocker.SetActive(true);
        }

        // On the very first load, the loading overlay is shown and nextDay runs at once. The flag
        // is cleared before the call so that this happens only once.
        if (Properties.data.savedData.firstLoad)
        {
            loading.SetActive(true);
            Properties.data.savedData.firstLoad = false;
            nextDay();
        }


        // During the tutorial, each placed drill gets its own raycaster, and its Canvas is set to
        // sort at order 13 so it draws and takes clicks above the other UI. Each drill child must
        // have a Canvas component.
        if (!Properties.data.savedData.tutorialComplete)
        {
            ErrorPopup.p.openPopup(7);
            for (int a = 0; a < placedItems.transform.childCount; a++)
            {
                if(placedItems.transform.GetChild(a).GetComponent<GridItem>().itemType == drillId)
                {
                    placedItems.transform.GetChild(a).gameObject.AddComponent<GraphicRaycaster>();
                    Canvas canvas = placedItems.transform.GetChild(a).GetComponent<Canvas>();
                    canvas.overrideSorting = true;
                    canvas.sortingOrder = 13;

                }
            }
        }
    }

    public void UIClick() {
        audioSource.PlayOneShot(audioClips[0], 1.0f);
    }

    /// <summary>
    /// Debug dump of savedData.grid for the selected hull. It prints rows from the top (the highest
    /// j) down to 0, with gridSize cells in each row.
    /// </summary>
    void printGrid() {
        print("-------------");
        print(((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).gridSize);
        for (int j = (int)((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).gridSize - 1; j >= 0; j--) {
            string row = string.Empty;
            for (int i = 0; i<((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).gridSize; i++) {

                row += Properties.data.savedData.grid[i, j] + " ";
            }
            print(row);
        }
            
        print("-------------");
    }

    void Update() {
         // This fires only on the first frame after the count changes, because the stored count is
         // updated every frame.
         if (placedItems.transform.childCount != lastPlacedItemsChildCount) {
            updateStatsTexts();
            if (placedItems.transform.childCount == 0) {
                dropdownBlocker.SetActive(false);
            }
            else {
                dropdownBlocker.SetActive(true);
            }
            save();
        }
        lastPlacedItemsChildCount = placedItems.transform.childCount;
    }

    /// <summary>
    /// Rebuilds the hull dropdown with one option per unlocked hull, labelled "NxN Hull". Each
    /// option's image comes from that hull's tier index, so locked hulls leave gaps without
    /// shifting sprites.
    /// </summary>
    void updateDropdown() {
        dropdown.ClearOptions();
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        for (int i = 0; i < Properties.data.savedData.staticGridItems[hullId].Length; i++) {
            if (Properties.data.savedData.staticGridItems[hullId][i].isUnlocked) {
                Dropdown.OptionData o = new Dropdown.OptionData();
                o.text = ((Hull)Properties.data.savedData.staticGridItems[hullId][i]).gridSize + "x" + ((Hull)Properties.data.savedData.staticGridItems[hullId][i]).gridSize + " Hull";
                o.image = itemSprites[hullId].tier[i];
                options.Add(o);
            }
        }
        dropdown.AddOptions(options);

        int to = 0;
        for (int i = 0; i < dropdown.options.Count; i++) {
            // The selected option is recovered by reading the first character of its label as a
            // digit and subtracting 3. This assumes hull i has grid size i+3; for example, "5x5
            // Hull" gives 5-3=2. If no option matches, option 0 is selected.
            if (int.Parse(dropdown.options[i].text[0] + string.Empty) - 3 == Properties.data.savedData.selectedHull) {
                to = i;
            }
        }
        dropdown.value = to; 
    }

    public void statsInfoButton() {
        ErrorPopup.p.openPopup(6); 
    }

    public void dropdownValueChanged() {
        // Uses the same label-to-index rule as updateDropdown. The digit itself becomes the
        // generator's grid size; for example, "4x4 Hull" gives hull 1 and grid size 4. Stats are
        // refreshed before the saved grid is reinitialised for the new size.
        Properties.data.savedData.selectedHull = int.Parse(dropdown.options[dropdown.value].text[0] + string.Empty) - 3;
        gridBoxGenerator.gridSize = int.Parse(dropdown.options[dropdown.value].text[0] + string.Empty);
        updateStatsTexts();
        Properties.data.savedData.initializeGrid();
    }

    public void openPopup() {
        ErrorPopup.p.openPopup(0);
    }

    public void test(string input) {
        print(input);
    }

    /// <summary>
    /// Multi-touch is turned back on first, because Start turns it off for this screen.
    /// </summary>
    public void loadScene(int sceneId) {
        Input.multiTouchEnabled = true;
        loading.SetActive(true);
        SceneManager.LoadScene(sceneId);
    }

    /// <summary>
    /// Recomputes the stats, then refuses to advance and shows popup 1 if max speed, horsepower or
    /// energy is 0. For example, with no drill placed, maxSpeed stays 0. If a reward video is
    /// loaded, the tutorial is complete and more than 300 seconds have passed since lastVideoTime,
    /// popup 11 is shown instead and the time is recorded. Otherwise the day is incremented and
    /// scene 1 loads.
    /// </summary>
    public void nextDay() {
        calculateHeroProperties();

        if (Properties.data.savedData.maxSpeed == 0 || Properties.data.savedData.acceleration == 0 || Properties.data.savedData.maxEnergy == 0) {
            ErrorPopup.p.openPopup(1);
        }
        else {
            if (AdManager.instance.rewardVideo != null && AdManager.instance.rewardVideo.IsLoaded() && Time.time - AdManager.instance.lastVideoTime > 300 && Properties.data.savedData.tutorialComplete) {
                AdManager.instance.lastVideoTime = Time.time;
                ErrorPopup.p.openPopup(11);
            }
            else {
                Properties.data.savedData.day++;
                loadScene(1);
            }
        }



    }

    /// <summary>
    /// When no video can be shown, lastVideoTime is set to now before calling nextDay. This makes
    /// the 300-second check fail there, so the day advances instead of reopening the video popup.
    /// </summary>
    public void showVideoAd()
    {
        if(AdManager.instance.rewardVideo != null && AdManager.instance.rewardVideo.IsLoaded() && Properties.data.savedData.tutorialComplete)
        {
            AdManager.instance.ShowRewardBasedVideo();
        }
        else {
            AdManager.instance.lastVideoTime = Time.time;
            nextDay();
        }

    }

    /// <summary>
    /// The statsTexts slots are fixed by index, from 0 for max speed to 7 for boost count, so the
    /// array needs at least 8 entries. The format "0.#" shows at most one decimal place.
    /// </summary>
    void updateStatsTexts() {
        calculateHeroProperties();
        
        Hull hull = (Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull];
      

        statsTexts[4].text = "Health: " + hull.health.value.ToString("0");
        statsTexts[2].text = "Rotation Speed: " + hull.rotationSpeed.value.ToString("0.#");
        statsTexts[3].text = "Rotation Range: ±" + hull.rotationRange.value.ToString("0.#") + "°";
        statsTexts[6].text = "Light Radius: " + hull.maxLightRadius.value.ToString("0.#");

        statsTexts[0].text = "Max Speed: " + Properties.data.savedData.maxSpeed.ToString("0.#");
        statsTexts[1].text = "Horsepower: " + Properties.data.savedData.acceleration.ToString("0");
        statsTexts[5].text = "Energy: " + Properties.data.savedData.maxEnergy.ToString("0");

        // This counts boost charges, not boosters: each booster adds boostCount entries in
        // calculateHeroProperties.
        statsTexts[7].text = "Boost Count: " + Properties.data.savedData.boosts.Length.ToString("0");
    }

    /// <summary>
    /// The hull's stats are copied directly, and hull energy is the base to which battery energy is
    /// added. Among drills, only the one with the highest maxSpeed counts, and installedDrill
    /// records its tier, or -1 if there is no drill. Engine acceleration values are summed; for
    /// example, engines with 10 and 15 give 25. Each booster adds its tier once per boost charge.
    /// </summary>
    void calculateHeroProperties() {
        Properties.data.savedData.maxHealth = ((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).health.value;
        Properties.data.savedData.maxLightRadius = ((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).maxLightRadius.value;
        Properties.data.savedData.rotationSpeed = ((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).rotationSpeed.value;
        Properties.data.savedData.rotationRange = ((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).rotationRange.value;
        float maxSpeed = 0;
        float acceleration = 0;
        float energy = ((Hull)Properties.data.savedData.staticGridItems[hullId][Properties.data.savedData.selectedHull]).energy;
        int installedDrill = -1;

        List<int> boostTiers = new List<int>();

        for (int i = 0; i < placedItems.transform.childCount; i++) {
            GridItem it = placedItems.transform.GetChild(i).GetComponent<GridItem>();
            if (it == null) {
                print("Null object in grid");
            }
            if (it.itemType == drillId) {
                // The strict comparison keeps the first drill found when two drills have equal
                // maxSpeed.
                if (((Drill)Properties.data.savedData.staticGridItems[drillId][it.itemTier]).maxSpeed.value > maxSpeed) {
                    maxSpeed = ((Drill)Properties.data.savedData.staticGridItems[drillId][it.itemTier]).maxSpeed.value;
                    installedDrill = it.itemTier;
                }
            }
            else if (it.itemType == engineId) {
                acceleration += ((Engine)Properties.data.savedData.staticGridItems[engineId][it.itemTier]).acceleration.value;
            }
            else if (it.itemType == batteryId) {
                energy += ((Battery)Properties.data.savedData.staticGridItems[batteryId][it.itemTier]).energy.value;
            }
            else if (it.itemType == boosterId) {
                Booster currentBooster = (Booster)Properties.data.savedData.staticGridItems[boosterId][it.itemTier];
                for (int  j = 0; j < currentBooster.boostCount.value; j++)
                {
                    boostTiers.Add(it.itemTier);
                }
             }
            else {
                print("Null item in grid");
            }

        }

        Properties.data.savedData.maxSpeed = maxSpeed;
        Properties.data.savedData.acceleration = acceleration;
        Properties.data.savedData.maxEnergy = energy;
        Properties.data.savedData.installedDrill = installedDrill;
        Properties.data.savedData.boosts = boostTiers.ToArray();
        // Sorting places equal tiers next to each other, so comparing each entry with the one
        // before it finds any mix. For example, boosters giving [1,1,0] sort to [0,1,1], and the
        // step from 0 to 1 sets mixedTiers.
        System.Array.Sort(Properties.data.savedData.boosts);
        bool mixedTiers = false;
        if (Properties.data.savedData.boosts.Length > 0)
        {
            int check = Properties.data.savedData.boosts[0];
            for (int a = 0; a < Properties.data.savedData.boosts.Length; a++)
            {
                if (Properties.data.savedData.boosts[a] != check)
                    mixedTiers = true;

                check = Properties.data.savedData.boosts[a];
            }
        }
        // Popup 10 appears at most once per save. The flag is not saved here; it is written when
        // the next save happens.
        if (!Properties.data.savedData.hasShownBoosterPopup && mixedTiers)
        {
            Properties.data.savedData.hasShownBoosterPopup = true;
            ErrorPopup.p.openPopup(10);
        }
    }

    void updateInventory() {
        inventoryScrollManager.updateInventory();
    }

	/// <summary>
	/// Tab 0 refreshes stats, dropdown and inventory; tab 2 refreshes the fabricate lists. Ids
	/// above 2 are clamped to 2 only after these checks, so an id of 5 shows tab 2 without
	/// refreshing it. Negative ids are not clamped and highlight no tab.
	/// </summary>
	public void activateButtonMain(int buttonId){
        if (buttonId == 0) {
            updateStatsTexts();
            updateDropdown();
            updateInventory();

        }
        else if (buttonId == 2)
        {
            fabricateScrollManager.updateScrollWindows();
        }

        if (buttonId > 2)
        {
            buttonId = 2;
        }

        for (int i = 0; i < 3; i++){
			if (i == buttonId){
				mainSubMenus[i].SetActive(true);
				mainImages[i].color = new Color(61.0f/255.0f,60.0f/255.0f,62.0f/255.0f, 255.0f/255.0f);
				mainTexts[i].color = new Color(1,1, 1,1);
			}
			else{
				mainSubMenus[i].SetActive(false);
				mainImages[i].color = new Color(0,0,0, 255.0f/255.0f);
				mainTexts[i].color = new Color(0.8392f, 0.8392f, 0.8392f, 1);
			}
		}

        // mainSubMenus[3] is an extra panel shown only alongside tab 0, so mainSubMenus needs 4
        // entries while the image and text arrays need 3.
        mainSubMenus[3].SetActive(false);
        if(buttonId == 0)
        {
            mainSubMenus[3].SetActive(true);
        }

	} 

	/// <summary>
	/// Ids are clamped to the range 0–4 before exactly one of the five research panels is shown.
	/// </summary>
	public void activateButtonResearch(int buttonId){
        if (buttonId < 0) {
            buttonId = 0;
        }
        if(buttonId > 4)
        {
            buttonId = 4;
        }

        for (int i = 0; i < 5; i++)
        {
			if (i == buttonId){
				researchSubMenus[i].SetActive(true);
				researchImages[i].color = new Color(0.6745f, 0.6745f, 0.6745f, 255.0f/255.0f);
			}
			else{
				researchSubMenus[i].SetActive(false);
				researchImages[i].color = new Color(0,0,0, 255.0f/255.0f);
			}
		}

        // Popup 13 opens only the first time tab 1 is chosen after the tutorial. The data is saved
        // right away so the flag is kept even if the app closes.
        if(buttonId == 1 && Properties.data.savedData.tutorialComplete && !Properties.data.savedData.hasShownDrillPopup)
        {
            Properties.data.savedData.hasShownDrillPopup = true;
            Properties.data.save();
            ErrorPopup.p.openPopup(13);

        }

    }

	/// <summary>
	/// Only ids above 3 are clamped. A negative id hides all four fabricate panels and highlights
	/// none.
	/// </summary>
	public void activateButtonFabricate(int buttonId){
        if(buttonId > 3)
        {
            buttonId = 3;
        }

		for (int i = 0; i < 4; i++){
			if (i == buttonId){
				fabricateSubMenus[i].SetActive(true);
				fabricateImages[i].color = new Color(0.6745f, 0.6745f, 0.6745f, 255.0f/255.0f);
			}
			else{
				fabricateSubMenus[i].SetActive(false);
				fabricateImages[i].color = new Color(0,0,0, 255.0f/255.0f);
			}
		}
    }
}
