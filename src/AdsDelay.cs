/// <summary>
/// Serializable float delays between ads and after a level completes or fails.
/// </summary>
[System.Serializable]
public struct AdsDelay
{
    public float AdToAdDelay;
    public float LevelCompletedDelay;
    public float LevelFailedDelay;
}
