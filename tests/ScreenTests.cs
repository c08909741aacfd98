/*
 * Checks screen-level behaviour: numbered popups replace one another and close without finishing
 * the tutorial, the money label follows the save's money, and the cost popup drifts down and fades
 * before it goes. UI sizes follow the Screen dimensions, and the benchmark scene spawns its
 * labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ScreenTests
{
    [Fact]
    public void NumberedPopupsOpenOneAtATimeAndClose()
    {
        Play.toUpgradeScreen(false);
        Assert.Contains("Popup 7", Play.run("show"));
        Play.run("click StatsInfo statsInfoButton");
        string screen = Play.run("show");
        Assert.Contains("Popup6Text: Popup 6", screen);
        Assert.DoesNotContain("Popup 7", screen);

        Play.run("click Popup6 closePopup");
        Assert.DoesNotContain("Popup", Play.run("show"));
        // Closing popup 6 does not mark the tutorial complete.
        Assert.False(Play.save.tutorialComplete);
    }

    [Fact]
    public void TheMoneyLabelFollowsTheMoneyAndTheCostPopupFadesAndGoes()
    {
        Play.toUpgradeScreen(true);
        Assert.Contains("Money: $4,000", Play.run("show"));
        Play.save.money = 1234567;
        // One 0.02 s step is enough for the label to pick up the new amount.
        Assert.Contains("Money: $1,234,567", Play.run("wait 0.02", "show"));

        Play.run("click MainTab1 activateButtonMain 1", "click Upgrade0-0 openUpgradeWindow", "click UpgradeWindow hullUpgradeHealthButton");
        MoneyPopupUI popup = Object.FindObjectOfType<MoneyPopupUI>();
        Vector3 start = popup.transform.position;
        Play.run("wait 0.75");
        Assert.True(popup.transform.position.y < start.y);
        // At 0.75 s the alpha is about half, and by 1.55 s the popup object is gone.
        Assert.InRange(popup.text.color.a, 0.4f, 0.6f);
        Play.run("wait 0.8");
        Assert.Null(Object.FindObjectOfType<MoneyPopupUI>());
    }

    [Fact]
    public void PartsShopEntriesAndTheBackgroundFitTheScreen()
    {
        Play.toUpgradeScreen(true);
        Screen.width = 720;
        Screen.height = 1280;
        Play.run("wait 0.02");
        // Grid item width is screen height times 0.104119: 1280 * 0.104119 ≈ 133.272.
        Assert.Equal(1280 * .104119f, ((RectTransform)Object.FindObjectOfType<GridItem>().transform).sizeDelta.x, 3);
        Play.run("click MainTab1 activateButtonMain 1");
        // At a width of 720, the research entry is 0.9 and 0.225 of that width: 648 by 162.
        Assert.Equal(new Vector2(648, 162), ((RectTransform)Object.FindObjectOfType<ResearchItem>().transform).sizeDelta);

        Play.run("load 1");
        // The background quad keeps a height of 50 and scales its width by the aspect ratio: 50 *
        // 720 / 1280 = 28.125.
        Assert.Equal(new Vector3(50 * 720f / 1280, 50, 1), Object.FindObjectOfType<ScreenQuadSizer>().transform.localScale);
    }

    [Fact]
    public void Benchmark03SpawnsItsLabels()
    {
        Play.start();
        Assert.StartsWith("nothing", Play.run("load 7"));
        string screen = Play.run("load 3", "show");
        // Scene 3 prints twelve label objects with the text "@", and every TextMeshPro in it has
        // font size 96.
        Assert.Equal(12, screen.Split('\n').Count(l => l == "New Game Object: @"));
        Assert.All(Object.FindObjectsOfType<TMPro.TextMeshPro>(), t => Assert.Equal(96, t.fontSize));
    }
}
