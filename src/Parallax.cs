using UnityEngine;

public class Parallax : MonoBehaviour
{
    [SerializeField] private GameObject[] tilesInParallax;

    [SerializeField] public float tileLength;

    [SerializeField] public float scrollSpeed;

    private Vector3 originalTilePos;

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
                foreach (GameObject obj in tilesInParallax)
                {
                    obj.transform.Translate(Vector3.back * scrollSpeed * Time.deltaTime * 60);
                }

                foreach (GameObject obj in tilesInParallax)
                {
                    if (obj.transform.localPosition.z <= -tileLength)
                    {
                        obj.transform.localPosition = endTile.transform.localPosition + (Vector3.forward * tileLength);
                        endTile = obj;
                    }
                }
            }
            else
            {
                foreach (GameObject obj in tilesInParallax)
                {
                    obj.transform.Translate(Vector3.left * scrollSpeed * Time.deltaTime * 60);
                }

                foreach (GameObject obj in tilesInParallax)
                {
                    if (obj.transform.localPosition.x <= -tileLength)
                    {
                        obj.transform.localPosition = endTile.transform.localPosition + (Vector3.right * tileLength);
                        endTile = obj;
                    }
                }
            }
        }
    }
}
