using UnityEngine;

//used to make inventory grid items the right size
//size cahnges with windows screen resoultion
[ExecuteInEditMode]
public class GridItemStartWidth : MonoBehaviour
{
    Vector2 screen;
    void Awake()
    {
        setSize();
    }

    // Update is called once per frame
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
        // Side length follows screen height only, so a 1080-pixel-high screen gives squares about
        // 112 pixels wide whatever the width.
        float scale = Screen.height * .104119f;
        ((RectTransform)this.transform).sizeDelta = new Vector2(scale, scale);
    }
}
