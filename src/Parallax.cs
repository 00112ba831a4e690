/*
 * Scrolls a set of tiles along -z, or along -x when zScroll is off. Any tile that passes
 * -tileLength moves to one tile length past endTile and then becomes endTile, so the strip never
 * runs out. Both movement and wrapping stop while Stopped is true.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [SerializeField] private GameObject[] tilesInParallax;

    [SerializeField] public float tileLength;

    [SerializeField] public float scrollSpeed;

    private Vector3 originalTilePos;

    /// <summary>
    /// Holds the tile furthest ahead; each wrapped tile replaces it.
    /// </summary>
    [SerializeField] private GameObject endTile;

    private bool stopped;

    [SerializeField] private bool zScroll = true;

    public bool Stopped { get => stopped; set => stopped = value; }

    void Update()
    {
        if (!stopped)
        {
            if (zScroll)
            {
                foreach (GameObject tile in tilesInParallax)
                {
                    tile.transform.Translate(Vector3.back * scrollSpeed * Time.deltaTime * 60);
                }

                foreach (GameObject tile in tilesInParallax)
                {
                    // Example with tileLength 10 and tiles at 0, 10 and 20, ending at 20: the tile
                    // that reaches -10 moves to 30 and becomes endTile. Because endTile has
                    // already moved this frame, the gap stays one tile length.
                    if (tile.transform.localPosition.z <= -tileLength)
                    {
                        tile.transform.localPosition = endTile.transform.localPosition + (Vector3.forward * tileLength);
                        endTile = tile;
                    }
                }
            }
            else
            {
                foreach (GameObject tile in tilesInParallax)
                {
                    tile.transform.Translate(Vector3.left * scrollSpeed * Time.deltaTime * 60);
                }

                foreach (GameObject tile in tilesInParallax)
                {
                    if (tile.transform.localPosition.x <= -tileLength)
                    {
                        tile.transform.localPosition = endTile.transform.localPosition + (Vector3.right * tileLength);
                        endTile = tile;
                    }
                }
            }
        }
    }
}
