/*
 * Plays a clip on enable and then again each time interval seconds pass, through the shared
 * AudioManager so the mute still applies.
 */
using UnityEngine;

public class AudioOnRepeat : MonoBehaviour
{
	public AudioClip clip;

	public float interval;

	private float time;

	private void OnEnable()
	{
		this.time = 0f;
		AudioManager.Instance.PlaySound(this.clip, false, 1f);
	}

	private void Update()
	{
		this.time += Time.deltaTime;
		if (this.time > this.interval)
		{
			// Subtracting keeps the remainder: with interval 2 and time 2.3, the next play comes
			// 1.7 seconds later. At most one play happens per frame.
			this.time -= this.interval;
			AudioManager.Instance.PlaySound(this.clip, false, 1f);
		}
	}
}
