/*
 * Button on the special panel for one prefab. It greys itself out when the prefab is locked, shows
 * an unseen notice until it is first clicked, and passes its prefab to SetMonster. Every frame its
 * blend image copies the screen's fading background colour, so both fade together.
 */
using UnityEngine;
using UnityEngine.UI;
public class LanrotiaSpecialCharacterButton : MonoBehaviour
{
  public LanrotiaCharacterSelectScreen charScreen;
  public PlayerController monsterPrefab;
  public Image characterIcon;
  public Image background;
  public Image blendBit;
  public GameObject selectedObject;
  public Image notice;

  private void OnEnable()
  {
    if (SaveData.CharacterUnlocked(monsterPrefab.unlockReferenceName))
    {
      characterIcon.color = Color.white;
      background.color = Color.white;
    }
    else
    {
      characterIcon.color = Color.grey;
      background.color = Color.grey;
    }

    if (notice != null)
    {
      notice.gameObject.SetActive(!Previewed());
    }
  }

  /// <summary>
  /// Without a notice image the button always counts as previewed. Otherwise the prefab's own
  /// Previewed decides.
  /// </summary>
  public bool Previewed()
  {
    if (notice == null)
    {
      return true;
    }

    return monsterPrefab.Previewed();
  }

  public void SetSelected(bool selected)
  {
    selectedObject.SetActive(selected);
  }

  private void Update()
  {
    blendBit.color = charScreen.background.color;
  }

  /// <summary>
  /// Stores the preview flag under "Previewed " plus the unlockReferenceName and hides the notice.
  /// SetMonster is called afterward, and it recomputes the legendary notice.
  /// </summary>
  public void MyClick()
  {
    if (notice != null)
    {
      PlayerPrefs.SetInt("Previewed " + monsterPrefab.unlockReferenceName, 1);
      notice.gameObject.SetActive(false);
    }

    charScreen.SetMonster(monsterPrefab, null, this);
  }
}
