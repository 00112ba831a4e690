/*
 * Plays one clip through the shared AudioManager each time this object is enabled.
 */
using System;
using UnityEngine;

public class AudioClipOnAwake : MonoBehaviour
{
	public AudioClip clip;

	/// <summary>
	/// When true, the clip plays even while game sounds are muted.
	/// </summary>
	public bool overrideMute;

	[Range(0f, 1f)]
	public float volume = 1f;

	private void OnEnable()
	{
		AudioManager.Instance.PlaySound(clip, overrideMute, volume);
	}
}
