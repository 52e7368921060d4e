/*
 * Logs into Facebook and then shares the store page link. The SignIn value given to Login is
 * passed through both callbacks and decides what a successful share does. Missing internet, a
 * failed login or a failed share shows a toast and stops the flow.
 */
using Services;
using UnityEngine;

/// <summary>
/// Facebook log in and link sharing. A share made to unlock a dino unlocks the one on show.
/// </summary>
public class FacebookHandler_CaltaVo : MonoBehaviour
{
    #region Initialize Instance
    public static FacebookHandler_CaltaVo Instance;

    void Awake()
    {
        Instance = this;
    }
    #endregion

    public enum SignIn
    {
        SHARE,
        SHAREPOPUP,
        SHARETOUNLOCK,
    }

    public void Login(SignIn signIn)
    {
        if (!PluginManager.Instance.isInternetAvailable)
        {
            PluginManager.Instance.ShowToast("Internet Not Available");
            return;
        }
        FacebookSdk.Login((bool success) =>
        {
            if (success)
            {
                Share(signIn);
            }
            else
            {
                PluginManager.Instance.ShowToast("Facebook Login Failed");
            }
        });
    }

    void Share(SignIn signIn)
    {
        FacebookSdk.ShareLink(PluginManager.StorePageUrl, "Dinosaur Rampage", (bool success) =>
        {
            if (!success)
            {
                PluginManager.Instance.ShowToast("Share Failed");
                return;
            }
            // Only SHARETOUNLOCK does more than share. If no DinoSelectionHandler is in the scene,
            // a successful unlock share grants nothing.
            if (signIn == SignIn.SHARETOUNLOCK && DinoSelectionHandler.Instance)
            {
                DinoSelectionHandler.Instance.ShareSuccess();
            }
        });
    }
}
