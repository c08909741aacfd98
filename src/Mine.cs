/*
 * Works as a proximity mine. Once the hero comes within 5 units, it ticks every 0.1 s, stepping
 * its sprite through mineState and making a zero-damage call with a tick sound. After the last
 * state it explodes, hides itself, activates its first child and destroys itself.
 */
using UnityEngine;

public class Mine : MonoBehaviour {

    public Sprite[] mineState;

    public SpriteRenderer rend;

    public AudioClip[] audioClips;

    bool ticking = false;

    int state = 0;

	// Update is called once per frame
	void Update () {
        if (!ticking && Vector3.Distance(HeroManager.staticHero.transform.position, transform.position) < 5f)
        {
            ticking = true;
            // The ticking flag starts InvokeRepeating only once; without it, every frame in range
            // would add another repeating timer.
            InvokeRepeating("tick", 0f, 0.1f);
        }
	}

    void tick()
    {
        state++;
        // With 4 sprites, ticks one to three show states 1 to 3, and the fourth tick, 0.3 s after
        // arming, detonates.
        if (state == mineState.Length)
        {
            CancelInvoke();
            blowUp();
        } else
        {
            HeroManager.staticHero.takeDamage(0f, audioClips[2], 0.5f);
            rend.sprite = mineState[state];
        }
    }

    void blowUp()
    {
        // The blast radius of 6 is wider than the 5-unit trigger. Outside it, the same call is
        // made with zero damage, so the explosion sound and other arguments still reach
        // takeDamage.
        if (Vector3.Distance(HeroManager.staticHero.transform.position, transform.position) < 6f)
        {
            HeroManager.staticHero.takeDamage(250f, audioClips[0], 0.5f, 15f, 15f, 0.1f, 0.25f);
        } else
        {
            HeroManager.staticHero.takeDamage(0f, audioClips[0], 0.5f, 15f, 15f, 0.1f, 0.25f);
        }
        GetComponent<CircleCollider2D>().enabled = false;
        rend.enabled = false;
        transform.GetChild(0).gameObject.SetActive(true);

        // Destruction waits 0.35 s, so the activated child stays visible briefly.
        Invoke("destroySelf", 0.35f);
    }

    void destroySelf()
    {
        Destroy(gameObject);
    }
}
