/// <summary>
/// Serializable pair of landscape and portrait link strings.
/// </summary>
[System.Serializable]
public struct ExitPage
{
    public string Landscape_Link;
    public string Portrait_Link;
}
