/*
 * On Awake, hides the onEverythingElse objects when running as a WebGL player and hides the
 * onWebGl objects on every other platform.
 */
using UnityEngine;

public class WebGlItems : MonoBehaviour
{
    public GameObject[] onWebGl;
    public GameObject[] onEverythingElse;

    private void Awake()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            for (int x = 0; x < onEverythingElse.Length; x++)
            {
                onEverythingElse[x].SetActive(false);
            }
            return;
        }
        for (int x = 0; x < onWebGl.Length; x++)
        {
            onWebGl[x].SetActive(false);
        }
    }
}
