/*
 * A collectible coin that spins and credits the saved coin balance once the player comes within
 * range.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	public bool Collected;

	public bool spin = true;

	/// <summary>
	/// Each in-range call credits again and Collected is not set here, so the caller must stop
	/// calling once this returns true.
	/// </summary>
	public bool IsCollected(Vector3 playerLocation)
	{
		if (this.spin)
		{
			base.transform.Rotate(new Vector3(0f, 180f * Time.deltaTime, 0f));
		}
		// Height is ignored: a player 6 units away across the ground and 20 units above is still
		// in range.
		Vector3 offset = base.transform.position - playerLocation;
		offset.y = 0f;
		float distance = offset.magnitude;
		if (distance < 8f)
		{
			if (GameData.CoinDoubler)
			{
				SaveData.Coins += 2;
			}
			else
			{
				SaveData.Coins++;
			}
			AudioManager.Instance.PlaySound(AudioManager.Instance.coinSound, false, 1f);
			return true;
		}
		return false;
	}
}
