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
		Animator component = base.GetComponent<Animator>();
		component.Play("Walking");
	}

	private void Update()
	{
	}
}
