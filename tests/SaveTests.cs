/*
 * Round-trips a save file through Properties.data: values written with save() come back in a new
 * SaveData after load(). A file that cannot be read as a save is overwritten by a fresh one, which
 * shows the starting $4,000.
 */
using System.IO;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ASaveLoadedAgainKeepsMoneyDayPartsAndPlacedItems()
    {
        Play.start();
        Properties.data.saveFile = "GameSave2";
        Properties.data.load();
        SaveData written = Play.save;
        written.money = 123;
        written.day = 7;
        written.staticGridItems[1][3].isUnlocked = true;
        written.staticGridItems[1][3].inventory = 2;
        written.placedItems.Add(new SavedItem(0.5f, 0.5f, 1, 3));
        Properties.data.save();

        Properties.data.load();
        Assert.NotSame(written, Play.save);
        Assert.Equal(123, Play.save.money);
        Assert.Equal(7, Play.save.day);
        Assert.True(Play.save.staticGridItems[1][3].isUnlocked);
        Assert.Equal(2, Play.save.staticGridItems[1][3].inventory);
        // Five placed items: the four a fresh save starts with, plus the added one at index 4.
        Assert.Equal(5, Play.save.placedItems.Count);
        Assert.Equal(3, Play.save.placedItems[4].tier);
        // A fresh save's grid is 3 wide, matching the 3x3 hull.
        Assert.Equal(3, Play.save.grid.GetLength(0));
    }

    [Fact]
    public void ACorruptSaveIsReplacedByAFreshOne()
    {
        Play.start();
        string file = Path.Combine(Play.dir, "GameSave0.dat");
        File.WriteAllText(file, "not a save");
        Play.run("load 0");
        Assert.Contains("Money0: $4,000", Play.run("show"));
        Assert.NotEqual("not a save", File.ReadAllText(file));
    }
}
