/*
 * Shows the step-by-step tutorial hint: a text plus an optional arrow that ping-pongs between two
 * local positions, both taken from helpProperties by step index. The step number lives in the
 * static GlobalVaribales.HelpCount. Awake shows step 0, or on level 2 step 3, which switches to
 * step 4 ten seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HelpProperties
{
    public string HelpText;
    public Vector3 IntialArrowPosition;
    public Vector3 EndingArrowPosition;
    public float ArrowRotation;
    public bool IsArrowRequired = true;
}

public class HelpManager : MonoBehaviour
{

    #region Initializing Instance
    public static HelpManager Instance;

    private void Awake()
    {
        // Once the tutorial is done the object is disabled, though the rest of Awake still runs.
        if (!GlobalVaribales.Instance.IsHelpAvailable)
        {
            gameObject.SetActive(false);
        }

        Instance = this;

        if (GlobalVaribales.Instance.SelectedLevel == 2 && GlobalVaribales.Instance.IsHelpAvailable)
        {
            GlobalVaribales.HelpCount = 3;
        }

        if (GlobalVaribales.HelpCount == 0)
        {
            SetHelpArrowAndText(0);
        }
        else if (GlobalVaribales.HelpCount == 3)
        {
            SetHelpArrowAndText(3);
            // Invoke uses scaled time, so the switch to step 4 waits while timeScale is 0.
            Invoke("ChangeHelpForSecondLevel", 10);
        }
    }

    void ChangeHelpForSecondLevel()
    {
        // Advances the shared step only if nothing else has moved it past 3, but the step 4 hint
        // is shown either way.
        if (GlobalVaribales.HelpCount == 3)
        {
            GlobalVaribales.HelpCount = 4;
        }

        SetHelpArrowAndText(4);
    }

    #endregion

    public Transform Arrow;
    public Text HelpText;

    [SerializeField]
    private GameObject ArrowAnim;

    public HelpProperties[] helpProperties;

    public void SetHelpArrowAndText(int _helpcount)
    {
        // Stops the previous arrow tween first so loops don't stack.
        iTween.Stop(Arrow.transform.gameObject);
        HelpText.text = helpProperties[_helpcount].HelpText;

        if (_helpcount == 3)
        {
            ArrowAnim.SetActive(true);
        }
        else
        {
            ArrowAnim.SetActive(false);
        }

        if (helpProperties[_helpcount].IsArrowRequired)
        {
            Arrow.gameObject.SetActive(true);
            // Only the z rotation comes from the step; x and y are kept.
            Arrow.transform.rotation = Quaternion.Euler(Arrow.transform.rotation.eulerAngles.x, Arrow.transform.rotation.eulerAngles.y, helpProperties[_helpcount].ArrowRotation);
            Arrow.transform.localPosition = helpProperties[_helpcount].IntialArrowPosition;
            // IgnoreTimeScale keeps the arrow moving while the game is frozen at timeScale 0.
            iTween.MoveTo(Arrow.transform.gameObject, iTween.Hash("position",helpProperties[_helpcount].EndingArrowPosition,
                "time",0.75f,"loopType",iTween.LoopType.pingPong,"islocal",true,"easeType",iTween.EaseType.linear,"IgnoreTimeScale",true));
        }
        else
        {
            Arrow.gameObject.SetActive(false);
        }

    }

    public void DeactivateHelpProperties()
    {
        HelpText.text = string.Empty;
        Arrow.gameObject.SetActive(false);
    }
}
