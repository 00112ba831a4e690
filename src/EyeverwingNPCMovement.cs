/*
 * Moves an enemy forward each frame at moveSpeed plus a powerup bonus. Once its local z drops
 * below offscreenz, it stops and raises OnBecameInactive once. It stays stopped until Active is
 * set true again.
 */
using UnityEngine;

/// <summary>
/// Basic npc movements
/// </summary>
public class EyeverwingNPCMovement : MonoBehaviour
{
    //speed to move
    [SerializeField]
    private float moveSpeed;
    //offscreen z when return to pool
    [SerializeField]
    private float offscreenz;
    //the powerup value to add to movement speed
    private float moveSpeedPowerup = 0;
    //action called when object becomes inactive
    public System.Action OnBecameInactive;
    //active
    private bool active = true;
    public bool Active
    {
        get
        {
            return active;
        }

        set
        {
            active = value;
        }
    }
    /// <summary>
    /// The move speed
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }

        set
        {
            moveSpeed = value;
        }
    }

    /// <summary>
    /// The powerup amount to be added to movement speed
    /// </summary>
    public float MoveSpeedPowerup
    {
        get
        {
            return moveSpeedPowerup;
        }

        set
        {
            // Assigned whole by NPCManager.PowerUp; with moveSpeed 4 and a powerup of -1, the
            // enemy moves 3 units per second along its own forward axis.
            moveSpeedPowerup = value;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //if active
        if (active)
        {
            //move at speed plus speedpowered up value
            transform.Translate(Vector3.forward * (moveSpeed + moveSpeedPowerup) * Time.deltaTime);
            //if offscreen
            if (transform.localPosition.z < offscreenz)
            {
                //not active
                active = false;
                //execute action if its not null
                if (OnBecameInactive != null)
                {
                    // Active is cleared before the callback, so the event fires once even if the
                    // object stays past offscreenz. EnemyPoolable uses it to return the enemy to
                    // its pool.
                    OnBecameInactive();
                }

            }
        }
    }
}
