/*
 * Prepares a 3D menu character model each time it is enabled. It gives the material a coloured
 * shader when the character is unlocked or a black-and-white one when locked, and starts the
 * walking animation. UpdateRotation turns the model to face a given camera.
 */
using System.Collections;
using UnityEngine;

public class LanrotiaCharacterSelecter : MonoBehaviour
{
	public int id;
	public string purchaseId;
	public Material characterMaterial;
	public Vector3 rotationOffset;

	private void OnEnable()
	{
		SetUp();
	}

	public void ResetShader()
	{
		SetUp();
	}

	public void SetUp()
	{
		gameObject.tag = "MenuCharacter";

		if (characterMaterial != null)
		{
			if (SaveData.CharacterUnlocked(purchaseId))
			{
				characterMaterial.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
				characterMaterial.color = Color.white;
				// A coroutine cannot start on an inactive object, so the animation is only queued
				// when the model is active in the hierarchy.
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(PlayAnim("Walking"));
				}
			}
			else
			{
				// The character with id 12 uses a darker black-and-white variant; all other locked
				// characters use the standard one.
				if (id != 12)
				{
					characterMaterial.shader = Shader.Find("TorriRo/Mobile/DiffuseBlackWhite");
				}
				else
				{
					characterMaterial.shader = Shader.Find("TorriRo/Mobile/DiffuseBlackWhiteDarker");
				}
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(PlayAnim("Walking"));
				}
			}

			// The tilt is added relative to the current rotation, so each call to SetUp or
			// ResetShader adds to it.
			transform.Rotate(-2.0f, 10.0f, 0);
		}
	}

	private IEnumerator PlayAnim(string animation)
	{
		// Waits until the end of the frame, then plays the named state on every child animator.
		yield return new WaitForEndOfFrame();

		Animator[] anims = GetComponentsInChildren<Animator>();
		for (int i = 0; i < anims.Length; i++)
		{
			anims[i].Play(animation);
		}
	}

	public void UpdateRotation(GameObject camera)
	{
		transform.LookAt(camera.transform.position);
		// LookAt aims the forward axis at the camera; the extra 180 degrees on Y turns the model
		// around, and the per-character offset is applied on top.
		transform.Rotate(rotationOffset.x, 180 + rotationOffset.y, rotationOffset.z);
	}
}
