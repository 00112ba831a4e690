/*
 * Pickup whose Collect adds nothing to the base behaviour.
 */
using UnityEngine;

public class CoinPickup : EyeverwingPickup
{
    public override void Collect()
    {
        base.Collect();
    }


}
