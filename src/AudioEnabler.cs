/*
 * Lifts the game-wide mute two frames after this component starts, because AudioManager begins
 * muted.
 */
using System.Collections;
using UnityEngine;

public class AudioEnabler : MonoBehaviour
{
	private IEnumerator UnMute()
	{
		// Two end-of-frame waits let other start-up code run before sound is allowed.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		AudioManager.Instance.UnMuteAllGameSounds();
	}

	private void Start()
	{
		base.StartCoroutine(this.UnMute());
	}
}
