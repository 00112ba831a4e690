/*
 * A collectible that spins 180 degrees per second while FXManager checks it each frame. It counts
 * as collected within 8 horizontal units of the player and adds score only while in game.
 */
using UnityEngine;

public class Pumpkin : MonoBehaviour {

	public bool Collected = false;
	public bool spin = true;
	
	public bool IsCollected(Vector3 playerLocation)
	{
		if(spin){
			transform.Rotate(new Vector3(0, 180 * Time.deltaTime, 0));
		}
		Vector3 dir = transform.position - playerLocation;
		dir.y = 0;
		float dis = dir.magnitude;
		if(dis < 8){
			if(MenuManager.Instance.IsInGame()){
                GameData.rampageValue += 100000;
                GameData.pumpkinScore++;
            }
			AudioManager.Instance.PlaySound(AudioManager.Instance.coinSound, false, 1);
			return true;						
		}
		return false;
	}
}
