/*
 * Drives the in-run UI: the pause menu, the FPS display, sound and music muting, the game-over
 * menu and scene changes. Pausing sets Time.timeScale to 0 and pauses the engine and music
 * sources; unpausing restores both. Start calls unPause so every run begins at normal speed. The
 * mute choices are stored in savedData and saved at once. updateSoundSettings applies them to the
 * volumes and button sprites at Start and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UIMangerGame : MonoBehaviour {
    public GameObject pauseMenu, fps, canvas, loading, pauseButton, boostButton, deathMenu;
    public Text gameOverText, daysCompleteText, depthReachedText, moneyText;
    public AudioSource engine, music, mainAudio;

    
    bool paused;
    bool showingFPS;

    public Sprite[] soundSprites;
    public Image[] soundButtons;

    GameObject UIHolder;

    void Awake() {

        // The canvas is switched on in Awake, so it is active before any Start runs.
        canvas.SetActive(true);
        UIHolder = GameObject.Find("UIHolder");
    }

	// Use this for initialization
	void Start () {
        updateSoundSettings();
        unPause();
	}
	
    /// <summary>
    /// endState 0 means the ship broke (red), 1 means it ran out of energy (cyan), and any other
    /// value is a win (green). The win text depends on hasBeatGame, which is only read here. The
    /// pause and boost buttons are hidden, and the summary is filled from HeroManager.staticHero.
    /// </summary>
    public void gameOver(int endState) {
        deathMenu.SetActive(true);
        pauseButton.SetActive(false);
        boostButton.SetActive(false);
        if (endState == 0) {
            gameOverText.text = "Ship is Broken";
            gameOverText.color = new Color(203.0f / 255.0f, 9.0f / 255.0f, 0.0f / 255.0f);
        }
        else if (endState == 1) {
            gameOverText.text = "Out of Energy";
            gameOverText.color = new Color(0.0f / 255.0f, 217.0f / 255.0f, 220.0f / 255.0f);
        }
        else {
            if (!Properties.data.savedData.hasBeatGame)
            {
                gameOverText.text = "YOU'RE WINNER!";
            }
            else {
                gameOverText.text = "YOU WIN!";
            }
            gameOverText.color = new Color(0.0f / 255.0f, 255.0f / 255.0f, 0.0f / 255.0f);
        }
        daysCompleteText.text = "Day " + Properties.data.savedData.day + " Complete";
        moneyText.text = "$" + Utility.numToWordFull(HeroManager.staticHero.moneyFromRun);
        depthReachedText.text = HeroManager.staticHero.depthString;
    }

    public void loadScene(int sceneId)
    {
        // The ship material is reset before the scene changes.
        HeroManager.staticHero.resetShipMaterial();
        loading.SetActive(true);
        SceneManager.LoadScene(sceneId);
    }

    public void togglePause()
    {
        // pause and unPause set paused themselves as well, so calling them directly keeps the
        // toggle in step.
        paused = !paused;
        if(paused)
        {
            pause();
        }
        else {
            unPause();
        }
    }

    public void pause() {
        paused = true;
        // A time scale of 0 stops time-scaled movement. AudioSource.Pause keeps the playback
        // position, which UnPause resumes from.
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
        engine.Pause();
        music.Pause();
    }

    public void unPause() {
        paused = false;
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        engine.UnPause();
        music.UnPause();
    }

    public void toggleFPS()
    {
        showingFPS = !showingFPS;
        if (showingFPS)
        {
            fps.SetActive(true);
        }
        else {
            fps.SetActive(false);
        }
    }

    public void toggleMuteSound() {
        Properties.data.savedData.muteSound = !Properties.data.savedData.muteSound;
        Properties.data.save();
        updateSoundSettings();
    }

    public void togglleMuteMusic() {
        Properties.data.savedData.muteMusic = !Properties.data.savedData.muteMusic;
        Properties.data.save();
        updateSoundSettings();
    }

    /// <summary>
    /// Muting sound silences mainAudio and engine; muting music silences only music. soundSprites
    /// holds four images in order: sound on, sound muted, music on, music muted. soundButtons[0] is
    /// the sound button and soundButtons[1] the music button.
    /// </summary>
    void updateSoundSettings() {
        if (Properties.data.savedData.muteSound) {
            mainAudio.volume = 0;
            engine.volume = 0;
        }
        else {
            mainAudio.volume = 1;
            engine.volume = 1;
        }
        if (Properties.data.savedData.muteMusic) {
            music.volume = 0;
        }
        else {
            music.volume = 1;
        }

        if (Properties.data.savedData.muteSound) {
            soundButtons[0].sprite = soundSprites[1];
        }
        else {
            soundButtons[0].sprite = soundSprites[0];
        }
        if (Properties.data.savedData.muteMusic) {
            soundButtons[1].sprite = soundSprites[3];
        }
        else {
            soundButtons[1].sprite = soundSprites[2];
        }

    }
}
