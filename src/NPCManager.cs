/*
 * Connects an enemy's parts at spawn. Start routes Shootable hits into NPCHealth.Damage. PowerUp
 * assigns the spawner's running bonuses, calls NPCHealth.Setup again after the pool's own reset so
 * the new health applies, and moves the slider under the shared health-bar canvas. Update keeps
 * the slider beside the enemy.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCManager : MonoBehaviour
{
	//shootable
	[SerializeField]
	public Shootable shootable;
	//health component
	[SerializeField]
	private NPCHealth health;
	//movement component
	[SerializeField]
	private EyeverwingNPCMovement movement;
	//Health bar
	[SerializeField]
	private Slider healthBar;
	//get the health bar transform from the spawn point.
	//it is an empty canvases transform since parenting world space health bars to canvas will kill
	//performance.
	private Transform healthBarCanvasTransform;
	//recttranform or health bar
	private RectTransform recTran;

    /// <summary>
    /// Must be set before PowerUp, which reparents the slider under it; EnemySpawner sets it first.
    /// </summary>
    public Transform HealthBarCanvasTransform
    {
        get
        {
            return healthBarCanvasTransform;
        }

        set
        {
            healthBarCanvasTransform = value;
        }
    }

    /// <summary>
    /// Powerups the npc
    /// </summary>
    /// <param name="healthPow"></param>
    /// <param name="speedPow"></param>
    public void PowerUp(float healthPow, float speedPow)
	{
		//if not null
		if (movement != null)
		{
			//increase speed
			movement.MoveSpeedPowerup = speedPow;
		}
		//if there is a health component
		if (health != null)
		{
			//increase health powerup
			health.MaxHealthPowerup = healthPow;
			//setup health
			health.Setup();

			//parent the health bar to the health bar canvas
			healthBar.transform.parent = healthBarCanvasTransform;
			//get the recttranform of the health bar
			recTran = healthBar.transform.GetComponent<RectTransform>();
			//set 3d pos
			recTran.localPosition = new Vector3(
				transform.localPosition.x + health.HealthBarOffset.x,
				transform.localPosition.y + health.HealthBarOffset.y,
				transform.localPosition.z + health.HealthBarOffset.z);
        }
    }

    /// <summary>
    /// Start runs once per instance on its first activation, so the hit handler is subscribed once
    /// even though the enemy is reused.
    /// </summary>
    void Start()
    {
        //if there is a shootable
        if (shootable != null)
        {
            //hook the hit action with the health damage function that way the shootable doesnt
            //care about taking damage, it just calls the action and the healt component
            // recieves it.
            shootable.Hit += health.Damage;
        }
    }

    /// <summary>
    /// recTran is assigned only in PowerUp, so this relies on PowerUp having run, as EnemySpawner
    /// does straight after taking the enemy from the pool.
    /// </summary>
    private void Update()
    {
        //if there is a shootable then there would be a health bar (not always the case)
        if (shootable != null)
        {
            //set healh bar pos
            recTran.localPosition = new Vector3(
                transform.localPosition.x + health.HealthBarOffset.x,
                transform.localPosition.y + health.HealthBarOffset.y,
                transform.localPosition.z + health.HealthBarOffset.z);

        }
    }
}
