/*
 * Loading screen: after a one-second delay it loads the scene named in
 * GlobalVaribales.NextSceneToLoad asynchronously, and each frame shows the progress as a fill bar
 * and a percentage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    AsyncOperation asyncOperation;

    public Text LoadingText;
    public Image LoadingBar;

    void Start()
    {
        // The coroutine's first step only waits, so the bar and text are reset to 0 before any
        // loading begins.
        StartCoroutine(LoadNextScene(1f));
        LoadingBar.fillAmount = 0f;
        LoadingText.text = "Loading 0%";
    }

    IEnumerator LoadNextScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        // With an empty scene name the coroutine ends and asyncOperation stays null, so Update
        // never moves the bar.
        if (GlobalVaribales.NextSceneToLoad == string.Empty) yield break;
        asyncOperation = SceneManager.LoadSceneAsync(GlobalVaribales.NextSceneToLoad);
        yield return asyncOperation;
    }

    private void Update()
    {
        if (asyncOperation != null)
        {
            // Unity reports async load progress up to 0.9 before activation, so adding 0.1 fills
            // the bar. Example: progress 0.45 shows "Loading 55%".
            LoadingBar.fillAmount = asyncOperation.progress + 0.1f;
            LoadingText.text = "Loading " + (int)(LoadingBar.fillAmount * 100) + "%";
        }

    }

}
