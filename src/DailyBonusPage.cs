/*
 * Runs a seven-slot daily cash reward. On start, CheckDailyBonus compares the saved claim time
 * with the current time, picks the one claim button to enable and decides whether the page should
 * show. Open runs two seconds later and shows the welcome bonus page instead while that popup is
 * still unclaimed. Claiming a slot saves the current time and stores index plus one as the day
 * count, which the next check uses as the button to enable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

public class DailyBonusPage : MonoBehaviour
{
    private static DailyBonusPage _instance;
    public Text[] DailyBonusPriceText;
    public Button[] ClaimButtons;
    public Text[] DayText;

    /// <summary>
    /// Rewards for days 1 to 7; day 7 onward stays at 3500 via index 6.
    /// </summary>
    int[] DailyCashAmount = new int[] { 500, 1000, 1500, 2000, 2500, 3000, 3500 };
    DateTime lasttime;
    public ScrollRect ContentRect;
    public PageAnimation WelcomeBonusPage;
    bool openThis;

    /// <summary>
    /// Returns the cached page, or searches the scene for one if Start has not run yet.
    /// </summary>
    public static DailyBonusPage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DailyBonusPage>();
            }
            return _instance;
        }
    }

    private void Start()
    {

        _instance = this;
        CheckDailyBonus();
        Invoke("Open", 2f);
    }

    public void Open()
    {

        // A value of 0 means the welcome bonus is still unclaimed, so it takes precedence over the
        // daily page; openThis is only set by CheckDailyBonus.
        if (GameDataHandler.Instance.GameData.WelcomeBonusPopup == 0)
        {
            WelcomeBonusPage.Open(false);
        }
        else
        {
            if (openThis)
            {
                GetComponent<PageAnimation>().Open(false);
            }
        }
    }

    public void WelcomeBonusClick()
    {
        GameDataHandler.Instance.GameData.WelcomeBonusPopup = 1;
        GlobalVaribales.Instance.AddCash(1000, false);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        AnimateButtons();
    }

    private void AnimateButtons()
    {
        for (int i = 0; i < ClaimButtons.Length; i++)
        {
            // Each button grows from zero to its set scale over half a second with a spring ease
            // whenever the page is enabled.
            iTween.ScaleFrom(ClaimButtons[i].gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easeType", iTween.EaseType.spring));
        }
    }

    private void SetDetails()
    {
        // Indexes DailyCashAmount with the label index, so there can be at most seven price
        // labels.
        for (int i = 0; i < DailyBonusPriceText.Length; i++)
        {
            DailyBonusPriceText[i].text = DailyCashAmount[i].ToString();
        }

        for (int i = 0; i < DayText.Length; i++)
        {
            // Only the last label gets a trailing plus; with seven labels they read "DAY 1" to
            // "DAY 6" and then "DAY 7+".
            if (i >= (DayText.Length - 1))
            {
                DayText[i].text = "DAY " + (i + 1) + "+";
            }
            else
            {
                DayText[i].text = "DAY " + (i + 1);
            }

        }


    }
    private void SetCliamButton(int index)
    {
        // Disables every button first so that only the given index can be claimed.
        for (int i = 0; i < ClaimButtons.Length; i++)
        {
            ClaimButtons[i].interactable = false;
        }
        ClaimButtons[index].interactable = true;
        SetDetails();
        // Index 4 or higher reports one achievement as complete, indexes 1 to 3 report the other,
        // and index 0 reports none.
        if (index >= 4)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_CASH_COW_ACHIEVEMENT_ID", 100);
        }
        else if (index >= 1)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_SMART_INVESTOR_ACHIEVEMENT_ID", 100);
        }

    }

    public void StartTimer()
    {

        // Stores local time in the invariant culture's format; GetFromLastTimer parses it back with
        // the same culture, so a change of locale keeps it readable.
        lasttime = System.DateTime.Now;
        GameDataHandler.Instance.GameData.DailyBonusTime = lasttime.ToString(CultureInfo.InvariantCulture);

    }

    public TimeSpan GetFromLastTimer()
    {
        TimeSpan timeSinceClaim;
        // Stays a zero span when no time has been saved, which CheckDailyBonus reads as a first
        // visit.
        timeSinceClaim = new TimeSpan();

        if (GameDataHandler.Instance.GameData.DailyBonusTime != string.Empty)
        {
            Debug.Log(GameDataHandler.Instance.GameData.DailyBonusTime + " :: Time");
            DateTime OldTime = DateTime.Parse(GameDataHandler.Instance.GameData.DailyBonusTime, CultureInfo.InvariantCulture);
            timeSinceClaim = System.DateTime.Now - OldTime;
        }
        else
        {
            print("Not saved time..");
        }

        return timeSinceClaim;
    }


    public void CheckDailyBonus()
    {

        TimeSpan timeSinceClaim = GetFromLastTimer();

        // Once 6 days are reached, each later day offers index 6, the "DAY 7+" button.
        if ((GameDataHandler.Instance.GameData.DailyBonusDayCount >= 6) && (timeSinceClaim.Days >= 1))
        {
            GameDataHandler.Instance.GameData.DailyBonusDayCount = 6;
            SetCliamButton(6);
            openThis = true;
        }
        else
        {
            // A zero span means no claim time is stored, so the sequence starts at day one.
            if (timeSinceClaim.Minutes == 0 && timeSinceClaim.Seconds == 0 && timeSinceClaim.Hours == 0 && timeSinceClaim.Days == 0)
            {
                GameDataHandler.Instance.GameData.DailyBonusDayCount = 1;
                SetCliamButton(0);
                openThis = true;
            }
            else if (timeSinceClaim.Days >= 1)
            {
                // The stored count is one past the last claimed index. With a count of 2, button 2
                // (day 3) opens, and claiming it makes the count 3.
                int DayIndex = GameDataHandler.Instance.GameData.DailyBonusDayCount;
                Debug.Log("Day Index" + DayIndex);
                SetCliamButton(DayIndex);
                openThis = true;
            }
            else
            {
                // Less than a whole day since the last claim, so the page is hidden and Open will
                // not show it.
                Close();
                openThis = false;
            }
        }

    }

    public void ClaimButtonClick(int index)
    {
        
        StartTimer();
        // Saving index + 1 makes the next check, a day or more later, enable the following button.
        GameDataHandler.Instance.GameData.DailyBonusDayCount = index + 1;
        GlobalVaribales.Instance.AddCash(DailyCashAmount[index], false);
        ClaimButtons[index].interactable = false;
        Close();
        if (PluginManager.Instance.isInternetAvailable)
        {
            if (AnalyticsHandler_CaltaVo.Instance)
            {
                AnalyticsHandler_CaltaVo.Instance.TrackCustomEvent("Daily Bonus Day " + (index + 1) + " Claimed.");
            }
        }
    }
}
