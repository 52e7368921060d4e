/*
 * Counts a level's time down once StartGameTimer is called, and shows it as minutes and seconds.
 * SetLevelTime loads the duration. When time runs out, a survival level completes. Any other level
 * either offers the resume page once, if the internet is available, or fails.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DinosaurSim2019
{
    public class LevelTimeManager : MonoBehaviour
    {
        public static LevelTimeManager Instance;
        [HideInInspector]
        public bool StartTimer;
        int minutes;
        int seconds;

        [HideInInspector]
        public float TargetTime;
        public Text TimerText;
        public Text SurviveTimer;
        public GameObject TimerObject;
        bool surviveTask = false;
        private void Awake()
        {
            Instance = this;
            // The timer display stays hidden until StartGameTimer shows it for a non-survival
            // level.
            TimerObject.SetActive(false);
        }

        public void SetLevelTime(float time)
        {
            TargetTime = time;
        }

        private void Update()
        {
            if (StartTimer)
            {
                TargetTime -= Time.deltaTime;
                // On reaching zero, StartTimer is cleared so the outcome fires only once.
                if (TargetTime <= 0)
                {
                    StartTimer = false;
                    if (surviveTask)
                    {
                        GameManagerHandler.Instance.ShowLevelComplete();
                    }
                    else
                    {
                        // The resume page is offered only once, because ResumeShowdOnce stays set.
                        // A later timeout, or any timeout with no internet, fails the level.
                        if (PluginManager.Instance.isInternetAvailable && !GlobalVaribales.Instance.ResumeShowdOnce)
                        {
                            GlobalVaribales.Instance.ResumeShowdOnce = true;
                            GameManagerHandler.Instance.ShowResumePage();
                        }
                        else
                        {
                            GameManagerHandler.Instance.ShowLevelFail();
                        }
                    }
                }
                else
                {
                    // Example: 125.7 seconds gives minutes 2 and seconds FloorToInt(5.7) = 5,
                    // shown as "2:05".
                    minutes = Mathf.FloorToInt(TargetTime / 60);
                    seconds = Mathf.FloorToInt(TargetTime - minutes * 60);
                    if (!surviveTask)
                    {
                        TimerText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
                    }
                    else
                    {
                        SurviveTimer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
                    }
                }
            }
        }

        public void StartGameTimer()
        {
            if (!TargetManager.Instance.IsSurviveTask)
            {
                TimerObject.SetActive(true);
                // Slides the timer in from 200 units to the left in local space over half a
                // second.
                iTween.MoveFrom(TimerObject, iTween.Hash("x", -200, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
                StartTimer = true;
            }
            else
            {
                // Survival levels keep TimerObject hidden and write to SurviveTimer instead.
                surviveTask = true;
                StartTimer = true;
            }
            GameManagerHandler.Instance.isGameStarted = true;
        }
    }
}
