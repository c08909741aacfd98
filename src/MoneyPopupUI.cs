/*
 * Moves its object down by a tenth of the screen height while fading both texts out together, then
 * destroys the object once the fade is complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyPopupUI : MonoBehaviour
{
    public Text text;
    public Text text2;
    private float lerp;
    private Vector3 startPos;
    private Vector3 endPos;
    private Color c;
    // Start is called before the first frame update
    void Start()
    {
        lerp = 0;
        startPos = transform.position;
        // The distance is taken from the screen height once at Start, so it matches the resolution
        // at spawn time.
        endPos = new Vector3(startPos.x, startPos.y - Screen.height / 10f, startPos.z);
        c = text.color;
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the animation running when the time scale is zero; lerp reaches 1
        // after 1.5 seconds, when alpha is 0.
        lerp += Time.unscaledDeltaTime / 1.5f;
        transform.position = Vector3.Lerp(startPos, endPos, lerp);
        c.a = 1 - lerp;
        text.color = c;
        text2.color = c;
        if(lerp >= 1)
            Destroy(this.gameObject);
    }
}
