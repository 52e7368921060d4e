/*
 * Forwards named custom events to AnalyticsService through the static Instance that Awake sets.
 */
using Services;
using UnityEngine;

/// <summary>
/// Custom analytics events.
/// </summary>
public class AnalyticsHandler_CaltaVo : MonoBehaviour
{
    #region Initialize Instance
    public static AnalyticsHandler_CaltaVo Instance;

    void Awake()
    {
        Instance = this;
    }
    #endregion

    public void TrackCustomEvent(string eventName)
    {
        AnalyticsService.LogEvent(eventName);
    }
}
