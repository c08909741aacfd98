/*
 * Exercises the research tab: unlocking a part spends its cost only when it can be paid and
 * enables the part's upgrade window. The upgrade window buys a drill speed step, shows the spend
 * as a cost popup and a filled indicator dot, refuses once every step is bought or money is short,
 * and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResearchTests
{
    [Fact]
    public void UnlockingAPartTakesItsCostOnlyWhenTheMoneyIsThere()
    {
        Play.toUpgradeScreen(true);
        Play.save.money = 3000;
        Play.run("click MainTab1 activateButtonMain 1", "click ResearchTab1 activateButtonResearch 1");

        // Part 1:3 costs more than the 3000 held, so money and the lock stay as they were and its
        // upgrade button does nothing.
        Play.run("click Unlock1-3 unlockPart");
        Assert.Equal(3000, Play.save.money);
        Assert.False(Play.save.staticGridItems[1][3].isUnlocked);
        Assert.StartsWith("nothing", Play.run("click Upgrade1-3 openUpgradeWindow"));

        // Part 1:2 costs 2500, so 3000 becomes 500; a second unlock click then does nothing, and
        // the upgrade window opens.
        Play.run("click Unlock1-2 unlockPart");
        Assert.Equal(500, Play.save.money);
        Assert.True(Play.save.staticGridItems[1][2].isUnlocked);
        Assert.StartsWith("nothing", Play.run("click Unlock1-2 unlockPart"));
        Assert.StartsWith("clicked", Play.run("click Upgrade1-2 openUpgradeWindow"));
    }

    [Fact]
    public void UpgradesAddTheirStepUntilAllAreBoughtOrMoneyIsShort()
    {
        Play.toUpgradeScreen(true);
        Play.save.money = 100000;
        Play.run("click MainTab1 activateButtonMain 1", "click ResearchTab1 activateButtonResearch 1", "click Upgrade1-1 openUpgradeWindow");
        string window = Play.run("show");
        Assert.Contains("UpgradeTitle: Drill Tier 2", window);
        // Speed reads current/next: 2.5 now and 2.75 after the one step.
        Assert.Contains("DrillBox0: Max Speed: 2.5/2.75", window);

        Play.run("click UpgradeWindow drillUpgradeSpeedButton");
        ItemUpgrade speed = ((Drill)Play.save.staticGridItems[1][1]).maxSpeed;
        Assert.Equal(2.75f, speed.value);
        Assert.Equal(1, speed.upgradesPurchased);
        // The step cost 250, so 100000 - 250 = 99750, and the cost popup shows the same amount.
        Assert.Equal(99750, Play.save.money);
        Assert.Contains("CostPopup(Clone): $250", Play.run("show"));
        // The one upgrade there is was bought: its dot shows and nothing more can be bought.
        Assert.NotNull(GameObject.Find("DrillIndicator0Dot0"));
        Assert.Null(GameObject.Find("DrillIndicator0Holder1"));
        Play.run("click UpgradeWindow drillUpgradeSpeedButton");
        Assert.Equal(99750, Play.save.money);

        Play.run("click UpgradeWindow closeUpgradeWindow", "click Upgrade1-0 openUpgradeWindow");
        // With only $10, drill 1:0 cannot afford a step, so nothing is bought.
        Play.save.money = 10;
        Play.run("click UpgradeWindow drillUpgradeSpeedButton");
        Assert.Equal(0, ((Drill)Play.save.staticGridItems[1][0]).maxSpeed.upgradesPurchased);
        Assert.Equal(10, Play.save.money);

        Play.run("click UpgradeWindow closeUpgradeWindow");
        Assert.Null(GameObject.Find("UpgradeWindow"));
    }
}
