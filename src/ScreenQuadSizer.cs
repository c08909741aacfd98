/*
 * Scales the quad to 50 units tall and to the screen's aspect in width; a 1920×1080 screen gives a
 * width of about 88.9.
 */
using UnityEngine;

public class ScreenQuadSizer : MonoBehaviour {

    private void Awake()
    {
        transform.localScale = new Vector3(50f * ((float)Screen.width / Screen.height), 50f, 1f);
    }
}
