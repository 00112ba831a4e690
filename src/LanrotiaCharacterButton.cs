/*
 * Shows one character as a select-screen icon, tinted grey while locked, and forwards clicks to
 * the owning select screen, which must be set through SetCharacterSelectScreen before MyClick.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LanrotiaCharacterButton : MonoBehaviour
{
	public PlayerController.Rarity rarity;
	public PlayerController monster;
	public RectTransform rectTransform;
	private Image buttonImage;
	private LanrotiaCharacterSelectScreen charScreen;

	private void Awake()
	{
		buttonImage = GetComponent<Image>();
		rectTransform = GetComponent<RectTransform>();
	}

	public void SetCharacterSelectScreen(LanrotiaCharacterSelectScreen charScreen)
	{
		this.charScreen = charScreen;
	}

	public void MyClick()
	{
		charScreen.SetMonster(monster, this);
	}

	private void Update()
	{
	}

	public void SetMonster(PlayerController monster)
	{
		// Fetches the components here if SetMonster runs before Awake, for example on a button
		// that has not yet been activated.
		if (buttonImage == null)
		{
			buttonImage = GetComponent<Image>();
			rectTransform = GetComponent<RectTransform>();
		}

		this.monster = monster;
		buttonImage.sprite = monster.spriteicon;

		if (SaveData.CharacterUnlocked(monster.unlockReferenceName))
		{
			buttonImage.color = Color.white;
		}
		else
		{
			buttonImage.color = Color.grey;
		}
	}
}
