/*
 * Animates a saucer each frame: cancels its parent's yaw, tilts 20° toward the parent's heading,
 * spins faster during a rampage and keeps the beam upright.
 */
using UnityEngine;

public class UFOController : MonoBehaviour
{
	private void Update()
	{
		// On death it hides the beam, disables this component so Update stops, and sets the
		// rigidbody spinning.
		if (GameData.playerHealth <= 0f)
		{
			this.beam.SetActive(false);
			base.enabled = false;
			this.physicsBody.angularVelocity = new Vector3(0f, 180000f, 0f);
			Debug.Log("set angle velocity");
		}
		else
		{
			base.transform.localRotation = Quaternion.Euler(0f, -base.transform.parent.localEulerAngles.y, 0f);
			float tiltX = Mathf.Cos(-Mathf.Deg2Rad * base.transform.parent.localEulerAngles.y) * 20f;
			float tiltZ = Mathf.Sin(-Mathf.Deg2Rad * base.transform.parent.localEulerAngles.y) * 20f;
			this.tilter.transform.localRotation = Quaternion.Euler(tiltX, 0f, tiltZ);
			if (GameData.inRampage)
			{
				this.saucer.transform.Rotate(0f, Time.deltaTime * 360f, 0f);
			}
			else
			{
				this.saucer.transform.Rotate(0f, Time.deltaTime * 180f, 0f);
			}
			// The beam takes the opposite tilt so it stays upright under the tilter.
			this.beam.transform.localRotation = Quaternion.Euler(-tiltX, 0f, -tiltZ);
		}
	}

	public GameObject beam;

	public GameObject saucer;

	public GameObject tilter;

	public Rigidbody physicsBody;
}
