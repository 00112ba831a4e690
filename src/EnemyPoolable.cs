/*
 * Base for pooled enemies: Awake links the movement's offscreen signal to ReturnToPool and then
 * calls OnAwake for subclasses, and SpawnedFromPool restarts movement that stopped offscreen.
 */
using UnityEngine;

/// <summary>
/// Base class for enemies
/// </summary>
[RequireComponent(typeof(EyeverwingNPCMovement))]
public class EnemyPoolable : AVPoolable
{
    //movement component
    protected EyeverwingNPCMovement movement;

    private void Awake()
    {
        //Get movement
        movement = GetComponent<EyeverwingNPCMovement>();

        //when npc goes to offscreen return to pool before it becomes inactive
        movement.OnBecameInactive += ReturnToPool;
        // OnAwake runs after movement is cached; since Awake is private, subclasses hook in here.
        OnAwake();
    }

    public virtual void OnAwake()
    {
    }

    public override void SpawnedFromPool()
    {
        base.SpawnedFromPool();
        //reactive movements
        movement.Active = true;
    }

    /// <summary>
    /// play a death effect
    /// </summary>
    public virtual void PlayDeathEffect()
    {
    }
}
