using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The free cash page shown before level complete; its claim button plays a rewarded video.
/// </summary>
public class FreeCashpage : MonoBehaviour
{
    [SerializeField]
    private Button ClaimButton;

    public void CheckClaimButtonAvailablity()
    {
        ClaimButton.interactable = AdmobHandler_CaltaVo.Instance && AdmobHandler_CaltaVo.Instance.IsRewardedVideoAvailable;
    }
}
