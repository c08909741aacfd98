/*
 * Checks the dig screen's pause menu: pausing stops time, the ship and both sounds; the mute and
 * FPS toggles zero the volumes, show an FPS readout and are stored in the save; resuming restarts
 * time and sound, and Leave returns to the menu.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
    [Fact]
    public void PauseStopsTimeAndSoundsAndTheMutesAreSaved()
    {
        Play.start();
        Play.run("click Slot0 startGame 0", "wait 1");
        AudioSource engine = GameObject.Find("EngineSound").GetComponent<AudioSource>();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(engine.isPlaying && music.isPlaying);

        Play.run("click Pause togglePause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(engine.isPlaying || music.isPlaying);
        Vector3 stopped = HeroManager.staticHero.transform.position;
        Play.run("wait 1");
        // With timeScale at 0, a one-second wait leaves the ship exactly where it stopped.
        Assert.Equal(stopped, HeroManager.staticHero.transform.position);

        Play.run("click MuteSound toggleMuteSound", "click MuteMusic togglleMuteMusic", "click ToggleFPS toggleFPS");
        Assert.Equal(0, engine.volume);
        Assert.Equal(0, GameObject.Find("MainAudio").GetComponent<AudioSource>().volume);
        Assert.Equal(0, music.volume);
        Assert.Contains("FPS: 50 FPS", Play.run("show"));
        // Loading the save file again shows that the mute flags were written to disk, not only
        // held in memory.
        Properties.data.load();
        Assert.True(Play.save.muteSound && Play.save.muteMusic);

        Play.run("click Resume unPause");
        Assert.Equal(1, Time.timeScale);
        Assert.True(engine.isPlaying && music.isPlaying);

        Play.run("click Pause togglePause");
        Assert.Contains("scene 0", Play.run("click Leave loadScene 0"));
    }
}
