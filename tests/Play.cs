using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes through its commands, each test in a save folder of its own.
static class Play
{
    public static string dir;

    public static void start()
    {
        if (dir != null)
        {
            Directory.Delete(dir, true);
        }
        dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Game.Start(dir);
    }

    // Runs the commands and gives what the last one printed; no script may have thrown.
    public static string run(params string[] commands)
    {
        string said = string.Empty;
        foreach (string command in commands)
        {
            said = Game.Execute(command);
        }
        Assert.Empty(Runtime.exceptions);
        return said;
    }

    public static SaveData save => Properties.data.savedData;

    // Slot 0's first visit jumps to day 1's dig; this goes back to the upgrade screen instead.
    public static void toUpgradeScreen(bool finishTutorial)
    {
        start();
        run("click Slot0 startGame 0", "load 2");
        if (finishTutorial)
        {
            run("click Popup7 closePopup");
        }
    }

    // Puts each block (x, y, id) in the world, then waits until the falling ship comes near enough
    // to load them all.
    public static Collider2D[] blocks(params (int x, int y, byte id)[] cells)
    {
        foreach ((int x, int y, byte id) in cells)
        {
            Object.FindObjectOfType<WorldGen>().worldNum[x, y] = id;
        }
        for (int i = 0; i < 500; i++)
        {
            BoxCollider2D[] all = Object.FindObjectsOfType<BoxCollider2D>();
            Collider2D[] found = cells.Select(cell => all.FirstOrDefault(c => c.transform.position == new Vector3(cell.x, -cell.y, 0) && c.name == cell.id + string.Empty)).ToArray();
            if (found.All(c => c != null))
            {
                return found;
            }
            run("wait 0.02");
        }
        throw new InvalidOperationException("blocks never loaded");
    }

    // The money one hit of the block pays.
    public static long pay(Collider2D block)
    {
        long before = HeroManager.staticHero.moneyFromRun;
        HeroManager.staticHero.blockHit(block);
        return HeroManager.staticHero.moneyFromRun - before;
    }
}
