// Stand-in for the rest of Unity's runtime that the project touches: input, screen, application,
// shaders and materials, renderers, sound, camera, canvas and text meshes. Nothing is drawn or
// played; each part keeps the values it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
    }

    // Set by the host: the pointer held at a screen point.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseButtonHeld;
        public static bool touchSupported;
        public static bool multiTouchEnabled = true;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads as not held; Unity reports
        /// each button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
        // The last address passed to OpenURL; nothing is opened.
        public static string openedURL;
        public static void OpenURL(string url) { openedURL = url; }
    }

    public class Shader : Object
    {
        internal static Dictionary<string, float> globals = new Dictionary<string, float>();
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Material source) { color = source.color; floats = new Dictionary<string, float>(source.floats); name = source.name; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [System.NonSerialized] bool ownMaterial;

        // The first read gives this renderer its own copy, as in Unity.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextAnchor { MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1;
        public int fontSize;
        public Font font;
        public TextAnchor anchor;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float time;
        [System.NonSerialized] public bool isPlaying;
        [System.NonSerialized] bool paused;
        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; time = 0; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        // A clip played over the others leaves no state behind.
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        // Orthographic: the screen spans 2 * orthographicSize world units from bottom to top.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // This always projects orthographically; Unity's camera uses a perspective projection
            // unless it is set to orthographic.
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    // Screen-space UI: a rect inside its parent's rect from anchors, offsets, size and pivot.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] float z;

        Vector2 parentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;
        Vector2 parentPivot => parent is RectTransform p ? p.pivot : Vector2.zero;
        Vector2 anchorPoint => Vector2.Scale(new Vector2(Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y)) - parentPivot, parentSize);

        public override Vector3 localPosition
        {
            get { Vector2 p = anchorPoint + anchoredPosition; return new Vector3(p.x, p.y, z); }
            set { anchoredPosition = (Vector2)value - anchorPoint; z = value.z; }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(anchorMax - anchorMin, parentSize) + sizeDelta;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set { Vector2 max = offsetMax; sizeDelta = max - value; anchoredPosition = value + Vector2.Scale(sizeDelta, pivot); }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set { Vector2 min = offsetMin; sizeDelta = value - min; anchoredPosition = min + Vector2.Scale(sizeDelta, pivot); }
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Has no members here, unlike Unity's Assert with IsTrue, AreEqual and the rest.
    /// </summary>
    public static class Assert { }
}
