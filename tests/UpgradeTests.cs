/*
 * Tests the upgrade screen's summary and hull choice: stats listed for the starting parts, Next
 * Day moving the day on into scene 1, and refusal with popup 1 when no drill is placed. It also
 * checks stats rebuilt from a hand-made placed-item list, and the hull dropdown that lists
 * unlocked hulls and resizes the grid once it has been cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class UpgradeTests
{
    [Fact]
    public void TheUpgradeScreenShowsTheDayAndStatsAndNextDayStartsTheRun()
    {
        Play.toUpgradeScreen(true);
        string screen = Play.run("show");
        Assert.Contains("Day: Day: 1", screen);
        Assert.Contains("Stat0: Max Speed: 2.5", screen);
        Assert.Contains("Stat1: Horsepower: 150", screen);
        Assert.Contains("Stat5: Energy: 310", screen);
        Assert.Contains("Stat7: Boost Count: 1", screen);

        Assert.Contains("scene 1", Play.run("click NextDay nextDay"));
        Assert.Equal(2, Play.save.day);
    }

    [Fact]
    public void NextDayIsRefusedWithPopup1WhenNoDrillIsPlaced()
    {
        Play.toUpgradeScreen(true);
        // Drill 1:1 dropped at (540, 200) goes to the inventory, as the engine does in GridTests,
        // so no drill remains placed.
        Play.run("drag 1:1 540 200");
        Assert.DoesNotContain("scene", Play.run("click NextDay nextDay"));
        Assert.Contains("Popup1Text: Popup 1", Play.run("show"));
        Assert.Equal(1, Play.save.day);
    }

    [Fact]
    public void StatsTakeTheFastestDrillAndAddEnginesBatteriesAndSortedBoosts()
    {
        Play.toUpgradeScreen(true);
        Play.save.placedItems.Clear();
        // SavedItem takes x, y, group and tier: drills of tiers 1 and 2 in group 1, two group-2
        // engines, one group-3 part, and group-4 parts of tiers 1 and 0.
        Play.save.placedItems.Add(new SavedItem(0.167f, 0.167f, 1, 1));
        Play.save.placedItems.Add(new SavedItem(0.5f, 0.167f, 1, 2));
        Play.save.placedItems.Add(new SavedItem(0.667f, 0.333f, 2, 0));
        Play.save.placedItems.Add(new SavedItem(0.667f, 0.333f, 2, 0));
        Play.save.placedItems.Add(new SavedItem(0.167f, 0.667f, 3, 0));
        Play.save.placedItems.Add(new SavedItem(0.5f, 0.833f, 4, 1));
        Play.save.placedItems.Add(new SavedItem(0.5f, 0.5f, 4, 0));

        string screen = Play.run("load 2", "show");
        // Max speed 3 and installedDrill 2 come from the tier-2 drill, the faster of the two.
        Assert.Contains("Stat0: Max Speed: 3", screen);
        Assert.Equal(2, Play.save.installedDrill);
        // Two engines at 150 each add up to 300.
        Assert.Contains("Stat1: Horsepower: 300", screen);
        Assert.Contains("Stat5: Energy: 310", screen);
        // The group-4 tiers were placed as 1 then 0 and are stored sorted as {0, 1}.
        Assert.Equal(new[] { 0, 1 }, Play.save.boosts);
        // Two booster tiers show the booster popup.
        Assert.Contains("Popup 10", screen);
    }

    [Fact]
    public void TheHullDropdownListsUnlockedHullsAndChoosingOneResizesTheGrid()
    {
        Play.toUpgradeScreen(true);
        Dropdown dropdown = GameObject.Find("HullDropdown").GetComponent<Dropdown>();
        Assert.Equal(new[] { "3x3 Hull" }, dropdown.options.ConvertAll(o => o.text));

        Play.save.money = 10000;
        Play.run("click MainTab1 activateButtonMain 1", "click Unlock0-1 unlockPart", "click MainTab0 activateButtonMain 0");
        // Unlocking hull 0:1 adds it to the dropdown once the hull tab is shown again.
        Assert.Equal(new[] { "3x3 Hull", "4x4 Hull" }, dropdown.options.ConvertAll(o => o.text));

        // Placed parts cover the dropdown until the grid is cleared.
        Assert.StartsWith("nothing", Play.run("choose HullDropdown 4x4 Hull"));
        Play.run("click ClearGrid clearGrid", "choose HullDropdown 4x4 Hull");
        // Hull 1 is the 4x4 one: the grid becomes 4 by 4 with 16 boxes, and health reads 1000.
        Assert.Equal(1, Play.save.selectedHull);
        Assert.Equal(4, Play.save.grid.GetLength(0));
        Assert.Equal(16, GameObject.Find("GridBoxes").transform.childCount);
        Assert.Contains("Stat4: Health: 1000", Play.run("show"));
    }
}
