/*
 * Keeps this RectTransform at 90% of the screen width, with a quarter of that as height, and
 * recomputes it in edit mode and in play whenever the screen size changes.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ShopScrollStartSize : MonoBehaviour
{
    Vector2 screen;

    private void Awake()
    {
        setSize();
    }

    void Update()
    {
        if (screen != new Vector2(Screen.width, Screen.height))
        {
            setSize();
        }
        screen = new Vector2(Screen.width, Screen.height);
    }

    void setSize()
    {
        float width = Screen.width * 0.9f;
        // Height follows the width, not the screen height: a 1000 px wide screen gives 900 by 225.
        float height = Screen.width * .9f * 0.25f;

        GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }
}
