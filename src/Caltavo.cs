/// <summary>
/// Serializable group of a landscape link, a portrait link and a package name.
/// </summary>
[System.Serializable]
public struct Caltavo
{
    public string Landscape_Link;
    public string Portrait_Link;
    public string PackageName;
}
