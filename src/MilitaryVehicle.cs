/*
 * Drives a hostile vehicle that patrols the road grid and then attacks the player, either by
 * firing missiles or by ramming. SetStartValues faces it along its spawn road and finds the first
 * junction. MyUpdate then runs each frame with three exclusive modes: exploded (a 4 s countdown),
 * targeting (shoot or chase), and patrol. Patrol drives to the next junction, picks a new heading
 * there and hands the corner to the TurnCar coroutine. The turning flag is shared state: while
 * set, patrol is paused, and an explosion clears it to abort the turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MilitaryVehicle : Vehicle
{
	public override void SetStartValues(RoadInfo spawnSpot, Tile StartTile, List<Tile> tiles, Vector3 playerLocation)
	{
		// Maps the start direction to a yaw that points local -Z, the driving axis, along the
		// road: NORTH 180 faces +Z, EAST 270 faces +X, SOUTH 0 faces -Z, WEST 90 faces -X.
		RoadInfo.Direction startDirection = spawnSpot.GetStartDirection(playerLocation);
		switch (startDirection)
		{
		case RoadInfo.Direction.NORTH:
			base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			break;
		case RoadInfo.Direction.EAST:
			base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
			break;
		case RoadInfo.Direction.SOUTH:
			base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			break;
		case RoadInfo.Direction.WEST:
			base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
			break;
		}
		this.currentSpeed = this.speed;
		this.targetingPlayer = false;
		this.currentDirection = startDirection;
		this.targetJunction = this.GetTargetJunction(this.currentDirection, spawnSpot, StartTile, tiles);
		// Starts on the hostile layer; the vehicle switches to the non-hostile layer once it
		// begins targeting the player.
		base.gameObject.layer = GameLayers.HOSTILE_VEHICLE_LAYER;
	}

	public override bool MyUpdate(List<Tile> tiles, Vector3 playerLocation, Transform playerTransform)
	{
		// Returns false when there is no junction to head for, or 4 s after exploding; otherwise
		// returns true.
		if (this.targetJunction == null)
		{
			return false;
		}
		if (!this.hasExploded)
		{
			this.hasExploded = this.ShouldExplode();
			if (this.hasExploded)
			{
				this.turning = false;
				this.Explode(playerLocation);
				// Ram damage applies only to melee vehicles, and only when the vehicle is behind
				// the player (negative z in the player's local space) or GameData.CanSpawnPumpkins
				// is set.
				if (!this.ranged && (playerTransform.InverseTransformPoint(base.transform.position).z < 0f || GameData.CanSpawnPumpkins))
				{
					GameData.playerHealth -= this.ramDamage;
					GameData.lastCollisionPosition = base.transform.position;
					GameData.HitFromBehind = true;
				}
			}
		}
		if (this.hasExploded)
		{
			this.deathTime += Time.deltaTime;
			if (this.deathTime > 4f)
			{
				GameObject carExplosion = FXManager.Instance.GetCarExplosion(false);
				// The explosion effect is lifted by half the box collider's height so it sits at
				// the vehicle's middle.
				carExplosion.transform.position = base.transform.position + new Vector3(0f, this.boxCollider.size.y / 2f, 0f);
				return false;
			}
		}
		else if (this.targetingPlayer)
		{
			float distance = (playerLocation - base.transform.position).magnitude;
			// Ranged vehicles hold position and fire while in range, but in the outer quarter only
			// if nothing is within 4 ahead. With range 45, under 33.75 they always fire; from
			// 33.75 to 45 only when clear.
			if (this.ranged && distance < this.range && (distance < this.range * 0.75 || !this.IsSomethingInFront(false, 4f)))
			{
				this.shotTime -= Time.deltaTime;
				if (this.shotTime <= 0f)
				{
					this.shotTime = this.shotInterval;
					this.ShootMissile(playerLocation);
				}
				// Only canTurnOnSpot vehicles swing to face the player while firing; others keep
				// their heading.
				if (this.canTurnOnSpot)
				{
					Vector3 position = base.transform.position;
					Vector3 targetRotation = new Vector3(0f, Mathf.Atan2(position.x - playerLocation.x, position.z - playerLocation.z) * 180f / Mathf.PI, 0f);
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
				// Chase: currentSpeed grows by 10 per second from its start value until it reaches
				// attackSpeed, and the last step can pass it. Steering and the move along local -Z
				// happen only while nothing is within 4 ahead.
				if (this.currentSpeed < this.attackSpeed)
				{
					this.currentSpeed += Time.deltaTime * 10f;
				}
				if (!this.IsSomethingInFront(true, 4f))
				{
					Vector3 position = base.transform.position;
					Vector3 targetRotation = new Vector3(0f, Mathf.Atan2(position.x - playerLocation.x, position.z - playerLocation.z) * 180f / Mathf.PI, 0f);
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
					base.transform.Translate(new Vector3(0f, 0f, -this.currentSpeed * Time.deltaTime));
				}
			}
		}
		else if (!this.turning)
		{
			// Patrol runs only while no turn is in progress. The targeting checks come first, but
			// this frame's road move still happens.
			float distance = (playerLocation - base.transform.position).magnitude;
			bool blocked = this.IsSomethingInFront(false, 4f);
			if (this.ranged && distance < this.range)
			{
				this.targetingPlayer = true;
				base.gameObject.layer = GameLayers.NON_HOSTILE_VEHICLE_LAYER;
			}
			// Melee vehicles need CanSeePlayer as well as being in range before they start
			// targeting.
			if (!this.ranged && distance < this.range && (this.ranged || this.CanSeePlayer(playerLocation)))
			{
				this.targetingPlayer = true;
				base.gameObject.layer = GameLayers.NON_HOSTILE_VEHICLE_LAYER;
			}
			if (!blocked)
			{
				// stuckTime counts seconds spent continuously blocked, and any free frame resets
				// it.
				this.stuckTime = 0f;
				base.transform.Translate(new Vector3(0f, 0f, -this.speed * Time.deltaTime));
				RoadInfo prevJunction = this.targetJunction;
				bool reachedJunction = false;
				if (this.targetJunction != null)
				{
					switch (this.currentDirection)
					{
					case RoadInfo.Direction.NORTH:
						// A junction counts as reached 8.4 before its centre along the travel
						// axis. For example, heading NORTH to a junction at z 100 triggers once z
						// passes 91.6.
						if (base.transform.position.z > this.targetJunction.location.z - 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							// The new heading comes from the junction given the player position;
							// the next junction is then looked up from the current tile.
							this.currentDirection = this.targetJunction.GetNewHostileDirection(this.currentDirection, playerLocation);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					case RoadInfo.Direction.EAST:
						if (base.transform.position.x > this.targetJunction.location.x - 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							this.currentDirection = this.targetJunction.GetNewHostileDirection(this.currentDirection, playerLocation);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					case RoadInfo.Direction.SOUTH:
						if (base.transform.position.z < this.targetJunction.location.z + 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							this.currentDirection = this.targetJunction.GetNewHostileDirection(this.currentDirection, playerLocation);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					case RoadInfo.Direction.WEST:
						if (base.transform.position.x < this.targetJunction.location.x + 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							this.currentDirection = this.targetJunction.GetNewHostileDirection(this.currentDirection, playerLocation);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					}
				}
				// Only a change of heading starts a turn; going straight just keeps driving toward
				// the new target junction.
				if (reachedJunction && this.prevDirection != this.currentDirection)
				{
					this.turning = true;
					base.StartCoroutine(this.TurnCar(prevJunction));
				}
			}
			else
			{
				this.stuckTime += Time.deltaTime;
			}
		}
		return true;
	}

	private void ShootMissile(Vector3 playerLocation)
	{
		Missile missile = FXManager.Instance.GetMissile();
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
		return playerLocation + new Vector3(UnityEngine.Random.Range(-10, 10), 0f, UnityEngine.Random.Range(-10, 10));
	}

	/// <summary>
	/// Turns through the junction just passed. The end point is 8.4 from its centre along the new
	/// heading, and the end yaw matches the one SetStartValues uses for that direction.
	/// </summary>
	private IEnumerator TurnCar(RoadInfo prevJunction)
	{
		Vector3 targetPos = Vector3.zero;
		Vector3 targetRotation = Vector3.zero;
		bool giveWay = false;
		switch (this.currentDirection)
		{
		case RoadInfo.Direction.NORTH:
			targetPos = prevJunction.location + new Vector3(0f, 0f, 8.4f);
			targetRotation = new Vector3(0f, 180f, 0f);
			// Give-way applies to the turns where yaw drops by 90°: EAST to NORTH, SOUTH to EAST,
			// WEST to SOUTH and NORTH to WEST.
			if (this.prevDirection == RoadInfo.Direction.EAST)
			{
				giveWay = true;
			}
			break;
		case RoadInfo.Direction.EAST:
			targetPos = prevJunction.location + new Vector3(8.4f, 0f, 0f);
			targetRotation = new Vector3(0f, 270f, 0f);
			if (this.prevDirection == RoadInfo.Direction.SOUTH)
			{
				giveWay = true;
			}
			break;
		case RoadInfo.Direction.SOUTH:
			targetPos = prevJunction.location + new Vector3(0f, 0f, -8.4f);
			targetRotation = new Vector3(0f, 0f, 0f);
			if (this.prevDirection == RoadInfo.Direction.WEST)
			{
				giveWay = true;
			}
			break;
		case RoadInfo.Direction.WEST:
			targetPos = prevJunction.location + new Vector3(-8.4f, 0f, 0f);
			targetRotation = new Vector3(0f, 90f, 0f);
			if (this.prevDirection == RoadInfo.Direction.NORTH)
			{
				giveWay = true;
			}
			break;
		}
		// The wrap uses the yaw at the start of the turn, so the lerp below rotates the short way.
		float rotationY = base.transform.localEulerAngles.y;
		if (targetRotation.y - rotationY > 180f)
		{
			targetRotation.y -= 360f;
		}
		if (targetRotation.y - rotationY < -180f)
		{
			targetRotation.y += 360f;
		}
		if (giveWay)
		{
			// Polls every 0.3 s until the intersection is clear. An explosion clears turning,
			// which also ends the wait.
			while (this.IsSomethingInIntersection(prevJunction) && this.turning)
			{
				yield return new WaitForSeconds(0.3f);
			}
		}
		float turnTime = 0f;
		Vector3 startPos = base.transform.position;
		Vector3 startRotation = base.transform.localEulerAngles;
		while (this.turning && turnTime < 1f)
		{
			if (!this.IsVehicleInFront())
			{
				// Progress grows at speed / 10 per second, so speed 10 turns in 1 s and speed 5 in
				// 2 s. Vector3.Lerp clamps t, so a last-frame overshoot lands exactly on the
				// target. Progress pauses while a vehicle is in front.
				turnTime += Time.deltaTime * this.speed / 10f;
				base.transform.position = Vector3.Lerp(startPos, targetPos, turnTime);
				base.transform.localRotation = Quaternion.Euler(Vector3.Lerp(startRotation, targetRotation, turnTime));
			}
			yield return new WaitForEndOfFrame();
		}
		// Clearing turning returns control to the patrol branch of MyUpdate.
		this.turning = false;
	}

	public bool canTurnOnSpot;

	/// <summary>
	/// Ranged vehicles start targeting on distance alone and shoot; melee vehicles need line of
	/// sight, chase and ram.
	/// </summary>
	public bool ranged = true;

	public int threatLevel = 1;

	public float attackSpeed = 20f;

	public float turnSpeed = 1f;

	private float currentSpeed;

	public bool shootsMissile;

	public GameObject spawnPoint;

	public float range = 45f;

	public float shotInterval = 2f;

	public float missileDamage = 0.3f;

	public float ramDamage = 0.5f;

	private float shotTime;

	/// <summary>
	/// Set by the patrol checks and cleared only in SetStartValues, so once targeting, the vehicle
	/// never patrols again.
	/// </summary>
	private bool targetingPlayer;

	/// <summary>
	/// Public; written only here, growing while patrol is blocked and reset when it moves.
	/// </summary>
	public float stuckTime;
}
