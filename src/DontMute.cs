/*
 * Marks a GameObject whose AudioSources MuteAllGameSounds leaves untouched.
 */
using UnityEngine;

public class DontMute : MonoBehaviour
{
}
