/*
 * Represents one junction on a road tile: its position and which of its four exits are open, and
 * chooses a travel direction from it. Two methods score the open exits by how well each one points
 * toward the player, one picks a random exit without reversing, and Rotate turns the position and
 * the exits together with the tile.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RoadInfo
{
	public Vector3 location;
	
	public bool north;
	public bool south;
	public bool east;
	public bool west;

	public string name { get; set; }

	public enum Direction {NORTH, SOUTH, EAST, WEST};


	/// <summary>
	/// Each open exit scores 1, plus 1 if the player is on that side of the junction (an offset of
	/// zero counts for both sides), plus 1 more if the player is strictly inside that side's
	/// 45-degree wedge. Example: an offset of (3, 0, 10) with north and east open gives N=3 and
	/// E=2, because the east wedge test 10 &lt; 3 fails.
	/// </summary>
	public Direction GetStartDirection(Vector3 playerLocation)
	{
		Vector3 locationRelativeToRoad = playerLocation - location;
		float N = 0;
		float E = 0;
		float S = 0;
		float W = 0;
		List<Direction> possibleDirections = new List<Direction>();
		if (north)
		{
			N++;
			if (locationRelativeToRoad.z >= 0)
			{
				N++;
				if (Mathf.Abs(locationRelativeToRoad.x) < locationRelativeToRoad.z)
				{
					N++;
				}
			}
		}
		if (south)
		{
			S++;
			if (locationRelativeToRoad.z <= 0)
			{
				S++;
				if (Mathf.Abs(locationRelativeToRoad.x) < -locationRelativeToRoad.z)
				{
					S++;
				}
			}
		}
		if (east)
		{
			E++;
			if (locationRelativeToRoad.x >= 0)
			{
				E++;
				if (Mathf.Abs(locationRelativeToRoad.z) < locationRelativeToRoad.x)
				{
					E++;
				}
			}
		}
		if (west)
		{
			W++;
			if (locationRelativeToRoad.x <= 0)
			{
				W++;
				if (Mathf.Abs(locationRelativeToRoad.z) < -locationRelativeToRoad.x)
				{
					W++;
				}
			}
		}

		// Ties go to the first check, in the order north, south, west, east: an offset of (5, 0,
		// 5) with north and east open scores 2 for each and returns NORTH.
		if (N > 0 && N >= E && N >= W && N >= S)
		{
			return Direction.NORTH;
		}
		if (S > 0 && S >= E && S >= W && S >= N)
		{
			return Direction.SOUTH;
		}
		if (W > 0 && W >= E && W >= S && W >= N)
		{
			return Direction.WEST;
		}
		if (E > 0 && E >= N && E >= W && E >= S)
		{
			return Direction.EAST;
		}

		possibleDirections.Clear();
		if (north) possibleDirections.Add(Direction.NORTH);
		if (south) possibleDirections.Add(Direction.SOUTH);
		if (east) possibleDirections.Add(Direction.EAST);
		if (west) possibleDirections.Add(Direction.WEST);

		return possibleDirections[Random.Range(0, possibleDirections.Count)];
	}

	/// <summary>
	/// Chooses uniformly among the open exits except the one opposite currentDirection, so the
	/// vehicle never U-turns; the int overload of Random.Range excludes its upper bound, so every
	/// index can be drawn.
	/// </summary>
	public Direction GetNewDirection(Direction currentDirection)
	{
		List<Direction> possibleDirections = new List<Direction>();
		if (north && currentDirection != Direction.SOUTH) possibleDirections.Add(Direction.NORTH);
		if (south && currentDirection != Direction.NORTH) possibleDirections.Add(Direction.SOUTH);
		if (east && currentDirection != Direction.WEST) possibleDirections.Add(Direction.EAST);
		if (west && currentDirection != Direction.EAST) possibleDirections.Add(Direction.WEST);

		return possibleDirections[Random.Range(0, possibleDirections.Count)];
	}

	/// <summary>
	/// Uses the same scoring as GetStartDirection, but the exit opposite currentDirection earns
	/// nothing, so a chasing vehicle turns toward the player without reversing.
	/// </summary>
	public Direction GetNewHostileDirection(Direction currentDirection, Vector3 playerLocation)
	{
		Vector3 locationRelativeToRoad = playerLocation - location;
		float N = 0;
		float E = 0;
		float S = 0;
		float W = 0;
		List<Direction> possibleDirections = new List<Direction>();
		if (north && currentDirection != Direction.SOUTH)
		{
			N++;
			if (locationRelativeToRoad.z >= 0)
			{
				N++;
				if (Mathf.Abs(locationRelativeToRoad.x) < locationRelativeToRoad.z)
				{
					N++;
				}
			}
		}
		if (south && currentDirection != Direction.NORTH)
		{
			S++;
			if (locationRelativeToRoad.z <= 0)
			{
				S++;
				if (Mathf.Abs(locationRelativeToRoad.x) < -locationRelativeToRoad.z)
				{
					S++;
				}
			}
		}
		if (east && currentDirection != Direction.WEST)
		{
			E++;
			if (locationRelativeToRoad.x >= 0)
			{
				E++;
				if (Mathf.Abs(locationRelativeToRoad.z) < locationRelativeToRoad.x)
				{
					E++;
				}
			}
		}
		if (west && currentDirection != Direction.EAST)
		{
			W++;
			if (locationRelativeToRoad.x <= 0)
			{
				W++;
				if (Mathf.Abs(locationRelativeToRoad.z) < -locationRelativeToRoad.x)
				{
					W++;
				}
			}
		}

		if (N > 0 && N >= E && N >= W && N >= S)
		{
			return Direction.NORTH;
		}
		if (S > 0 && S >= E && S >= W && S >= N)
		{
			return Direction.SOUTH;
		}
		if (W > 0 && W >= E && W >= S && W >= N)
		{
			return Direction.WEST;
		}
		if (E > 0 && E >= N && E >= W && E >= S)
		{
			return Direction.EAST;
		}

		// Reached only when no exit other than the reverse one is open.
		return Direction.NORTH;
	}

	public override string ToString()
	{
		return "location = " + location.ToString();
	}

	/// <summary>
	/// Turns the exits and the position clockwise as seen from above. At 90, a north exit becomes
	/// east and (x, z) = (10, 5) becomes (5, -10). Any angle other than 0, 90 or 180 is handled as
	/// 270, and y is left untouched.
	/// </summary>
	public void Rotate(float tileRotation)
	{
		// Copies are needed because the fields are overwritten in place below.
		bool oldNorth = north;
		bool oldEast = east;
		bool oldSouth = south;
		bool oldWest = west;

		float oX = location.x;
		float oZ = location.z;

		if (tileRotation == 0)
		{
			north = oldNorth;
			east = oldEast;
			south = oldSouth;
			west = oldWest;
			location.x = oX;
			location.z = oZ;
		}
		else if (tileRotation == 90)
		{
			east = oldNorth;
			south = oldEast;
			west = oldSouth;
			north = oldWest;
			location.x = oZ;
			location.z = -oX;
		}
		else if (tileRotation == 180)
		{
			south = oldNorth;
			west = oldEast;
			north = oldSouth;
			east = oldWest;
			location.x = -oX;
			location.z = -oZ;
		}
		else
		{ // 270
			west = oldNorth;
			north = oldEast;
			east = oldSouth;
			south = oldWest;
			location.x = -oZ;
			location.z = oX;
		}
	}
}
