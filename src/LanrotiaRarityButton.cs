/*
 * Button that switches the character-select screen to its configured rarity tier.
 */
using UnityEngine;
public class LanrotiaRarityButton : MonoBehaviour
{
    public PlayerController.Rarity rarity;
    public LanrotiaCharacterSelectScreen characterScreen;

    public void MyClick()
    {
        characterScreen.SetRarity(rarity);
    }
}
