using UnityEngine;

/// <summary>
/// Holds the scene's popups by number and shows one at a time. Popup 7 is the tutorial step, so
/// closing it completes the tutorial.
/// </summary>
public class ErrorPopup : MonoBehaviour
{
    public static ErrorPopup p;

    //indexed by popup id, ids with no popup stay empty
    public GameObject[] popups;

    private int openId = -1;

    void Awake()
    {
        p = this;
    }

    public void openPopup(int id)
    {
        if (openId != -1)
        {
            popups[openId].SetActive(false);
        }
        popups[id].SetActive(true);
        openId = id;
    }

    public void closePopup()
    {
        if (openId == -1)
        {
            return;
        }
        popups[openId].SetActive(false);
        if (openId == 7)
        {
            Properties.data.savedData.tutorialComplete = true;
            Properties.data.save();
        }
        openId = -1;
    }
}
