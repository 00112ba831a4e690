/*
 * One shot of the player's weapon, made of several Bullets fired together. Fire launches every
 * bullet and subscribes BulletDisabled to each one. Update plays the shot sound once per Fire.
 * When every bullet has reported being disabled, Reset reactivates and repositions the bullets,
 * and ReturnToPool gives the whole attack back to EyeverwingAttackPooling.
 */
using UnityEngine;

/// <summary>
/// Object that can be spawned from pools to send projectiles out at
/// </summary>
public class EyeverwingAttack : AVPoolable
{
    //all the projectiles currently being fired
    [SerializeField]
    private Bullet[] projectiles;
    //how many projectiles have we checked if we can disable
    private int bulletsToCheckAgainst;
    //how many projectiles are disabled
    private int bulletsDisabled;
    //has it been fired
    private bool fired = false;
    //the clip to play
    [SerializeField]
    private AudioClip shootClip;
    //has played sound been playered
    bool playedSound = false;

    /// <summary>
    /// Fire the projectiles
    /// </summary>
    public void Fire()
    {
        //for each projectile in the list
        foreach (Bullet proj in projectiles)
        {
            //fire
            proj.Fire();
            //add the bullet disabled function to subscribed to disabled
            //this acts as hooking into an event to call a function when the event happens
            proj.Disabled -= BulletDisabled;
            // Unsubscribing first leaves exactly one handler per bullet when a pooled attack fires
            // again. With two handlers and three bullets, two disables would count as four and the
            // attack would return while a bullet is still flying.
            proj.Disabled += BulletDisabled;
        }
        //set the amount to check
        bulletsToCheckAgainst = projectiles.Length;
        //update the fire
        fired = true;
        // Cleared on each Fire so every reuse plays its sound once.
        playedSound = false;
    }

    /// <summary>
    /// on bullet disabled increase bullets diabled
    /// </summary>
    public void BulletDisabled()
    {
        bulletsDisabled++;
    }

    private void Update()
    {
        //if we fired
        if (fired)
        {
            //and havent played audio
            if (!playedSound)
            {
                if (shootClip != null)
                {
                    // The sound plays only if the first bullet is on screen at the first Update
                    // after firing.
                    if (!projectiles[0].IsOffscreen())
                    {
                        AudioManager.Instance.PlaySound(shootClip);
                    }
                }

                // Set even when no sound played, so the check runs once per shot.
                playedSound = true;
            }

            //if enough bullets are disabled
            if (bulletsDisabled >= bulletsToCheckAgainst)
            {
                //not fired
                fired = false;
                //reset back to inital positions
                Reset();
                //return the projectiles to pool
                ReturnToPool();
            }
        }
    }

    /// <summary>
    /// reset all projectiles
    /// </summary>
    public void Reset()
    {
        //foreach each projectile 
        foreach (Bullet proj in projectiles)
        {
            //set active and reset
            proj.gameObject.SetActive(true);
            // Bullets are reactivated here, before the attack is returned, so they are ready for
            // the next Fire.
            proj.Reset();
        }
        //bullets disabled set to 0
        bulletsDisabled = 0;
    }
}
