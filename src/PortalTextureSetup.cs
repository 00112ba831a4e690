/*
 * Gives the portal camera a fresh render texture at half screen size with a 24-bit depth buffer,
 * for example 960×540 on 1920×1080, and shows it through the portal material. A previous texture
 * is released first, and the current one is released on destroy.
 */
using UnityEngine;

public class PortalTextureSetup : MonoBehaviour
{
    [SerializeField] private Camera portalCamera;
    [SerializeField] private Material portalCameraMat;

    void Start()
    {
        if (portalCamera.targetTexture != null)
        {
            portalCamera.targetTexture.Release();
        }

        portalCamera.targetTexture = new RenderTexture(Screen.width / 2, Screen.height / 2, 24);
        portalCameraMat.mainTexture = portalCamera.targetTexture;
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        if (portalCamera.targetTexture != null)
        {
            portalCamera.targetTexture.Release();
        }
    }
}
