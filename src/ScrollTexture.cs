/*
 * Scrolls the main texture offset of this renderer's material at a constant speed on each axis.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    [SerializeField] private float scrollSpeedX;
    [SerializeField] private float scrollSpeedY;

    private float offsetX;
    private float offsetY;

    public MeshRenderer meshRenderer;

    private void Update()
    {
        // The % 1 keeps the offset within one tile: 0.9 + 0.3 gives 0.2.
        offsetX = (offsetX + Time.deltaTime * scrollSpeedX) % 1;
        offsetY = (offsetY + Time.deltaTime * scrollSpeedY) % 1;

        meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
    }
}
