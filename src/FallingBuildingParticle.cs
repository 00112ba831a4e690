/*
 * Dust effect for a falling building piece: SetBuilding sizes and places two particle systems
 * along the piece's edges and sets a lifetime. The owner then calls MyUpdate every frame so the
 * effect follows the piece, and polls IsFinished to know when to stop.
 */
using System;
using UnityEngine;

public class FallingBuildingParticle : MonoBehaviour
{
	public void SetBuilding(BuildingPiece buildingPiece, float fallDuration)
	{
		this.buildingPiece = buildingPiece;
		// Removes iTween components left from earlier use so nothing else moves the effect.
		iTween[] components = base.GetComponents<iTween>();
		if (components != null)
		{
			foreach (iTween tween in components)
			{
				UnityEngine.Object.Destroy(tween);
			}
		}
		// Stops at 80% of the fall, for example 1.6 seconds for a 2-second fall.
		this.aliveTime = fallDuration * 0.8f;
		base.transform.position = buildingPiece.transform.position;
		this.particle1.transform.localScale = new Vector3(1f, 1f, buildingPiece.GetDepth() / 10f);
		this.particle2.transform.localScale = new Vector3(1f, 1f, buildingPiece.GetWidth() / 10f);
		// Example: depth 20, width 10 and height 5 give particle1 a z-scale of 2 at (10, 4, 0) and
		// particle2 a z-scale of 1 at (0, 4, -5).
		this.particle1.transform.localPosition = new Vector3(buildingPiece.GetDepth() / 2f, buildingPiece.GetHeight() - 1f, 0f);
		this.particle2.transform.localPosition = new Vector3(0f, buildingPiece.GetHeight() - 1f, -buildingPiece.GetWidth() / 2f);
	}

	public void MyUpdate()
	{
		this.aliveTime -= Time.deltaTime;
		// Follows the piece each frame while it falls.
		base.transform.position = this.buildingPiece.transform.position;
	}

	public bool IsFinished()
	{
		return this.aliveTime < 0f;
	}

	public ParticleSystem particle1;

	public ParticleSystem particle2;

	private float aliveTime;

	private BuildingPiece buildingPiece;
}
