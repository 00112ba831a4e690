/*
 * Tracks an enemy's health and drives its slider. Setup sets health to maxHealth plus the powerup
 * bonus and resets the bar. Damage lowers health, clamped at zero. The Health setter, on reaching
 * zero, hides the bar and raises ZeroHP, which ShootableEnemyPoolable uses for death and scoring.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Npc health, a health bar is spawned from an object pool so we have to set its values in
/// at runtime
/// </summary>
public class NPCHealth : MonoBehaviour
{
    //Action executed when health reaches 0
    public UnityAction ZeroHP;
    //Max health
    [SerializeField]
    private float maxHealth = 10;
    //current health
    private float currentHealth;
    //health bar
    [SerializeField]
    private Slider healthBar;
    [SerializeField]
    private Vector3 healthBarOffset = new Vector3(1, 0, 0);
    //amount to add to max health from powerups
    private float maxHealthPowerup = 0;


    public Vector3 HealthBarOffset
    {
        get
        {
            return healthBarOffset;
        }

        set
        {
            healthBarOffset = value;
        }
    }

    public float Health
    {
        get
        {
            return currentHealth;
        }

        set
        {
            currentHealth = value;
            //if health is 0 or less
            if (value <= 0)
            {
                // Damage clamps to 0 and skips once health is 0, so ZeroHP fires once per life.
                // Health 3 hit for 5 becomes 0 and raises it, and later hits change nothing until
                // Setup runs.
                if (ZeroHP != null)
                {
                    //disable health bar
                    healthBar.gameObject.SetActive(false);

                    // The bar is hidden only when ZeroHP has a subscriber, and it is hidden before
                    // the handlers run.
                    ZeroHP();
                }
            }

        }
    }

    public float MaxHealthPowerup
    {
        get
        {
            return maxHealthPowerup;
        }

        set
        {
            maxHealthPowerup = value;
        }
    }

    /// <summary>
    /// set health
    /// </summary>
    public void Setup()
    {
        //add powerups
        currentHealth = maxHealth + maxHealthPowerup;
        //make sure its active
        healthBar.gameObject.SetActive(true);
        //update health bar display
        healthBar.maxValue = maxHealth + maxHealthPowerup;
        // With maxHealth 10 and a powerup of 4, health and the bar's maximum are both 14.
        healthBar.value = currentHealth;
    }

    /// <summary>
    /// damage npc
    /// </summary>
    /// <param name="damage"></param>
    public void Damage(float damage)
    {
        //if health greater than 0
        if (currentHealth > 0)
        {
            //damage 
            Health = Mathf.Max(0, Health - damage);
            //update health bar
            healthBar.value = Health;
        }
    }
}
