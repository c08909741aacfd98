/*
 * Animates a floating money label. It starts with a small random offset, size and color, rises
 * quickly and then slowly, and then fades while sliding and shrinking toward the MoneyText object
 * before destroying itself.
 */
using UnityEngine;

public class MoneyPopupAnimator : MonoBehaviour
{


    public TextMesh mesh;


    Color c;
    GameObject moneyText;

    /// <summary>
    /// step is the upward speed in units per second. It falls at 44/s until it drops below 2 (about
    /// 0.2 s), then at 1.5/s.
    /// </summary>
    float step = 11f;
    float stepDecay = 44f;
    float alpha = 1f;
    float alphaDecay = 2f;
    /// <summary>
    /// A z of -5 marks that the fly-to start point has not yet been captured.
    /// </summary>
    Vector3 startPos = new Vector3(0, 0, -5);

    // Use this for initialization
    void Start()
    {
        moneyText = GameObject.Find("MoneyText");
        transform.position += new Vector3(Random.value * 0.5f - 0.25f, Random.value * 0.5f - 0.25f, 0);
        mesh.characterSize = 0.1f + Random.value * 0.05f;
        c = Utility.color(241 + Random.value * 10 - 5, 255 - Random.value * 5, Random.value * 2.5f, 0.8f);
        mesh.color = c;
    }

    // Update is called once per frame
    void Update()
    {
        // The speed used for movement never goes below 3, even though step keeps falling.
        if (step > 3)
        {
            transform.position += new Vector3(0, step * Time.deltaTime, 0);
        }
        else
        {
            transform.position += new Vector3(0, 3 * Time.deltaTime, 0);
        }
        step -= stepDecay * Time.deltaTime;

        if (step < 2)
        {
            stepDecay = 1.5f;
        }

        // Clamping step at 1 keeps this branch running every frame. Alpha falls by 2 per second,
        // so the fly-to phase lasts about 0.5 s.
        if (step < 1)
        {
            step = 1f;
            alpha -= alphaDecay * Time.deltaTime;
            if (startPos.z == -5)
            {
                startPos = transform.position;
            }
            // As 1 - alpha goes from 0 to 1, it drives the position, the size (0.1 to 0.025) and
            // the opacity (0.8 to 0.5) together.
            transform.position = Vector3.Lerp(startPos, moneyText.transform.position, 1f - alpha);
            mesh.characterSize = Mathf.Lerp(0.1f, 0.025f, 1f - alpha);
            mesh.color = new Color(c.r, c.g, c.b, Mathf.Lerp(0.8f, 0.5f, 1f - alpha));
        }

        if (alpha < 0f)
        {
            Destroy(gameObject);
        }
    }

}
