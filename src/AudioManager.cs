/*
 * Central sound player and mute switch: one AudioSource plays one-shot clips while the static
 * muted flag is clear, and the mute pair toggles every other AudioSource under gameRoot. Sounds
 * are off until UnMuteAllGameSounds runs, since muted starts true. Put DontMute on a GameObject to
 * keep its AudioSources out of the mute pass.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]
public class AudioManager : MonoBehaviour
{
	public GameObject gameRoot;

	public AudioClip coinSound;

	public AudioClip painSound;

	public AudioClip penguinAttackSound;

	public AudioClip raptarBeamSound;

	public AudioClip electricitySound;

	public AudioClip eatSound;

	public AudioClip openGiftSound;

	public AudioClip openGiftCoinSound;

	public AudioClip newHatchSound;

	public AudioClip beforeHatchSound;

	public AudioClip newspaperSpinSound;

	public AudioClip newspaperLandSound;

	public AudioClip missileSound;

	public AudioClip uiClick;

	public AudioClip deathSound;

	public AudioClip cowSound;

	public AudioClip flap;

	public AudioClip AmmoCollect;

	public AudioClip DragonShoot;

	public AudioClip BulletHit;

	/// <summary>
	/// Set in both OnEnable and Start; with ExecuteInEditMode this also happens in the editor.
	/// </summary>
	private static AudioManager m_Instance;

	/// <summary>
	/// Assigned in Start, so PlaySound relies on Start having run.
	/// </summary>
	private AudioSource audioSource;

	private static bool muted = true;

	/// <summary>
	/// Only sources that were enabled when muted are recorded, so unmuting never turns on a source
	/// that was already off.
	/// </summary>
	private List<AudioSource> mutedSources = new List<AudioSource>();

	public static AudioManager Instance
	{
		get
		{
			return m_Instance;
		}
	}

	public void MuteAllGameSounds()
	{
		AudioSource[] sources = this.gameRoot.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < sources.Length; i++)
		{
			// Sources on GameObjects tagged with DontMute keep playing.
			if (sources[i].gameObject.GetComponent<DontMute>() == null)
			{
				if (sources[i].enabled)
				{
					// A second mute call finds these already disabled and does not add them twice.
					this.mutedSources.Add(sources[i]);
				}
				sources[i].enabled = false;
			}
		}
		AudioManager.muted = true;
	}

	private void OnEnable()
	{
		AudioManager.m_Instance = this;
	}

	public void UnMuteAllGameSounds()
	{
		for (int i = 0; i < this.mutedSources.Count; i++)
		{
			this.mutedSources[i].enabled = true;
		}
		// Cleared so the next mute pass starts a fresh record.
		this.mutedSources.Clear();
		AudioManager.muted = false;
	}

	private void Start()
	{
		this.audioSource = base.GetComponent<AudioSource>();
		AudioManager.m_Instance = this;
	}

	public void PlaySound(AudioClip clip, bool overrideMute = false, float volume = 1f)
	{
		if (overrideMute || !AudioManager.muted)
		{
			this.audioSource.PlayOneShot(clip, volume);
		}
	}
}
