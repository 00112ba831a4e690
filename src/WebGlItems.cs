using UnityEngine;

public class WebGlItems : MonoBehaviour
{
    public GameObject[] onWebGl;
    public GameObject[] onEverythingElse;

    private void Awake()
    {
        for (int x = 0; x < onWebGl.Length; x++)
        {
            onWebGl[x].SetActive(false);
        }
    }
}
