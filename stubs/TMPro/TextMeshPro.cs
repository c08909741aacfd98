// Stand-in for the TextMeshPro package: a text component that keeps its text, colour, size and
// alignment. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float fontSize = 36;
        public TextAlignmentOptions alignment;
    }
}
