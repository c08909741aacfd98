/*
 * Holds per-block enabled and destroyed flags in two public arrays and has no logic of its own.
 */
using UnityEngine;

public class LayerManager : MonoBehaviour {


    public bool[] enabledBlocks;
    public bool[] destroyedBlocks;

	
}
