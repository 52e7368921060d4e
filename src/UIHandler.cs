/*
 * Holds the gameplay canvas and animated pages as a scene singleton. Each method opens its page
 * when passed true and closes it when passed false, and does nothing if that page's reference is
 * unassigned. The Share and Rate methods also refresh the rate-and-share text on
 * GameManagerHandler after either change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; TargetManager opens the mission page through it, so it must exist by
    /// then.
    /// </summary>
    public static UIHandler Instance;


    [Header("All UI Canvas")]
    public Canvas GameplayCanvas;
    public PageAnimation LevelCompleteCanvas;
    public PageAnimation LevelFailCanvas;
    public PageAnimation PausePageCanvas;
    public PageAnimation ResumePageCanvas;
    public PageAnimation MissionTargetCanvas;
    public PageAnimation TutorialCompletedCanvas;
    public PageAnimation RatePopup;
    public PageAnimation SharePopup;
    public PageAnimation BeforeLevelCompleteCanvas;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Toggles the Canvas component rather than its GameObject, so child objects stay active while
    /// drawing stops.
    /// </summary>
    public void GamePlayCanvas(bool _value)
    {
        if (GameplayCanvas)
        {
            GameplayCanvas.enabled = _value;
        }
    }

    public void LevelCompletePage(bool _value)
    {
        if (LevelCompleteCanvas)
        {
            if (_value)
            {
                LevelCompleteCanvas.Open(false);
            }
            else
                LevelCompleteCanvas.Close();
        }
    }

    public void ResumePage(bool _value)
    {
        if (ResumePageCanvas)
        {
            if (_value)
            {
                ResumePageCanvas.Open(false);
            }
            else
            {
                ResumePageCanvas.Close();
            }
        }
    }

    public void LevelFailPage(bool _value)
    {
        if (LevelFailCanvas)
        {
            if (_value)
            {
                LevelFailCanvas.Open(false);
            }
            else
                LevelFailCanvas.Close();
        }
    }
    public void TutorialComplete(bool _value)
    {
        if (TutorialCompletedCanvas)
        {
            if (_value)
            {
                TutorialCompletedCanvas.Open(false);
            }
            else
            {
                TutorialCompletedCanvas.Close();
            }
        }
    }
    public void PausePage(bool _value)
    {
        if (PausePageCanvas)
        {
            if (_value)
            {
                // The only page opened with true passed to Open.
                PausePageCanvas.Open(true);
            }
            else
                PausePageCanvas.Close();
        }
    }
    public void MissionPage(bool _value)
    {
        if (MissionTargetCanvas)
        {
            if (_value)
            {
                MissionTargetCanvas.Open(false);
            }
            else
                MissionTargetCanvas.Close();
        }
    }

    public void SharePage(bool _value)
    {
        if (SharePopup)
        {
            if (_value)
            {
                SharePopup.Open(false);
            }
            else
                SharePopup.Close();
            // Runs after both opening and closing, but only when SharePopup is assigned.
            DinosaurSim2019.GameManagerHandler.Instance.CheckAndSetRateAndShareText();
        }
    }
    public void RatePage(bool _value)
    {
        if (RatePopup)
        {
            if (_value)
            {
                RatePopup.Open(false);
            }
            else
                RatePopup.Close();
            // As in SharePage, this refresh runs after either opening or closing, but only if
            // RatePopup is assigned.
            DinosaurSim2019.GameManagerHandler.Instance.CheckAndSetRateAndShareText();
        }
    }

    public void BeforeLevelComplete(bool _value)
    {
        if (BeforeLevelCompleteCanvas)
        {
            if (_value)
            {
                BeforeLevelCompleteCanvas.Open(false);
            }
            else
            {
                BeforeLevelCompleteCanvas.Close();

            }
        }
    }
}
