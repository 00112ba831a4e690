/*
 * Wraps the transition animator. ShowPortal and HidePortal fire its triggers, while OnPortalShown
 * and OnPortalHidden forward to the PortalShown and PortalHidden UnityEvents for listeners wired
 * in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class PortalTransition : MonoBehaviour
{
    [SerializeField] private Animator portalAnimator;

    private string showPortalTrigger = "PortalShow";
    private string hidePortalTrigger = "PortalHide";

    public UnityEvent PortalHidden;
    public UnityEvent PortalShown;

    public void ShowPortal()
    {
        portalAnimator.SetTrigger(showPortalTrigger);
    }

    public void HidePortal()
    {
        portalAnimator.SetTrigger(hidePortalTrigger);
    }

    public void OnPortalHidden()
    {
        if (PortalHidden != null)
        {
            PortalHidden.Invoke();
        }
    }

    public void OnPortalShown()
    {
        if (PortalShown != null)
        {
            PortalShown.Invoke();
        }
    }
}
