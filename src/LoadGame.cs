/*
 * Waits one second after the scene starts, then loads the scene named GameScene.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadGame : MonoBehaviour
{
	public LoadGame()
	{
	}

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("GameScene");
    }
}
