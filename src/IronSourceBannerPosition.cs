/// <summary>
/// TOP is 1 and BOTTOM is 2, so the default value 0 names neither.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
