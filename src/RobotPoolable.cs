/*
 * Shootable enemy that also drops a pickup when it dies, after the base death sequence starts.
 */
using UnityEngine;

/// <summary>
/// custom enemy poolable for eyeverwings robot shootable npcs, might
/// call them monsters too
/// </summary>
[RequireComponent(typeof(PickupDropper))]
public class RobotPoolable : ShootableEnemyPoolable
{
    private PickupDropper pickupDropper;

    public override void OnAwake()
    {
        // base.OnAwake subscribes the death and score handlers to ZeroHP.
        base.OnAwake();
        pickupDropper = GetComponent<PickupDropper>();
    }

    /// <summary>
    /// play death and drop a pickup
    /// </summary>
    public override void PlayDeathEffect()
    {
        base.PlayDeathEffect();
        pickupDropper.DropPickup();
    }
}
