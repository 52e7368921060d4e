/*
 * Keeps one GameData instance that other scripts read and change directly. Awake reads it from
 * GameData.json under the persistent data path. The whole object is written back as JSON only when
 * the app pauses or quits, so changes made after the last write exist only in memory.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the saved GameData: loaded from a JSON file in Awake, written back when the app is paused
/// or quits.
/// </summary>
public class GameDataHandler : MonoBehaviour
{
    #region Initialize Instance
    public static GameDataHandler Instance;

    void Awake()
    {
        Instance = this;
        LoadData();
    }
    #endregion

    public GameData GameData = new GameData();

    private const string FileName = "GameData.json";

    private string FilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }
    }

    public bool CheckAllDinosUnlocked
    {
        get
        {
            // An empty list counts as all unlocked.
            for (int i = 0; i < GameData.DinoUnlockSystem.Count; i++)
            {
                if (GameData.DinoUnlockSystem[i] != 1)
                {
                    return false;
                }
            }
            return true;
        }
    }

    #region Save And Load
    void LoadData()
    {
        if (File.Exists(FilePath))
        {
            // If no file exists, the first-launch defaults from the field initializer stay in
            // place.
            GameData = JsonUtility.FromJson<GameData>(File.ReadAllText(FilePath));
        }
    }

    void SaveData()
    {
        File.WriteAllText(FilePath, JsonUtility.ToJson(GameData));
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Resuming (false) writes nothing; only going into the background saves.
        if (pauseStatus)
        {
            SaveData();
        }
    }

    void OnApplicationQuit()
    {
        SaveData();
    }
    #endregion
}
