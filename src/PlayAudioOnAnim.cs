/*
 * Exposes PlayClip, which passes the serialized clip to AudioManager.Instance.PlaySound.
 */
using UnityEngine;

public class PlayAudioOnAnim : MonoBehaviour
{
    [SerializeField] private AudioClip sound;

    public void PlayClip()
    {
        AudioManager.Instance.PlaySound(sound, false, 1f);
    }

}
