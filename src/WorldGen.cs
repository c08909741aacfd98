/*
 * Builds a block-id grid for a mining level in Awake, running one layered pass after another so
 * that later passes can read, react to or overwrite earlier ones. Each feature's chance per cell
 * comes from an OreGraph. The code samples it with f at a row value and compares the result
 * against a fresh Random.value. A first pass scatters stone (id 9), and the second pass checks for
 * that stone when each ore, rock, powerup and enemy picks its stone or dirt id. Geodes, boost
 * lines, side walls, the top and bottom rows and an optional first-run pocket are then stamped
 * over the result. All helpers edit worldNum in place, and the recursive ones stop through
 * decaying chances or block budgets.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldGen : MonoBehaviour
{
    /// <summary>
    /// Indexed [column, row]: row 0 is the top edge and larger rows are deeper, matching the
    /// graphs, where a lower value is nearer the surface. Cells start at 0, which the spreading
    /// helpers treat, like stone 9, as free to grow into.
    /// </summary>
    public byte[,] worldNum;

    /// <summary>
    /// Each graph maps a row value to a per-cell chance; the generate methods compare f at that
    /// value against Random.value.
    /// </summary>
    private OreGraph stoneGraph;
    private OreGraph stonePocketGraph;
    private OreGraph copperGraph;
    private OreGraph ironGraph;
    private OreGraph goldGraph;
    private OreGraph cobaltGraph;
    private OreGraph rainbowGraph;
    private OreGraph coreoniumGraph;
    private OreGraph gemGraph;
    private OreGraph rockGraph;

    private OreGraph powerupGraph;

    private OreGraph turretGraph;
    private OreGraph alienHiveGraph;
    private OreGraph mineGraph;
    private OreGraph geodeGraph;

    /// <summary>
    /// [NonSerialized] stops Unity from storing these fields, so the initializer values are always
    /// used. Rows therefore run 0..1650, and 25 columns on each side become walls.
    /// </summary>
    [System.NonSerialized]
    public int width = 200;
    [System.NonSerialized]
    public int depth = 1651;
    
    void Awake()
    {
        //lower depth value means higher on graph (closer to surface)
        stoneGraph = new OreGraph();
        stoneGraph.addPoint(296, 0f);
        stoneGraph.addPoint(301, 1f);
        stoneGraph.addPoint(1555, 1f);

        stonePocketGraph = new OreGraph();
        stonePocketGraph.addPoint(50, 0f);
        stonePocketGraph.addPoint(300, 0.00025f);

        copperGraph = new OreGraph();
        copperGraph.addPoint(10, 0.0145f);
        copperGraph.addPoint(100, 0.0145f);
        copperGraph.addPoint(300, 0.0145f);
        copperGraph.addPoint(400, 0f);

        ironGraph = new OreGraph();
        ironGraph.addPoint(149, 0f);
        ironGraph.addPoint(150, 0.0025f);
        ironGraph.addPoint(250, 0.003f);
        ironGraph.addPoint(300, 0.004f);
        ironGraph.addPoint(325, 0.006f);
        ironGraph.addPoint(600, 0.006f);
        ironGraph.addPoint(650, 0f);

        goldGraph = new OreGraph();
        goldGraph.addPoint(450, 0f);
        goldGraph.addPoint(600, 0.00225f);
        goldGraph.addPoint(700, 0.00425f);
        goldGraph.addPoint(900, 0.00525f);
        goldGraph.addPoint(1000, 0f);

        cobaltGraph = new OreGraph();
        cobaltGraph.addPoint(800, 0f);
        cobaltGraph.addPoint(900, 0.0005f);
        cobaltGraph.addPoint(1000, 0.005f);
        cobaltGraph.addPoint(1300, 0.005f);
        cobaltGraph.addPoint(1400, 0f);

        rainbowGraph = new OreGraph();
        rainbowGraph.addPoint(1200, 0f);
        rainbowGraph.addPoint(1300, 0.00125f);
        rainbowGraph.addPoint(1400, 0.01f);
        rainbowGraph.addPoint(1499, 0.01f);
        rainbowGraph.addPoint(1500, 0f);

        coreoniumGraph = new OreGraph();
        coreoniumGraph.addPoint(1514, 0f);
        coreoniumGraph.addPoint(1515, 1f);
        coreoniumGraph.addPoint(1555, 1f);
        coreoniumGraph.addPoint(1556, 0f);

        gemGraph = new OreGraph();
        gemGraph.addPoint(309, 0f);
        gemGraph.addPoint(310, 0.0001f);
        gemGraph.addPoint(1500, 0.0001f);

        rockGraph = new OreGraph();
        rockGraph.addPoint(10, 0f);
        rockGraph.addPoint(250, 0.0075f);
        rockGraph.addPoint(300, 0.0075f);
        // Points from rows 301 to 306 form a spike peaking at 0.5, which gives a dense rock band
        // just below where stoneGraph reaches 1.
        rockGraph.addPoint(301, 0.25f);
        rockGraph.addPoint(302, 0.1f);
        rockGraph.addPoint(303, 0.2f);
        rockGraph.addPoint(304, 0.5f);
        rockGraph.addPoint(305, 0.2f);
        rockGraph.addPoint(306, 0.1f);
        rockGraph.addPoint(307, 0.0075f);
        rockGraph.addPoint(1495, 0.01f);
        // Points of 1 across rows 1500..1515 and 1555..1565 make nearly every cell there a rock
        // hit, and generateRock turns most of those cells into boulders.
        rockGraph.addPoint(1500, 1f);
        rockGraph.addPoint(1515, 1f);
        rockGraph.addPoint(1520, 0f);
        rockGraph.addPoint(1550, 0f);
        rockGraph.addPoint(1555, 1f);
        rockGraph.addPoint(1560, 1f);
        rockGraph.addPoint(1565, 1f);
        rockGraph.addPoint(1570, 0f);

        turretGraph = new OreGraph();
        turretGraph.addPoint(350, 0f);
        turretGraph.addPoint(351, 0.00075f);
        turretGraph.addPoint(1500, 0.001f);

        alienHiveGraph = new OreGraph();
        alienHiveGraph.addPoint(99, 0f);
        alienHiveGraph.addPoint(100, 0.0015f);
        alienHiveGraph.addPoint(250, 0.0015f);
        alienHiveGraph.addPoint(450, 0.0015f);
        alienHiveGraph.addPoint(1500, 0.0015f);

        mineGraph = new OreGraph();
        mineGraph.addPoint(599, 0f);
        mineGraph.addPoint(600, 0.0025f);
        mineGraph.addPoint(1375, 0.0025f);
        // Between points of 0.0025, the mine chance spikes to 0.1 at row 1380.
        mineGraph.addPoint(1380, 0.1f);
        mineGraph.addPoint(1385, 0.0025f);
        mineGraph.addPoint(1500, 0.0025f);

        geodeGraph = new OreGraph();
        geodeGraph.addPoint(349, 0f);
        geodeGraph.addPoint(350, 0.000005f);
        geodeGraph.addPoint(1475, 0.00001f);

        //generate level
        powerupGraph = new OreGraph();
        powerupGraph.addPoint(9, 0f);
        powerupGraph.addPoint(10, 0.00125f);
        powerupGraph.addPoint(1500, 0.00125f);

        // Allocated only here, so worldNum is null until Awake runs.
        worldNum = new byte[width, depth];

        //a to width - 25 to leave playfield, so no extra ifs needed (otherwise we must setup a pillar for the playfield edge too)
        for (int a = 25; a < width - 25; a++)
        {
            // Row 0 is skipped because the bedrock row is written last.
            for (int b = 1; b < depth; b++)
            {
                //depth map smoothing at the bottom of the map
                int c;
                // From row 1500 on, the stone graph is sampled at a remapped value. Mathf.Lerp
                // clamps t, so rows 1500..1562 all read 1494, and deeper rows fall back toward 0.
                // For example, row 1600 gives t = 38/89 and c = 856. The stone-pocket call below
                // still gets the real row.
                if (b < 1500) { c = b; }
                else { c = (int)Mathf.Lerp(1494f, 0f, (b - 1562f) / 89f); }

                //generate basic terrain with ores
                generateBasicBlock(stoneGraph, 9, 9, a, b, c);
                generateStonePocket(a, b, b); //add static pockets of stone
            }
        }

        //blocks function differently to the first nested for loop
        for (int a = 25; a < width - 25; a++)
        {
            for (int b = 1; b < depth - 5; b++)
            {
                //depth map smoothing at the bottom of the map
                int c;
                // The ore pass keeps c equal to the row down to row 1570, so the deep rock and
                // coreonium bands are sampled directly. From row 1571 on it remaps, e.g. 1571
                // gives 1494 × 80/89 ≈ 1342. The loop ends at row 1645, so the last five rows get
                // nothing here.
                if (b < 1561 + 10) { c = b; }
                else { c = (int)Mathf.Lerp(1494f, 0f, (b - 1562f) / 89f); }

                //generate basic terrain with ores
                generateCopper(a, b, c);
                // Copper is tried first at each cell, and iron skips cells holding copper ids 4 or
                // 12, so a cell that copper claims stays copper. Copper in turn skips iron ids 2
                // and 13 left by earlier iron pockets.
                generateIron(a, b, c);
                generateGold(a, b, c);
                generateCobalt(a, b, c);
                generateRainbow(a, b, c);
                generateGem(a, b, c);

                //powerups in the appropriate layers
                generateBasicBlock(coreoniumGraph, 14, 14, a, b, c);
                // Rock runs after the ores and can replace them. It only recognises stone as id 9,
                // so ore cells are judged by their row alone.
                generateRock(a, b, c);
                // Each Random.value below is a new draw, and a later hit overrides an earlier one.
                // The id is therefore 26 with chance 0.005, 23 with about 0.199, 21 with about
                // 0.159 and 22 with about 0.637. Dirt and stone cells get the same id.
                byte powerupGen = 22;
                if (Random.value < 0.2f) powerupGen = 21;
                if (Random.value < 0.2f) powerupGen = 23;
                if (Random.value < 0.005f) powerupGen = 26;
                generateBasicBlock(powerupGraph, powerupGen, powerupGen, a, b, c);

                //enemies
                if (b < 1561)
                {
                    // Hive placement stops at row 1561. Rows from 1571 on remap to values below
                    // 1494, where the hive graph's points hold a nonzero chance.
                    generateBasicBlock(alienHiveGraph, 10, 10, a, b, c);
                }
                // Turrets and mines have no row limit, so they can appear again in the remapped
                // bottom rows.
                generateBasicBlock(turretGraph, 8, 8, a, b, c);
                generateBasicBlock(mineGraph, 16, 16, a, b, c);
            }
        }

        //geode placement
        for (int a = 0; a < 5; a++)
        {
            // Five geodes are centred at least 25 columns in from each side, between row 330 and
            // about row 1430. A geode reaches no further from its centre than its shell count, and
            // this margin keeps expandShell's neighbour reads, which have no bounds checks, inside
            // the array.
            generateGeode(25 + (int)(Random.value * (width - 50f)), 330 + (int)(Random.value * 1100));
        }

        //boost line
        for (int a = 0; a < 10; a++)
        {
            // Ten boost lines share the same column range and start between rows 330 and about
            // 1330. The longest line spans 90 rows, so every line ends well above the bottom row.
            generateBoostLine(25 + (int)(Random.value * (width - 50f)), 330 + (int)(Random.value * 1000));
        }

        //build walls
        for (int a = 1; a < depth; a++)
        {
            // Walls are written after every generator, so any pocket, walk or noodle that spilled
            // into the outer 25 columns is replaced with id 25.
            for (int b = 0; b < 25; b++)
            {
                worldNum[b, a] = 25;
            }
            for (int b = width - 25; b < width; b++)
            {
                worldNum[b, a] = 25;
            }
        }
        // The step is 8 plus int(Random.value × 5), so id 8 blocks land about every 8 to 12
        // columns along rows 315 and 1507, starting at column 28. Id 8 is also the id the turret
        // graph places.
        for (int a = 28; a < width - 26; a += 8 + (int)(Random.value * 5))
        {
            worldNum[a, 315] = 8;
            worldNum[a, 1507] = 8;
        }

        //build bedrock
        for (int a = 0; a < width; a++)
        {
            // Row 0 is written after every generator, so even an upgrade block that placeSizeAbove
            // put in row 0 is replaced here.
            worldNum[a, 0] = 1;
        }

        //build bottom
        for (int a = 0; a < width; a++)
        {
            // Row 1650 is the last row (depth − 1). The stone pass may have written to it, and
            // this loop overwrites it with id 15.
            worldNum[a, 1650] = 15;
        }

        //firstRun boost ore pocket
        if (Properties.data.savedData.firstRun)
        {
            // The flag is cleared and saved before generating, so later runs skip this block.
            Properties.data.savedData.firstRun = false;
            Properties.data.save();

            // The RNG state is saved, seeded with a fixed value for the pocket and then restored.
            // This gives the pocket the same shape on every first run, while later draws continue
            // the world's own sequence.
            Random.State oldState = Random.state;
            Random.InitState(123456);
            // This is a copper pocket (ids 4 and 12) at column 100, row 15, with chance 0.9
            // decaying by 0.1, so it reaches roughly nine cells from its centre.
            generateOrePocket(100, 15, 4, 12, 0.9f, 0.1f);
            Random.state = oldState;
        }
    }

    private void generateBoostLine(int x, int y)
    {
        // Random.Range with int arguments excludes its upper bound, so a line has 10 to 19 blocks.
        int totalBlocks = Random.Range(10, 20);

        for (int a = 0; a < totalBlocks; a++)
        {
            // Writes id 22 every fifth row going down, overwriting whatever is there, without
            // bounds checks. The callers' start rows keep the line inside the grid.
            worldNum[x, y] = 22;
            y += 5;
        }
    }

    private void generateGem(int x, int y, int yGraph)
    {
        // On a hit, a gem pocket grows with id 19 for both dirt and stone.
        if (Random.value < gemGraph.f(yGraph))
        {
            if (Random.value < 1.5f)
            {
                // The chance of 0.65 falls to 0.1 for the second ring and below zero for the
                // third, so a gem pocket reaches at most two cells from its origin.
                generateOrePocket(x, y, 19, 19, 0.65f, 0.55f);
            }
            else
            {
                worldNum[x, y] = 19;
            }
        }
    }

    private void generateRock(int x, int y, int yGraph)
    {
        if (Random.value < rockGraph.f(yGraph))
        {
            // In stone, or in rows 301..1555, 5% of hits become boulder 17 and the rest become 11.
            if (worldNum[x, y] == 9 || (y > 300 && y <= 1555))
            {
                if (Random.value < 0.05f) { worldNum[x, y] = 17; }
                else { worldNum[x, y] = 11; }
            }
            else if (Random.value < Mathf.Lerp(0.01f, 0.1f, (y - 300) / 1000f))
            {
                // This branch covers non-stone cells in rows up to 300 or below 1555. Because Lerp
                // clamps t, the chance of id 24 is 0.01 in shallow rows and 0.1 below 1555; for
                // example, row 1600 gives t = 1.3, which is clamped to 1.
                worldNum[x, y] = 24;
            }
            else
            {
                worldNum[x, y] = 3;
            }

            //layer 1.5 boulder spam
            float boulderSpamChance = Mathf.Lerp(0.1f, 0.25f, (y - 900) / 200f);
            // Lerp gives 0.1 at row 900, rising to 0.25 at row 1100 (row 1000 gives 0.175). Rows
            // 1101..1199 are forced to 1, and the clamped 0.25 applies from 1200 to 1299.
            if (y > 1100 && y < 1200) { boulderSpamChance = 1f; }

            if ((y > 900 && y < 1300) && Random.value < boulderSpamChance)
            {
                // Random.Range(5, 10) is drawn again at every loop test, so the run length varies.
                // The run walks left from x, turning stone 9 or rock 11 into boulder 17. Here x is
                // at least 25 and z at most 8, so x − z stays inside the grid.
                for (int z = 0; z < Random.Range(5, 10); z++)
                {
                    if (worldNum[x - z, y] == 9 || worldNum[x - z, y] == 11)
                    {
                        worldNum[x - z, y] = 17;
                    }
                }
            }

            //layer 2 and 3 boulders
            if ((y >= 1500 && y <= 1515) && Random.value < 0.8f) { worldNum[x, y] = 17; }
            // In rows 1500..1515 and 1555..1570, most rock hits end as boulder 17, overriding the
            // choice made above.
            if ((y >= 1555 && y <= 1570) && Random.value < 0.9f) { worldNum[x, y] = 17; }
        }
    }

    private void generateStonePocket(int x, int y, int yGraph)
    {
        if (Random.value < stonePocketGraph.f(yGraph))
        {
            // Uses the real row, not the remapped value. The spread starts at 1 and decays by 0.05
            // − 0.017·y/300. Row 50 gives about 0.047 (roughly 21 rings), and row 300 gives 0.033
            // (about 30 rings), so deeper pockets grow larger.
            generateOrePocket(x, y, 9, 9, 1f, 0.017f - (y / 300f) * 0.017f + 0.033f);
        }
    }

    private void generateGeodeFromGraph(int x, int y, int yGraph)
    {
        // Places a geode at this cell when geodeGraph's chance at yGraph hits.
        if (Random.value < geodeGraph.f(yGraph))
        {
            generateGeode(x, y);
        }
    }

    /// <summary>
    /// Grows shells outward from the centre, using id 18 to mark claimed cells. It then paints the
    /// inner shells 255 and decorates one ring with 20 and 19, while the two outermost shells keep
    /// id 18. totalShells is 13 plus up to about 10. For example, with 13 shells, the centre and
    /// shells 0..10 become the 255 interior, shell 10 is also the decorated ring, and shells 11 and
    /// 12 stay 18.
    /// </summary>
    public void generateGeode(int x, int y)
    {
        HashSet<Point> lastShell = new HashSet<Point>();
        lastShell.Add(new Point(x, y));
        worldNum[x, y] = 18;

        // geodeShell refers to the same set as the first lastShell, so the centre stays in it
        // while UnionWith adds each inner shell.
        HashSet<Point> geodeShell = lastShell;

        HashSet<Point> nextOuterShell = new HashSet<Point>();

        int totalShells = 13 + (int)(Random.value * 10);
        int skippingShells = 2;

        for (int a = 0; a < totalShells; a++)
        {
            // Shells 0..2 spread from every point, and the middle shells spread from about one
            // point in ten; the other points stay on the shell for a later round. The
            // second-to-last shell spreads from every point, and the last from half.
            if (a == totalShells - 1) { lastShell = expandShell(lastShell, 0.5f); }
            else if (a < 3 || a >= totalShells - skippingShells) { lastShell = expandShell(lastShell, 1f); }
            else { lastShell = expandShell(lastShell, 0.1f); }

            // Only shells up to totalShells − 3 join the interior. The last two remain as the 18
            // marks that expandShell wrote.
            if (a <= totalShells - 1 - skippingShells)
            {
                geodeShell.UnionWith(lastShell);
            }

            // The last interior shell is also kept as the ring to decorate.
            if (a == totalShells - 1 - skippingShells) { nextOuterShell = lastShell; }
        }

        foreach (Point point in geodeShell)
        {
            worldNum[point.x, point.y] = 255;
        }

        // Each ring cell becomes 20 with chance 0.5, or 19 with chance 0.375 (0.5 × 0.75), and
        // otherwise stays 255. A cell that becomes 19 also turns each 255 neighbour into 20 with
        // chance 0.5.
        foreach (Point point in nextOuterShell)
        {
            if (Random.value < 0.5f)
            {
                worldNum[point.x, point.y] = 20;
            }
            else if (Random.value < 0.75f)
            {
                worldNum[point.x, point.y] = 19;
                if (worldNum[point.x + 1, point.y] == 255 && Random.value < 0.5f) { worldNum[point.x + 1, point.y] = 20; }
                if (worldNum[point.x, point.y + 1] == 255 && Random.value < 0.5f) { worldNum[point.x, point.y + 1] = 20; }
                if (worldNum[point.x - 1, point.y] == 255 && Random.value < 0.5f) { worldNum[point.x - 1, point.y] = 20; }
                if (worldNum[point.x, point.y - 1] == 255 && Random.value < 0.5f) { worldNum[point.x, point.y - 1] = 20; }
            }
        }
    }

    /// <summary>
    /// Returns the next shell. A selected point claims each side neighbour that is not yet 18,
    /// whatever that neighbour held, marks it 18 and adds it. An unselected point is carried over
    /// while any neighbour is still unclaimed, so it can spread on a later call. Neighbour reads
    /// have no bounds checks, so callers must keep geodes away from the grid edge.
    /// </summary>
    private HashSet<Point> expandShell(HashSet<Point> shell, float spreadChance)
    {
        HashSet<Point> nextShell = new HashSet<Point>();

        foreach (Point point in shell)
        {
            if (Random.value <= spreadChance)
            {//spawn nodes and propogate shell

                if (worldNum[point.x + 1, point.y] != 18)
                {
                    nextShell.Add(new Point(point.x + 1, point.y));
                    worldNum[point.x + 1, point.y] = 18;
                }
                if (worldNum[point.x, point.y + 1] != 18)
                {
                    nextShell.Add(new Point(point.x, point.y + 1));
                    worldNum[point.x, point.y + 1] = 18;
                }
                if (worldNum[point.x - 1, point.y] != 18)
                {
                    nextShell.Add(new Point(point.x - 1, point.y));
                    worldNum[point.x - 1, point.y] = 18;
                }
                if (worldNum[point.x, point.y - 1] != 18)
                {
                    nextShell.Add(new Point(point.x, point.y - 1));
                    worldNum[point.x, point.y - 1] = 18;
                }
            }
            else
            {//point was not selected for expansion, might still need to be stuck on shell
                if (worldNum[point.x + 1, point.y] != 18 || worldNum[point.x, point.y + 1] != 18 || worldNum[point.x - 1, point.y] != 18 || worldNum[point.x, point.y - 1] != 18)
                {
                    nextShell.Add(point);
                }
            }
        }

        return nextShell;
    }

    /// <summary>
    /// Starts at a pocket cell and walks up at most 50 rows, stopping at the first empty (0) or
    /// stone (9) cell, where it places upgrade block 26. If no such cell turns up, the final cell
    /// is neither 0 nor 9, and nothing is placed.
    /// </summary>
    private void placeSizeAbove(int x, int y)
    {
        int safety = 50;

        //shift up through ore veins and stone pockets, but not through stone blocks or empty space
        while (y >= 0 && safety > 0)
        {
            if (worldNum[x, y] == 0 || worldNum[x, y] == 9) { break; }
            y--;
            safety--;
        }

        if (worldNum[x, y] == 0 || worldNum[x, y] == 9)
        {
            worldNum[x, y] = 26; //upgrade block
        }
    }

    /// <summary>
    /// Only fires on cells not holding iron ids 2 or 13.
    /// </summary>
    void generateCopper(int x, int y, int yGraph)
    {
        if (Random.value < copperGraph.f(yGraph) && worldNum[x, y] != 2 && worldNum[x, y] != 13)
        {
            // In 75% of hits, a pocket with ids 4 (dirt) and 12 (stone) is grown. Large pockets
            // (1%) use chance 0.9 decaying by 0.05, about 18 rings; medium ones (10% of the rest)
            // use 0.8 by 0.25, four rings; small ones use 0.5 by 0.35, two rings. The other 25% of
            // hits set one block, using the same stone test as generateOrePocket.
            if (Random.value < 0.75f)
            {
                if (Random.value < 0.01f)
                {
                    // The oblong form passes scale (1, 0.25), so spreading up and down happens at
                    // a quarter of the chance and the pocket stretches sideways.
                    if (Random.value < 0.5f) { generateOrePocket(x, y, 4, 12, 0.9f, 0.05f); } //circlish
                    else { generateOrePocket(x, y, new Vector2(1f, 0.25f), 4, 12, 0.8f, 0.05f); } //oblong

                    // An upgrade block is placed above one large pocket in four and one medium
                    // pocket in a hundred; small copper pockets never get one.
                    if (Random.value < 0.25f) { placeSizeAbove(x, y); }
                }
                else if (Random.value < 0.1f)
                {
                    generateOrePocket(x, y, 4, 12, 0.8f, 0.25f);

                    if (Random.value < 0.01f) { placeSizeAbove(x, y); }
                }
                else
                {
                    generateOrePocket(x, y, 4, 12, 0.5f, 0.35f);
                }
            }
            else if (worldNum[x, y] == 9 || (worldNum[x, y] != 0 && y > 305 && y < 1500))
            {
                worldNum[x, y] = 12;
            }
            else
            {
                worldNum[x, y] = 4;
            }
        }
    }

    void generateIron(int x, int y, int yGraph)
    {
        // Iron mirrors copper with ids 2 and 13 and skips copper cells. In rows 125..250, 7.5% of
        // hits grow tall, narrow pockets: scale 0.5 sideways, chance 0.75 decaying by 0.0125, up
        // to about 60 rings. The other hits in those rows set single blocks. Other rows use a
        // 37.5% pocket branch, with upgrade-block chances of 25%, 12.5% and 2.5% by pocket size.
        if (Random.value < ironGraph.f(yGraph) && worldNum[x, y] != 4 && worldNum[x, y] != 12)
        {
            if (y >= 125 && y <= 250)
            {
                if (Random.value < 0.075)
                {
                    generateOrePocket(x, y, new Vector2(0.5f, 1f), 2, 13, 0.75f, 0.0125f);
                }
                else if (worldNum[x, y] == 9 || (worldNum[x, y] != 0 && y > 305 && y < 1500))
                {
                    worldNum[x, y] = 13;
                }
                else
                {
                    worldNum[x, y] = 2;
                }
            }
            else
            {
                if (Random.value < 0.375f)
                {
                    Vector2 smallVeins = new Vector2(0.5f, 1f);

                    if (Random.value < 0.035f)
                    {
                        if (Random.value < 0.5f) { generateOrePocket(x, y, 2, 13, 0.9f, 0.05f); } //circlish
                        else { generateOrePocket(x, y, new Vector2(1f, 0.25f), 2, 13, 0.8f, 0.05f); } //oblong

                        if (Random.value < 0.25f) { placeSizeAbove(x, y); }
                    }
                    else if (Random.value < 0.1f)
                    {
                        generateOrePocket(x, y, smallVeins, 2, 13, 0.9f, 0.0625f);

                        if (Random.value < 0.125f) { placeSizeAbove(x, y); }
                    }
                    else
                    {
                        generateOrePocket(x, y, smallVeins, 2, 13, 0.8f, 0.085f);

                        if (Random.value < 0.025f) { placeSizeAbove(x, y); }
                    }
                }
                else if (worldNum[x, y] == 9 || (worldNum[x, y] != 0 && y > 305 && y < 1500))
                {
                    worldNum[x, y] = 13;
                }
                else
                {
                    worldNum[x, y] = 2;
                }
            }
        }
    }

    void generateGold(int x, int y, int yGraph)
    {
        if (Random.value < goldGraph.f(yGraph))
        {
            if (Random.value < 0.6f)
            {
                // Gold uses one id, 6, for dirt and stone alike. Its small veins use scale (1,
                // 0.5), so they spread sideways more than up and down.
                Vector2 smallVeins = new Vector2(1f, 0.5f);

                // Every Random.value is a separate draw, so the chances compound. Of all gold
                // hits, 1.2% become large pockets, about 8.8% medium, about 50% small, and 40%
                // single blocks.
                if (Random.value < 0.02f)
                {
                    if (Random.value < 0.5f) { generateOrePocket(x, y, 6, 6, 0.9f, 0.05f); } //circlish
                    else { generateOrePocket(x, y, new Vector2(1f, 0.25f), 6, 6, 0.8f, 0.05f); } //oblong

                    if (Random.value < 0.25f) { placeSizeAbove(x, y); }
                }
                else if (Random.value < 0.15f)
                {
                    generateOrePocket(x, y, smallVeins, 6, 6, 0.9f, 0.075f);

                    if (Random.value < 0.125f) { placeSizeAbove(x, y); }
                }
                else
                {
                    generateOrePocket(x, y, smallVeins, 6, 6, 0.8f, 0.1f);

                    if (Random.value < 0.025f) { placeSizeAbove(x, y); }
                }
            }
            else
            {
                worldNum[x, y] = 6;
            }
        }
    }

    void generateCobalt(int x, int y, int yGraph)
    {
        // Cobalt (id 5) grows random walks instead of pockets. 75% of hits start a walk of
        // 100..149, 20..24 or 10..14 cells, split 1.5% / 10% / rest; the remaining hits set a
        // single block.
        if (Random.value < cobaltGraph.f(yGraph))
        {
            if (Random.value < 0.75f)
            {
                if (Random.value < 0.015f)
                {
                    generateOreWalk(x, y, -1, 5, 5, Random.Range(100, 150));

                    if (Random.value < 0.25f) { placeSizeAbove(x, y); }
                }
                else if (Random.value < 0.1f)
                {
                    generateOreWalk(x, y, -1, 5, 5, Random.Range(20, 25));

                    if (Random.value < 0.125f) { placeSizeAbove(x, y); }
                }
                else
                {
                    generateOreWalk(x, y, -1, 5, 5, Random.Range(10, 15));

                    if (Random.value < 0.025f) { placeSizeAbove(x, y); }
                }
            }
            else
            {
                worldNum[x, y] = 5;
            }
        }
    }

    void generateRainbow(int x, int y, int yGraph)
    {
        // Rainbow ore (id 7) grows noodles. Each pair of arguments is a maximum straight-run
        // length and a total budget of entry attempts: (15, 100), (7, 40) or (5, 15).
        if (Random.value < rainbowGraph.f(yGraph))
        {
            if (Random.value < 0.8f)
            {
                if (Random.value < 0.01f)
                {
                    generateOreNoodle(x, y, 7, 7, 15, 100);

                    if (Random.value < 0.25f) { placeSizeAbove(x, y); }
                }
                else if (Random.value < 0.05f)
                {
                    generateOreNoodle(x, y, 7, 7, 7, 40);

                    if (Random.value < 0.125f) { placeSizeAbove(x, y); }
                }
                else
                {
                    generateOreNoodle(x, y, 7, 7, 5, 15);

                    if (Random.value < 0.025f) { placeSizeAbove(x, y); }
                }
            }
            else
            {
                worldNum[x, y] = 7;
            }
        }
    }

    /// <summary>
    /// Writes stoneId when the cell already holds stone 9 or the real row y lies in 301..1544, and
    /// dirtId otherwise. The layer test uses y even when the chance came from a remapped yGraph.
    /// With stoneGraph, both ids are 9, so the first pass writes plain stone.
    /// </summary>
    private void generateBasicBlock(OreGraph oreGraph, byte dirtId, byte stoneId, int x, int y, int yGraph)
    {
        //generate basic terrain with ores
        if (Random.value < oreGraph.f(yGraph))
        {
            if (worldNum[x, y] == 9 || (y > 300 && y < 1545))
            {
                worldNum[x, y] = stoneId;
            }
            else
            {
                worldNum[x, y] = dirtId;
            }
        }
    }

    /// <summary>
    /// Same as the scaled form with scale (1, 1), spreading equally in all four directions.
    /// </summary>
    private void generateOrePocket(int x, int y, byte dirtId, byte stoneId, float spreadChance, float spreadDecay)
    {
        generateOrePocket(x, y, new Vector2(1f, 1f), dirtId, stoneId, spreadChance, spreadDecay);
    }

    /// <summary>
    /// Recursive flood fill. It writes this cell, then tries right, down, left and up in that
    /// order, each with spreadChance times that axis's scale, and passes spreadChance − spreadDecay
    /// to the next call. For example, with 0.9 decaying by 0.1, ring k is entered with about 0.9 −
    /// 0.1k, so growth stops near the ninth ring.
    /// </summary>
    private void generateOrePocket(int x, int y, Vector2 scale, byte dirtId, byte stoneId, float spreadChance, float spreadDecay)
    {
        // Returns for cells outside columns 0..width−1 and rows 1..depth−2, and for cells that
        // already hold this ore. That second check acts as the visited mark that ends recursion
        // when branches meet.
        if (x < 0 || x >= width || y < 1 || y >= depth - 1 || worldNum[x, y] == dirtId || worldNum[x, y] == stoneId) { return; }

        // A cell counts as stone if it holds 9, or if it is non-empty in rows 306..1499. The
        // starting cell is overwritten whatever it holds, but spreading only enters cells holding
        // 0 or 9, so neighbouring ores and blocks stay intact.
        if (worldNum[x, y] == 9 || (worldNum[x, y] != 0 && y > 305 && y < 1500))
        {
            worldNum[x, y] = stoneId;
        }
        else
        {
            worldNum[x, y] = dirtId;
        }

        //recursion
        if (Random.value < spreadChance * scale.x && x + 1 < width)
        {
            if (worldNum[x + 1, y] == 0 || worldNum[x + 1, y] == 9)
            {
                generateOrePocket(x + 1, y, scale, dirtId, stoneId, spreadChance - spreadDecay, spreadDecay);
            }
        }
        if (Random.value < spreadChance * scale.y && y + 1 < depth)
        {
            if (worldNum[x, y + 1] == 0 || worldNum[x, y + 1] == 9)
            {
                generateOrePocket(x, y + 1, scale, dirtId, stoneId, spreadChance - spreadDecay, spreadDecay);
            }
        }
        if (Random.value < spreadChance * scale.x && x - 1 >= 0)
        {
            if (worldNum[x - 1, y] == 0 || worldNum[x - 1, y] == 9)
            {
                generateOrePocket(x - 1, y, scale, dirtId, stoneId, spreadChance - spreadDecay, spreadDecay);
            }
        }
        if (Random.value < spreadChance * scale.y && y - 1 >= 1)
        {
            if (worldNum[x, y - 1] == 0 || worldNum[x, y - 1] == 9)
            {
                generateOrePocket(x, y - 1, scale, dirtId, stoneId, spreadChance - spreadDecay, spreadDecay);
            }
        }
    }

    private void generateOreNoodle(int x, int y, byte dirtId, byte stoneId, int noodleBlocks, int blocks)
    {
        // Starts the noodle with direction −1 (none) and a shared budget of entry attempts.
        int remainingBlocks = blocks;
        generateOreNoodle(x, y, -1, dirtId, stoneId, noodleBlocks, noodleBlocks, ref remainingBlocks);
    }

    /// <summary>
    /// Direction codes are 0 right, 1 down (toward higher rows), 2 left and 3 up, and the noodle
    /// never turns straight back. Continuing in lastSpread's direction always happens and uses
    /// --noodleBlocks. A turn happens with chance 0.25 and resets the run to maxNoodleBlocks. The
    /// ref blocks budget is shared by the whole tree.
    /// </summary>
    private void generateOreNoodle(int x, int y, int lastSpread, byte dirtId, byte stoneId, int maxNoodleBlocks, int noodleBlocks, ref int blocks)
    {
        // Decremented before the checks, so calls that return immediately still use up budget.
        blocks--;

        // Entering a cell that already holds this ore ends that branch. The neighbour tests below
        // allow such cells, so looping back into the noodle only costs budget.
        if (blocks < 0 || noodleBlocks < 0 || x < 0 || x >= width || y < 1 || y >= depth || worldNum[x, y] == dirtId || worldNum[x, y] == stoneId) { return; }

        // Unlike generateOrePocket, only a 9 cell takes stoneId here, with no row test.
        if (worldNum[x, y] == 9) { worldNum[x, y] = stoneId; }
        else { worldNum[x, y] = dirtId; }

        if (lastSpread != 2 && x + 1 < width)
        {
            if (worldNum[x + 1, y] == 0 || worldNum[x + 1, y] == 9 || worldNum[x + 1, y] == dirtId || worldNum[x + 1, y] == stoneId)
            {
                if (lastSpread == 0 || lastSpread == -1)
                {
                    // The prefix decrement also lowers the local noodleBlocks, so at the start
                    // (−1) all four directions are taken with shrinking run budgets: starting from
                    // 5, they get 4, 3, 2 and 1.
                    generateOreNoodle(x + 1, y, 0, dirtId, stoneId, maxNoodleBlocks, --noodleBlocks, ref blocks);
                }
                else if (Random.value < 0.25f)
                {
                    generateOreNoodle(x + 1, y, 0, dirtId, stoneId, maxNoodleBlocks, maxNoodleBlocks, ref blocks);
                }
            }
        }
        if (lastSpread != 3 && y + 1 < depth)
        {
            if (worldNum[x, y + 1] == 0 || worldNum[x, y + 1] == 9 || worldNum[x, y + 1] == dirtId || worldNum[x, y + 1] == stoneId)
            {
                if (lastSpread == 1 || lastSpread == -1)
                {
                    generateOreNoodle(x, y + 1, 1, dirtId, stoneId, maxNoodleBlocks, --noodleBlocks, ref blocks);
                }
                else if (Random.value < 0.25f)
                {
                    generateOreNoodle(x, y + 1, 1, dirtId, stoneId, maxNoodleBlocks, maxNoodleBlocks, ref blocks);
                }
            }
        }
        if (lastSpread != 0 && x - 1 >= 0)
        {
            if (worldNum[x - 1, y] == 0 || worldNum[x - 1, y] == 9 || worldNum[x - 1, y] == dirtId || worldNum[x - 1, y] == stoneId)
            {
                if (lastSpread == 2 || lastSpread == -1)
                {
                    generateOreNoodle(x - 1, y, 2, dirtId, stoneId, maxNoodleBlocks, --noodleBlocks, ref blocks);
                }
                else if (Random.value < 0.25f)
                {
                    generateOreNoodle(x - 1, y, 2, dirtId, stoneId, maxNoodleBlocks, maxNoodleBlocks, ref blocks);
                }
            }
        }
        if (lastSpread != 1 && y - 1 >= 1)
        {
            if (worldNum[x, y - 1] == 0 || worldNum[x, y - 1] == 9 || worldNum[x, y - 1] == dirtId || worldNum[x, y - 1] == stoneId)
            {
                if (lastSpread == 3 || lastSpread == -1)
                {
                    generateOreNoodle(x, y - 1, 3, dirtId, stoneId, maxNoodleBlocks, --noodleBlocks, ref blocks);
                }
                else if (Random.value < 0.25f)
                {
                    generateOreNoodle(x, y - 1, 3, dirtId, stoneId, maxNoodleBlocks, maxNoodleBlocks, ref blocks);
                }
            }
        }
    }

    /// <summary>
    /// Single-path random walk, with the block count passed by value. Each step writes the cell,
    /// picks a direction with Random.Range(0, 4) and moves on if the neighbour is in range and
    /// holds 0, 9 or this ore. A blocked or off-grid neighbour ends the walk. Called with N, the
    /// walk writes up to N cells, counting revisits.
    /// </summary>
    private void generateOreWalk(int x, int y, int lastSpread, byte dirtId, byte stoneId, int blocks)
    {
        blocks--;

        if (blocks < 0 || x < 0 || x >= width || y < 1 || y >= depth) { return; }

        if (worldNum[x, y] == 9) { worldNum[x, y] = stoneId; }
        else { worldNum[x, y] = dirtId; }

        switch (Random.Range(0, 4))
        {
            case 0:
                // Picking the reverse of the last move rerolls at the same cell. Passing blocks +
                // 1 cancels the entry decrement, so a reroll costs nothing and just rewrites the
                // same cell.
                if (lastSpread == 2) { generateOreWalk(x, y, lastSpread, dirtId, stoneId, blocks + 1); }
                else if (x + 1 < width)
                {
                    if (worldNum[x + 1, y] == 0 || worldNum[x + 1, y] == 9 || worldNum[x + 1, y] == dirtId || worldNum[x + 1, y] == stoneId)
                    {
                        generateOreWalk(x + 1, y, 0, dirtId, stoneId, blocks);
                    }
                }
                break;
            case 1:
                if (lastSpread == 3) { generateOreWalk(x, y, lastSpread, dirtId, stoneId, blocks + 1); }
                else if (y + 1 < depth)
                {
                    if (worldNum[x, y + 1] == 0 || worldNum[x, y + 1] == 9 || worldNum[x, y + 1] == dirtId || worldNum[x, y + 1] == stoneId)
                    {
                        generateOreWalk(x, y + 1, 1, dirtId, stoneId, blocks);
                    }
                }
                break;
            case 2:
                if (lastSpread == 0) { generateOreWalk(x, y, lastSpread, dirtId, stoneId, blocks + 1); }
                else if (x - 1 >= 0)
                {
                    if (worldNum[x - 1, y] == 0 || worldNum[x - 1, y] == 9 || worldNum[x - 1, y] == dirtId || worldNum[x - 1, y] == stoneId)
                    {
                        generateOreWalk(x - 1, y, 2, dirtId, stoneId, blocks);
                    }
                }
                break;
            case 3:
                if (lastSpread == 1) { generateOreWalk(x, y, lastSpread, dirtId, stoneId, blocks + 1); }
                else if (y - 1 >= 1)
                {
                    if (worldNum[x, y - 1] == 0 || worldNum[x, y - 1] == 9 || worldNum[x, y - 1] == dirtId || worldNum[x, y - 1] == stoneId)
                    {
                        generateOreWalk(x, y - 1, 3, dirtId, stoneId, blocks);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns true only when both coordinates match.
    /// </summary>
    private bool comparePoints(Point p1, Point p2)
    {
        if (p1.x == p2.x && p1.y == p2.y) { return true; }

        return false;
    }

    /// <summary>
    /// Grid coordinate used as a HashSet key in the geode code. It has no Equals override, so it
    /// relies on the struct's default field-by-field equality.
    /// </summary>
    private struct Point
    {
        public int x;
        public int y;

        public Point(int xIn, int yIn)
        {
            x = xIn;
            y = yIn;
        }
    }
}
