/// <summary>
/// Apps the native share sheet can target.
/// </summary>
public enum NativeShare
{
    WHATSAPP,
}
