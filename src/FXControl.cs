/*
 * Reports when this object's ParticleSystem has no live particles left, so pooling or cleanup code
 * can reuse or remove it.
 */
using UnityEngine;

public class FXControl : MonoBehaviour
{
	private void Start()
	{
		this.particle = base.GetComponent<ParticleSystem>();
	}

	public virtual bool IsFinished()
	{
		// Fetches the system here as well in case this is checked before Start has run.
		if (this.particle == null)
		{
			this.particle = base.GetComponent<ParticleSystem>();
		}
		return !this.particle.IsAlive();
	}

	protected ParticleSystem particle;
}
