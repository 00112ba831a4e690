/*
 * Plays one clip, picked at random from clips, through the shared AudioManager each time this
 * object (or this component) is enabled. clips must hold at least one entry.
 */
using UnityEngine;

public class RandomAudioClipOnAwake : MonoBehaviour
{
	public AudioClip[] clips;

	/// <summary>
	/// When true, the clip plays even while game sounds are muted.
	/// </summary>
	public bool overrideMute;

	[Range(0f, 1f)]
	public float volume = 1f;

	private void OnEnable()
	{
		AudioClip clip = this.clips[Random.Range(0, this.clips.Length)];
		AudioManager.Instance.PlaySound(clip, this.overrideMute, this.volume);
	}
}
