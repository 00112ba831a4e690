/*
 * Rotates the assigned texture's pixels a quarter turn once at start and uploads the result.
 */
using UnityEngine;

public class RotateTexture : MonoBehaviour
{
    [SerializeField] private Texture2D image;

    static private Color32[] RotateMatrix(Color32[] matrix, int n)
    {
        Color32[] ret = new Color32[n * n];

        for (int i = 0; i < n; ++i)
        {
            for (int j = 0; j < n; ++j)
            {
                // Treats the pixels as a width × width grid; for n of 2, [a, b, c, d] becomes [c,
                // a, d, b].
                ret[i * n + j] = matrix[(n - j - 1) * n + i];
            }
        }

        return ret;
    }

    private void Start()
    {
        Color32[] pix = image.GetPixels32();
        pix = RotateMatrix(pix, image.width);
        image.SetPixels32(pix);
        image.Apply();
    }
}
