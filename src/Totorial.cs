/*
 * Runs a step-by-step tutorial on level 1 until it is finished once. Each Totorials entry lists
 * objects to show or hide, buttons to enable or disable, and text to display. The tutorial pauses
 * the game two seconds after each step. ShowNext, called through ChangeTask, resumes time and
 * moves to the next step. TotorialEnd saves the finished flag and stops any further steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Totorial : MonoBehaviour
{
    [System.Serializable]
    public struct TotorialStruct
    {
        public Button[] Active;
        [TextArea(5, 20)]
        public string Description;
        public Button[] Deactive;
        public GameObject[] DeactiveObjects;
        public GameObject[] ActiveObjects;
    }

    public TotorialStruct[] Totorials;

    public Text Description;

    int i;

    public GameObject Panel;

    bool totorialDone;

    void Start()
    {
        // A stored value of 0, which is also what an unset key returns, means the tutorial has not
        // been finished.
        if (PlayerPrefs.GetInt("Totorial") == 0)
        {
            if (GameManager.Instance.CurrentLevel == 1)
            {
                ShowToturial();
            }
            else
            {
                Panel.SetActive(false);
            }
        }
        else
        {
            Panel.SetActive(false);
        }
    }

    public void ShowNext()
    {
        if (PlayerPrefs.GetInt("Totorial") == 0 && totorialDone == false)
        {
            // The index moves forward first, so each call shows the entry after the current one.
            i++;
            // Time must run again here, because otherwise the scheduled pause and the game itself
            // would stay frozen.
            Time.timeScale = 1;
            ShowToturial();
        }
    }

    void ShowToturial()
    {
        // Invoke uses scaled time, so the pause falls two game seconds after the step appears.
        Invoke("ChnageTimeScale", 2f);

        for (int j = 0; j < Totorials[i].ActiveObjects.Length; j++)
        {
            Totorials[i].ActiveObjects[j].SetActive(true);
        }

        foreach (Button a in Totorials[i].Active)
        {
            a.interactable = true;
        }

        // Deactivation comes after activation, so a button or object listed on both sides ends up
        // disabled.
        foreach (Button a in Totorials[i].Deactive)
        {
            a.interactable = false;
        }

        for (int j = 0; j < Totorials[i].DeactiveObjects.Length; j++)
        {
               Totorials[i].DeactiveObjects[j].SetActive(false);
        }

        Description.text = Totorials[i].Description;
    }

    void ChnageTimeScale()
    {
        Time.timeScale = 0;
    }

    public void TotorialEnd()
    {
        PlayerPrefs.SetInt("Totorial", 1);
        PlayerPrefs.Save();
        // Cancels a pending pause and resumes one that already ran, so the game is not frozen
        // after the tutorial ends.
        CancelInvoke();
        Time.timeScale = 1;
        totorialDone = true;
    }
}
