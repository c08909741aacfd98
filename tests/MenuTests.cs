/*
 * Covers the main menu's save slots: each slot shows its save's day and money or Empty, delete
 * removes the file, and the privacy popup opens its link. Restarting a slot after day 1 resumes it
 * only if the tutorial popup was closed; otherwise the slot starts fresh at $4,000.
 */
using System.IO;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SlotsShowTheirSaveOrTheEmptyTextAndCanBeDeleted()
    {
        Play.start();
        Assert.StartsWith("nothing", Play.run("release"));
        // Starting slot 1 writes its save; back on the menu it shows day 1 and $4,000, while the
        // untouched slot 0 stays empty.
        Play.run("click Slot1 startGame 1", "load 0");
        string screen = Play.run("show");
        Assert.Contains("Day1: Day: 1", screen);
        Assert.Contains("Money1: $4,000", screen);
        Assert.Contains("Empty0: Empty", screen);
        // Deleting an empty slot has no effect, so the command reports nothing.
        Assert.StartsWith("nothing", Play.run("click Delete0 deleteSave 0"));

        Play.run("click Delete1 deleteSave 1");
        Assert.False(File.Exists(Path.Combine(Play.dir, "GameSave1.dat")));
        Assert.Contains("Empty1: Empty", Play.run("show"));
        Assert.StartsWith("nothing", Play.run("click Delete1 deleteSave 1"));

        Assert.EndsWith("opened https://privacy.example/privacy-policy/", Play.run("click Privacy openPrivacyPopup", "click PrivacyLink openURL"));
        Assert.Contains("Popup 3", Play.run("show"));
    }

    [Fact]
    public void ClosingTheTutorialKeepsTheSaveWhenTheSlotStartsAgain()
    {
        Play.start();
        Play.run("click Slot0 startGame 0", "wait 40", "click Continue loadScene 2");
        Assert.Contains("Popup7Text: Popup 7", Play.run("show"));
        long money = Play.save.money;
        Assert.True(money > 4000);

        Play.run("click Popup7 closePopup", "click Menu loadScene 0");
        // With the tutorial closed, the slot resumes at the upgrade screen, scene 2, keeping the
        // money earned on day 1.
        Assert.Contains("scene 2", Play.run("click Slot0 startGame 0"));
        Assert.Equal(1, Play.save.day);
        Assert.Equal(money, Play.save.money);
        Assert.DoesNotContain("Popup 7", Play.run("show"));
    }

    [Fact]
    public void ASlotPlayedWithoutFinishingTheTutorialStartsFresh()
    {
        Play.start();
        Play.run("click Slot0 startGame 0", "wait 40", "load 0");
        Assert.True(Play.save.money > 4000);

        Play.run("click Slot0 startGame 0");
        Assert.Equal(4000, Play.save.money);
        Assert.Equal(1, Play.save.day);
    }
}
