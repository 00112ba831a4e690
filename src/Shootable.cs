/*
 * Detects projectiles touching an enemy and passes their damage on through the Hit action, which
 * NPCManager connects to NPCHealth.Damage.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Something that can be shot by bullets / projectiles
/// </summary>
[RequireComponent(typeof(NPCHealth))]
[RequireComponent(typeof(Collider))]
public class Shootable : MonoBehaviour
{
	//inherit ipojectile wehn you need to shoot
	public UnityAction<float> Hit;

	/// <summary>
	/// Trigger and collision contacts are handled the same way, so a bullet counts whether or not
	/// either collider is a trigger.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		//if object could be a bullet
		CheckForBullet(other.gameObject);
	}

	private void OnCollisionEnter(Collision collision)
	{
		//if object could be bullet
		CheckForBullet(collision.gameObject);
	}

	/// <summary>
	/// gets hit component on the object, if not a bullet it returns null
	/// </summary>
	/// <param name="obj"></param>
	private void CheckForBullet(GameObject obj)
	{
		//gets the type
		IProjecile projectile = obj.GetComponent<IProjecile>();
		//if not null
		if (projectile != null)
		{
			//get hit with damage
			GetHit(projectile.DamageDeals);
			//call hit on the projectile components so the projetile can do its logic
			projectile.Hit();
		}
	}

	/// <summary>
	/// called when hit
	/// </summary>
	/// <param name="damage"></param>
	private void GetHit(float damage)
	{
		// With no Hit subscriber the damage is dropped, but CheckForBullet still calls the
		// projectile's Hit, so the bullet is spent either way.
		if (Hit != null)
		{
			Hit(damage);
		}
	}


}
