/*
 * Plays the "Walking" state on the attached Animator each time this object is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimPlayer : MonoBehaviour
{
	public string anim;

	private void OnEnable()
	{
		base.GetComponent<Animator>().Play("Walking");
	}

	private void Update()
	{
	}
}
