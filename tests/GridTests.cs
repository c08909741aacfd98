/*
 * Drives the upgrade screen's part grid: it drags parts between the grid and the inventory, checks
 * the save's placed items, grid cells and per-part counts, reloads the slot to see the layout
 * kept, and clears the grid. The second test buys an unlocked part through the fabricate tab.
 */
using System.Linq;
using Xunit;

public class GridTests
{
    /// <summary>
    /// Keeps only the screen dump's "part " lines, sorted, so two layouts compare by content
    /// whatever order they were printed in.
    /// </summary>
    static string[] parts(string screen) => screen.Split('\n').Where(l => l.StartsWith("part ")).OrderBy(l => l).ToArray();

    [Fact]
    public void PartsDragOffAndOntoFreeCellsAndComeBackWhereTheyWere()
    {
        Play.toUpgradeScreen(true);
        Assert.StartsWith("nothing", Play.run("press 900 900"));
        // Engine 2:0 dropped at (540, 200) lands in the inventory: horsepower falls to 0, its four
        // grid cells clear and one placed item leaves the save.
        Assert.Contains("dragged 2:0 to (540.00, 200.00): inventory", Play.run("drag 2:0 540 200"));
        Assert.Contains("Stat1: Horsepower: 0", Play.run("show"));
        Assert.Equal(3, Play.save.placedItems.Count);
        Assert.Equal(0, Play.save.staticGridItems[2][0].placedCount);
        Assert.Equal(0, Play.save.grid[1, 0] + Play.save.grid[2, 0] + Play.save.grid[1, 1] + Play.save.grid[2, 1]);

        // The drill's cell is taken, so the engine goes back to the inventory.
        Assert.Contains("inventory", Play.run("drag 2:0 290 800"));
        // (684, 912) is a free spot where the engine fits back into the grid.
        Assert.Contains("grid", Play.run("drag 2:0 684 912"));
        string screen = Play.run("show");
        // Moved onto the drill, the placed engine goes back to its own cells.
        Assert.Equal(parts(screen), parts(Play.run("drag 2:0 290 800", "show")));
        Assert.Contains("Stat1: Horsepower: 150", screen);
        Assert.Equal(4, Play.save.placedItems.Count);
        // The cell holds 2, the same index the engine has in staticGridItems[2].
        Assert.Equal(2, Play.save.grid[2, 1]);

        // Going to the menu and starting slot 0 again rebuilds the grid from the save.
        Play.run("click Menu loadScene 0", "click Slot0 startGame 0");
        Assert.Equal(parts(screen), parts(Play.run("show")));

        Play.run("click ClearGrid clearGrid");
        Assert.Empty(Play.save.placedItems);
        // All four parts, the three left placed and the engine, end up in the inventory.
        Assert.Equal(4, parts(Play.run("show")).Count(p => p.Contains(" inventory ")));
    }

    [Fact]
    public void FabricatingBuysAnUnlockedPartIntoTheInventoryWhenTheMoneyIsThere()
    {
        Play.toUpgradeScreen(true);
        Play.run("click MainTab1 activateButtonMain 1", "click ResearchTab1 activateButtonResearch 1", "click Unlock1-2 unlockPart");
        Assert.Contains("Fabricate1-2: Amethyst Drill | $500 | Owned: 0", Play.run("click MainTab2 activateButtonMain 2", "show"));

        Play.run("click Fabricate1-2");
        // The unlock took 2500 (4000 to 1500) and fabricating took the $500 price, leaving 1000.
        Assert.Equal(1000, Play.save.money);
        Assert.Equal(1, Play.save.staticGridItems[1][2].inventory);
        Assert.Contains("part 1:2 Amethyst Drill inventory", Play.run("click MainTab0 activateButtonMain 0", "show"));

        // With $100, less than the $500 price, fabricating changes neither money nor inventory.
        Play.save.money = 100;
        Play.run("click MainTab2 activateButtonMain 2", "click Fabricate1-2");
        Assert.Equal(100, Play.save.money);
        Assert.Equal(1, Play.save.staticGridItems[1][2].inventory);
    }
}
