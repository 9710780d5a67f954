using System.IO;
using UnityEngine;

/// <summary>
/// Keeps SaveData.Instance in a file under persistentDataPath. With no file, loading keeps the
/// defaults of a new game.
/// </summary>
public static class GSF_SaveLoad
{
    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "SaveData.json"); } }

    public static void SaveProgress()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonUtility.ToJson(SaveData.Instance));
    }

    public static void LoadProgress()
    {
        if (File.Exists(FilePath))
        {
            SaveData.Instance = JsonUtility.FromJson<SaveData>(File.ReadAllText(FilePath));
        }
    }
}
