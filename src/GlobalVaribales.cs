/*
 * Keeps the cross-scene session choices (dino, level, prefab index) on a scene object and wraps
 * persisted values in GameDataHandler.Instance.GameData behind properties. Cash changes go through
 * AddCash and DeductCash, which write the stored balance and raise the static cashUpdate event
 * that on-screen counters listen to. ReturnGamePlayScene maps a level number to its scene and sets
 * LevelPrefabIndex as a side effect. InAppSuccessEvent turns a completed store purchase into cash
 * or unlocks, then raises gamePurchaseUpdate and refreshes the open screens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalVaribales : MonoBehaviour
{
    #region Initialize Instance
    public static GlobalVaribales Instance;

    void Awake()
    {
        Instance = this;
    }
    #endregion

    #region Variables
    [HideInInspector]
    public int SelectedDino = 6;

    [HideInInspector]
    public int SelectedLevel = 3;
    [HideInInspector]
    public int LevelPrefabIndex;

    [HideInInspector]
    public bool OpenLevelSelection;

    [HideInInspector]
    public int DiscountCount;
    #endregion

    /// <summary>
    /// Levels rotate across three scenes; a level's position in its list becomes LevelPrefabIndex,
    /// so level 7 is City index 2.
    /// </summary>
    public List<int> CitySceneLevels = new List<int>()
    {
        1,4,7,10,13,16,19,22
    };

    public List<int> EgyptSceneLevels = new List<int>()
    {
        2,5,8,11,14,17,20
    };

    public List<int> SeaSceneLevels = new List<int>()
    {
        3,6,9,12,15,18,21
    };


    [HideInInspector]
    public bool MenuAnimCompleted;

    [HideInInspector]
    public bool ResumeShowdOnce;

    public static bool SoundState
    {
        get
        {
            // Stored as an int: 1 means on, and any other value reads as off.
            return GameDataHandler.Instance.GameData.SoundPref == 1 ? true : false;
        }
        set
        {
            GameDataHandler.Instance.GameData.SoundPref = value ? 1 : 0;
        }
    }

    int scoreValue = 0;

    [HideInInspector]
    public int LevelFailCount;

    public int Score
    {
        get
        {
            return scoreValue;
        }
        set
        {
            scoreValue = value;
        }
    }

    public int BestScore
    {
        get
        {
            return GameDataHandler.Instance.GameData.BestScorePref;
        }
        set
        {
            GameDataHandler.Instance.GameData.BestScorePref = value;
        }
    }

    #region Currency Related Events
    public delegate void CashUpdate();
    /// <summary>
    /// Static, so listeners in any scene can subscribe without a reference; each subscriber must
    /// remove itself, as GameManagerHandler does in OnDisable.
    /// </summary>
    public static event CashUpdate cashUpdate;

    public int[] DinoPrices = new int[] { 0, 0, 10000, 25000, 50000, 75000, 100000, 150000, 200000, 250000 };

    public int GetCoins
    {
        get
        {
            return GameDataHandler.Instance.GameData.CashPref;
        }
    }

    /// <summary>
    /// Adds to the stored balance, shows a toast unless noNeedOfToast is set, then notifies
    /// listeners.
    /// </summary>
    public void AddCash(int cash, bool noNeedOfToast = false)
    {
        GameDataHandler.Instance.GameData.CashPref = GetCoins + cash;
        if (!noNeedOfToast)
        {
            PluginManager.Instance.ShowToast(cash + " Cash Added Successfully...!");
        }
        if (cashUpdate != null)
        {
            cashUpdate.Invoke();
        }
    }

    /// <summary>
    /// No balance check here; the caller must make sure there are enough coins, as ResumeWithCash
    /// does.
    /// </summary>
    public void DeductCash(int cash)
    {
        GameDataHandler.Instance.GameData.CashPref = GetCoins - cash;
        if (cashUpdate != null)
        {
            cashUpdate.Invoke();
        }
    }

    public static void UpdateCash()
    {
        if (cashUpdate != null)
        {
            cashUpdate.Invoke();
        }
    }

    #endregion

    #region DinosaurSelection
    public int LastSelectedDino
    {
        get
        {
            return GameDataHandler.Instance.GameData.LastSelectedDinosaur;
        }

        set
        {
            GameDataHandler.Instance.GameData.LastSelectedDinosaur = value;
        }
    }

    public string[] VideoCount = new string[] { "V1", "V2", "V3", "V4", "V5", "V6", "V7", "V8", "V9", "V10" };

    public void UnlockAllDinos()
    {
        for (int i = 0; i < GameDataHandler.Instance.GameData.DinoUnlockSystem.Count; i++)
        {
            GameDataHandler.Instance.GameData.DinoUnlockSystem[i] = 1;
        }
    }
    #endregion

    #region Levels Unlock System
    /// <summary>
    /// Static, so the tutorial step survives scene loads; HelpManager and GameManagerHandler move
    /// it through 0, 3, 4, 5 and 6.
    /// </summary>
    public static int HelpCount;

    public void UnlockAllLevels()
    {
        // 22 is the highest level in the scene lists; HelpValue 1 also ends the tutorial, making
        // IsHelpAvailable false.
        GameDataHandler.Instance.GameData.UnlockedLevel = 22;
        GameDataHandler.Instance.GameData.HelpValue = 1;
    }
    #endregion

    /// <summary>
    /// Set before the Loading scene is loaded, to name the scene that should follow it.
    /// </summary>
    public static string NextSceneToLoad = string.Empty;

    public string ReturnGamePlayScene
    {
        get
        {
            // The getter also writes LevelPrefabIndex: level 8 returns EgyptLevels with index 2,
            // and level 22 returns CityLevels with index 7. A level in none of the lists returns
            // Menu and leaves the index unchanged.
            if (EgyptSceneLevels.Contains(SelectedLevel))
            {
                LevelPrefabIndex = EgyptSceneLevels.IndexOf(SelectedLevel);
                return SceneNames.EgyptLevels;
            }
            else if (CitySceneLevels.Contains(SelectedLevel))
            {
                LevelPrefabIndex = CitySceneLevels.IndexOf(SelectedLevel);
                return SceneNames.CityLevels;
            }
            else if (SeaSceneLevels.Contains(SelectedLevel))
            {
                LevelPrefabIndex = SeaSceneLevels.IndexOf(SelectedLevel);
                return SceneNames.SeaLevels;
            }
            else
                return SceneNames.Menu;
        }
    }

    public bool IsHelpAvailable
    {
        get
        {
            // HelpValue 0 means the tutorial is still pending.
            return GameDataHandler.Instance.GameData.HelpValue == 0;
        }
    }

    public delegate void GamePurchaseUpdate();
    public static event GamePurchaseUpdate gamePurchaseUpdate;

    public void InAppSuccessEvent(string productId)
    {
        // Product ids are matched against InAppProducts slots 0 to 12 in order, and the first
        // match wins; an id that matches none walks all thirteen slots, so the list needs at least
        // thirteen entries. Slots 9 and 10 grant the same unlocks.
        if (InappPurchaseHandler.Instance.InAppProducts[0].ProductID == productId)
        {
            AddCash(10000);
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[1].ProductID == productId)
        {
            AddCash(25000);
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[2].ProductID == productId)
        {
            AddCash(50000);
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[3].ProductID == productId)
        {
            AddCash(75000);
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[4].ProductID == productId)
        {
            AddCash(100000);
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[5].ProductID == productId)
        {
            AddCash(250000);
        }

        else if (InappPurchaseHandler.Instance.InAppProducts[6].ProductID == productId)
        {
            if (GameDataHandler.Instance)
            {
                GameDataHandler.Instance.GameData.NoadsPurchased = true;

            }
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[7].ProductID == productId)
        {

            UnlockAllLevels();
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[8].ProductID == productId)
        {

            UnlockAllDinos();
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[9].ProductID == productId)
        {
            UnlockAllDinos();
            UnlockAllLevels();
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[10].ProductID == productId)
        {
            UnlockAllDinos();
            UnlockAllLevels();
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[11].ProductID == productId)
        {
            if (GameDataHandler.Instance)
            {
                GameDataHandler.Instance.GameData.DinoUnlockSystem[1] = 1;
            }
        }
        else if (InappPurchaseHandler.Instance.InAppProducts[12].ProductID == productId)
        {
            if (GameDataHandler.Instance)
            {
                GameDataHandler.Instance.GameData.DinoUnlockSystem[5] = 1;
            }
        }

        // Listeners and open screens are refreshed even when the id matched no slot.
        if (gamePurchaseUpdate != null)
        {
            gamePurchaseUpdate.Invoke();
        }

        if (DinosaurSim2019.GameManagerHandler.Instance)
        {
            // A completed purchase closes the discount popup if it is open in the gameplay scene.
            if (DinosaurSim2019.GameManagerHandler.Instance.RandomDiscountPopup.gameObject.activeInHierarchy)
            {
                DinosaurSim2019.GameManagerHandler.Instance.RandomDiscountPopup.gameObject.SetActive(false);
            }
        }

        if (DinoSelectionHandler.Instance)
        {
            DinoSelectionHandler.Instance.CheckDinosAvailability();
        }
    }
}
