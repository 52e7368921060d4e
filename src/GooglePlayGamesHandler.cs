using UnityEngine;

/// <summary>
/// Google Play Games through Social: sign in, leaderboards and achievements.
/// </summary>
public class GooglePlayGamesHandler : MonoBehaviour
{
    #region Initialize Instance
    public static GooglePlayGamesHandler Instance;

    void Awake()
    {
        Instance = this;
    }
    #endregion

    public enum SignInType
    {
        NONE,
        LEADERBOARD,
        ACHEIVMENTS,
    }

    /// <summary>
    /// Signs in, then opens the page the type names; NONE only signs in.
    /// </summary>
    public void SignIn(SignInType signInType)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (!success)
            {
                Debug.Log("Google Play Games sign in failed");
                return;
            }
            switch (signInType)
            {
                case SignInType.LEADERBOARD:
                    Social.ShowLeaderboardUI();
                    break;
                case SignInType.ACHEIVMENTS:
                    Social.ShowAchievementsUI();
                    break;
            }
        });
    }

    public void ReportProgress(string achievementId, double progress)
    {
        Social.ReportProgress(achievementId, progress, (bool success) =>
        {
            if (!success)
            {
                Debug.Log("Achievement report failed: " + achievementId);
            }
        });
    }
}
