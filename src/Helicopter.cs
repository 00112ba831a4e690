/*
 * Flies a hostile helicopter at height 20 that closes on the player and fires missiles.
 * SetStartHelicopterValues places it facing the player, then MyUpdate runs each frame. MyUpdate
 * spins the rotor, checks for an explosion and picks a mode by distance. Within range it strafes,
 * turns toward the player and fires on a timer. Missiles are pooled objects from FXManager that
 * start after a short delay. Out of range it flies forward, steering around obstacles reported by
 * the base Vehicle probes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Helicopter : Vehicle
{
	/// <summary>
	/// Empty: the helicopter uses no spawn spot, road direction or junction; it is placed through
	/// SetStartHelicopterValues.
	/// </summary>
	public override void SetStartValues(RoadInfo spawnSpot, Tile StartTile, List<Tile> tiles, Vector3 playerLocation)
	{
	}

	public void SetStartHelicopterValues(Vector3 location, Vector3 playerLocation)
	{
		location.y = 20f;
		base.transform.position = location;
		// Yaw is the bearing from the player to the helicopter, so local -Z, the axis MyUpdate
		// flies along, points at the player. For example, a helicopter at x 10, z 0 with the
		// player at the origin gets Atan2(10, 0) = 90°.
		Vector3 localEulerAngles = new Vector3(0f, Mathf.Atan2(location.x - playerLocation.x, location.z - playerLocation.z) * 180f / Mathf.PI, 0f);
		base.transform.localRotation = Quaternion.Euler(localEulerAngles);
	}

	private void ShootMissile(Vector3 playerLocation)
	{
		Missile missile = FXManager.Instance.GetMissile();
		// StartCoroutine runs only up to the 0.1 s wait, so SetDamage and SetTarget below finish
		// before Play is called.
		base.StartCoroutine(this.StartMissile(missile));
		missile.SetDamage(this.missileDamage);
		missile.SetTarget(this.spawnPoint.transform.position, this.GetTarget(playerLocation));
	}

	private IEnumerator StartMissile(Missile m)
	{
		yield return new WaitForSeconds(0.1f);
		m.Play();
	}

	private Vector3 GetTarget(Vector3 playerLocation)
	{
		// Integer Random.Range excludes its maximum, so each offset is a whole number from -10 to
		// 9.
		return playerLocation + new Vector3(UnityEngine.Random.Range(-10, 10), 0f, UnityEngine.Random.Range(-10, 10));
	}

	public override bool MyUpdate(List<Tile> tiles, Vector3 playerLocation, Transform playerTransform)
	{
		if (!this.hasExploded)
		{
			this.rotor.transform.Rotate(0f, Time.deltaTime * 1080f, 0f);
			// hasExploded latches, so after the explosion no movement or firing runs again, though
			// MyUpdate still returns true.
			this.hasExploded = this.ShouldExplode();
			if (this.hasExploded)
			{
				this.Explode(playerLocation);
			}
			float distance = (playerLocation - base.transform.position).magnitude;
			if (distance < this.range)
			{
				if (!this.IsSomethingToLeft())
				{
					base.transform.Translate(new Vector3(-this.speed * Time.deltaTime, 0f, 0f));
				}
				this.RotateTowardsPlayer(playerLocation);
				// shotTime starts at 0, so the first missile fires on the first in-range frame and
				// then every shotInterval seconds; the timer only counts while in range.
				this.shotTime -= Time.deltaTime;
				if (this.shotTime <= 0f)
				{
					this.shotTime = this.shotInterval;
					this.ShootMissile(playerLocation);
				}
			}
			else
			{
				bool moveForward = false;
				bool blockedFrontLeft = this.IsSomethingInFrontLeft();
				bool blockedFrontRight = this.IsSomethingInFrontRight();
				// Blocked ahead: turn away from whichever front side is blocked; if both are,
				// steer by the negated bearing; if neither is, the helicopter holds still this
				// frame.
				if (this.IsSomethingInFront(false, 10f))
				{
					if (blockedFrontLeft && !blockedFrontRight)
					{
						base.transform.localRotation = Quaternion.Euler(Vector3.Lerp(base.transform.localEulerAngles, base.transform.localEulerAngles + new Vector3(0f, 8f, 0f), Time.deltaTime * this.turnSpeed));
					}
					else if (blockedFrontRight && !blockedFrontLeft)
					{
						base.transform.localRotation = Quaternion.Euler(Vector3.Lerp(base.transform.localEulerAngles, base.transform.localEulerAngles - new Vector3(0f, 8f, 0f), Time.deltaTime * this.turnSpeed));
					}
					else if (blockedFrontLeft && blockedFrontRight)
					{
						Vector3 position = base.transform.position;
						Vector3 targetRotation = new Vector3(0f, Mathf.Atan2(position.x - playerLocation.x, position.z - playerLocation.z) * 180f / Mathf.PI, 0f);
						targetRotation.y *= -1f;
						float rotationY = base.transform.localEulerAngles.y;
						if (targetRotation.y - rotationY > 180f)
						{
							targetRotation.y -= 360f;
						}
						if (targetRotation.y - rotationY < -180f)
						{
							targetRotation.y += 360f;
						}
						base.transform.localRotation = Quaternion.Euler(Vector3.Lerp(base.transform.localEulerAngles, targetRotation, Time.deltaTime * this.turnSpeed));
					}
				}
				else
				{
					moveForward = true;
					if (!blockedFrontLeft && !blockedFrontRight)
					{
						this.RotateTowardsPlayer(playerLocation);
					}
				}
				if (moveForward)
				{
					base.transform.Translate(new Vector3(0f, 0f, -this.speed * Time.deltaTime));
				}
			}
		}
		return true;
	}

	private void RotateTowardsPlayer(Vector3 playerLocation)
	{
		Vector3 position = base.transform.position;
		Vector3 targetRotation = new Vector3(0f, Mathf.Atan2(position.x - playerLocation.x, position.z - playerLocation.z) * 180f / Mathf.PI, 0f);
		float rotationY = base.transform.localEulerAngles.y;
		// Wraps the target into 180° of the current yaw so the lerp takes the short way. For
		// example, target 10° and current 350° gives -340, which is raised to 370°, a 20° turn.
		if (targetRotation.y - rotationY > 180f)
		{
			targetRotation.y -= 360f;
		}
		if (targetRotation.y - rotationY < -180f)
		{
			targetRotation.y += 360f;
		}
		base.transform.localRotation = Quaternion.Euler(Vector3.Lerp(base.transform.localEulerAngles, targetRotation, Time.deltaTime * this.turnSpeed));
	}

	public GameObject rotor;

	public float turnSpeed = 4f;

	public float range = 40f;

	public float shotInterval = 2f;

	public GameObject spawnPoint;

	public float missileDamage = 0.3f;

	private float shotTime;
}
