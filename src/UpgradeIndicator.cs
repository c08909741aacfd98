/*
 * Shows an upgrade level as up to five dots. All five holders are enabled first, and then the
 * first upgrades dots are lit.
 */
using UnityEngine;

public class UpgradeIndicator : MonoBehaviour {

    public GameObject[] dots;
    public GameObject[] dotHolders;

    public void set(int upgrades, int totalUpgrades)
    {
        for (int i = 0; i < 5; i++)
        {
            dotHolders[i].SetActive(true);
        }
        // Only the holder at index totalUpgrades is hidden; for example, totalUpgrades 4 hides the
        // fifth holder.
        if (totalUpgrades < 5)
        {
            dotHolders[totalUpgrades].SetActive(false);
        }


        for (int i = 0; i < 5; i++)
        {
            dots[i].SetActive(false);
        }

        for (int i = 0; i < upgrades; i++)
        {
            dots[i].SetActive(true);
        }
    }
}
