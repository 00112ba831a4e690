/*
 * Decides what touching something means for the player ship. Both collision and trigger entries go
 * to CheckCollision, which sorts the object by layer. Enemy layers kill the player once: the ship
 * is hidden, the shooter stopped, effects played, and OnDeath raised after the death particles'
 * duration. The pickup layer collects the pickup and levels up the weapon when it is an
 * AmmoPickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Player collisons, eyeverwing game has a unqiue way to handle collisions since
/// is uses both colliders and triggers. In almost all other cases people should
/// use triggers or a shared way to handle both triggers and collisisons together
/// for pickups / other items.
/// </summary>
[RequireComponent(typeof(Collider))]
public class EyeverwingPlayerCollisions : MonoBehaviour
{

    //player shoot, we call level up on pickup
    [SerializeField]
    private EyeverwingShoot playerShoot;
    //game objects to hide when player dies
    [SerializeField]
    private GameObject disableOnDeath;
    //player shoot script, disable on death
    [SerializeField]
    private EyeverwingShoot shooter;
    //particles to play on death
    [SerializeField]
    private ParticleSystem deathEffect;
    //action called on player death
    public UnityAction OnDeath;


    //bit mask for enemy layers
    // 1<<layer returns the bit index of the layer
    //  so layernumber  0b00000010 could be 1 << 2 ==> 0b000000100
    // if the hit layer's bit and the mask give more than 0 that layer is in the bitmask and in 
    // the group so we can check against a mask like this so enemies/projectiles/etc can be one thing
    private int enemyLayerMask = 0b00101000000000000000000000000000;
    //pickup layer number, only one pickup layer so no need for bitmask
    private int pickupLayer = 28;


    //checks if player is alive
    private bool isAlive = true;

    /// <summary>
    /// on 3d collision / trigger check collision
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        CheckCollision(collision.gameObject);
    }

    /// <summary>
    /// for triggers
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        CheckCollision(other.gameObject);
    }

    /// <summary>
    /// Check if the hit object is on the enemy layer or the pickup layer and
    /// call the necessary logic
    /// </summary>
    /// <param name="hitObj"></param>
    private void CheckCollision(GameObject hitObj)
    {
        //generate bitmask for hit obj layer number
        int bitMask = 1 << hitObj.layer;

        //check if we hit an enemy and hit enemy if we did
        if ((bitMask & enemyLayerMask) > 0)
        {
            // enemyLayerMask has bits 27 and 29 set, so objects on layers 27 and 29 are enemies; for
            // layer 29, 1 << 29 shares that bit and the AND is nonzero. Bit 31 is clear in the
            // mask, so a nonzero result is always positive.
            HitEnemy(hitObj);
        }
        //if not check if hit a pickup and do pickup logic
        else if (hitObj.layer == pickupLayer)
        {
            // Layer 28 is tested by equality; it is not in enemyLayerMask, so a pickup never reaches
            // HitEnemy.
            HitPickup(hitObj);
        }
    }

    /// <summary>
    /// Player collided with an enemy
    /// </summary>
    /// <param name="obj"></param>
    private void HitEnemy(GameObject obj)
    {
        // isAlive makes the death sequence run once; later enemy contacts are ignored, and nothing
        // here sets it back to true.
        if (isAlive)
        {
            //not alive
            isAlive = false;
            //disable
            disableOnDeath.SetActive(false);
            //play death effects
            deathEffect.Play();
            AudioManager.Instance.PlaySound(AudioManager.Instance.painSound);

            // Disabling the component stops its Update, so no more attacks are fired.
            shooter.enabled = false;
            //start wait for particles coroutines
            StartCoroutine(DeathEffectOver());
        }
    }
    // wait for playe reffect played
    IEnumerator DeathEffectOver()
    {
        // main.duration is the emission duration set on the system, so OnDeath fires after that
        // many seconds however long individual particles live.
        yield return new WaitForSeconds(deathEffect.main.duration);
        if (OnDeath != null)
        {
            OnDeath();
        }
    }


    /// <summary>
    /// Hit trigger for pickup
    /// </summary>
    /// <param name="pickup"></param>
    private void HitPickup(GameObject pickup)
    {
        //call collect in the object component
        pickup.GetComponent<EyeverwingPickup>().Collect();
        //if its a type that can give powerps
        if (pickup.GetComponent<AmmoPickup>() != null)
        {
            //then call level up
            playerShoot.LevelUp();
        }

    }
}
