/*
 * Checks the rewarded-video offer: once the offer is due, Next Day shows popup 11, watching the
 * video starts day 3's run, where one hit on block id 19 pays 7500, and the run after it pays
 * 2500, a third as much.
 */
using UnityEngine;
using Xunit;

public class AdTests
{
    [Fact]
    public void AWatchedVideoPaysTripleOnTheNextRunOnly()
    {
        Play.toUpgradeScreen(true);
        // The offer waits for 300 s of play since the last one.
        Assert.Contains("scene 1", Play.run("click NextDay nextDay"));
        Play.run("load 2", "wait 300", "click NextDay nextDay");
        Assert.Contains("Popup11Text: Popup 11", Play.run("show"));

        Assert.Contains("scene 1", Play.run("click WatchVideo showVideoAd"));
        Assert.Equal(3, Play.save.day);
        Assert.Equal(7500, Play.pay(Play.blocks((103, 9, 19))[0]));

        Play.run("load 2", "click NextDay nextDay");
        Assert.Equal(2500, Play.pay(Play.blocks((103, 9, 19))[0]));
    }
}
