using UnityEngine;

//on the gem block prefabs (ids 19 and 20)
public class Gem : MonoBehaviour
{
    //money paid when the gem is drilled
    public long value;
}
