/*
 * Drives the save-slot menu. On start it checks three save files, loads each existing one through
 * Properties.data to show its day and money, and enables that slot's delete button. Starting a
 * slot loads it and switches scene. Deleting a slot destroys its data and reruns Start to redraw
 * the slots.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject loading;

    //menu
    public Button[] deleteButtons;
    public GameObject[] texts;
    public GameObject[] alternateTexts;
    public Text[] day;
    public Text[] money;

    void Start()
    {
        AdManager.instance.destroyBanner();
        AdManager.instance.destroyInterstitial();

        // Loading each slot changes Properties.data.saveFile, so after this loop the shared data
        // holds the last existing slot. startGame sets and loads its own slot before using it.
        for (int i = 0; i < 3; ++i)
        {
            //File locations in Application.persistantdataPath/filename.dat
            if (File.Exists(Application.persistentDataPath + "/GameSave" + i + ".dat"))
            {
                texts[i].SetActive(false);
                alternateTexts[i].SetActive(true);
                deleteButtons[i].interactable = true;
                Properties.data.saveFile = "GameSave" + i;
                Properties.data.load();

                day[i].text = "Day: " + Properties.data.savedData.day;
                // "{0:n0}" adds group separators and drops decimals, so 1234567 becomes 1,234,567
                // under a culture that uses commas.
                money[i].text = "$" + string.Format("{0:n0}", Properties.data.savedData.money);
            }
            else
            {
                //no save file
                alternateTexts[i].SetActive(false);
                deleteButtons[i].interactable = false;
                texts[i].SetActive(true);
            }
        }
    }

    //used for opening a link to the privacy policy for the game
    public void openURL()
    {
        Application.OpenURL("https://privacy.example/privacy-policy/");
    }

    public void openPrivacyPopup()
    {
        ErrorPopup.p.openPopup(3);
    }

    public void loadScene(int sceneId)
    {
        //Loads a scene based on id integer
        SceneManager.LoadScene(sceneId);
    }

    public void startGame(int id)
    {
        Properties.data.saveFile = "GameSave" + id;
        Properties.data.load();

        // A save that is neither a first load nor past the tutorial is wiped and the slot
        // restarted. The recursion ends only once the reloaded data has firstLoad or
        // tutorialComplete set.
        if (!Properties.data.savedData.firstLoad && !Properties.data.savedData.tutorialComplete)
        {
            deleteSave(id);
            startGame(id);
            return;
        }
        loading.SetActive(true);
        SceneManager.LoadScene(2);
    }

    public void deleteSave(int id)
    {
        //Deletes save file based on int entered
        Properties.data.saveFile = "GameSave" + id;
        Properties.data.destroyData();
        deleteButtons[id].interactable = false;
        ErrorPopup.p.closePopup();
        // Calling Start again reloads every existing slot and refreshes all texts and buttons
        // after the deletion.
        Start();
    }

    public void openPopup(int id)
    {
        ErrorPopup.p.openPopup(id);
    }
}
