using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A popup the server asks for after the listed levels (level number minus 2, see
/// LevelComplete.Next).
/// </summary>
[System.Serializable]
public class ServerPopUp
{
    public string message;
    public List<int> levelNumbers = new List<int>();
}

[System.Serializable]
public class ServerBaseData
{
    // Hours from first launch until dino 2 unlocks by itself.
    public int Vehicle2UnlockTime = 24;
    public bool isBannerAdAvailable = true;
    public bool sixthdinopopup = true;
    public ServerPopUp RatePopUp = new ServerPopUp();
    public ServerPopUp SharePopUp = new ServerPopUp();
}

[System.Serializable]
public class ServerCommonData
{
    public Discount Discount;
}

/// <summary>
/// The values the game's server would send. The server is not part of the game, so these are the
/// inspector defaults.
/// </summary>
public class ServerDataHandler : MonoBehaviour
{
    #region Initialize Instance
    public static ServerDataHandler Instance;

    void Awake()
    {
        Instance = this;
    }
    #endregion

    public ServerBaseData BaseData = new ServerBaseData()
    {
        // Rate after levels 3, 7 and 11; share after levels 5, 9 and 13.
        RatePopUp = new ServerPopUp()
        {
            message = "Enjoying the rampage? Rate us 5 stars!",
            levelNumbers = new List<int>() { 1, 5, 9 }
        },
        SharePopUp = new ServerPopUp()
        {
            message = "Share the rampage with your friends!",
            levelNumbers = new List<int>() { 3, 7, 11 }
        }
    };

    public ServerCommonData CommonData = new ServerCommonData()
    {
        Discount = new Discount()
        {
            isAvailable = true,
            DisCountText = "Unlock all dinos and levels at 50% off!"
        }
    };
}
