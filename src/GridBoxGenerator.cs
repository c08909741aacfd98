/*
 * Reads the selected hull's grid size at start. Each frame, if that size differs from the one last
 * drawn, it rebuilds the boxes under this object, one per cell, each stretched by its anchors over
 * its share of the parent rect.
 */
using UnityEngine;

/// <summary>
/// Draws the selected hull's gridSize x gridSize cell boxes under this object, and draws them
/// again whenever gridSize changes.
/// </summary>
public class GridBoxGenerator : MonoBehaviour
{
    public GameObject gridBoxPrefab;
    public int gridSize;

    private int drawnSize;

    void Start()
    {
        gridSize = (int)((Hull)Properties.data.savedData.staticGridItems[0][Properties.data.savedData.selectedHull]).gridSize;
    }

    void Update()
    {
        if (gridSize != drawnSize)
        {
            drawBoxes();
        }
    }

    void drawBoxes()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        for (int x = 0; x < gridSize; x++)
        {
            for (int y = 0; y < gridSize; y++)
            {
                RectTransform box = (RectTransform)Instantiate(gridBoxPrefab, transform).transform;
                // With gridSize 4, box x=1, y=2 gets anchors 0.25 to 0.5 across and 0.5 to 0.75
                // up, and the zero offsets below make it fill exactly that span.
                box.anchorMin = new Vector2((float)x / gridSize, (float)y / gridSize);
                box.anchorMax = new Vector2((float)(x + 1) / gridSize, (float)(y + 1) / gridSize);
                box.offsetMin = Vector2.zero;
                box.offsetMax = Vector2.zero;
            }
        }
        drawnSize = gridSize;
    }
}
