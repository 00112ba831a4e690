/*
 * Drives a civilian car along the road grid, in a lane offset one CAR_WIDTH from the road centre.
 * SetStartValues faces it along its spawn road, shifts it into lane and finds the first junction.
 * MyUpdate moves it forward unless another vehicle is ahead. At each junction MyUpdate picks a new
 * direction and, when the heading changes, starts the TurnCar coroutine. The turning flag is
 * shared with TurnCar: it pauses driving until the turn ends, and an explosion clears it to abort.
 * After an explosion the car returns false 4 s later, causing no damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NonHostileVehicle : Vehicle
{
	public override void SetStartValues(RoadInfo spawnSpot, Tile StartTile, List<Tile> tiles, Vector3 playerLocation)
	{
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
		// Shifts one CAR_WIDTH along local -X after facing the road, moving the car off the centre
		// line into its lane.
		base.transform.Translate(new Vector3(-CAR_WIDTH, 0f, 0f));
		this.currentDirection = startDirection;
		this.targetJunction = this.GetTargetJunction(this.currentDirection, spawnSpot, StartTile, tiles);
		this.previousJunction = null;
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
			}
		}
		if (this.hasExploded)
		{
			this.deathTime += Time.deltaTime;
			if (this.deathTime > 4f)
			{
				GameObject carExplosion = FXManager.Instance.GetCarExplosion(false);
				carExplosion.transform.position = base.transform.position + new Vector3(0f, this.boxCollider.size.y / 2f, 0f);
				return false;
			}
		}
		else if (!this.turning)
		{
			// Only other vehicles stop the car, through IsVehicleInFront rather than the broader
			// IsSomethingInFront probe the hostile vehicles use.
			if (!this.IsVehicleInFront())
			{
				base.transform.Translate(new Vector3(0f, 0f, -this.speed * Time.deltaTime));
				RoadInfo prevJunction = this.targetJunction;
				bool reachedJunction = false;
				if (this.targetJunction != null)
				{
					switch (this.currentDirection)
					{
					case RoadInfo.Direction.NORTH:
						// A junction counts as reached 8.4 before its centre along the travel
						// axis; the next junction is then looked up from the current tile.
						if (base.transform.position.z > this.targetJunction.location.z - 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							// GetNewDirection gets no player position, so the route does not
							// follow the player.
							this.currentDirection = this.targetJunction.GetNewDirection(this.currentDirection);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					case RoadInfo.Direction.EAST:
						if (base.transform.position.x > this.targetJunction.location.x - 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							this.currentDirection = this.targetJunction.GetNewDirection(this.currentDirection);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					case RoadInfo.Direction.SOUTH:
						if (base.transform.position.z < this.targetJunction.location.z + 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							this.currentDirection = this.targetJunction.GetNewDirection(this.currentDirection);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					case RoadInfo.Direction.WEST:
						if (base.transform.position.x < this.targetJunction.location.x + 8.4f)
						{
							reachedJunction = true;
							this.prevDirection = this.currentDirection;
							this.currentDirection = this.targetJunction.GetNewDirection(this.currentDirection);
							this.targetJunction = this.GetTargetJunction(this.currentDirection, this.targetJunction, this.GetCurrentTile(tiles), tiles);
						}
						break;
					}
				}
				// Only a change of heading starts a turn; going straight keeps driving toward the
				// new target junction.
				if (reachedJunction && this.prevDirection != this.currentDirection)
				{
					this.turning = true;
					base.StartCoroutine(this.TurnCar(prevJunction));
				}
			}
		}
		return true;
	}

	private IEnumerator TurnCar(RoadInfo prevJunction)
	{
		Vector3 midPoint = Vector3.zero;
		bool useMidPoint = false;
		Vector3 targetPos = Vector3.zero;
		Vector3 targetRotation = Vector3.zero;
		bool giveWay = false;
		switch (this.currentDirection)
		{
		case RoadInfo.Direction.NORTH:
			// End points are offset one CAR_WIDTH across the new heading so the car leaves in its
			// lane. For example, NORTH ends CAR_WIDTH along +X and 8.4 along +Z from the junction
			// centre.
			targetPos = prevJunction.location + new Vector3(CAR_WIDTH, 0f, 8.4f);
			targetRotation = new Vector3(0f, 180f, 0f);
			if (this.prevDirection == RoadInfo.Direction.EAST)
			{
				giveWay = true;
				// Give-way turns, where yaw drops by 90°, pass through a point one CAR_WIDTH from
				// the centre. They move by GetBezier with start, midPoint and target instead of a
				// straight lerp.
				midPoint = prevJunction.location + new Vector3(0f, 0f, -CAR_WIDTH);
				useMidPoint = true;
			}
			break;
		case RoadInfo.Direction.EAST:
			targetPos = prevJunction.location + new Vector3(8.4f, 0f, -CAR_WIDTH);
			targetRotation = new Vector3(0f, 270f, 0f);
			if (this.prevDirection == RoadInfo.Direction.SOUTH)
			{
				giveWay = true;
				midPoint = prevJunction.location + new Vector3(-CAR_WIDTH, 0f, 0f);
				useMidPoint = true;
			}
			break;
		case RoadInfo.Direction.SOUTH:
			targetPos = prevJunction.location + new Vector3(-CAR_WIDTH, 0f, -8.4f);
			targetRotation = new Vector3(0f, 0f, 0f);
			if (this.prevDirection == RoadInfo.Direction.WEST)
			{
				giveWay = true;
				midPoint = prevJunction.location + new Vector3(0f, 0f, CAR_WIDTH);
				useMidPoint = true;
			}
			break;
		case RoadInfo.Direction.WEST:
			targetPos = prevJunction.location + new Vector3(-8.4f, 0f, CAR_WIDTH);
			targetRotation = new Vector3(0f, 90f, 0f);
			if (this.prevDirection == RoadInfo.Direction.NORTH)
			{
				giveWay = true;
				midPoint = prevJunction.location + new Vector3(CAR_WIDTH, 0f, 0f);
				useMidPoint = true;
			}
			break;
		}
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
				// Progress grows at speed / 10 per second and pauses while a vehicle is in front.
				// Vector3.Lerp clamps t, so the straight path ends exactly on target.
				turnTime += Time.deltaTime * this.speed / 10f;
				if (useMidPoint)
				{
					base.transform.position = this.GetBezier(startPos, midPoint, targetPos, turnTime);
				}
				else
				{
					base.transform.position = Vector3.Lerp(startPos, targetPos, turnTime);
				}
				base.transform.localRotation = Quaternion.Euler(Vector3.Lerp(startRotation, targetRotation, turnTime));
			}
			yield return new WaitForEndOfFrame();
		}
		// Clearing turning returns control to the driving branch of MyUpdate.
		this.turning = false;
	}
}
