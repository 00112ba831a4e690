/*
 * Overlay that slides its title in from the right over half a second when enabled, then fades its
 * backing image out over about a third of a second. The image blocks input until the fade has
 * ended. RemoveText slides the title off to the left and then deactivates the object, which also
 * ends any coroutine still running on it.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class LoadingScreen : MonoBehaviour
{
  public TextMeshProUGUI text;
  public RectTransform textTransform;
  public Image back;
  /// <summary>
  /// Rest position of the title. Both the slide-in and the slide-out are measured from it.
  /// </summary>
  Vector2 startPos = new Vector2(0, 157);

  /// <summary>
  /// Restores full opacity and input blocking, so an overlay shown again starts covered even after
  /// an earlier fade.
  /// </summary>
  private void OnEnable()
  {
    back.raycastTarget = true;
    Color c = back.color;
    c.a = 1;
    back.color = c;
    c = text.color;
    c.a = 1;
    text.color = c;
    textTransform.anchoredPosition = new Vector2(textTransform.anchoredPosition.x + 1000, textTransform.anchoredPosition.y);
    StartCoroutine(MoveText());
  }

  IEnumerator MoveText()
  {
    float time = 0;
    while (time < 1)
    {
      time += Time.deltaTime * 2;
      // Vector2.Lerp clamps t to 1, so an overshooting final step still lands exactly on startPos.
      textTransform.anchoredPosition = Vector2.Lerp(startPos + new Vector2(1000, 0), startPos, time);
      yield return new WaitForEndOfFrame();
    }
    Color c = back.color;

    time = 0;

    while (time < 1)
    {
      time += Time.deltaTime * 3;
      c.a = 1 - time;
      back.color = c;
      yield return new WaitForEndOfFrame();
    }

    // Input passes through once the fade ends.
    back.raycastTarget = false;
  }

  public void RemoveText()
  {
    StartCoroutine(HideText());
  }

  IEnumerator HideText()
  {
    float time = 0;
    while (time < 1)
    {
      time += Time.deltaTime * 2;
      // The Vector2 positions widen to Vector3 with z equal to 0.
      text.transform.localPosition = Vector3.Lerp(startPos, startPos + new Vector2(-1000, 0), time);
      yield return new WaitForEndOfFrame();
    }
    gameObject.SetActive(false);
  }
}
