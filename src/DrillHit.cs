using UnityEngine;

//on the drill prefabs: every block the drill's trigger collider enters is drilled by the ship
public class DrillHit : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        HeroManager.staticHero.blockHit(col);
    }
}
