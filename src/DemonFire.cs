/*
 * Animates a fire effect built from a spinning main cube and a column of small cubes. The small
 * cubes rise, shrink and loop back to the bottom. With destroyOnLanding set, the whole object
 * falls along its own axes until it reaches ground level and then removes itself.
 */
using System;
using UnityEngine;

public class DemonFire : MonoBehaviour
{
	private void Start()
	{
		this.mainCube.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		for (int i = 0; i < this.smallCubes.Length; i++)
		{
			// This spreads the cubes evenly down the column: with 4 cubes and maxHeight 10 they
			// start at heights 10, 7.5, 5 and 2.5 with scales 0, 0.25, 0.5 and 0.75.
			float fraction = (float)i / this.smallCubes.Length;
			this.smallCubes[i].transform.localPosition = new Vector3(0f, this.maxHeight * (1f - fraction), 0f);
			this.smallCubes[i].transform.localScale = new Vector3(fraction, fraction, fraction);
		}
	}

	private void Update()
	{
		// Rotation speed is in degrees per second on each axis.
		float angle = Time.deltaTime * this.speed;
		this.mainCube.transform.Rotate(angle, angle, angle);
		for (int i = 0; i < this.smallCubes.Length; i++)
		{
			this.smallCubes[i].transform.Translate(new Vector3(0f, Time.deltaTime * this.ySpeed, 0f), Space.World);
			this.smallCubes[i].transform.Rotate(angle, angle, angle);
			// The scale drops linearly from 0.7 at the base to 0 at maxHeight, so a cube vanishes
			// before it wraps around.
			float scale = 0.7f * (1f - this.smallCubes[i].transform.localPosition.y / this.maxHeight);
			this.smallCubes[i].transform.localScale = new Vector3(scale, scale, scale);
			if (this.smallCubes[i].transform.localPosition.y > this.maxHeight)
			{
				// The scale set here lasts one frame, because the next update sets it again from
				// the height.
				this.smallCubes[i].transform.localPosition = Vector3.zero;
				this.smallCubes[i].transform.localScale = Vector3.one;
				this.smallCubes[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
		}
		if (this.destroyOnLanding)
		{
			// The object moves 40 units down and 15 units back per second in its own frame, so the
			// rotation set at spawn sets the direction.
			base.transform.Translate(new Vector3(0f, -Time.deltaTime * 40f, -Time.deltaTime * 15f), Space.Self);
			if (base.transform.position.y <= 0f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public GameObject mainCube;

	public GameObject[] smallCubes;

	public bool destroyOnLanding;

	public float speed = 100f;

	public float maxHeight = 10f;

	public float ySpeed = 3f;
}
