using System.Collections.Generic;

/// <summary>
/// Everything saved between launches. The field values are those of a first launch.
/// </summary>
[System.Serializable]
public class GameData
{
    // 0 until the welcome bonus is claimed.
    public int WelcomeBonusPopup;

    // Time of the last daily bonus claim, "" until the first claim.
    public string DailyBonusTime = "";
    public int DailyBonusDayCount;

    // Deadline after which dino 2 unlocks by itself, "" until the dino selection sets it.
    public string TimerVehicleUnlock = "";

    // One entry per dino, 1 when unlocked; dino 1 is free.
    public List<int> DinoUnlockSystem = new List<int>() { 1, 0, 0, 0, 0, 0, 0, 0, 0 };

    public int SoundPref = 1;
    public int BestScorePref;
    public int CashPref;
    public int LastSelectedDinosaur = 1;

    // Level 2 is the first level tile; finishing the tutorial (levels 1 and 2) opens level 3.
    public int UnlockedLevel = 2;

    // 0 while the tutorial is pending.
    public int HelpValue;
    public bool NoadsPurchased;
}
