/// <summary>
/// Serializable flag saying whether a discount applies, together with its display text.
/// </summary>
[System.Serializable]
public struct Discount
{
    public bool isAvailable;
    public string DisCountText;
}
