/*
 * Shrinks an object uniformly to zero over lifeTime seconds; MyUpdate returns false when finished,
 * and Reset restores full size.
 */
using UnityEngine;

public class TrailParticle : MonoBehaviour {
	private float life;
	public float lifeTime = 1;

	public bool MyUpdate () {
		life += Time.deltaTime / lifeTime;
		transform.localScale = new Vector3(1 - life, 1 - life, 1 - life);
		if (life >= 1) {
			return false;
		} else {
			return true;
		}
	}

	public void Reset () {
		life = 0;
		transform.localScale = Vector3.one;
	}
}
