/*
 * Acts as a single-instance component that switches every material in gameMaterials between a snow
 * shader and a tint shader. For snow it also sets the snow texture and a blend of 0.8 on each
 * material. It turns the snow particle object on or off in the same call. Instance stays null
 * until Start has run.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
    public GameObject snowParticleManager;

    private static MaterialManager m_Instance;

    public Texture2D snowTexture;

    public Material[] gameMaterials;

    public static MaterialManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Start ()
    {
        // A later instance's Start overwrites this reference, so the last one to start is the one
        // returned.
        m_Instance = this;
    }

    public void EnableSnow()
    {
        for(int a = 0; a < gameMaterials.Length; a++)
        {
            gameMaterials[a].shader = Shader.Find("TorriRo/Mobile/DiffuseSnow");
            gameMaterials[a].SetTexture("_SnowTexture", snowTexture);
            gameMaterials[a].SetFloat("_BlendAlpha", 0.8f);
        }

        snowParticleManager.SetActive(true);
    }

    public void DisableSnow()
    {
        for (int a = 0; a < gameMaterials.Length; a++)
        {
            gameMaterials[a].shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
        }
        snowParticleManager.SetActive(false);
    }
}
