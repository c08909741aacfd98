using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a block object for every cell of WorldGen.worldNum within the camera's reach of the
/// ship, and removes the ones that fall out of reach. Each row is a layer object whose
/// LayerManager flags which of its blocks are loaded and which were destroyed.
/// </summary>
public class WorldLoader : MonoBehaviour
{
    public WorldGen worldGen;
    public Camera cam;
    //one prefab per block id
    public GameObject[] blockPrefabs;

    private Dictionary<int, LayerManager> layers = new Dictionary<int, LayerManager>();
    //loaded blocks by y * width + x
    private Dictionary<int, GameObject> loadedBlocks = new Dictionary<int, GameObject>();

    public void changeLayer(int depth, int xPos)
    {
        loadAround(depth, xPos);
    }

    public void changexPos(int depth, int xPos)
    {
        loadAround(depth, xPos);
    }

    void loadAround(int depth, int xPos)
    {
        // The camera shows orthographicSize above and below and that times the aspect to each
        // side. Two more blocks keep the edges filled while the ship moves.
        int reachY = (int)cam.orthographicSize + 2;
        int reachX = (int)(cam.orthographicSize * cam.aspect) + 2;

        foreach (int key in new List<int>(loadedBlocks.Keys))
        {
            int x = key % worldGen.width;
            int y = key / worldGen.width;
            if (Mathf.Abs(y - depth) > reachY || Mathf.Abs(x - xPos) > reachX)
            {
                unloadBlock(key);
            }
        }

        for (int y = Mathf.Clamp(depth - reachY, 0, worldGen.depth - 1); y <= Mathf.Clamp(depth + reachY, 0, worldGen.depth - 1); y++)
        {
            for (int x = Mathf.Clamp(xPos - reachX, 0, worldGen.width - 1); x <= Mathf.Clamp(xPos + reachX, 0, worldGen.width - 1); x++)
            {
                loadBlock(x, y);
            }
        }
    }

    void loadBlock(int x, int y)
    {
        LayerManager layer = getLayer(y);
        byte id = worldGen.worldNum[x, y];
        if (layer.enabledBlocks[x] || layer.destroyedBlocks[x] || id == 255)
        {
            return;
        }

        GameObject block = Instantiate(blockPrefabs[id], new Vector3(x, -y, 0), Quaternion.identity, layer.transform);
        block.name = id + string.Empty;
        layer.enabledBlocks[x] = true;
        loadedBlocks[y * worldGen.width + x] = block;
    }

    void unloadBlock(int key)
    {
        int x = key % worldGen.width;
        LayerManager layer = layers[key / worldGen.width];
        GameObject block = loadedBlocks[key];
        loadedBlocks.Remove(key);
        layer.enabledBlocks[x] = false;

        // A block that was dug or picked up is hidden or already gone, and stays gone.
        if (block == null || !block.activeSelf)
        {
            layer.destroyedBlocks[x] = true;
        }
        if (block != null)
        {
            Destroy(block);
        }
    }

    LayerManager getLayer(int y)
    {
        if (!layers.ContainsKey(y))
        {
            GameObject layerObject = new GameObject("Layer " + y);
            layerObject.transform.SetParent(transform, false);
            LayerManager layer = layerObject.AddComponent<LayerManager>();
            layer.enabledBlocks = new bool[worldGen.width];
            layer.destroyedBlocks = new bool[worldGen.width];
            layers[y] = layer;
        }
        return layers[y];
    }
}
