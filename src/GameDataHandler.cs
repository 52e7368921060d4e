using System;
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

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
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
        GameData = new GameData();
        if (!File.Exists(FilePath))
        {
            return;
        }
        try
        {
            GameData loaded = JsonUtility.FromJson<GameData>(File.ReadAllText(FilePath));
            if (loaded != null)
            {
                GameData = loaded;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Saved data unreadable, starting fresh: " + e.Message);
        }

        // A save from before a dino was added keeps its unlocks and gets the new dinos locked.
        GameData defaults = new GameData();
        if (GameData.DinoUnlockSystem == null)
        {
            GameData.DinoUnlockSystem = defaults.DinoUnlockSystem;
        }
        while (GameData.DinoUnlockSystem.Count < defaults.DinoUnlockSystem.Count)
        {
            GameData.DinoUnlockSystem.Add(defaults.DinoUnlockSystem[GameData.DinoUnlockSystem.Count]);
        }
        if (GameData.DailyBonusTime == null)
        {
            GameData.DailyBonusTime = string.Empty;
        }
        if (GameData.TimerVehicleUnlock == null)
        {
            GameData.TimerVehicleUnlock = string.Empty;
        }
    }

    void SaveData()
    {
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonUtility.ToJson(GameData));
        }
        catch (Exception e)
        {
            Debug.Log("Saving data failed: " + e.Message);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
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
