/// <summary>
/// Two ad formats, with BANNER as 0 and INTERSTITIAL as 1.
/// </summary>
public enum ADTYPE
{
    BANNER,
    INTERSTITIAL,

}
