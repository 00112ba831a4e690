/*
 * Shows a bought character hatching from an egg. MyEnable resets the screen: it clears the text,
 * hides the starburst and play button, mutes game sounds, restarts the egg animator and destroys
 * models left from the last visit. The first tap calls OpenEgg, which plays the egg's "Open"
 * animation, spawns the character and any first also-unlock companion, grows them with iTween,
 * saves the unlocks and sets the current character. Two coroutines then reveal the play button and
 * the character lines half a second later. SetCharacter must run before the tap, because OpenEgg
 * reads currentCharacter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class BoughtCharacterUnlockScreen : Menu
{
	public GameObject playBtn;
	public Animator eggAnimator;
	public GameObject previousMonster = null;
	public GameObject previousMonster2 = null;
	
	public GameController gameRoot;

    public TextMeshProUGUI tapToHatchText;

	public Animator eggHolder;
    string currentCharacter;

    bool openedEgg = false;

	public GameObject starburstHolder;

    public TextMeshProUGUI line1;
    public TextMeshProUGUI line2;
    public TextMeshProUGUI line3;

    float soundTime = 0;
	
	/// <summary>
	/// Restores the game sounds muted in MyEnable and destroys the main spawned model.
	/// </summary>
	void OnDisable()
	{
		AudioManager.Instance.UnMuteAllGameSounds();
		if(previousMonster != null)
		{
			Destroy(previousMonster.gameObject);
			previousMonster = null;
		}
	}
	
	public void SetCharacter(string id)
	{
		currentCharacter = id;
	}

	public override void MyEnable() 
	{
		PluginInterface.GoogleAnalyticsInstance.LogPageView("Bought Character Unlock Screen");
		line1.text = string.Empty;
		line2.text = string.Empty;
		line3.text = string.Empty;
		starburstHolder.SetActive(false);
		openedEgg = false;
		AudioManager.Instance.MuteAllGameSounds();
		// Turning the object off and on again restarts its Animator from the default state.
		eggAnimator.gameObject.SetActive(false);
		eggAnimator.gameObject.SetActive(true);
		
		eggHolder.enabled = true;
		
		if(previousMonster != null)
		{
			Destroy(previousMonster.gameObject);
			previousMonster = null;
		}
		if(previousMonster2 != null)
		{
			Destroy(previousMonster2.gameObject);
			previousMonster2 = null;
		}
		
        tapToHatchText.text = "Tap To hatch";
        playBtn.gameObject.SetActive(false);
	}
	
	void OpenEgg()
	{
		// The flag is cleared only in MyEnable, so extra taps on one visit spawn nothing more.
		if(!openedEgg)
		{
			starburstHolder.gameObject.SetActive(true);
			// Starting from zero lets the tween grow the starburst to 1.3 over 0.3 seconds.
			starburstHolder.transform.localScale = Vector3.zero;
			
			Hashtable args = new Hashtable();
			args.Add("X", 1.3f);
			args.Add("y", 1.3f);
			args.Add("z", 1.3f);
			args.Add("time", 0.3f);
			args.Add("isLocal", true);
			iTween.ScaleTo(starburstHolder.gameObject, args);
			
			openedEgg = true;
			eggAnimator.enabled = true;
			
			// Stopping the holder's animator halts its motion; the holder is then re-centred so
			// the egg opens in place.
			eggHolder.enabled = false;
			
			eggHolder.transform.localPosition = Vector3.zero;
			eggHolder.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			eggAnimator.Play("Open");
			
			string characterId = currentCharacter;
		
			// The model sits under the egg, 0.67 up and turned 180° about y, starting at scale
			// zero so args2 can grow it to 0.2 over 0.5 seconds.
			PlayerController temp = Instantiate(gameRoot.GetCharacterPrefabForId(characterId));
			GameObject newMonster = temp.gameObject;
			temp.material.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
			
			newMonster.transform.parent = eggAnimator.transform;
			newMonster.transform.localPosition = new Vector3(0, 0.67f, 0f);
			newMonster.transform.localRotation = Quaternion.Euler(0, 180f, 0);
			newMonster.transform.localScale = Vector3.zero;
			
			SetLayerRecursively(newMonster.gameObject, GameLayers.CHARACTER_SELECT_LAYER);

			string purchaseId = temp.unlockReferenceName;

			Hashtable args2 = new Hashtable();
			args2.Add("time", 0.5f);
			args2.Add("isLocal", true);
			args2.Add("x", 0.2);
			args2.Add("y", 0.2);
			args2.Add("z", 0.2);
			
			iTween.ScaleTo(newMonster, args2);

			// The unlock uses the prefab's unlockReferenceName, while CurrentCharacter stores the
			// id passed to SetCharacter.
			SaveData.UnlockCharacter(purchaseId);
		
			tapToHatchText.text = temp.characterName;
            SaveData.CurrentCharacter = characterId;

			// Only alsoUnlocks[0] is shown. The pair slides apart over 0.5 seconds, the main model
			// by -2 on x and the companion by +2.
			if(temp.alsoUnlocks.Length > 0)
			{
				PlayerController temp2 = Instantiate(temp.alsoUnlocks[0]);
				previousMonster2 = temp2.gameObject;
				temp2.material.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
				
				previousMonster2.transform.parent = eggAnimator.transform;
				previousMonster2.transform.localPosition = new Vector3(0, 0.67f, 0f);
				previousMonster2.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				previousMonster2.transform.localScale = Vector3.zero;
				
				SetLayerRecursively(previousMonster2.gameObject, GameLayers.CHARACTER_SELECT_LAYER);
				
				iTween.ScaleTo(previousMonster2, args2);
				
				Hashtable moveApart = new Hashtable();
				
				moveApart.Add("time", 0.5f);
				moveApart.Add("isLocal", true);
				moveApart.Add("x", -2);
				
				iTween.MoveBy(newMonster, moveApart);
				
				// Hashtable.Add throws on a key that already exists, so "x" is removed before the
				// new value goes in.
				moveApart.Remove("x");
				moveApart.Add("x", 2);
				
				iTween.MoveBy(previousMonster2, moveApart);
			
				tapToHatchText.text = temp.characterName + " & " + temp2.characterName;
				SaveData.UnlockCharacter(temp2.unlockReferenceName);
				// If the menu's current monster is the companion, the companion becomes the
				// current character instead.
				if(MenuManager.Instance.characterSelect.CurrentMonster == temp2.unlockReferenceName)
				{
					SaveData.CurrentCharacter = temp2.unlockReferenceName;
				} 
			}
			
			StartCoroutine(ShowPlayBtn());
			
			// Stored so that Update spins it and the next MyEnable or OnDisable destroys it.
			previousMonster = newMonster;

            soundTime = 0.0f;
            AudioManager.Instance.PlaySound(AudioManager.Instance.newHatchSound, true);

            StartCoroutine(SetLines(temp));
		}
	}

    /// <summary>
    /// Waits 0.5 seconds, then fills up to three lines; any line with no text stays empty from
    /// MyEnable.
    /// </summary>
    IEnumerator SetLines(PlayerController pc)
    {
        yield return new WaitForSeconds(0.5f);
        if (pc.characterSelectLines.Length > 0)
        {
            line1.text = pc.characterSelectLines[0];
        }
        if (pc.characterSelectLines.Length > 1)
        {
            line2.text = pc.characterSelectLines[1];
        }
        if (pc.characterSelectLines.Length > 2)
        {
            line3.text = pc.characterSelectLines[2];
        }
    }
	
	/// <summary>
	/// Spins the model at 90° a second. Before the egg opens, the countdown plays the pre-hatch
	/// sound at 0, 1.4, 2.8 seconds and so on, starting on the first frame because soundTime is 0.
	/// </summary>
	void Update () 
	{
		if(previousMonster != null)
		{
			previousMonster.transform.Rotate(new Vector3(0, Time.deltaTime * 90, 0));
		}

        if (!openedEgg)
        {
            soundTime -= Time.deltaTime;
            
            if(soundTime <= 0.0f)
            {
                soundTime = 1.4f;
                AudioManager.Instance.PlaySound(AudioManager.Instance.beforeHatchSound, true);
            }
        }
		
		// The starburst turns at -90° a second about z whether or not it is visible.
		starburstHolder.transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 90));
	}
	
	/// <summary>
	/// Depth-first: sets the layer on the object and then on every descendant.
	/// </summary>
	void SetLayerRecursively(GameObject obj, int newLayer)
	{
	   obj.layer = newLayer;
	 
	   foreach (Transform child in obj.transform)
	   {
	      SetLayerRecursively(child.gameObject, newLayer);
	   }
	}
	
	IEnumerator ShowPlayBtn()
	{
		yield return new WaitForSeconds(0.5f);
		playBtn.gameObject.SetActive(true);
	}
	
	public void TouchArea_OnClick() 
	{
        OpenEgg();
	}
	
	public void PlayBtn_OnClick()
	{
		MenuManager.Instance.RestartGame();
	}

}
