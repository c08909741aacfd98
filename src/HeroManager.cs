/*
 * Runs the player's digging vehicle for a single run. Start loads upgrade stats from saved data
 * and builds the hull, drill and booster objects. Each FixedUpdate then steers toward the touch or
 * mouse point, accelerates, counts down the boost, power-up and size timers, and tells the world
 * loader when depth or column changes. blockHit applies each struck block's effect on speed,
 * health, energy and money. Health and energy change through setHealth and setEnergy, which clamp
 * the value, redraw the bars and call gameOver at zero. gameOver sets dead, which stops boosting,
 * steering and velocity writes, and deadPopup later passes the end state to the UI; past depth
 * 1600 a scripted end sequence takes over steering and ends in a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake so other scripts can reach the hero through the class; if two instances wake,
    /// the later one wins.
    /// </summary>
    public static HeroManager staticHero;
    /// <summary>
    /// Indexed by fixed positions throughout this class, up to index 14, so the array must hold at
    /// least 15 clips.
    /// </summary>
    public AudioClip[] audioClips;
    /// <summary>
    /// Indexed by the booster ids stored in the saved boosts array; hulls is indexed by the saved
    /// selectedHull and drills by installedDrill.
    /// </summary>
    public GameObject[] boosters;
    public GameObject[] hulls;
    public GameObject[] drills;
    public WorldLoader worldLoader;
    public Camera cam;
    public RectTransform healthBar;
    public RectTransform energyBar;
    public Material lightMaterial;
    public Material lightMaterialSmooth;
    public Text moneyText;
    public UIMangerGame uiManager;
    public WorldGen worldGen;
    public Text depthText;
    public Text speedText;
    public Text boostText;
    public Material defaultDirtMaterial;
    public Material defaultBlockMaterial;
    public GameObject hardFloor;
    public GameObject boostButtonObject;
    public Button boostButton;
    public RectTransform depthMeter;
    public GameObject moneyPopupPrefab;
    public GameObject trash;
    public AudioSource audioSource;
    public GameObject healthPopupPrefab;
    public Material shipMaterial;
    public GameObject loading;
    public AudioSource engineAudioSource;
    public AudioSource boosterAudioSource;
    public GameObject pauseButton;
    public GameObject[] fireworkPrefabs;
    public GameObject fireworkHolder;

    /// <summary>
    /// Public and excluded from serialization; writes should go through setHealth so the bar and
    /// the death check stay in step.
    /// </summary>
    [System.NonSerialized]
    public float health;
    private float maxSpeed;
    private float acceleration;
    private float rotationSpeed;
    private float rotationRange;

    private float maxHealth;
    private float maxEnergy;
    private float maxLightRadius;
    /// <summary>
    /// Booster ids from saved data, fired from the last element toward the first, so boosts[Length
    /// - 1] is always the first one fired.
    /// </summary>
    private int[] boosts;

    /// <summary>
    /// Forward speed along the ship's -up axis, written into the rigidbody each physics step; block
    /// hits reduce it and FixedUpdate rebuilds it.
    /// </summary>
    private float speed;
    private float energy;
    private float lightRadius;
    [System.NonSerialized]
    public long moneyFromRun;
    private long moneyFromRunDisplayed;

    /// <summary>
    /// Whole units below y = 0, recomputed at the end of every FixedUpdate by truncating -y toward
    /// zero.
    /// </summary>
    [System.NonSerialized]
    public int depth;
    private int xPos;

    private bool underground;
    /// <summary>
    /// While haltedTime is non-zero, FixedUpdate pins speed to haltedSpeed and counts haltedTime
    /// down by 0.02 per step.
    /// </summary>
    private float haltedSpeed;
    private float haltedTime;
    /// <summary>
    /// Steering limit recomputed each step from height: 0 at y = 1, growing to the full
    /// rotationRange at y = -4.
    /// </summary>
    private float currentRotationRange;

    /// <summary>
    /// Number of boosters fired so far; it also serves as the offset from the end of boosts to the
    /// next booster.
    /// </summary>
    private int boostsUsed;

    private Rigidbody2D body;
    /// <summary>
    /// Set by speedTo. Zero means no fast travel is active; otherwise the saved old* stats are
    /// restored once depth reaches it.
    /// </summary>
    private float speedToDepth;
    private float oldMaxSpeed;
    private float oldAcceleration;
    private float oldMaxHealth;
    private bool touchIsValid;
    /// <summary>
    /// Remaining boost time, where 0 means no boost. It drops by 0.02 per FixedUpdate, so it reads
    /// as seconds only at a 0.02 s fixed step.
    /// </summary>
    private float boostTime;
    private GameObject booster;
    /// <summary>
    /// Set when the booster just fired differs from the next one or was the last, so the spent
    /// model is swapped when the boost ends.
    /// </summary>
    private bool shouldSwitchBooster;
    /// <summary>
    /// Extra speed that ramps up during a boost and returns to 0 when it ends.
    /// </summary>
    private float boostSpeedAdder;

    /// <summary>
    /// Set by OnTriggerStay2D and cleared by each laser damage tick, so damage repeats only while
    /// contact keeps being reported.
    /// </summary>
    private bool inLaser;

    /// <summary>
    /// Time of the last hit for the red flash in Update; 0 means no flash is running.
    /// </summary>
    private float damageStartTime;

    private bool engineAudioPlaying;
    private bool dead;
    /// <summary>
    /// Remaining time of the lightning speed power-up, counted down by 0.02 per physics step.
    /// </summary>
    private float speedPowerupTime;
    private Transform boosterConnection;
    /// <summary>
    /// sizeTime counts down the enlargement power-up; sizeIncrease is added to defaultSize to give
    /// the target that size eases toward.
    /// </summary>
    private float sizeTime;
    private float sizeIncrease;
    private float defaultSize;
    private float size;
    /// <summary>
    /// endSequenceStarted takes steering away past depth 1600; endSequenceEnding starts the final
    /// speed limiter past 1647.
    /// </summary>
    private bool endSequenceStarted;
    private bool endSequenceEnding;
    /// <summary>
    /// Makes sure the geode is generated at most once per run.
    /// </summary>
    private bool genGeodeThisRun;
    /// <summary>
    /// True only on a run where the shared counter reaches exactly 1 after this run's increment.
    /// </summary>
    private bool tripleMoney;

    /// <summary>
    /// Sentinel values that no real position produces, so the first FixedUpdate always registers a
    /// change and loads the world around the ship.
    /// </summary>
    private int lastDepth = -100000;
    private int lastxPos = -100000;
    /// <summary>
    /// Mirrors the depth label text, including the countdown shown during the end sequence.
    /// </summary>
    public string depthString = string.Empty;

    private EZCameraShake.CameraShakeInstance boostShake;
    private EZCameraShake.CameraShakeInstance engineShake;

    /// <summary>
    /// Per-ore mined counters, indices 0 to 5 in the order the ore branches of blockHit use them.
    /// </summary>
    private int[] ores = new int[6];


    // Use this for initialization
    void Awake()
    {
        staticHero = this;
        // timeScale persists across scene loads, so any value left from elsewhere would otherwise
        // carry into this run.
        Time.timeScale = 1;

        loading.SetActive(true);
        // Invoked by method name, so renaming hideLoading breaks the hide silently.
        Invoke("hideLoading", 0.25f);

        // Looks the music object up by name, which must exist in the scene or this throws.
        GameObject.Find("Music").GetComponent<AudioSource>().time = 0.21f;
    }

    void hideLoading()
    {
        loading.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // The counter goes up every run, and only the run that takes it to exactly 1 gets triple
        // money.
        AdManager.instance.tripleMoney++;
        if (AdManager.instance.tripleMoney == 1)
        {
            tripleMoney = true;
        }

        AdManager.instance.destroyBanner();
        // Ads are requested only after the tutorial has been completed.
        if (Properties.data.savedData.tutorialComplete)
        {
            AdManager.instance.requestDelayedBanner();
            AdManager.instance.requestInterstitialFiftyFifty();
        }

        maxSpeed = Properties.data.savedData.maxSpeed;
        acceleration = Properties.data.savedData.acceleration;
        rotationSpeed = Properties.data.savedData.rotationSpeed;
        rotationRange = Properties.data.savedData.rotationRange;
        // Caps the saved steering range just under 90 degrees.
        if (rotationRange > 89.999f)
        {
            rotationRange = 89.999f;
        }
        maxHealth = Properties.data.savedData.maxHealth;
        maxEnergy = Properties.data.savedData.maxEnergy;
        maxLightRadius = Properties.data.savedData.maxLightRadius;
        if (lightRadius > 25)
        {
            lightRadius = 25;
        }
        boosts = Properties.data.savedData.boosts;

        updateBoostText();

        // The booster attach point is the first grandchild of the spawned hull, so every hull
        // prefab needs that hierarchy.
        boosterConnection = Instantiate(hulls[Properties.data.savedData.selectedHull], GameObject.Find("HullConnection").transform).transform.GetChild(0).GetChild(0);

        // An installedDrill of -1 means no drill is fitted.
        if (Properties.data.savedData.installedDrill != -1)
        {
            Instantiate(drills[Properties.data.savedData.installedDrill], GameObject.Find("DrillConnection").transform);
        }

        if (boosts.Length != 0)
        {
            boostButtonObject.SetActive(true);
            // Shows the last id first, matching the order in which boost fires them.
            booster = Instantiate(boosters[boosts[boosts.Length - 1]], boosterConnection);
        }

        if (Properties.data.savedData.selectedHull == 5)
        {
            transform.localScale = new Vector3(1.5f, 1.5f, 1);
        }

        // Read after the hull scale is applied, so the size easing in FixedUpdate returns to that
        // scale.
        defaultSize = transform.localScale.x;
        size = defaultSize;

        shipMaterial.color = Color.white;

        // A ship with zero speed or acceleration cannot steer and lands on a solid floor;
        // FixedUpdate's same checks also keep it from going underground.
        if (maxSpeed == 0 || acceleration == 0)
        {
            rotationSpeed = 0;
            hardFloor.SetActive(true);
        } else
        {
            engineShake = EZCameraShake.CameraShaker.Instance.StartShake(0.1f, 2.5f, 0.1f);
        }

        body = GetComponent<Rigidbody2D>();
        // Starting downward push; gravity stays on until the ship first crosses y = 0.
        body.velocity = new Vector2(0, -10);
        setHealth(maxHealth);
        // Calling setEnergy above ground cannot end the run, because outOfEnergy fires only once
        // the ship is underground.
        setEnergy(maxEnergy);
        // The light starts dark and FixedUpdate widens it with depth.
        lightRadius = 0;
        Shader.SetGlobalFloat("_GlobalRadius", lightRadius);

        // Repeating invokes by name: the speed label updates at 10 Hz, saves happen every 2.5 s,
        // and laser damage is checked at 10 Hz.
        InvokeRepeating("updateSpeedText", 0, 0.1f);
        InvokeRepeating("autoSave", 0, 2.5f);

        InvokeRepeating("tickLaserDamage", 0, 0.1f);
    }

    /// <summary>
    /// Replaces the stats with preset 0 or preset 1 and refills health and energy to the new
    /// maxima; any other level changes nothing.
    /// </summary>
    void activateOpMode(int level)
    {
        if (level == 0)
        {
            maxSpeed = 3;
            acceleration = 125;
            rotationSpeed = 20;
            rotationRange = 45;
            maxHealth = 100;
            maxEnergy = 200;
            maxLightRadius = 12.5f;
            setHealth(maxHealth);
            setEnergy(maxEnergy);
        } else if (level == 1)
        {
            maxSpeed = 15;
            acceleration = 7500;
            rotationSpeed = 720;
            rotationRange = 90;
            maxHealth = 12500;
            maxEnergy = 1800;
            maxLightRadius = 25;
            setHealth(maxHealth);
            setEnergy(maxEnergy);
        }
    }

    /// <summary>
    /// Fast travel. It saves the current stats, sets huge speed and health, and stops 20 units
    /// short of the target. For example, speedTo(300) travels to depth 280, where FixedUpdate
    /// restores the saved stats.
    /// </summary>
    void speedTo(int newStartDepth)
    {
        lightRadius = maxLightRadius;
        Shader.SetGlobalFloat("_GlobalRadius", lightRadius);

        speedToDepth = newStartDepth - 20;
        oldMaxSpeed = maxSpeed;
        oldAcceleration = acceleration;
        oldMaxHealth = maxHealth;

        maxSpeed = 500;
        acceleration = 1000 * 1000;
        maxHealth = 100 * 1000;
        setHealth(maxHealth);
    }

    /// <summary>
    /// Shows the rigidbody's real velocity, so boosts and power-ups appear in the label even though
    /// speed does not include them.
    /// </summary>
    void updateSpeedText()
    {
        if (underground)
        {
            speedText.text = body.velocity.magnitude.ToString("0.0");
        }
    }
    void updateBoostText()
    {
        boostText.text = (boosts.Length - boostsUsed).ToString("0");
    }

    /// <summary>
    /// Each call fires the next booster once per press. Firing needs one left, no boost running,
    /// the ship underground and still alive.
    /// </summary>
    public void boost()
    {
        if (boostsUsed < boosts.Length && boostTime == 0 && underground && !dead)
        {
            // Boosters are taken from the end. With boosts {2, 2, 5}, the first press fires 5,
            // then 2 at index 1, then 2 at index 0.
            int firedBooster = boosts[boosts.Length - 1 - boostsUsed];
            boostsUsed++;
            updateBoostText();
            // Stays disabled until FixedUpdate ends the boost.
            boostButton.interactable = false;

            booster.transform.GetChild(0).gameObject.SetActive(true);

            // Tracing {2, 2, 5}: after 5 the next id is 2, so the model switches; after the first
            // 2 the next is also 2, so the model is reused; the last press hides the button.
            if (boostsUsed >= boosts.Length)
            {
                boostButtonObject.SetActive(false);
                shouldSwitchBooster = true;
            }
            else if (firedBooster != boosts[boosts.Length - 1 - boostsUsed] || boostsUsed >= boosts.Length)
            {
                shouldSwitchBooster = true;
            }

            // boostsUsed has already been incremented, so Length - boostsUsed is the index of the
            // booster just fired. Entries in group 4 are cast to Booster.
            boostTime = ((Booster)Properties.data.savedData.staticGridItems[4][boosts[boosts.Length - boostsUsed]]).boostTime.value;

            if (!Properties.data.savedData.muteSound)
            {
                boosterAudioSource.Play();
            }

            if (!dead)
            {
                boostShake = EZCameraShake.CameraShaker.Instance.StartShake(2.5f, 25f, 0.1f);
            }
        }
    }

    /// <summary>
    /// Invoked about 60 times a second once underground, so 0.16666 per tick drains roughly 10
    /// energy per second; the bar still refreshes after death.
    /// </summary>
    void tickEnergy()
    {
        if (!dead)
        {
            energy -= 0.16666f;
        }
        setEnergy(energy);
    }

    /// <summary>
    /// Up to 10 damage per 0.1 s tick. Clearing the flag means the next tick hurts only if the
    /// trigger reports contact again.
    /// </summary>
    void tickLaserDamage()
    {
        if (inLaser && !dead)
        {
            takeDamage(10, audioClips[5], 0.75f);
            inLaser = false;
        }
    }

    void autoSave()
    {
        Properties.data.save();
    }

    /// <summary>
    /// Only the top is clamped here. At zero or below, health is pinned to 0 and outOfHealth runs,
    /// which ignores repeat calls once dead.
    /// </summary>
    public void setHealth(float healthIn)
    {
        if (healthIn > maxHealth)
        {
            healthIn = maxHealth;
        }

        health = healthIn;

        float scale = health / maxHealth;

        if (health <= 0)
        {
            scale = 0;
            health = 0;
            healthBar.localScale = new Vector3(scale, 1, 1);
            outOfHealth();
        }

        healthBar.localScale = new Vector3(scale, 1, 1);
    }

    /// <summary>
    /// The same pattern as setHealth, except that running dry above ground only empties the bar.
    /// </summary>
    public void setEnergy(float energyIn)
    {
        if (energyIn > maxEnergy)
        {
            energyIn = maxEnergy;
        }

        energy = energyIn;

        float scale = energy / maxEnergy;

        if (energy <= 0)
        {
            scale = 0;
            energy = 0;
            energyBar.localScale = new Vector3(scale, 1, 1);
            if (underground)
            {
                outOfEnergy();
            }
        }

        energyBar.localScale = new Vector3(scale, 1, 1);
    }

    /// <summary>
    /// End state 0 is a health death, outOfEnergy uses 1 and winGame uses 2; none of them fires
    /// once the end sequence has started.
    /// </summary>
    void outOfHealth()
    {
        if (!dead && !endSequenceStarted)
        {
            audioSource.PlayOneShot(audioClips[7], 0.5f);
            gameOver(0);
        }
    }

    void outOfEnergy()
    {
        if (!dead && !endSequenceStarted)
        {
            audioSource.PlayOneShot(audioClips[8], 0.75f);
            gameOver(1);
        }
    }

    void winGame()
    {
        if (!dead)
        {
            gameOver(2);
        }
    }

    /// <summary>
    /// dead is set first so later calls do nothing.
    /// </summary>
    void gameOver(int endState)
    {
        if (!dead)
        {
            dead = true;
            if (endState != 2)
            {
                pauseButton.SetActive(false);
            }

            Properties.data.save();
            // Lerp clamps its factor, so drag runs from 2 at rest to 5 at 25 or more; at 12.5
            // speed it is 3.5.
            body.drag = Mathf.Lerp(2, 5, (body.velocity.magnitude / 25f));
            boosterAudioSource.Stop();
            // Shortens any running boost so the next physics step ends it and runs the booster
            // cleanup.
            if (boostTime > 0.01f)
            {
                boostTime = 0.01f;
            }

            // On a win the pause button and audio stay on until deadPopup runs a second later.
            if (endState != 2)
            {
                GameObject.Find("EngineSound").GetComponent<AudioSource>().volume = 0;
                GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
            }

            StartCoroutine(deadPopup(endState));
        }
    }

    IEnumerator deadPopup(int endState)
    {
        yield return new WaitForSeconds(1);

        body.drag = 100;
        // Disables the ship's collider so no further blocks are hit after the run ends.
        transform.GetChild(1).GetChild(0).GetComponent<PolygonCollider2D>().enabled = false;

        engineShake.StartFadeOut(0.25f);
        if (boostShake != null)
        {
            boostShake.StartFadeOut(0.25f);
        }

        if (endState == 2)
        {
            GameObject.Find("EngineSound").GetComponent<AudioSource>().volume = 0;
            GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
            audioSource.PlayOneShot(audioClips[13], 1);
            StartCoroutine(fireworks());

            // hasBeatGame is set only at the end of this method, so the first win removes the
            // banner and skips the interstitial, while later wins show it.
            if (!Properties.data.savedData.hasBeatGame)
            {
                AdManager.instance.destroyBanner();
            }
        }

        uiManager.gameOver(endState);
        shipMaterial.color = Color.white;

        if (endState != 2 || Properties.data.savedData.hasBeatGame)
        {
            if (Properties.data.savedData.tutorialComplete)
            {
                AdManager.instance.showRequestedInterstitialFiftyFifty();
            }
        }

        if (endState == 2)
        {
            Properties.data.savedData.hasBeatGame = true;
        }
    }

    /// <summary>
    /// Plays up to 1000 bursts, each within 12.5 units of the holder, separated by random waits of
    /// 0 to 1 s.
    /// </summary>
    IEnumerator fireworks()
    {
        yield return new WaitForSeconds(1);

        int fireworks = 1000;
        while (fireworks > 0)
        {
            fireworks--;
            audioSource.PlayOneShot(audioClips[14], 1);
            Vector2 unit = UnityEngine.Random.insideUnitCircle * 12.5f;
            Instantiate(fireworkPrefabs[UnityEngine.Random.Range(0, fireworkPrefabs.Length)], fireworkHolder.transform.position + new Vector3(unit.x, unit.y, 0), Quaternion.identity, fireworkHolder.transform);
            yield return new WaitForSeconds(UnityEngine.Random.value * 1);
        }
    }


    /// <summary>
    /// shipMaterial is a shared material whose color the damage flash changes, so it is reset to
    /// white on exit.
    /// </summary>
    private void OnApplicationQuit()
    {
        resetShipMaterial();
    }

    public void resetShipMaterial()
    {
        shipMaterial.color = Color.white;
    }

    /// <summary>
    /// getTargetAngle reads touch or mouse steering only while touchIsValid is true.
    /// </summary>
    public void validateTouch()
    {
        touchIsValid = true;
    }

    public void unValidateTouch()
    {
        touchIsValid = false;
    }

    /// <summary>
    /// Gives the z rotation to steer toward, where 0 points straight down. With no valid input it
    /// returns the current angle, so RotateTowards keeps the heading.
    /// </summary>
    float getTargetAngle()
    {

        Vector3 touchWorld = Vector3.zero;

        if (Input.touchSupported && Input.touchCount > 0 && underground && touchIsValid && !dead)
        {
            touchWorld = Input.touches[0].position;
        }
        else if (Input.GetMouseButton(0) && underground && touchIsValid && !dead)
        {
            touchWorld = Input.mousePosition;
        }
        else
        {
            return transform.eulerAngles.z;
        }


        // Converts the screen point to a world point at the camera's near plane.
        Vector3 touchWorld3D = cam.ScreenToWorldPoint(new Vector3(touchWorld.x, touchWorld.y, cam.nearClipPlane));

        // Adding 90 makes a point straight below read 0, a point to the right 90 and a point to
        // the left 270; the result lies between -90 and 270.
        float angle = Mathf.Atan2(touchWorld3D.y - transform.position.y, touchWorld3D.x - transform.position.x) * 180 / Mathf.PI + 90;
        // Targets above the ship are pinned to the nearer side: a point up and right (90 to 180)
        // becomes 90, and a point up and left (above 180) becomes -90.
        if (angle >= 0)
        {
            if (angle <= 180)
            { // true left false right
                if (angle > 90)
                {
                    angle = 90;
                }

            }
            else if (angle > 0)
            {// true left false right
                angle = -90;
            }
        }

        // Then clamps to plus or minus currentRotationRange. For example, an up-left touch gives
        // -90, which becomes -45 with a 45 degree range.
        if (angle >= 0)
        {
            if (angle > currentRotationRange)
            {
                angle = currentRotationRange;
            }
        }
        else if (angle < -currentRotationRange)
        {
            angle = -currentRotationRange;
        }

        return angle;

    }


    /// <summary>
    /// Applies an angle in getRotation's convention (z minus 90) back to the transform; does
    /// nothing when the ship cannot move.
    /// </summary>
    void setRotation(float angle)
    {
        if (acceleration != 0 && maxSpeed != 0)
        {
            transform.eulerAngles = new Vector3(0, 0, angle + 90);
        }

    }

    /// <summary>
    /// Gives z minus 90 normalized into the range 0 to 360; for example, z = 45 becomes -45 and
    /// then 315.
    /// </summary>
    float getRotation()
    {
        float angle = transform.eulerAngles.z - 90;

        if (angle < 0)
        {
            angle += 360;
        }
        if (angle >= 360)
        {
            angle -= 360;
        }

        return angle;
    }

    void Update()
    {
        if (boostShake != null)
        {
            // Scales the boost shake with real speed through a clamped Lerp: 2 at speed 20 or
            // less, 13.5 at 145 and 25 at 270 or more.
            boostShake.Magnitude = Mathf.Lerp(2f, 25f, ((body.velocity.magnitude - 20) / 250f));
        }

        // Published as shader globals so materials can react to where the hero is.
        Shader.SetGlobalFloat("_GlobalHeroPositionX", transform.position.x);
        Shader.SetGlobalFloat("_GlobalHeroPositionY", transform.position.y);


        if (damageStartTime != 0)
        {

            // Green and blue rise from 0 to 1 over 0.5 s, fading the ship from red to white; 0.25
            // s after a hit the color is (1, 0.5, 0.5).
            float alpha = (Time.timeSinceLevelLoad - damageStartTime) / 0.5f;
            shipMaterial.color = new Color(1, alpha, alpha, 1);

            if (alpha > 1)
            {
                damageStartTime = 0;
                shipMaterial.color = Color.white;
            }

        }

    }



    void FixedUpdate()
    {
        // Ends fast travel. depth still holds the value from the previous step here.
        if (speedToDepth != 0 && depth >= speedToDepth)
        {
            speedToDepth = 0;
            maxSpeed = oldMaxSpeed;
            acceleration = oldAcceleration;
            maxHealth = oldMaxHealth;
            setHealth(maxHealth);
        }

        // The light grows in proportion to depth until it reaches full radius at a depth of 0.4 ×
        // maxLightRadius. With a maximum of 12.5, y = -2.5 gives 6.25 and y = -5 gives full light.
        if (lightRadius != maxLightRadius)
        {
            if (transform.position.y < 0)
            {
                lightRadius = ((-transform.position.y) / (maxLightRadius * 0.4f)) * maxLightRadius;
                if (lightRadius > maxLightRadius)
                {
                    lightRadius = maxLightRadius;
                }
                Shader.SetGlobalFloat("_GlobalRadius", lightRadius);
            }
        }

        // Past depth 1555 the top speed is fixed at 25, whatever the upgrades.
        if (depth > 1555)
        {
            maxSpeed = 25;
        }

        // Lerp clamps its factor, so there is no steering at y = 1 and above and full range from y
        // = -4 down.
        currentRotationRange = Mathf.Lerp(0, rotationRange, -(transform.position.y - 1) / 5);

        if (depth > 1600 && !endSequenceStarted)
        {
            endSequenceStarted = true;
        }

        if (!endSequenceStarted)
        {
            // rotationSpeed is in degrees per second; dividing by 50 gives degrees per 0.02 s
            // step.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, getTargetAngle()), rotationSpeed / 50);
        }
        else
        {
            // From 1600 to 1640 the ship rights itself toward straight down at 0.5 degrees per
            // step.
            if (depth < 1640)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, 0), 0.5f);
            }
            else
            {
                // After 1640 the angle is set directly, going from 0 to 325 degrees over 11 units;
                // at depth 1645.5 it is 162.5 degrees.
                transform.eulerAngles = new Vector3(0, 0, Mathf.LerpAngle(0, 325, (-transform.position.y - 1640) / 11f));
                if (depth > 1647 && !endSequenceEnding)
                {
                    endSequenceEnding = true;
                }
                if (depth > 1649)
                {
                    winGame();
                }
            }
        }

        if (!engineAudioPlaying)
        {
            if (transform.position.y < 3 && maxSpeed != 0 && acceleration != 0)
            {
                engineAudioPlaying = true;
                engineAudioSource.Play();
            }
        }

        // Entering the ground happens once: gravity is turned off, the energy drain starts and
        // boosting is enabled.
        if (!underground)
        {
            if (transform.position.y < 0 && acceleration != 0 && maxSpeed != 0)
            {
                underground = true;
                body.gravityScale = 0;
                InvokeRepeating("tickEnergy", 0, 0.01666f);
                boostButton.interactable = true;

                audioSource.PlayOneShot(audioClips[6], 0.25f);

            }
        }

        if (underground)
        {
            // Per-step gain is ln(acceleration/2000 + 1) × 4, clamped to 0..2. Acceleration 125
            // adds about 0.24 per step, a boost doubles the input to about 0.47, and 7500 reaches
            // the 2 cap.
            if (haltedTime == 0)
            {
                if (boostTime == 0)
                {
                    speed += Mathf.Clamp(Mathf.Log((acceleration / 2000f) + 1) * 4, 0, 2);
                }
                else
                {
                    speed += Mathf.Clamp(Mathf.Log(((acceleration * 2) / 2000f) + 1) * 4, 0, 2);
                }
            }
            else
            {
                speed = haltedSpeed;
            }
            if (speed > maxSpeed)
            {
                speed = maxSpeed;
            }



            // Near the bottom the limit slides from maxSpeed at 1600 to 0 at 1651, with a floor of
            // 5. At depth 1648 with maxSpeed 25 it works out to about 1.5, so the speed becomes 5.
            if (endSequenceEnding)
            {
                float maxSpeedLimiter = Mathf.Lerp(maxSpeed, 0, (-transform.position.y - 1600) / (1651f - 1600));
                if (maxSpeedLimiter < 5)
                {
                    maxSpeedLimiter = 5;
                }
                if (speed > maxSpeedLimiter)
                {
                    speed = maxSpeedLimiter;
                }
            }

            // Fast travel overrides everything else while the ship is above the target depth.
            if (depth < speedToDepth)
            {
                speed = 500;
            }

            if (!dead)
            {
                // Velocity is set outright each step, so collisions cannot build momentum. After
                // death this is skipped, so gameOver's drag slows the ship.
                if (speedPowerupTime == 0)
                {
                    body.velocity = -transform.up * (speed + boostSpeedAdder);
                }
                else
                {
                    // The lightning bonus adds the speed clamped to 10..25: speed 8 gains 10, and
                    // speed 40 gains 25.
                    body.velocity = -transform.up * (speed + boostSpeedAdder + Mathf.Clamp(speed, 10, 25));
                }

                if (endSequenceStarted)
                {
                    body.velocity = -transform.up * speed;
                }
            }

            if (speedPowerupTime != 0)
            {
                // 0.75 lasts about 38 steps.
                speedPowerupTime -= 0.02f;
                if (speedPowerupTime <= 0)
                {
                    speedPowerupTime = 0;
                }
            }

            // The size grows by 0.1 per step but shrinks by 0.025. For example, going from 1 to 3
            // takes 20 steps up and 80 steps back.
            float targetSize = defaultSize + sizeIncrease;
            if (size < targetSize)
            {
                size += 0.1f;
                if (size > targetSize)
                {
                    size = targetSize;
                }
            }

            if (size > targetSize)
            {
                size -= 0.025f;
                if (size < targetSize)
                {
                    size = targetSize;
                }
            }

            transform.localScale = new Vector3(size, size, 1);

            // When the timer passes zero the bonus is cleared, and the shrinking above brings the
            // ship back to defaultSize.
            if (sizeTime > 0)
            {
                sizeTime -= 0.02f;
                if (sizeTime < 0)
                {
                    sizeTime = 0;
                    sizeIncrease = 0;
                }
            }

            if (boostTime != 0)
            {
                boostTime -= 0.02f;

                // Ramps up by a third of the fired booster's speedAdder per step and is capped at
                // the full value, so it peaks after 3 steps.
                boostSpeedAdder += 0.33333333f * ((Booster)Properties.data.savedData.staticGridItems[4][boosts[boosts.Length - boostsUsed]]).speedAdder.value;
                if (boostSpeedAdder > ((Booster)Properties.data.savedData.staticGridItems[4][boosts[boosts.Length - boostsUsed]]).speedAdder.value)
                {
                    boostSpeedAdder = ((Booster)Properties.data.savedData.staticGridItems[4][boosts[boosts.Length - boostsUsed]]).speedAdder.value;
                }

                if (boostTime <= 0)
                {
                    boostTime = 0;
                    boosterAudioSource.Stop();

                    if (boostShake != null)
                    {
                        boostShake.StartFadeOut(0.25f);
                    }

                    boostButton.interactable = true;
                    booster.transform.GetChild(0).gameObject.SetActive(false);
                    boostSpeedAdder = 0;

                    // Retires the spent model and spawns the next booster's model on the same
                    // attach point, if any are left.
                    if (shouldSwitchBooster)
                    {
                        shouldSwitchBooster = false;

                        booster.transform.GetChild(1).GetComponent<SpriteRenderer>().material = lightMaterialSmooth;
                        booster.GetComponent<BoosterController>().runOutOfBoost();


                        if (boostsUsed < boosts.Length)
                        {
                            booster = Instantiate(boosters[boosts[boosts.Length - 1 - boostsUsed]], boosterConnection);
                        }
                    }
                }
            }
            haltedTime -= 0.02f;
            if (haltedTime < 0)
            {
                haltedTime = 0;
            }
        }

        // Casting truncates toward zero, so y = -3.7 gives depth 3.
        depth = (int)-transform.position.y;
        xPos = (int)transform.position.x;
        if (depth != lastDepth)
        {
            // From 1 to 1554 the label shows the real depth and the meter pivot moves from 1 to 0
            // over 1500 units.
            if (depth > 0 && depth <= 1650)
            {
                if (depth < 1555)
                {
                    depthText.text = depth + string.Empty;
                    depthMeter.pivot = new Vector2(0.5f, Mathf.Lerp(1, 0, depth / 1500f));
                }
                else
                {
                    // From 1555 the label counts back down to 0 at 1650: depth 1600 shows (50/95)
                    // × 1555 = 818.
                    depthText.text = (int)(((95 - (depth - 1555)) / 95f) * 1555f) + string.Empty;
                    depthMeter.pivot = new Vector2(0.5f, Mathf.Lerp(0, 1, (depth - 1555) / 95f));
                }
            }
            else
            {
                depthText.text = "0";
                depthMeter.pivot = new Vector2(0.5f, 1);
            }

            depthString = depthText.text;
            // The loader is told about each new row and each new column.
            worldLoader.changeLayer(depth, xPos);
        }

        if (xPos != lastxPos)
        {
            worldLoader.changexPos(depth, xPos);
        }


        lastDepth = depth;
        lastxPos = xPos;

        // Once per run, until the geode is owned, one is generated 50 units below the first depth
        // past 285, with x clamped to 25..175.
        if (!genGeodeThisRun)
        {
            if (!Properties.data.savedData.hasMiningGeode)
            {
                if (depth > 285)
                {
                    genGeodeThisRun = true;
                    worldGen.generateGeode((int)Mathf.Clamp(transform.position.x, 25, 175), depth + 50);
                }
            }
        }
    }

    /// <summary>
    /// Triple money applies before the amount is counted. Saved money rises immediately, while the
    /// on-screen total waits one second.
    /// </summary>
    public void getMoney(long money, Vector3 blockPos)
    {
        if (tripleMoney)
        {
            money *= 3;
        }

        moneyFromRun += money;
        Properties.data.savedData.money += money;
        GameObject popup = Instantiate(moneyPopupPrefab, blockPos + new Vector3(0, 0, -1), Quaternion.identity, trash.transform);
        popup.GetComponent<TextMesh>().text = "$" + Utility.numToWord(money);

        audioSource.PlayOneShot(audioClips[2], 1);

        StartCoroutine(playSound(money, 1));
    }

    IEnumerator playSound(long money, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        audioSource.PlayOneShot(audioClips[0], 1);
        moneyFromRunDisplayed += money;
        moneyText.text = Utility.numToWord(moneyFromRunDisplayed);
    }

    /// <summary>
    /// Shakes only when both mag and rough are non-zero. Zero damage still plays the sound but
    /// skips the flash, the health change and the popup.
    /// </summary>
    public void takeDamage(float damage, AudioClip audioClip, float volume, float mag, float rough, float fadeIn, float fadeOut)
    {

        if (mag != 0 && rough != 0)
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(mag, rough, fadeIn, fadeOut);
        }

        if (damage != 0)
        {
            damageStartTime = Time.timeSinceLevelLoad;
            health -= damage;
            setHealth(health);

            GameObject popup = Instantiate(healthPopupPrefab, transform.position + new Vector3(0, 0, -2), Quaternion.identity, trash.transform);
            popup.GetComponent<TextMesh>().text = "-" + damage;
        }

        audioSource.PlayOneShot(audioClip, volume);
    }

    /// <summary>
    /// The same as the full overload, with no camera shake.
    /// </summary>
    public void takeDamage(float damage, AudioClip audioClip, float volume)
    {
        takeDamage(damage, audioClip, volume, 0, 0, 0, 0);
    }

    /// <summary>
    /// Applies one struck block by its object name or tag: it removes or hides the block, marks its
    /// world cell 255, changes speed, and may pay money or deal damage. At the end some of the lost
    /// speed is given back.
    /// </summary>
    public void blockHit(Collider2D col)
    {
        // Faster ships animate faster. Speed 10 gives 0.1 s; speed 2 or 0 gives the 0.4 cap;
        // negative speed gives 0, which hides dirt at once.
        float animationTime = 1 / speed;
        if (animationTime > 0.4f)
        {
            animationTime = 0.4f;
        }
        if (animationTime < 0)
        {
            animationTime = 0;
        }

        // 3300 / 30 is integer division, 110, so depth 550 costs 5 extra speed per dirt block; the
        // penalty is dropped from 1557 down.
        float depthSpeedLimiter = ((float)depth / (3300 / 30));// (3300 / 30) 3300 = 95 % of the way thru depth 30 = avg loss of speed per 0.25f
        float speedBeforeHit = speed; //20 - 275 currently

        if (depth >= 1555 + 2)
        {
            depthSpeedLimiter = 0;
        }

        if (col.name == "0" || col.name == "9")
        {
            if (animationTime != 0)
            {
                col.GetComponent<BoxCollider2D>().enabled = false;
                SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
                rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
                rend.material.SetFloat("_AnimationTime", animationTime);
                StartCoroutine(resetDirtMaterial(animationTime, rend));
            }
            else
            {
                col.gameObject.SetActive(false);
            }
            // Marks the block's cell as cleared; the row index is the negated y.
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            speed -= 0.25f;

            speed -= depthSpeedLimiter;
            // Above depth 296 the "9" blocks cost the depth penalty twice.
            if (depth < 296 && col.name == "9")
            {
                speed -= depthSpeedLimiter;
            }
            if (speed < 0)
            {
                speed = 0;
            }
        }
        else if (col.name == "4" || col.name == "12")
        {//iron
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            speed -= 3;
            if (speed < 0)
            {
                speed = 0;
            }

            getMoney(30 + UnityEngine.Random.Range(0, 4), col.transform.position);
            ores[0]++;
        }
        else if (col.name == "2" || col.name == "13")
        {//gold
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            speed -= 4;
            if (speed < 0)
            {
                speed = 0;
            }

            getMoney(100 + UnityEngine.Random.Range(0, 10), col.transform.position);
            ores[1]++;
        }
        else if (col.name == "6")
        {//diamond
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            speed -= 5;
            if (speed < 0)
            {
                speed = 0;
            }

            getMoney(500 + UnityEngine.Random.Range(0, 10), col.transform.position);
            ores[2]++;
        }
        else if (col.name == "5")
        {//ruby
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            speed -= 6;
            if (speed < 0)
            {
                speed = 0;
            }

            getMoney(3000 + UnityEngine.Random.Range(0, 100), col.transform.position);
            ores[3]++;
        }
        else if (col.name == "7")
        {//sapphire
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            speed -= 7;
            if (speed < 0)
            {
                speed = 0;
            }

            getMoney(25000 + UnityEngine.Random.Range(0, 100), col.transform.position);
            ores[4]++;
        }
        else if (col.name == "14")
        {//emerald
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            speed -= 15;
            if (speed < 0)
            {
                speed = 0;
            }
            // Emerald hits also cap speed at 10.
            if (speed > 10)
            {
                speed = 10;
            }

            getMoney(500000 + UnityEngine.Random.Range(0, 1000), col.transform.position);
            ores[5]++;
        }
        else if (col.name == "3" || col.name == "11")
        {
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;

            // Hazards may push speed down to -1, so the ship briefly moves backwards.
            speed -= 10 + (depthSpeedLimiter * 10);
            if (speed < -1)
            {
                speed = -1;
            }
            takeDamage(40, audioClips[4], 0.9f, 7.5f, 8, 0.1f, 0.25f);
        }
        else if (col.name == "17" || col.name == "24" || col.name == "25")
        {
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;

            speed *= 0.5f;
            speed -= 5 + (depthSpeedLimiter * 10);
            if (speed < -1)
            {
                speed = -1;
            }
            float damage = 100;
            // Hits within 3 units of either side edge also cost 20% of maxHealth.
            if (col.transform.position.x < 3 || col.transform.position.x > 197)
            {
                damage += maxHealth * 0.20f;
            }
            takeDamage(damage, audioClips[4], 0.95f, 10, 10, 0.1f, 0.25f);
        }
        else if (col.name == "21")
        { //healthpack

            GameObject healthPopupObject = Instantiate(healthPopupPrefab, transform.position + new Vector3(0, 0, -2), Quaternion.identity, trash.transform);
            TextMesh healthPopup = healthPopupObject.GetComponent<TextMesh>();
            // A health pack restores a tenth of maxHealth, and setHealth keeps the total from
            // going over the maximum.
            healthPopup.text = "+" + (maxHealth / 10f);
            healthPopup.color = Utility.color(0, 255, 33, 1);

            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            health += maxHealth / 10f;
            setHealth(health);
            audioSource.PlayOneShot(audioClips[9], 0.75f);
            col.gameObject.SetActive(false);
        }
        else if (col.name == "22")
        { //lightening bolt
            col.gameObject.SetActive(false);
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;

            // In the end sequence the bolt is still consumed but gives no boost.
            if (endSequenceStarted)
            {
                return;
            }


            speedPowerupTime = 0.75f;
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2.5f, 25f, 0.1f, 1f);
            audioSource.PlayOneShot(audioClips[10], 0.75f);
        }
        else if (col.name == "23")
        { //battery

            GameObject healthPopupObject = Instantiate(healthPopupPrefab, transform.position + new Vector3(0, 0, -2), Quaternion.identity, trash.transform);
            TextMesh healthPopup = healthPopupObject.GetComponent<TextMesh>();
            healthPopup.text = "+" + 100;
            healthPopup.color = Utility.color(21, 0, 255, 1);

            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
            // A battery adds 100 energy, clipped by setEnergy at maxEnergy.
            energy += 100;
            setEnergy(energy);
            audioSource.PlayOneShot(audioClips[11], 0.75f);
            col.gameObject.SetActive(false);
        }
        else if (col.name == "26")
        { //big booster

            col.gameObject.SetActive(false);

            if (endSequenceStarted)
            {
                return;
            }


            // Three seconds of +2 size, eased in and out by FixedUpdate.
            sizeTime = 3;
            sizeIncrease = 2;
            audioSource.PlayOneShot(audioClips[12], 0.75f);
        }
        else if (col.name == "18")
        { //mining geode
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;

            if (!Properties.data.savedData.hasMiningGeode)
            {
                // Saved immediately, so the geode stops being generated on later runs.
                Properties.data.savedData.hasMiningGeode = true;
                Properties.data.save();
            }
            // Sets speed negative, which bounces the ship back off the geode.
            speed = -2.5f;
        }
        else if (col.name == "19" || col.name == "20")
        { //gem
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            // Gems are destroyed after the animation rather than deactivated; the payout comes
            // from the Gem component.
            Destroy(col.gameObject, animationTime);
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;

            speed -= 2;
            if (speed < 0)
            {
                speed = 0;
            }

            getMoney(col.GetComponent<Gem>().value, col.transform.position);
        }
        else if (col.name == "8")
        {
            //rocks
            speed -= 2;
            if (speed < 0)
            {
                speed = 0;
            }

            Destroy(col.gameObject);
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;

        }
        else if (col.name == "10")
        {
            //grey shit
            speed -= 2;
            if (speed < 0)
            {
                speed = 0;
            }

            takeDamage(50, audioClips[4], 1, 5, 8, 0.1f, 0.25f);

            Destroy(col.gameObject);
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;

        }
        else if (col.CompareTag("alien"))
        {
            //alien
            speed -= 2;
            if (speed < 0)
            {
                speed = 0;
            }

            takeDamage(25, audioClips[4], 1, 5, 8, 0.1f, 0.25f);

            // Alien hits leave the world grid unchanged.
            Destroy(col.gameObject);

        }
        else if (col.name == "16")
        {
            //stones
            speed -= 2;
            if (speed < 0)
            {
                speed = 0;
            }
            Destroy(col.gameObject);
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
        }
        else if (col.name == "1" || col.name == "15")
        { //bedrock
            col.GetComponent<BoxCollider2D>().enabled = false;
            SpriteRenderer rend = col.GetComponent<SpriteRenderer>();
            rend.material.SetFloat("_StartTime", Time.timeSinceLevelLoad);
            rend.material.SetFloat("_AnimationTime", animationTime);
            StartCoroutine(hideAfterDelay(col.gameObject, animationTime));
            worldGen.worldNum[(int)col.transform.position.x, -(int)(col.transform.position.y)] = 255;
        }
        else if (col.CompareTag("laser"))
        {
            //just laser no more code necessary
        }
        else
        {
            print("unrecognized block: " + col.name + " " + col.tag);
        }

        // Gives back up to acceleration/500 of the speed this hit removed, never more. With
        // acceleration 1000, a drop from 20 to 17 recovers 2 and ends at 19.
        speed += Mathf.Clamp(((acceleration / 10) / 50), 0, speedBeforeHit - speed);
        if (speed > maxSpeed)
        {
            speed = maxSpeed;
        }
    }


    /// <summary>
    /// Deactivates the block once its dig animation has had time to play.
    /// </summary>
    IEnumerator hideAfterDelay(GameObject block, float delay)
    {
        yield return new WaitForSeconds(delay);
        block.SetActive(false);
    }

    /// <summary>
    /// Deactivates the dirt block's object after the animation time.
    /// </summary>
    IEnumerator resetDirtMaterial(float animationTime, SpriteRenderer rend)
    {
        yield return new WaitForSeconds(animationTime);
        rend.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs every physics step while the ship overlaps a laser, re-arming the flag that
    /// tickLaserDamage clears.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("laser"))
        {
            inLaser = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("laser"))
        {
            inLaser = false;
        }
    }
}
