/// <summary>
/// Holds the scene name strings that SoundManager compares with the active scene and with the
/// stored gameplay scene name.
/// </summary>
public class SceneNames
{
    public static string Menu = "MenuScene";
    public static string Loading = "LoadingScene";
    public static string DinoSelection = "DinoSelection_Scene";
    public static string EgyptLevels = "Egypt_Theme";
    public static string CityLevels = "City_Theme";
    public static string SeaLevels = "Sea_Theme";
}
