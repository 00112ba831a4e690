/*
 * Shows a tutorial finger for timeToShowFor seconds on the first timesToShowTutorial starts,
 * counted in PlayerPrefs under saveDataName. Later starts keep it hidden.
 */
using System.Collections;
using UnityEngine;

public class TutorialFinger : MonoBehaviour
{
    [SerializeField] private GameObject fingerObject;
    [SerializeField] private float timeToShowFor = 2f;
    [SerializeField] private int timesToShowTutorial = 2;

    [SerializeField] private string saveDataName = "EyeverwingFinger";

    private int timesShown
    {
        get { return PlayerPrefs.GetInt(saveDataName, 0); }
        set { PlayerPrefs.SetInt(saveDataName, value); }
    }

    void Start()
    {
        if (timesShown < timesToShowTutorial)
        {
            // The count rises when the finger is shown, not when it hides, so a start cut short
            // still uses up one showing; with a limit of 2, the third start hides it.
            timesShown += 1;
            fingerObject.SetActive(true);
            StartCoroutine(HideAferTime());
        }
        else 
        {
            fingerObject.SetActive(false);
        }
    }

    private IEnumerator HideAferTime()
    {
        yield return new WaitForSeconds(timeToShowFor);
        fingerObject.SetActive(false);
    }
}
