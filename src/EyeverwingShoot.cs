/*
 * Fires the player's weapon automatically. Update takes an attack from the current pool at
 * roundsPerSecond times rpsMultiplier and fires it from fireFrom. LevelUp raises the level and
 * swaps to that level's pool. Once the level passes the last pool, the fire rate grows instead.
 */
using UnityEngine;

/// <summary>
/// Shooting for eyeverwings.
/// </summary>
public class EyeverwingShoot : MonoBehaviour
{
    //Where to fire from
    [SerializeField]
    private Transform fireFrom;
    //Rounds per second
    [SerializeField]
    private float roundsPerSecond = 10;
    //attack pools
    [SerializeField]
    private EyeverwingAttackPooling[] attackPools;
    //current pool
    private EyeverwingAttackPooling currentAttackPool;
    //last check time
    private float lastCheckTime;
    //multiplier when the player has reached the max level
    private float rpsMultiplier = 1;
    //current level
    [SerializeField]
    private int currentLevel = 0;

    void Start()
    {
        //start at the current level
        SetAttackPool(GetAttackPool(currentLevel));
    }

    private void Update()
    {
        //if time allows in seconds for shooting
        if (Time.time - lastCheckTime > (1 / (roundsPerSecond * rpsMultiplier)))

        {
            //Set the last check time
            lastCheckTime = Time.time;
            //get a bulelt
            EyeverwingAttack attack = currentAttackPool.SpawnFromPool();

            //Set position and rotation from the fire from position
            attack.transform.position = fireFrom.position;
            attack.transform.rotation = fireFrom.rotation;

            //Tell it to fire
            attack.Fire();
        }
    }

    /// <summary>
    /// set the pool to spawn from
    /// </summary>
    /// <param name="pool"></param>
    public void SetAttackPool(EyeverwingAttackPooling pool)
    {
        currentAttackPool = pool;
    }

    /// <summary>
    /// returns the attack pool for the nextlevel
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public EyeverwingAttackPooling GetAttackPool(int level)
    {
        //calc the increase in fire rrate when higher than max
        if (level >= attackPools.Length)
        {
            // From level attackPools.Length on, the multiplier grows by 1/7.5 per level: with
            // three pools, level 3 gives about 1.13 and level 5 gives 1.4. Below that level it is
            // left unchanged.
            rpsMultiplier = 1 + ((level - (attackPools.Length - 1)) / 7.5f);
        }

        //gets pool
        return attackPools[Mathf.Min(attackPools.Length - 1, level)];
    }

    public void LevelUp()
    {
        //increase level
        currentLevel++;
        //increase pool
        SetAttackPool(GetAttackPool(currentLevel));
    }
}
