using UnityEngine;

/// <summary>
/// Animate Scale of the button so that user can get notification
/// </summary>
public class AnimateButton : MonoBehaviour
{
    Vector3 restScale;

    private void Awake()
    {
        restScale = transform.localScale;
    }

    /// <summary>
    /// Pulses the scale from 1.15 back and forth for as long as the button is enabled.
    /// </summary>
    private void OnEnable()
    {
        // Animate scale using iTween libarary
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one * 1.15f, "time", 0.75f, "easeType", iTween.EaseType.spring,"loopType",iTween.LoopType.pingPong));
    }

    private void OnDisable()
    {
        // Stops the looping tween so it does not continue while the button is hidden, and puts
        // back the rest scale that the next pulse starts from.
        iTween.Stop(gameObject);
        transform.localScale = restScale;
    }
}
