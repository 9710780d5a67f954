using UnityEngine;

/// <summary>
/// Holds the level's progress. Awake loads the save and the unit levels; GameLoose and TaskComplete
/// end the level once, stopping play and showing their panel.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public int CurrentLevel;
    public int UnitA;
    public int UnitB;
    public int UnitC;
    public int UnitD;
    public GameObject LevelComplete;
    public GameObject LevelFailed;
    bool ended;

    void Awake()
    {
        Instance = this;
        SaveData.Instance = new SaveData();
        GSF_SaveLoad.LoadProgress();
        CurrentLevel = SaveData.Instance.Level;
        UnitA = PlayerPrefs.GetInt("UnitA");
        UnitB = PlayerPrefs.GetInt("UnitB");
        UnitC = PlayerPrefs.GetInt("UnitC");
        UnitD = PlayerPrefs.GetInt("UnitD");
    }

    public void SavePlayer()
    {
        PlayerPrefs.SetInt("UnitA", UnitA);
        PlayerPrefs.SetInt("UnitB", UnitB);
        PlayerPrefs.SetInt("UnitC", UnitC);
        PlayerPrefs.SetInt("UnitD", UnitD);
        PlayerPrefs.Save();
    }

    public void GameLoose(int Index)
    {
        EndLevel(LevelFailed);
    }

    /// <summary>
    /// A win stores the next level, so the next start plays it.
    /// </summary>
    public void TaskComplete()
    {
        if (!ended)
        {
            SaveData.Instance.Level = CurrentLevel + 1;
            GSF_SaveLoad.SaveProgress();
        }
        EndLevel(LevelComplete);
    }

    void EndLevel(GameObject Panel)
    {
        if (ended)
        {
            return;
        }
        ended = true;
        Time.timeScale = 0;
        Panel.SetActive(true);
    }
}
