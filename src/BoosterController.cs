using UnityEngine;

//on the booster prefabs
public class BoosterController : MonoBehaviour
{
    /// <summary>
    /// The spent booster is left behind where it is, off the ship, and removed a second later.
    /// HeroManager puts the next booster model on the ship in its place.
    /// </summary>
    public void runOutOfBoost()
    {
        transform.SetParent(null);
        Destroy(gameObject, 1f);
    }
}
