/*
 * Tests the ore graph and the generated dig world by driving the game itself. The world helper
 * loads scene 0, sets the saved first-run flag, seeds Unity's random generator and loads scene 1,
 * so each seed yields the same grid. The pocket helper compares one seed's worlds with and without
 * first run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests
{
    [Fact]
    public void OreGraphInterpolatesBetweenItsPointsAndIsZeroPastTheLast()
    {
        OreGraph graph = new OreGraph();
        graph.addPoint(10, 0.2f);
        graph.addPoint(20, 0.4f);
        // Before the first point the value rises from 0 at x 0, so 5 gives half of 0.2.
        Assert.Equal(0.1f, graph.f(5), 4);
        Assert.Equal(0.2f, graph.f(10));
        Assert.Equal(0.3f, graph.f(15), 4);
        // The last point itself already gives 0, despite its 0.4.
        Assert.Equal(0f, graph.f(20));
        Assert.Equal(0f, graph.f(30));
        Assert.Equal(0f, graph.f(0));
    }

    // Generates the dig scene's world from the given random seed.
    static byte[,] world(int seed, bool firstRun)
    {
        Play.run("load 0");
        Play.save.firstRun = firstRun;
        // Seeding between the loads makes scene 1's generation repeat for a seed.
        Random.InitState(seed);
        Play.run("load 1");
        return (byte[,])Object.FindObjectOfType<WorldGen>().worldNum.Clone();
    }

    // The cells the first-run pocket changed.
    static HashSet<(int, int)> pocket(int seed)
    {
        byte[,] with = world(seed, true);
        byte[,] without = world(seed, false);
        HashSet<(int, int)> cells = new HashSet<(int, int)>();
        for (int x = 0; x < 200; x++)
        {
            for (int y = 0; y < 1651; y++)
            {
                if (with[x, y] != without[x, y])
                {
                    // Any cell that differs must hold 4 or 12.
                    Assert.True(with[x, y] == 4 || with[x, y] == 12);
                    cells.Add((x, y));
                }
            }
        }
        return cells;
    }

    [Fact]
    public void TheWorldHasWallsBedrockAFloorAndTheFirstRunPocketOnce()
    {
        Play.start();
        byte[,] world = WorldTests.world(1, true);
        // Walls fill rows 1 to 1649, between bedrock row 0 and floor row 1650.
        for (int y = 1; y < 1650; y++)
        {
            Assert.Equal(25, world[0, y]);
            Assert.Equal(25, world[24, y]);
            Assert.Equal(25, world[175, y]);
            Assert.Equal(25, world[199, y]);
        }
        for (int x = 0; x < 200; x++)
        {
            Assert.Equal(1, world[x, 0]);
            Assert.Equal(15, world[x, 1650]);
        }
        // The pocket cleared the flag and saved it.
        Properties.data.load();
        Assert.False(Play.save.firstRun);

        HashSet<(int, int)> first = pocket(2);
        Assert.Contains((100, 15), first);
        // Another world changes only the few cells where its own ores stand in the pocket's way.
        HashSet<(int, int)> second = pocket(3);
        // At least 80% must match, so a 50-cell pocket needs 40 shared cells.
        Assert.True(first.Intersect(second).Count() >= first.Count * 0.8);
    }
}
