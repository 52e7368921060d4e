/// <summary>
/// Ad network choices, numbered from CALTAVO at 0 to IRONSOURCE at 4.
/// </summary>
public enum ADS
{
    CALTAVO,
    UNITY,
    ADMOB,
    VUNGLE,
    IRONSOURCE,
}
