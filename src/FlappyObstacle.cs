/*
 * Re-rolls one pooled gate when it is spawned. Each pipe gets a random local height within its own
 * range, and a coin is either shown between the pipes or hidden, by chance.
 */
using UnityEngine;

public class FlappyObstacle : MonoBehaviour
{
    [SerializeField] private GameObject UpperObstacle;
    [SerializeField] private GameObject LowerObstacle;
    [SerializeField] private GameObject coin;

    [SerializeField] private float minUpperPipeMoveY;
    [SerializeField] private float maxUpperPipeMoveY;

    [SerializeField] private float minLowerPipeMoveY;
    [SerializeField] private float maxLowerPipeMoveY;

    [SerializeField] private float coinChance = 30;
    

    public void Spawn()
    {
        UpperObstacle.transform.localPosition = new Vector3(UpperObstacle.transform.localPosition.x, UnityEngine.Random.Range(minUpperPipeMoveY, maxUpperPipeMoveY), UpperObstacle.transform.localPosition.z);
        LowerObstacle.transform.localPosition = new Vector3(LowerObstacle.transform.localPosition.x, UnityEngine.Random.Range(minLowerPipeMoveY, maxLowerPipeMoveY), LowerObstacle.transform.localPosition.z);

        // Both bounds are int, so the roll is 0..99 and the test includes coinChance itself: a
        // value of 30 gives 31 hits in 100.
        if (UnityEngine.Random.Range(0, 100) <= coinChance)
        {
            coin.SetActive(true);
            // The coin's height is half the difference of the pipes' absolute heights: upper 3 and
            // lower -1 give (3 - 1) / 2 = 1. Its x and z copy the upper pipe.
            coin.transform.localPosition = new Vector3(UpperObstacle.transform.localPosition.x, (Mathf.Abs(UpperObstacle.transform.localPosition.y) - Mathf.Abs(LowerObstacle.transform.localPosition.y))/2, UpperObstacle.transform.localPosition.z);
        }
        else
        {
            coin.SetActive(false);
        }
    }
}
