using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A part on the upgrade screen, dragged between the inventory and the hull grid. A part fits
/// where every cell of its width x height is inside the grid and free. Positions are the part's
/// centre as a fraction of the grid.
/// </summary>
public class GridItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int itemType;
    public int itemTier;
    public Vector3 placedPos;
    public bool placedLoaded;

    private GridPlacedLoader grid;
    private InventoryScrollManager inventory;
    private Transform startParent;
    private Vector3 startPosition;

    void Start()
    {
        grid = FindObjectOfType<GridPlacedLoader>();
        inventory = FindObjectOfType<InventoryScrollManager>();

        // load() makes an empty grid each time, so a part placed in an earlier session marks its
        // cells again here.
        if (placedLoaded)
        {
            markCells(placedPos, itemType);
        }
    }

    public Vector2 convertScreenPointToUI(Vector3 point)
    {
        RectTransform gridRect = (RectTransform)grid.transform;
        Vector3 local = gridRect.InverseTransformPoint(point);
        Rect rect = gridRect.rect;
        return new Vector2((local.x - rect.x) / rect.width, (local.y - rect.y) / rect.height);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startParent = transform.parent;
        startPosition = transform.position;
        // A placed part frees its cells while it is dragged, so it may be dropped over them again.
        if (startParent == grid.transform)
        {
            markCells(placedPos, 0);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        bool wasPlaced = startParent == grid.transform;
        Vector2 drop = convertScreenPointToUI(eventData.position);
        Vector2Int cell = cornerCell(drop);

        if (fits(cell))
        {
            if (wasPlaced)
            {
                forgetSavedItem();
            }
            else
            {
                Properties.data.savedData.staticGridItems[itemType][itemTier].placedCount++;
            }
            // Snap the centre onto the cells.
            StaticGridItem item = Properties.data.savedData.staticGridItems[itemType][itemTier];
            int size = Properties.data.savedData.grid.GetLength(0);
            placedPos = new Vector3((cell.x + item.width / 2f) / size, (cell.y + item.height / 2f) / size, 0);
            transform.SetParent(grid.transform, false);
            RectTransform rectTransform = (RectTransform)transform;
            rectTransform.anchorMin = placedPos;
            rectTransform.anchorMax = placedPos;
            rectTransform.anchoredPosition = Vector2.zero;
            markCells(placedPos, itemType);
            grid.saveItem(this);
        }
        else if (wasPlaced && (drop.x < 0 || drop.x > 1 || drop.y < 0 || drop.y > 1))
        {
            // Dragged off the grid: back to the inventory.
            forgetSavedItem();
            Properties.data.savedData.staticGridItems[itemType][itemTier].placedCount--;
            transform.SetParent(inventory.transform);
        }
        else
        {
            transform.SetParent(startParent);
            transform.position = startPosition;
            if (wasPlaced)
            {
                markCells(placedPos, itemType);
            }
        }
    }

    //lower left cell of the part when its centre stands at pos
    Vector2Int cornerCell(Vector2 pos)
    {
        StaticGridItem item = Properties.data.savedData.staticGridItems[itemType][itemTier];
        int size = Properties.data.savedData.grid.GetLength(0);
        return new Vector2Int(Mathf.RoundToInt(pos.x * size - item.width / 2f), Mathf.RoundToInt(pos.y * size - item.height / 2f));
    }

    bool fits(Vector2Int cell)
    {
        StaticGridItem item = Properties.data.savedData.staticGridItems[itemType][itemTier];
        int[,] cells = Properties.data.savedData.grid;
        if (cell.x < 0 || cell.y < 0 || cell.x + item.width > cells.GetLength(0) || cell.y + item.height > cells.GetLength(1))
        {
            return false;
        }
        for (int x = cell.x; x < cell.x + item.width; x++)
        {
            for (int y = cell.y; y < cell.y + item.height; y++)
            {
                if (cells[x, y] != 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    void markCells(Vector3 pos, int value)
    {
        StaticGridItem item = Properties.data.savedData.staticGridItems[itemType][itemTier];
        Vector2Int cell = cornerCell(pos);
        for (int x = cell.x; x < cell.x + item.width; x++)
        {
            for (int y = cell.y; y < cell.y + item.height; y++)
            {
                Properties.data.savedData.grid[x, y] = value;
            }
        }
    }

    //removes this part's entry, the one of its type and tier nearest its placed position
    void forgetSavedItem()
    {
        SavedItem nearest = null;
        foreach (SavedItem saved in Properties.data.savedData.placedItems)
        {
            if (saved.type == itemType && saved.tier == itemTier && (nearest == null ||
                Vector2.Distance(new Vector2(saved.posX, saved.posY), placedPos) < Vector2.Distance(new Vector2(nearest.posX, nearest.posY), placedPos)))
            {
                nearest = saved;
            }
        }
        Properties.data.savedData.placedItems.Remove(nearest);
    }
}
