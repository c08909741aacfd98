/*
 * Rewrites the money label only on frames where the saved amount differs from the last value seen,
 * with digit grouping such as $4,000.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyTextUpdater : MonoBehaviour
{
    public Text text;
    private float lastMoney;
    // Update is called once per frame
    void Update()
    {
        if(lastMoney != Properties.data.savedData.money)
            text.text = "$" + string.Format("{0:n0}", Properties.data.savedData.money);
        lastMoney = Properties.data.savedData.money;
    }
}
