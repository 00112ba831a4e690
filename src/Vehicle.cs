/*
 * Base for vehicles that drive from junction to junction over a grid of 200-unit tiles; subclasses
 * supply SetStartValues and the per-frame MyUpdate. It finds the tile under the vehicle and the
 * next junction, senses traffic and the player with raycasts and sphere checks, and handles being
 * blown up: score, effects, physics and darkened materials. Reset undoes that state, and assigning
 * targetJunction keeps the old target in previousJunction for OnJunction. The probes treat the
 * vehicle's local -Z as its front.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Vehicle : MonoBehaviour
{
    public const float CAR_WIDTH = 4.2f;
    public bool isHostile = false;

	public float minThreatValue = 1;
	public float maxThreatValue = 100;
	public float speed = 10f;
	public float threatValue = 0.05f;
	public int score = 30;

    protected RoadInfo.Direction prevDirection;
	public RoadInfo.Direction currentDirection;
    protected RoadInfo previousJunction;
    private RoadInfo m_TargetJunction;
    protected bool hasExploded = false;
    protected float deathTime;
	private AudioSource audioSource;

	protected bool turning = false;

	public BoxCollider boxCollider;

	public Material darkMaterial;
	public Material startMaterial;

	public AVAchievementID.AchievementType achievementType;

	public abstract void SetStartValues(RoadInfo spawnSpot, Tile StartTile, List<Tile> tiles, Vector3 playerLocation);

    public abstract bool MyUpdate(List<Tile> tiles, Vector3 playerLocation, Transform playerTransform);

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Assigning a new target moves the old one into previousJunction, so previousJunction stays
    /// null until this has been set twice.
    /// </summary>
    protected RoadInfo targetJunction
    {
		get { return m_TargetJunction; }
		set { previousJunction = m_TargetJunction; m_TargetJunction = value; }
    }

    public void MyEnable()
    {
	    if (audioSource != null)
	    {
			audioSource.enabled = true;
	    }
    }

    /// <summary>
    /// Asks the current tile for the next junction; when it has none, asks the neighbouring tile
    /// one step along with the same arguments. That neighbour is picked from the currentDirection
    /// field rather than the direction argument. Returns null when there is no current tile or
    /// neither tile yields a junction.
    /// </summary>
    protected RoadInfo GetTargetJunction(RoadInfo.Direction direction, RoadInfo currentJunction, Tile currentTile, List<Tile> tiles)
    {
		if (currentTile == null)
		{
			return null;
		}
        RoadInfo roadInfo = currentTile.GetNextJunction(direction, currentJunction);

        if (roadInfo == null) //tile isn't explored, that means that you have to go to the next tile.
        {
			Tile targetTile = null;
            switch(currentDirection)
            {
                case RoadInfo.Direction.NORTH:
	                targetTile = GetTileAt(currentTile.location.Add(new TileLocation(0, 1)), tiles);
					break;
                case RoadInfo.Direction.EAST:
	                targetTile = GetTileAt(currentTile.location.Add(new TileLocation(1, 0)), tiles);
	                break;
                case RoadInfo.Direction.SOUTH:
	                targetTile = GetTileAt(currentTile.location.Add(new TileLocation(0, -1)), tiles);
	                break;
                case RoadInfo.Direction.WEST:
	                targetTile = GetTileAt(currentTile.location.Add(new TileLocation(-1, 0)), tiles);
	                break;
            }
            if (targetTile != null) roadInfo = targetTile.GetNextJunction(direction, currentJunction);
		}

        return roadInfo;
    }

    private Tile GetTileAt(TileLocation loc, List<Tile> tiles)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            if (tiles[i].location.Equals(loc))
            {
                return tiles[i];
            }
        }
        return null;
    }

    protected Tile GetCurrentTile(List<Tile> tiles)
    {
        Vector3 pos = transform.position;
        // Shifting negative coordinates by one tile makes the int cast, which truncates toward
        // zero, round down instead: x = -50 becomes -250 / 200 = -1.25 and casts to -1, while x =
        // 150 gives 0.75 and casts to 0.
        if (pos.x < 0) pos.x -= 200;
        if (pos.z < 0) pos.z -= 200;
        pos.x = pos.x / 200;
        pos.z = pos.z / 200;
        TileLocation currentLocation = new TileLocation((int)pos.x, (int)pos.z);
        return GetTileAt(currentLocation, tiles);
    }

    /// <summary>
    /// Puts the vehicle back in its undamaged state: audio off, physics kinematic again, explosion
    /// flags cleared and every child renderer back on its start material.
    /// </summary>
    public void Reset()
    {
        if (audioSource != null)
        {
            audioSource.enabled = false;
        }

	    turning = false;

		GetComponent<Rigidbody>().isKinematic = true;
		deathTime = 0;
		hasExploded = false;

		Renderer[] r = GetComponentsInChildren<Renderer>();
	    for (int i = 0; i < r.Length; i++)
	    {
			ChildMaterialHandler cmh = r[i].gameObject.GetComponent<ChildMaterialHandler>();
		    // A handler added here records the renderer's current shared material as its start
		    // material; Explode does the same, so whichever runs first captures it.
		    if (cmh == null)
		    {
			    cmh = r[i].gameObject.AddComponent<ChildMaterialHandler>();
			    cmh.StartMaterial = r[i].sharedMaterial;
		    }
		    cmh.SetToStartMaterial();
		}
    }

    /// <summary>
    /// This method and IsSomethingInFrontRight cast an 18-unit ray 10 degrees off the front (yaw +
    /// 180), at +170 here and +190 there, against the same layer mask as the other probes.
    /// </summary>
    protected bool IsSomethingInFrontLeft()
    {
        Vector3 origin = transform.position;
        float distance = 18;
        Vector3 direction = Quaternion.Euler(new Vector3(0, transform.localEulerAngles.y + 170, 0)) * Vector3.forward * distance;
        Debug.DrawRay(origin, direction, Color.green, 0.02f, false);
        return Physics.Raycast(origin, direction, distance, 4206848);
    }
    protected bool IsSomethingInFrontRight()
    {
        Vector3 origin = transform.position;
        float distance = 18f;
        Vector3 direction = Quaternion.Euler(new Vector3(0, transform.localEulerAngles.y + 190, 0)) * Vector3.forward * distance;
        Debug.DrawRay(origin, direction, Color.green, 0.02f, false);
        return Physics.Raycast(origin, direction, distance, 4206848);
    }
    protected bool IsSomethingToLeft()
    {
        Vector3 origin = transform.position;
        float distance = 4 + boxCollider.size.z / 2;
        Vector3 direction = Quaternion.Euler(new Vector3(0, transform.localEulerAngles.y, 0)) * Vector3.left * distance;
        Debug.DrawRay(origin, direction, Color.green, 0.02f, false);
        return Physics.Raycast(origin, direction, distance, 4206848);
    }

    /// <summary>
    /// The ray length is range plus half the collider length, so range is measured from the front
    /// bumper: a 10-unit collider with the default range of 4 gives a 9-unit ray.
    /// </summary>
    protected bool IsSomethingInFront(bool checkSides = false, float range = 4)
    {
        Vector3 origin = transform.position;
        float distance = range + boxCollider.size.z / 2;
        Vector3 direction = Quaternion.Euler(new Vector3(0, transform.localEulerAngles.y + 180, 0)) * Vector3.forward * distance;
        Debug.DrawRay(origin, direction, Color.green, 0.02f, false);
        if (Physics.Raycast(origin, direction, distance, 4206848))
        {
            return true;
        }
        // The side checks cast 4.5-unit rays at height 1 from both front corners; origin minus
        // dest points further out past the front, away from the +4.5 offset.
        if (checkSides)
        {
            Vector3 dir1Orig = transform.TransformPoint(new Vector3(-boxCollider.size.x / 2, 1, -boxCollider.size.z / 2));
            Vector3 dir1Dest = transform.TransformPoint(new Vector3(-boxCollider.size.x / 2, 1, -boxCollider.size.z / 2 + 4.5f));
            distance = (dir1Orig - dir1Dest).magnitude;
            direction = (dir1Orig - dir1Dest);
            Debug.DrawRay(dir1Orig, direction, Color.green, 0.02f, false);
            if (Physics.Raycast(dir1Orig, direction, distance, 4206848)) return true;

            Vector3 dir2orig = transform.TransformPoint(new Vector3(boxCollider.size.x / 2, 1, -boxCollider.size.z / 2));
            Vector3 dir2dest = transform.TransformPoint(new Vector3(boxCollider.size.x / 2, 1, -boxCollider.size.z / 2 + 4.5f));
            distance = (dir2orig - dir2dest).magnitude;
            direction = (dir2orig - dir2dest);
            Debug.DrawRay(dir2orig, direction, Color.green, 0.02f, false);
            return Physics.Raycast(dir2orig, direction, distance, 4206848);
        }
        return false;
    }

    protected bool ShouldExplode()
    {
        return Physics.CheckSphere(transform.position, 6, GameLayers.PlayerCollisionMask);
    }

    /// <summary>
    /// Adds this vehicle's score, achievement progress and threat, spawns the explosion effect at
    /// half the collider height, then hands the body to physics with a push from 4 units below the
    /// player and switches every child renderer to darkMaterial.
    /// </summary>
    protected void Explode(Vector3 playerLocation)
    {
        // You just exploded a car, better update stats
        GameData.score += score;
	    AVAchievementManager.Instance.AddProgressToAchievements(achievementType, 1);
		GameData.threatLevel += threatValue;

		//Do explosion
		GameObject explosion = FXManager.Instance.GetCarExplosion(true);
	    explosion.transform.position = transform.position + new Vector3(0, boxCollider.size.y / 2, 0);

	    //This is the hoops we must jump through to get the cars to explode but not bounce away
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddExplosionForce(4000, playerLocation + new Vector3(0, -4, 0), 10.0f);

	    Renderer[] r = GetComponentsInChildren<Renderer>();
	    for (int i = 0; i < r.Length; i++)
	    {
		    ChildMaterialHandler cmh = r[i].gameObject.GetComponent<ChildMaterialHandler>();
		    if (cmh == null)
		    {
			    cmh = r[i].gameObject.AddComponent<ChildMaterialHandler>();
			    cmh.StartMaterial = r[i].sharedMaterial;
		    }
		    cmh.SetToDestroyedMaterial(darkMaterial);
	    }
        if (audioSource != null)
        {
            audioSource.enabled = false;
        }
    }

	/// <summary>
	/// The ray starts at the centre raised by 1 and points along start minus end, toward the front
	/// (-forward), for half the collider length plus 4.5; only the vehicle layers count.
	/// </summary>
	protected bool IsVehicleInFront()
	{
		Vector3 start = transform.position;

		Vector3 end = transform.position + transform.forward * (boxCollider.size.z /2 + 4.5f);

		Vector3 dif = start - end;
		float dist = dif.magnitude;

		start.y += 1;

		Debug.DrawRay(start, dif, Color.green, 0.02f, false);

		return Physics.Raycast(start, dif, dist, GameLayers.VehicleCollisionMask);
	}

	/// <summary>
	/// True when any collider on the vehicle layers overlaps a 2-unit sphere at the junction.
	/// </summary>
	protected bool IsSomethingInIntersection(RoadInfo junction)
	{
        Debug.DrawLine(transform.position, junction.location);
		return Physics.CheckSphere(junction.location, 2.0f , GameLayers.VehicleCollisionMask);
	}

	/// <summary>
	/// Quadratic Bezier built by repeated lerp: perc 0 gives start, 1 gives end, and 0.5 gives
	/// 0.25*start + 0.5*mid + 0.25*end, so mid bends the path but is not passed through.
	/// </summary>
	public Vector3 GetBezier(Vector3 start, Vector3 mid, Vector3 end, float perc)
    {
        // This is to make a bezier curve out of 2 points and a center point, to make nicer turns instead of just moving between points
        Vector3 l1 = Vector3.Lerp(start, mid, perc);
        Vector3 l2 = Vector3.Lerp(mid, end, perc);
        Vector3 mid2 = Vector3.Lerp(l1, l2, perc);

        return mid2;
    }

    protected bool HostileVehicleNear()
    {
        return Physics.CheckSphere(transform.position, 20f, GameLayers.HostileVehicleCollisionMask);
    }

    /// <summary>
    /// True while the vehicle is within 10 units of the junction that was the target before the
    /// current one.
    /// </summary>
    protected bool OnJunction()
    {
        return previousJunction != null && ((previousJunction.location - transform.position).magnitude < 10f);
    }

    /// <summary>
    /// Looks from the front of the vehicle at height 1 and returns true when no building collider
    /// lies between it and the player; other layers do not block sight.
    /// </summary>
    protected bool CanSeePlayer(Vector3 playerLocation)
    {
        Vector3 eyes = transform.TransformPoint(new Vector3(0, 1, -boxCollider.size.z / 2));

        float distance = (eyes - playerLocation).magnitude;
        Vector3 direction = playerLocation - eyes;

        Debug.DrawRay(eyes, direction, Color.green, 0.02f, false);
        return !Physics.Raycast(eyes, direction, distance, GameLayers.BuildingCollisionMask);
    }

	/// <summary>
	/// Delays the explosion by distance / 100 seconds, so a blast 250 units away reaches this
	/// vehicle after 2.5 s.
	/// </summary>
	public void BlowUp(Vector3 position)
	{
		float dist = (position - transform.position).magnitude;
		StartCoroutine(BlowUp(position, dist));
	}

	private System.Collections.IEnumerator BlowUp(Vector3 position, float distance)
	{
		yield return new WaitForSeconds(distance / 100f);
		// hasExploded is checked after the wait, so of several pending calls only the first to
		// finish explodes; Reset clears the flag again.
		if (hasExploded) yield break;
		hasExploded = true;
		Explode(position);
		// Actual blow
		GetComponent<Rigidbody>().AddExplosionForce(4000, position + new Vector3(0, -4, 0), 100.0f);
	}
}
