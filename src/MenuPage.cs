/*
 * Hides the menu buttons on Awake. Open waits 0.4 seconds, then slides each button up from 1000
 * units below, one every 0.1 seconds, so five buttons finish starting at 0.8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuPage : MonoBehaviour
{
    [SerializeField]
    GameObject[] Buttons;

    void Awake()
    {

        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(false);
        }
    }
    public void Open()
    {

        StartCoroutine(ShowButtons(0.4f));
    }
    IEnumerator ShowButtons(float delay)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < Buttons.Length; i++)
        {
            // MoveFrom animates from the offset back to the button's current local position over
            // 0.25 seconds, ignoring time scale.
            iTween.MoveFrom(Buttons[i], iTween.Hash("y", -1000, "time", 0.25f, "easeType", iTween.EaseType.easeOutBack, "islocal", true, "IgnoreTimeScale", true));
            Buttons[i].SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
