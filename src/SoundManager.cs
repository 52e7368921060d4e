/*
 * Picks and plays the scene's music or ambience on Awake, and offers sounds for buttons and level
 * results through a static instance that OnDestroy clears. The menu and dino selection scenes get
 * their own background clips. Any other scene is treated as gameplay, and SelectAmbience matches
 * the stored gameplay scene name against the three theme names. The level complete and fail
 * methods first stop the background and all theme ambience sources, so the result sound plays
 * alone.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    [SerializeField]
    private AudioMixerGroup ThemeAmbience;
    public AudioClip MenuBG;
    public AudioClip SelectionBG;

    public AudioClip[] GamePlayBG;
    [SerializeField]
    private AudioClip DesertThemeMusic;

    [Header("Sound Sources")]
    public AudioSource BGSource;
    public AudioSource LevelComplete;
    public AudioSource LevelFail;
    [SerializeField]
    private AudioSource ButtonSource;
    [SerializeField]
    private AudioSource CityThemeAmbience;
    [SerializeField]
    private AudioSource EgyptThemeAmbience;
    [SerializeField]
    private AudioSource SeaThemeAmbience;

    private void Awake()
    {
        Instance = this;
        // Compares the exact active scene name, so a renamed scene falls through to the gameplay
        // branch.
        if (SceneManager.GetActiveScene().name == SceneNames.Menu)
        {
            BGSource.clip = MenuBG;
            BGSource.Play();
        }
        else if(SceneManager.GetActiveScene().name==SceneNames.DinoSelection)
        {
            BGSource.clip = SelectionBG;
            BGSource.Play();
        }
        else
        {
            SelectAmbience();
        }	
    }
    private void OnDestroy()
    {
        // Cleared so that Instance is null rather than pointing at a destroyed object.
        Instance=null;
    }
    private void SelectAmbience()
    {
        string LevelName = GlobalVaribales.Instance.ReturnGamePlayScene;
        // Contains lets scene names that include a theme name match it. Checks run City, Egypt,
        // Sea and the first match wins; a name that matches none plays nothing.
        if(LevelName.Contains(SceneNames.CityLevels))
        {   // City Theme start
            CityThemeAmbience.Play();
        }
        else if(LevelName.Contains(SceneNames.EgyptLevels))
        {     // Desert Theme
            EgyptThemeAmbience.Play();
            // Only the Egypt theme puts music on BGSource as well; City and Sea play ambience
            // alone.
            BGSource.clip=DesertThemeMusic;
            BGSource.Play();
        }
        else if(LevelName.Contains(SceneNames.SeaLevels))
        {
            SeaThemeAmbience.Play();
        }  // Sea Theme
    }

    public void PlayLevelCompleteSound()
    {
        if(BGSource.isPlaying)              // Stopping the main game music
        {
            BGSource.Stop();
        }
        if(SeaThemeAmbience.isPlaying)     //Stopping the Sea Theme
        {
            SeaThemeAmbience.Stop();
        }
        if(CityThemeAmbience.isPlaying)       // Stopping the City theme
        {
            CityThemeAmbience.Stop();
        }
        if(EgyptThemeAmbience.isPlaying)      // Stopping the Egypt Theme
        {
            EgyptThemeAmbience.Stop();
        }
        LevelComplete.Play();                  // LevelComplete Play
    }

    public void PlayLevelFailSound()
    {
         if(BGSource.isPlaying)              // Stopping the main game music
        {
            BGSource.Stop();
        }
        if(SeaThemeAmbience.isPlaying)     //Stopping the Sea Theme
        {
            SeaThemeAmbience.Stop();
        }
        if(CityThemeAmbience.isPlaying)       // Stopping the City theme
        {
            CityThemeAmbience.Stop();
        }
        if(EgyptThemeAmbience.isPlaying)      // Stopping the Egypt Theme
        {
            EgyptThemeAmbience.Stop();
        }
       LevelFail.Play();              // LevelFail Play
    }

    public void PlayButtonSound()
    {
        ButtonSource.Play();
    }
}
