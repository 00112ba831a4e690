/*
 * Scrolls a fixed pool of gates toward negative z and recycles them. Start fills the inactive list
 * with obstaclesInPool - 1 clones plus the template itself. Each unstopped frame moves every
 * active gate and returns those at or past farLeft to the inactive list. It then places the oldest
 * inactive gate distanceBetweenObstacles beyond the last one placed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
    [SerializeField] private float farLeft;
    [SerializeField] private GameObject obstacle;
    [SerializeField] private int obstaclesInPool;

    [SerializeField] private float distanceBetweenObstacles = 1;

    [SerializeField] private float minObstacleY;
    [SerializeField] private float maxObstacleY;

    /// <summary>
    /// This base z is used only for the first placement, before any gate has been placed.
    /// </summary>
    private float previousObsZ = 10;

    [SerializeField] private float scrollSpeed = 1;

    private Transform previousSpawnObj;

    private List<FlappyObstacle> activeObstacles;
    private List<FlappyObstacle> inactiveObstacles;

    private bool stopped;

    public bool Stopped { get => stopped; set => stopped = value; }

    void Start()
    {
        activeObstacles = new List<FlappyObstacle>();
        inactiveObstacles = new List<FlappyObstacle>();

        for (int i = 0; i < (obstaclesInPool - 1); i++)
        {
            inactiveObstacles.Add(GameObject.Instantiate(obstacle).GetComponent<FlappyObstacle>());
        }

        // The scene's template object joins the pool, so the pool holds obstaclesInPool gates, and
        // at least one even when the count is 0.
        inactiveObstacles.Add(obstacle.GetComponent<FlappyObstacle>());
    }

    private void SpawnObstacle()
    {
        // At most one gate is placed per frame, and only when one is free, so the pool size caps
        // how many gates are active.
        if (inactiveObstacles.Count > 0)
        {
            FlappyObstacle obsToSpawn = inactiveObstacles[0];

            if (previousSpawnObj == null)
            {
                obsToSpawn.transform.localPosition = new Vector3(0, Random.Range(minObstacleY, maxObstacleY), previousObsZ + distanceBetweenObstacles);
            }
            else
            {
                // Spacing is measured from the last placed gate's current z, which has already
                // scrolled: last at 4.2 with distance 1 gives 5.2.
                obsToSpawn.transform.localPosition = new Vector3(0, Random.Range(minObstacleY, maxObstacleY), previousSpawnObj.localPosition.z + distanceBetweenObstacles);
            }

            previousSpawnObj = obsToSpawn.transform;

            // Taking index 0 and appending recycled gates at the end makes the inactive list first
            // in, first out.
            inactiveObstacles.RemoveAt(0);
            activeObstacles.Add(obsToSpawn);

            obsToSpawn.Spawn();
        }
    }

    private void UpdateObstacles()
    {
        if (activeObstacles.Count > 0)
        {
            foreach (FlappyObstacle activeObstacle in activeObstacles)
            {
                // The ×60 makes scrollSpeed mean units per frame at 60 fps.
                activeObstacle.transform.Translate(Vector3.back * scrollSpeed * Time.deltaTime * 60);
            }

            for (int i = 0; i < activeObstacles.Count; i++)
            {
                if (activeObstacles[i].transform.localPosition.z <= farLeft)
                {
                    inactiveObstacles.Add(activeObstacles[i]);
                    activeObstacles.RemoveAt(i);
                    // Stepping back makes sure the element that shifted into slot i after RemoveAt
                    // is still checked.
                    i--;
                }
            }
        }
    }

    void Update()
    {
        if (!stopped)
        {
            UpdateObstacles();

            SpawnObstacle();
        }
    }
}
