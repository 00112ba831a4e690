/*
 * Runs the paid egg-hatching screen. MyEnable resets the egg, texts and effects and mutes game
 * audio, and a tap calls OpenEgg. OpenEgg charges 100 coins, picks a character, spawns a spinning
 * preview inside the egg and unlocks it. While fewer than three characters are unlocked the pick
 * is uniform among the unowned starters; after that it is weighted by rarity. Coroutines stagger
 * the reveal, and the play button makes the hatched character current, restarts the game and may
 * show an ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class HatchCharacterPanel : MonoBehaviour
{
	public GameObject playBtn;
	public GameObject backBtn;
	public GameObject hatchBtn;
	public Animator eggAnimator;
	public GameObject previousMonster;
	public GameController gameRoot;
	public TextMeshProUGUI tapToHatchText;
	public TextMeshProUGUI rarityText;
	public GameObject tryAgainTxt;
	public Animator eggHolder;
	/// <summary>
	/// Guards OpenEgg so repeated taps hatch only once per MyEnable; it also stops the pre-hatch
	/// sound loop in Update.
	/// </summary>
	private bool openedEgg;
	public GameObject starburstHolder;
	public GameObject starParticles;
	public TextMeshProUGUI line1;
	public TextMeshProUGUI line2;
	public TextMeshProUGUI line3;
	public GameObject mainGameOver;
	/// <summary>
	/// Unlock reference name of the hatched character; PlayBtn_OnClick later makes it the current
	/// character.
	/// </summary>
	private string characterPos;
	private float soundTime;
	public GameObject houseAd;

	private void OnDisable()
	{
		// Undoes the mute from MyEnable and removes the preview so it cannot outlive the panel.
		AudioManager.Instance.UnMuteAllGameSounds();

		if (previousMonster != null)
		{
			Destroy(previousMonster.gameObject);
			previousMonster = null;
		}
	}

	public void MyEnable()
	{
		mainGameOver.SetActive(false);

		line1.text = string.Empty;

		line2.text = string.Empty;

		line3.text = string.Empty;

		starburstHolder.SetActive(false);

		starParticles.SetActive(false);

		AudioManager.Instance.MuteAllGameSounds();

		// Switching the egg object off and on again resets its animator before the wobble plays.
		eggAnimator.gameObject.SetActive(false);

		eggAnimator.gameObject.SetActive(true);

		eggHolder.enabled = true;

		rarityText.gameObject.SetActive(false);

		hatchBtn.gameObject.SetActive(true);

		openedEgg = false;

		if (previousMonster != null)
		{
			Destroy(previousMonster.gameObject);
			previousMonster = null;
		}

		tapToHatchText.text = string.Empty;

		playBtn.gameObject.SetActive(false);

		backBtn.gameObject.SetActive(false);

		eggAnimator.Play("wobble");

		tryAgainTxt.SetActive(false);

		// Zero makes Update play the pre-hatch sound on the first frame, then every 1.4 seconds.
		soundTime = 0.0f;

		PluginInterface.GoogleAnalyticsInstance.LogPageView("Hatch Character Panel coins");
	}

	private void OpenEgg()
	{
		if (!openedEgg)
		{
			Hashtable args = new Hashtable();
			args.Add("X", 4.0f);
			args.Add("y", 4.0f);
			args.Add("z", 4.0f);
			args.Add("time", 0.3f);
			args.Add("isLocal", true);
			iTween.ScaleTo(starburstHolder, args);

			eggAnimator.enabled = true;
			eggHolder.enabled = false;
			hatchBtn.gameObject.SetActive(false);
			openedEgg = true;
			// Coins are deducted here without a balance check; the caller is expected to allow the
			// hatch only when enough coins are held.
			SaveData.Coins -= 100;
			eggAnimator.Play("Open");

			PlayerController[] characterPrefabs = gameRoot.GetCharacterPrefabs();
			// Starts with a uniform pick from all prefabs. The weighted branch below keeps this
			// value when no candidate qualifies.
			characterPos = characterPrefabs[UnityEngine.Random.Range(0, characterPrefabs.Length)].unlockReferenceName;

			bool isSet = false;

			// Early hatches pick uniformly from the four starter characters that are not yet
			// owned.
			if (SaveData.CharactersUnlocked < 3 && !isSet)
			{
				List<string> possibleCharacters = new List<string>();


				if (!SaveData.CharacterUnlocked("smashycitylizardgreen"))
				{
					possibleCharacters.Add("smashycitylizardgreen");
				}
				if (!SaveData.CharacterUnlocked("smashycitywolfblue"))
				{
					possibleCharacters.Add("smashycitywolfblue");
				}
				if (!SaveData.CharacterUnlocked("smashycityaligatorgreen"))
				{
					possibleCharacters.Add("smashycityaligatorgreen");
				}
				if (!SaveData.CharacterUnlocked("smashycityshrimp"))
				{
					possibleCharacters.Add("smashycityshrimp");
				}

				foreach (string possible in possibleCharacters)
				{
					Debug.Log("possible = " + possible);
				}

				characterPos = possibleCharacters[UnityEngine.Random.Range(0, possibleCharacters.Count)];
			}
			else
			{
				int maxChance = 0;

				for (int j = 0; j < characterPrefabs.Length; j++)
				{
					if (characterPrefabs[j].hatchable && !characterPrefabs[j].unlockReferenceName.StartsWith("unlocked"))
					{
						// With six or fewer unlocked, only locked characters qualify; above six,
						// any hatchable one does. The current character and names starting with
						// "unlocked" never qualify.
						if (SaveData.CharactersUnlocked <= 6 && SaveData.CharacterUnlocked(characterPrefabs[j].unlockReferenceName) == false || SaveData.CharactersUnlocked > 6)
						{
							bool canAdd = true;

							if (characterPrefabs[j].unlockReferenceName == SaveData.CurrentCharacter)
							{
								canAdd = false;
							}

							if (canAdd)
							{
								// Rarity weights are common 10, rare 7, exotic 4 and epic 1;
								// maxChance is their sum.
								switch (characterPrefabs[j].rarity)
								{
									case PlayerController.Rarity.COMMON:
										maxChance += 10;
										break;
									case PlayerController.Rarity.RARE:
										maxChance += 7;
										break;
									case PlayerController.Rarity.EXOTIC:
										maxChance += 4;
										break;
									case PlayerController.Rarity.EPIC:
										maxChance++;
										break;
									default:
										break;
								}
							}
						}
					}
				}

				bool charFound = false;

				// Second pass over the same filter: the first candidate whose running weight
				// exceeds the roll wins. For example, one common plus one epic gives a total of
				// 11; rolls 0–9 pick the common and a roll of 10 picks the epic.
				int random = UnityEngine.Random.Range(0, maxChance);

				int current = 0;

				for (int i = 0; i < characterPrefabs.Length && !charFound; i++)
				{
					if (characterPrefabs[i].hatchable && !characterPrefabs[i].unlockReferenceName.StartsWith("unlocked"))
					{
						if (SaveData.CharactersUnlocked <= 6 && SaveData.CharacterUnlocked(characterPrefabs[i].unlockReferenceName) == false || SaveData.CharactersUnlocked > 6)
						{
							bool canAdd = true;

							if (characterPrefabs[i].unlockReferenceName == SaveData.CurrentCharacter)
							{
								canAdd = false;
							}

							if (canAdd)
							{
								switch (characterPrefabs[i].rarity)
								{
									case PlayerController.Rarity.COMMON:
										current += 10;
										break;
									case PlayerController.Rarity.RARE:
										current += 7;
										break;
									case PlayerController.Rarity.EXOTIC:
										current += 4;
										break;
									case PlayerController.Rarity.EPIC:
										current += 1;
										break;
									default:
										break;
								}

								if (current > random)
								{
									charFound = true;
									characterPos = characterPrefabs[i].unlockReferenceName;
								}
							}
						}
					}
				}
			}

			PlayerController character = Instantiate(gameRoot.GetCharacterPrefabForId(characterPos));
			GameObject monster = character.gameObject;
			// The preview uses the coloured shader, the one the menu models use for unlocked
			// characters.
			character.material.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
			monster.transform.parent = eggAnimator.transform;
			monster.transform.localPosition = new Vector3(0, 0.67f, 0);
			monster.transform.localRotation = Quaternion.Euler(0, 180, 0);
			// The preview starts hidden at zero scale; the coroutine reveals it a frame later and
			// grows it.
			StartCoroutine(SetScaleNextFrame(monster, Vector3.zero));
			SetLayerRecursively(monster.gameObject, GameLayers.CHARACTER_SELECT_LAYER);
			monster.SetActive(false);

			// A duplicate gets the try-again text instead of the new-character sound and
			// starburst.
			if (SaveData.CharacterUnlocked(characterPos))
			{
				tryAgainTxt.SetActive(true);
			}
			else
			{
				tryAgainTxt.SetActive(false);
				AudioManager.Instance.PlaySound(AudioManager.Instance.newHatchSound, true, 1.0f);
				starburstHolder.gameObject.SetActive(true);
				starParticles.SetActive(true);
				starburstHolder.transform.localScale = Vector3.zero;
			}

			rarityText.gameObject.SetActive(true);
			rarityText.text = character.GetRarity();
			// The unlock call runs for duplicates too, before the play button appears.
			SaveData.UnlockCharacter(characterPos);
			StartCoroutine(ShowPlayBtn());
			// Stored so Update can spin it at 90 degrees per second and OnDisable or MyEnable can
			// destroy it.
			previousMonster = monster;

			tapToHatchText.text = character.characterName;

			StartCoroutine(SetLines(character));
		}
	}

	private IEnumerator SetScaleNextFrame(GameObject mon, Vector3 scale)
	{
		// Waits for the end of the frame so the preview is activated and scaled only after this
		// frame's setup.
		yield return new WaitForEndOfFrame();

		mon.SetActive(true);
		mon.transform.localScale = scale;

		Hashtable args = new Hashtable();
		args.Add("time", 0.5f);
		args.Add("isLocal", true);

		// Grows the preview from zero to 0.2 local scale over half a second.
		args.Add("x", 0.2);
		args.Add("y", 0.2);
		args.Add("z", 0.2);

		iTween.ScaleTo(mon, args);
	}

	private IEnumerator SetLines(PlayerController pc)
	{
		yield return new WaitForSeconds(0.5f);

		// Fills up to three text lines, skipping any the character does not define.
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

	private void Update()
	{
		if (previousMonster != null)
		{
			previousMonster.transform.Rotate(new Vector3(0, Time.deltaTime * 90.0f, 0));
		}

		if (!openedEgg)
		{
			soundTime -= Time.deltaTime;

			if (soundTime <= 0.0f)
			{
				soundTime = 1.4f;
				AudioManager.Instance.PlaySound(AudioManager.Instance.beforeHatchSound, true, 1.0f);
			}
		}

		// The starburst spins continuously, whether it is shown or not.
		starburstHolder.transform.Rotate(0, 0, -Time.deltaTime * 90.0f);
	}

	/// <summary>
	/// Layers are per object, so each child is set as well for the character-select camera to
	/// render the whole model.
	/// </summary>
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;

		foreach (Transform child in obj.transform)
		{
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}

	private IEnumerator ShowPlayBtn()
	{
		yield return new WaitForSeconds(0.5f);

		playBtn.gameObject.SetActive(true);
		backBtn.gameObject.SetActive(true);
	}

	private void Start()
	{
	}

	public void BackBtn_OnClick()
	{
		gameObject.SetActive(false);
		mainGameOver.SetActive(true);
	}

	public void TouchArea_OnClick()
	{
		OpenEgg();
	}

	public void PlayBtn_OnClick()
	{
		// Must be set before RestartGame so the new run uses the hatched character.
		SaveData.CurrentCharacter = characterPos;

		MenuManager.Instance.RestartGame();

		// After RestartGame, with no purchase and at least three plays, an ad shows on every other
		// play, chosen by (TotalPlays − 1). For example, 3 gives 2, which is even and 2 mod 6 = 2,
		// so the house ad shows; 5 gives 4, which shows an interstitial; 4 gives 3, which shows
		// nothing.
		if (!GameData.MadeAnIAP && SaveData.TotalPlays >= 3)
		{
			if ((SaveData.TotalPlays - 1) % 2 == 0)
			{
				if ((SaveData.TotalPlays - 1) % 6 == 2)
				{
					houseAd.SetActive(true);
				}
				else if (!GameData.CompileForAmazon)
				{
					// Outside the house-ad slot, the build flag chooses which interstitial
					// provider is used.
					PluginInterface.AdmobInstance.ShowIntersitial();
				}
				else
				{
					AVAdColonyManager.AdColonyAdsInstance.ShowInterstitial();
				}
			}
		}

		gameObject.SetActive(false);
	}
}
