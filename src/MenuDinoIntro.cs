/*
 * Runs the menu intro. One second after Start, it opens the menu buttons, and also the level
 * selection when a finished level asked to return there and help mode is off.
 */
using UnityEngine;

public class MenuDinoIntro : MonoBehaviour
{
    public Transform Dinosuar;
    Animator Anim;
    [SerializeField]
    AudioSource DoorSource;
    void Start()
    {
        Anim = Dinosuar.GetComponent<Animator>();
        Invoke("CheckForLevelSelection", 1f);
    }

    void PlayDoorSound()
    {
        DoorSource.Play();
    }

    void CheckForLevelSelection()
    {
        // Both branches clear OpenLevelSelection, so a return request is honoured only once.
        if (GlobalVaribales.Instance.OpenLevelSelection && !GlobalVaribales.Instance.IsHelpAvailable)
        {
            GlobalVaribales.Instance.OpenLevelSelection = false;
            MenuPageHandler.Instance.OpenLevelSelectionFromDino();
            MenuPageHandler.Instance.MenuPage.Open();
        }
        else
        {
            GlobalVaribales.Instance.OpenLevelSelection = false;
            MenuPageHandler.Instance.MenuPage.Open();
        }
    }


    void DisableWalk()
    {
        // Sets the "Idle" trigger on the dinosaur's animator taken in Start.
        Anim.SetTrigger("Idle");
    }


}
