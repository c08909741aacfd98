/*
 * Spawns NumberOfNPC text objects when the scene starts, each showing a yellow "@" at font size 96
 * and placed at the world origin. SpawnType picks the component: 0 builds a TextMeshPro object,
 * and any other value builds a legacy TextMesh that draws with TheFont. Awake does nothing, so all
 * the work happens in Start.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;


        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {
            // Every object is placed at (0,0,0), so all of them overlap. A NumberOfNPC of zero or
            // less spawns nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Only the value 0 selects TextMeshPro, so 1, 2 or -1 all take the TextMesh
                // branch.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro TMProComponent = go.AddComponent<TextMeshPro>();
                    TMProComponent.alignment = TextAlignmentOptions.Center;
                    TMProComponent.fontSize = 96;
                    TMProComponent.text = "@";
                    TMProComponent.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh TextMeshComponent = go.AddComponent<TextMesh>();
                    // TheFont must be assigned in this branch. Its material goes on the renderer
                    // that TextMesh brings with it, and it is also set as the font so the glyphs
                    // match.
                    TextMeshComponent.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    TextMeshComponent.font = TheFont;
                    TextMeshComponent.anchor = TextAnchor.MiddleCenter;
                    TextMeshComponent.fontSize = 96;
                    TextMeshComponent.color = new Color32(255, 255, 0, 255);
                    TextMeshComponent.text = "@";
                }
            }
        }
    }
}
