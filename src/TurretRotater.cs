/*
 * Drives a laser turret that gets a random beam length, starting angle and turn speed. It spins
 * idly in a random direction and turns toward the hero when the hero is within reach. The audio
 * volume fades with the hero's distance and is forced to zero when the saved mute setting is on.
 */
using UnityEngine;

public class TurretRotater : MonoBehaviour
{

    public AudioSource audioSource;

    private float laserLength;
    private float targetAngle;
    private float rotateStep;
    private float direction;


    void Start()
    {

        laserLength = 1f + Random.value * 0.75f;
        // The first child is stretched along y by the beam scale. The two constants then map that
        // scale into the distance used below, so a scale of 1 gives about 8.70.
        transform.GetChild(0).localScale = new Vector3(1, laserLength, 1);

        laserLength *= 4.933846f;
        laserLength += 3.7666388f;
        // The audio source sits at the beam's midpoint.
        audioSource.transform.localPosition = new Vector3(0f, laserLength / 2f, 0f);

        transform.eulerAngles = new Vector3(0, 0, Random.value * 360);

        rotateStep = 1.5f + Random.value * 0.75f;

        randomizeDirection();
    }

    void randomizeDirection()
    {
        if (Random.value > .5f)
        {
            direction = 1f;
        }
        else
        {
            direction = -1f;
        }
    }

    void FixedUpdate()
    {

        float d = Vector3.Distance(transform.position, HeroManager.staticHero.transform.position);

        // Volume is 0.65 × (e^(−3t) − 0.05), where t is the clamped fraction of 15 units past half
        // the beam. Within half the beam this gives about 0.62; at 15 units past it, the inner
        // value is slightly negative and Lerp clamps it to 0.
        audioSource.volume = Mathf.Lerp(0f, .65f, Mathf.Pow(2.718f, (-1f*Mathf.Lerp(0f, 1f, (d - laserLength/2f)/15f))*3f) - 0.05f);

        // The tracking range is the beam length plus 1. Atan2 gives the hero's heading in degrees,
        // and subtracting 90 points the turret's local up axis at the hero, turning at most
        // rotateStep degrees per physics step.
        if (d < laserLength + 1f)
        {
            targetAngle = Mathf.Atan2(HeroManager.staticHero.transform.position.y - transform.position.y,
                                          HeroManager.staticHero.transform.position.x - transform.position.x) * 180 / Mathf.PI;

            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, targetAngle - 90), rotateStep);

            // Choosing a new direction while tracking means the idle spin resumes in a random
            // direction once the hero leaves range.
            randomizeDirection();
        } else
        {
            // The idle spin runs at half the tracking speed.
            transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + (rotateStep * direction / 2f));
        }
    }

    void Update()
    {
        // Update runs after that frame's FixedUpdate calls, so when muted it overrides the
        // distance-based volume.
        if (Properties.data.savedData.muteSound)
        {
            audioSource.volume = 0f;
        }
    }

}
