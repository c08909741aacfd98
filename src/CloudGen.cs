/*
 * At start, fills the sky area from x 75 to 125 and y 32.5 to 77.5 with prefabs picked at random
 * from clouds, parented under cloudParent. It first places 30 clouds at random spots, then adds a
 * jittered grid of clouds.
 */
using UnityEngine;

public class CloudGen : MonoBehaviour {

    public GameObject cloudParent;

    public GameObject[] clouds;

	void Start () {
		
        for(int i = 0; i < 30; i++)
        {
            Vector3 pos = new Vector3(75 + Random.value * 50, 32.5f + Random.value * 45, 1);
            // The 0.0001 offset keeps the index below clouds.Length when Random.value is exactly
            // 1; with 4 prefabs, 4 - 0.0001 truncates to 3.
            Instantiate(clouds[(int)(Random.value * clouds.Length - 0.0001f)], pos, Quaternion.identity, cloudParent.transform);
        }

        // Both loop bounds get fresh ±1 jitter on every test. Rows are 7.5 to 12.5 apart, and
        // columns are 7.5 to 19.5 apart.
        for(float y = 32.5f + Random.value*2f - 1f; y < 77.5f + Random.value * 2 - 1f; y += 7.5f + Random.value * 5)
        {
            for (float x = 75 + Random.value * 2f - 1f; x < 125 + Random.value * 2 - 1f; x += 7.5f + Random.value * 12)
            {
                Instantiate(clouds[(int)(Random.value * clouds.Length - 0.0001f)], new Vector3(x, y, 1f), Quaternion.identity, cloudParent.transform);
            }
        }

	}

}
