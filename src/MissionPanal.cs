/*
 * Holds the mission display's targets, texts and tick marks, and hides them all on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionPanal : MonoBehaviour
{
    public static MissionPanal Instance;
    public GameObject[] MissionTargets;
    public GameObject[] MissionTargetsOnPage;
    public Text[] MissionTexts;
    public Text[] MissionCountTextsOnPage;
    public Text[] MissionTextOnPage;
    public GameObject[] TickMarks;
    public Text SurviveText;
    public GameObject MissionTargetText;
    public Text SurviveTextOnPage;
    public GameObject MissionPanalOnPage;
    void Awake()
    {
        Instance = this;
        // The loop runs over MissionTargets.Length and also indexes MissionTargetsOnPage and
        // TickMarks, so those arrays must be at least as long.
        for (int i = 0; i < MissionTargets.Length; i++)
        {
            MissionTargets[i].SetActive(false);
            MissionTargetsOnPage[i].SetActive(false);
            TickMarks[i].SetActive(false);
        }
        MissionTargetText.SetActive(false);
        SurviveText.gameObject.SetActive(false);
    }

}
