/*
 * Plays day-1 runs of slot 0 and checks the dig loop: the ship falls and earns money, only blocks
 * near its depth stay loaded, pointer steering and the booster work, and the run ends out of
 * energy with its summary and the upgrade screen after it. The second test places chosen block ids
 * with Play.blocks and hits them directly through HeroManager.blockHit.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DigTests
{
    [Fact]
    public void TheFirstDayFallsInSteersBoostsDigsForMoneyAndEndsOutOfEnergy()
    {
        Play.start();
        Assert.Contains("scene 1", Play.run("click Slot0 startGame 0"));
        Transform ship = HeroManager.staticHero.transform;
        Play.run("wait 7");
        // Blocks sit at y = -row, so a y below -10 means the ship has fallen more than ten rows in
        // 7 s.
        Assert.True(ship.position.y < -10);
        Assert.True(HeroManager.staticHero.moneyFromRun > 0);

        // Only blocks within the camera's reach stand, and a dug block left behind stays gone.
        int depth = HeroManager.staticHero.depth;
        // Only colliders whose parent carries a LayerManager are world blocks; each one's row, -y,
        // must lie within 10 of the hero's depth.
        Assert.All(Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.transform.parent.GetComponent<LayerManager>() != null),
            c => Assert.InRange(-c.transform.position.y, depth - 10, depth + 10));
        LayerManager surface = GameObject.Find("Layer 1").GetComponent<LayerManager>();
        Assert.DoesNotContain(true, surface.enabledBlocks);
        Assert.True(surface.destroyedBlocks[100]);

        // Holding the pointer down and to the right steers the ship that way.
        Play.run("press 1000 100", "wait 2", "release");
        Assert.True(ship.position.x > 100.5f);

        // The one booster fires, then its spent model leaves the ship.
        Transform boosterConnection = GameObject.Find("BoosterConnection").transform;
        Assert.Equal(1, boosterConnection.childCount);
        Play.run("click Boost boost");
        // Clicking boost activates the first child of the booster model hanging under the
        // connection.
        Assert.True(boosterConnection.GetChild(0).GetChild(0).gameObject.activeSelf);
        Play.run("wait 1.5");
        Assert.Equal(0, boosterConnection.childCount);

        string end = Play.run("wait 40", "show");
        Assert.Contains("GameOver: Out of Energy", end);
        Assert.Contains("DaysComplete: Day 1 Complete", end);
        Assert.Contains("DepthReached: " + HeroManager.staticHero.depth, end);
        // The "n0" format groups digits and drops decimals, so 4000 prints as 4,000.
        Assert.Contains("EndMoney: $" + HeroManager.staticHero.moneyFromRun.ToString("n0"), end);
        byte[,] world = Object.FindObjectOfType<WorldGen>().worldNum;
        // A cell becomes 255 once its block is paid and dug (the second test checks this at 103,
        // 9), so rows 0 to 4 of column 100 were dug as the ship fell in.
        Assert.All(Enumerable.Range(0, 5), y => Assert.Equal(255, world[100, y]));

        string upgrade = Play.run("click Continue loadScene 2", "show");
        Assert.Contains("Day: Day: 1", upgrade);
        Assert.Contains("Money: $" + Play.save.money.ToString("n0"), upgrade);
        Assert.Contains("Stat1: Horsepower: 150", upgrade);
    }

    [Fact]
    public void CopperPaysAndIsDugRockDamagesAndAHealthPackHeals()
    {
        Play.start();
        Play.run("click Slot0 startGame 0");
        HeroManager hero = HeroManager.staticHero;
        WorldGen worldGen = Object.FindObjectOfType<WorldGen>();

        // Going by the test name, id 4 is copper, id 3 is rock and id 21 is the health pack; the
        // two id-3 blocks on row 10 deal the last damage.
        Collider2D[] blocks = Play.blocks((103, 9, 4), (104, 9, 3), (105, 9, 21), (103, 10, 3), (104, 10, 3));

        long paid = Play.pay(blocks[0]);
        Assert.InRange(paid, 30, 33);
        Assert.Equal(255, worldGen.worldNum[103, 9]);

        // One rock hit leaves health at 60 and the pack adds 10; two more rock hits break the
        // ship, and the game-over text shows 1.5 s later.
        hero.blockHit(blocks[1]);
        Assert.Equal(60, hero.health);
        hero.blockHit(blocks[2]);
        Assert.Equal(70, hero.health);

        hero.blockHit(blocks[3]);
        hero.blockHit(blocks[4]);
        Assert.Contains("GameOver: Ship is Broken", Play.run("wait 1.5", "show"));
    }
}
