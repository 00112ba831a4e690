/*
 * Pickup that plays a collect sound; EyeverwingPlayerCollisions levels up the weapon on finding
 * this type.
 */
using UnityEngine;

public class AmmoPickup : EyeverwingPickup
{


    public override void Collect()
    {
        base.Collect();
        //better shooting noise
        AudioManager.Instance.PlaySound(AudioManager.Instance.AmmoCollect);

    }
}
