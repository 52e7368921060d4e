/*
 * Turns the object off timeSpan seconds after each time it is enabled.
 */
using UnityEngine;

public class BulletImpact : MonoBehaviour
{
    public float timeSpan = 1;

    void OnEnable()
    {
        Invoke("DisableThis", timeSpan);
    }

    void DisableThis()
    {
        gameObject.SetActive(false);
    }
}
