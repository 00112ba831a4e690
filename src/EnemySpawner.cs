/*
 * Spawns timed enemy waves and makes them harder as waves accumulate. Update runs two timers, and
 * when the spawn timer passes the interval it calls SpawnEnemies. SpawnEnemies picks one
 * SpawnPosition by weighted random choice and takes every enemy listed there from its pool. It
 * places each enemy relative to this object and passes the current health and speed bonuses
 * through NPCManager. Every spawnsToPowerup waves, PowerupNPCs raises the bonuses and shortens the
 * interval, which only affects enemies spawned afterwards.
 */
using System;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{

    /// <summary>
    /// Class used once per spawn point
    /// </summary>
    [Serializable]
    public class SpawnPosition
    {
        // chance this position will be chosen
        public float chance;
        //they start later in game
        public float timeBeforeCanSpawn;
        //npcs that can spawn here
        public EnemySpawn[] spawns;

    }

    /// <summary>
    /// Class used for each thing that can spawn
    /// </summary>
    [Serializable]
    public class EnemySpawn
    {
        //where from
        public Vector3 position;
        //what to spawn from pool
        public EyeverwingPooling poolToSpawnFrom;

    }


    //where enemies can spawn
    [SerializeField]
    private SpawnPosition[] spawnPositions;
    //the empty canvas thats the parent of the NPC healthbar
    [SerializeField]
    private Transform healthBarCanvasTransform;
    //previous spawn complete
    private float timeSinceSpawn = 0f;
    //how long before next spawn
    [SerializeField]
    private float timeBetweenSpawns = 3;
    //how many spawns does it take to power up new enemiesies
    [SerializeField]
    private int spawnsToPowerup = 10;
    //how much to powerup health
    [SerializeField]
    private float amountToPowerupHealth;
    //how much to power up speed
    [SerializeField]
    private float amountToPowerupSpeed;
    //time between spawns multiplier
    private float timeBetweenSpawnsMultiplier = 1;
    //how much to power up ammount of spawns
    [SerializeField]
    private float amountToPowerupSpawnRate;
    //how much spawns made
    private int wavesSpawned = 0;
    //the current powerup vals
    private float enemyHpPowerup = 0;
    /// <summary>
    /// Both bonuses are running totals passed whole to NPCManager.PowerUp, which assigns them
    /// rather than adding to them.
    /// </summary>
    private float enemySpeedPowerup = 0;
    //calculated once at start to calc spawn chance
    private float totalSpawnChance = 0;

    //timer
    private float timePlaying = 0;


    // Start is called before the first frame update
    void Start()
    {
        //calculate total spawn weight to be used later
        foreach (SpawnPosition spawnPos in spawnPositions)
        {
            // Sum of all weights; with chances 2, 1 and 1 it is 4, the range GetSpawnPos draws
            // from.
            totalSpawnChance += spawnPos.chance;
        }

        //MAKES NEW SPAWN INSTANT
        timeSinceSpawn = timeBetweenSpawns;
    }

    /// <summary>
    /// gets the spawn pos, 0 is always the first one always spawnable
    /// </summary>
    /// <returns></returns>
    private SpawnPosition GetSpawnPos()
    {
        //choose random float in the range of the totalspawnchance
        float randFloat = UnityEngine.Random.Range(0, totalSpawnChance);


        //for each spawn point
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            //check if the time is past before spawns at time
            //   the random float is less than  or equal to  the chance this point will be chosen
            if (spawnPositions[i].chance >= randFloat && timePlaying >= spawnPositions[i].timeBeforeCanSpawn)
            {
                // Weighted pick: with chances 2, 1, 1 and randFloat 2.5, index 0 fails because 2 <
                // 2.5, randFloat drops to 0.5, and index 1 is returned. A position whose
                // timeBeforeCanSpawn has not passed is skipped, but its weight is still
                // subtracted, so its share goes to later positions. If none qualifies, index 0 is
                // returned.
                return spawnPositions[i];
            }
            //minus out the chance of the current spawn point so its not tested again
            randFloat -= spawnPositions[i].chance;
        }

        //return the first one always
        return spawnPositions[0];
    }


    /// <summary>
    /// gets the spawn point ans spawns each thing in it
    /// </summary>
    public void SpawnEnemies()
    {
        //spawn pos to use
        SpawnPosition spawnPos = GetSpawnPos();
        //for each spawn
        foreach (EnemySpawn spawn in spawnPos.spawns)
        {
            //spawn from the objects pool
            var npc = spawn.poolToSpawnFrom.SpawnFromPool();
            //set the pos
            npc.transform.position = spawn.position + transform.position;
            //get the npc manager component
            NPCManager npcManager = npc.GetComponent<NPCManager>();
            // Enemies without NPCManager are only placed; they get no bonuses and no health bar
            // parent.
            if (npcManager != null)
            {
                //set the health bar transform so it knows where to spawn its health bar
                npcManager.HealthBarCanvasTransform = healthBarCanvasTransform;
                //power it up
                npcManager.PowerUp(enemyHpPowerup, enemySpeedPowerup);
            }
        }
        //increase waved spawned
        wavesSpawned++;

        //check if enought spawns have been done to powerup
        if (wavesSpawned >= spawnsToPowerup)
        {
            // With spawnsToPowerup 10, the 10th wave triggers a powerup and the counter restarts
            // at zero.
            PowerupNPCs();
        }
    }

    /// <summary>
    /// powerup npcs
    /// </summary>
    private void PowerupNPCs()
    {
        // Health grows by addition, while the speed bonus is subtracted and moves further below
        // zero with each powerup. The multiplier divides the spawn interval: timeBetweenSpawns 3
        // with amountToPowerupSpawnRate 0.5 gives 3, 2 and then 1.5 seconds after 0, 1 and 2
        // powerups.
        enemyHpPowerup += amountToPowerupHealth;
        enemySpeedPowerup -= amountToPowerupSpeed;
        timeBetweenSpawnsMultiplier += amountToPowerupSpawnRate;
        wavesSpawned = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //increment timers
        timeSinceSpawn += Time.deltaTime;
        // Start preloads timeSinceSpawn with timeBetweenSpawns, so the first frame's deltaTime
        // pushes it past the interval and a wave spawns at once. The timer then resets to zero,
        // dropping any overshoot.
        timePlaying += Time.deltaTime;
        //if enought time has elapsed
        if (timeSinceSpawn > timeBetweenSpawns / timeBetweenSpawnsMultiplier)
        {
            //spawn
            SpawnEnemies();
            //reset timer
            timeSinceSpawn = 0;
        }
    }
}
