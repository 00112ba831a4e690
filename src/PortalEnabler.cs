/*
 * Turns the portal camera on only while this object's renderer is visible to some camera.
 */
using UnityEngine;

public class PortalEnabler : MonoBehaviour
{
    [SerializeField] private Camera portalCam;

    void OnBecameVisible()
    {
        Debug.Log("VISIBLE");
        portalCam.gameObject.SetActive(true);
    }

    void OnBecameInvisible()
    {
        Debug.Log("INVISIBLE");
        portalCam.gameObject.SetActive(false);
    }
}
