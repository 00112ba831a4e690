/*
 * A pooled missile that flies along a quadratic Bezier arc from its start to its target at a pace
 * set by speed. FXManager calls Reset on reuse, MyUpdate each frame and then IsFinished, which
 * also applies the hit: it attacks nearby building pieces or damages the player.
 */
using UnityEngine;

public class Missile : FXControl {

	private float flightTime;	
	Vector3 startPoint;
	Vector3 midPoint;
	Vector3 endPoint;
	public float speed = 40f;
	float time = 0;
	float damage = 1;

	public void SetDamage(float d)
	{
		damage = d;
	}
	public void Play()
	{
		if(particle == null)
		{
			particle = GetComponent<ParticleSystem>();
		}
		particle.Play();
	}
	public void Stop()
	{
		if(particle == null)
		{
			particle =GetComponent<ParticleSystem>();
		}
		particle.Clear();
		particle.Stop();
	}
	public void Reset()
	{
		time = 0;
	}
	public void MyUpdate()
	{
		// Progress runs from 0 to 1 over the flight: 80 units at speed 40 give a flightTime of 2,
		// so progress reaches 1 after 2 seconds.
		time += Time.deltaTime / flightTime;
        transform.position = GetBezier(startPoint, midPoint, endPoint, time);        
	}

	public override bool IsFinished () {

		// Buildings are tested first, so a hit near both a building and the player only affects
		// the building.
		if(Physics.CheckSphere(transform.position, 3f, GameLayers.BuildingCollisionMask)){
			Collider[] buildings = Physics.OverlapSphere(transform.position, 3f, GameLayers.BuildingCollisionMask);
			for (int i = 0; i < buildings.Length; ++i)
			{
				BuildingPiece building = buildings[i].transform.parent.gameObject.GetComponent<BuildingPiece>();			
				if(building != null){
					building.AttackWithMissile();
				}
			}
			return true;
		}
		else if(Physics.CheckSphere(transform.position, 3f, GameLayers.PlayerCollisionMask)){
			GameData.playerHealth -= damage;
			GameData.lastCollisionPosition = transform.position;
			return true;
		}
		else if(transform.position.y < 0)
		{
			// A missile below ground is moved to height 3 so the explosion FXManager spawns there
			// appears above ground.
			transform.position = new Vector3(transform.position.x, 3f, transform.position.z);
			return true;
		}
		if(time > 1){
			return true;
		}
		return false;
	}

	public void SetTarget(Vector3 startPoint, Vector3 targetPoint)
	{
		transform.position = startPoint;
		this.startPoint = startPoint;
		endPoint = targetPoint;

		// The control point sits 35 above the middle, so the arc's peak is about 17.5 above the
		// average of the two endpoints.
		midPoint = ((startPoint + endPoint) / 2) + new Vector3(0, 35, 0);
		float length = (startPoint - endPoint).magnitude;
		flightTime = length / speed;

	}

	public Vector3 GetBezier(Vector3 start, Vector3 mid, Vector3 end, float perc)
    {                    
        return Vector3.Lerp(Vector3.Lerp(start,mid,perc), Vector3.Lerp(mid,end,perc), perc);
    }
}
