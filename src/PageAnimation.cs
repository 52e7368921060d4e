/*
 * Animates a page that starts hidden. Open shows it, slides BG up from 700 units below and reveals
 * the Buttons, and Close slides BG back down and hides everything in ResetPage. When a Canvas is
 * present, visibility is toggled through it, and otherwise the GameObject itself is activated and
 * deactivated.
 */
using UnityEngine;
using System.Collections;

public class PageAnimation : MonoBehaviour
{
    private Canvas canvas;
    public GameObject BG;
    public GameObject[] Buttons;
    [HideInInspector] public bool IsActive;

    void Awake()
    {
        if (GetComponent<Canvas>())
        {
            canvas = GetComponent<Canvas>();
            canvas.enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
        }

        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(false);
        }
    }

    public void Open(bool isPausePage = false)
    {
        if (canvas)
        {
            canvas.enabled = true;
        }
        else
        {
            gameObject.SetActive(true);
        }
        // IgnoreTimeScale keeps the slide running while Time.timeScale is 0.
        iTween.MoveFrom(BG, iTween.Hash("y", -700, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack, "islocal", true, "IgnoreTimeScale", true));
        if (isPausePage == false)
        {
            StartCoroutine(ShowButtons(0.4f));
        }
        else
        {
            // The coroutine's WaitForSeconds follows scaled time and would stall while the game is
            // paused, so this path shows every button at once.
            ShowButtonWithOutDelay();
        }
        IsActive = true;
    }

    IEnumerator ShowButtons(float delay)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < Buttons.Length; i++)
        {
            iTween.ScaleFrom(Buttons[i], iTween.Hash("x", 0, "time", 0.25f, "easeType", iTween.EaseType.easeOutBack, "IgnoreTimeScale", true));
            Buttons[i].SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void ShowButtonWithOutDelay()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(true);
        }
    }

    public void Close()
    {
        IsActive = false;
        iTween.MoveTo(BG, iTween.Hash("y", -700, "time", 0.5f, "easeType", iTween.EaseType.easeInBack, "islocal", true, "IgnoreTimeScale", true, "OnComplete", "ResetPage", "OnCompleteTarget", gameObject));
    }

    /// <summary>
    /// iTween calls this by name when the Close tween completes. Resetting BG to local zero undoes
    /// the -700 offset, so the next Open slides from the right place.
    /// </summary>
    void ResetPage()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(false);
        }
        BG.transform.localPosition = Vector3.zero;
        if (canvas)
        {
            canvas.enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
