/*
 * Gives each cloud a random size and a slow sideways drift in either direction, and destroys it
 * once it is more than 46 units above the hero.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

    float step;

    private void Start()
    {

        float scale = 1f + Random.value;

        transform.localScale = new Vector3(scale, scale, 1f);

        // The drift per physics step is between 0 and 0.015 units, and it is negated half the
        // time.
        step = Random.value * 0.015f;
        if (Random.value > 0.5f)
        {
            step *= -1f;
        }
    }

    void FixedUpdate () {
		if (transform.position.y - HeroManager.staticHero.transform.position.y > 46f)
        {
            Destroy(gameObject);
        }
        transform.position += new Vector3(step, 0, 0);
	}
}
