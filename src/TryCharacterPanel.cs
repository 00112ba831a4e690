/*
 * Builds a three-slot picker of locked characters to try. SetUp destroys any earlier models,
 * collects the prefabs that are still locked, and fills each slot by random draw without repeats.
 * It can force seasonal characters into the first slots when the pumpkin or medieval best score is
 * still 0. Each pick is instantiated under its slot camera, shaded, posed and moved to the
 * character-select layer. The Try handlers start a three-run trial with the chosen id and restart
 * the game.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TryCharacterPanel : MonoBehaviour
{
    public GameController gameRoot;
    /// <summary>
    /// Indexed by slot, so it must hold at least three cameras.
    /// </summary>
    public Camera[] viewCamera;

    public GameObject cameraHolder;
    public GameObject rayBlock;
    public GameObject closeBtn;

    public GameObject try1;
    public GameObject try2;
    public GameObject try3;

    /// <summary>
    /// currentSlots and characterIds are parallel by slot index, which matches Try1, Try2 and Try3.
    /// </summary>
    private PlayerController[] currentSlots = new PlayerController[3];
    private string[] characterIds = new string[3];

    private void OnEnable()
    {
        // The preview cameras are only active while the panel itself is enabled.
        cameraHolder.SetActive(true);
    }

    private void OnDisable()
    {
        cameraHolder.SetActive(false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void SetUp(bool enableRayBlock = false)
    {
        closeBtn.SetActive(enableRayBlock);
        rayBlock.SetActive(enableRayBlock);

        //cleanup things if reusing
        for (int i = 0; i < currentSlots.Length; i++)
        {
            if (currentSlots[i] != null)
            {
                // Destroying the old instances first stops repeated SetUp calls from piling up
                // models under the cameras.
                Destroy(currentSlots[i].gameObject);
                currentSlots[i] = null;
            }
        }

        List<PlayerController> characters = new List<PlayerController>();
        List<string> characterNames = new List<string>();

        // Needed for guarantee showing Pumpkin and Fantasy characters on first launch
        List<string> seasonalCharacterNames = new List<string>();

        // Fill up all characters that were not purchased
        PlayerController[] temp = gameRoot.GetCharacterPrefabs();
        // Index 0 is skipped, as in StartScreen. characters and characterNames stay parallel, so
        // one index addresses the same character in both.
        for(int i = 1; i < temp.Length; i++)
        {
            if (!SaveData.CharacterUnlocked(temp[i].unlockReferenceName))
            {
                characters.Add(temp[i]);
                characterNames.Add(temp[i].unlockReferenceName);
            }
        }


        // Only one seasonal rule applies: pumpkin when that score is 0, otherwise fantasy when the
        // medieval score is 0. These loops start at 0, unlike the candidate loop.
        if (SaveData.BestPumpkinScore == 0)
        {
            for (int i = 0; i < temp.Length; i++)
            {
                // Ignore purchased characters and characters that can't spawn on Pumpkin task
                if (!SaveData.CharacterUnlocked(temp[i].unlockReferenceName) && temp[i].CanSpawnPumpkins)
                {
                    seasonalCharacterNames.Add(temp[i].unlockReferenceName);
                }
            }
        }
        else if(SaveData.BestMedievalScore == 0)
        {
            for (int i = 0; i < temp.Length; i++)
            {
                if (!SaveData.CharacterUnlocked(temp[i].unlockReferenceName) && temp[i].environment == PlayerController.Environment.FANTASY)
                {
                    seasonalCharacterNames.Add(temp[i].unlockReferenceName);
                }
            }
        }


        for (int i = 0; i < 3; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so the draw is a valid
            // index whenever candidates remain.
            float random = Random.Range(0, characters.Count);

            
            // Slot i is forced to seasonal[i] when that name is still a candidate. If IndexOf
            // returns -1, the random draw stands. Example: with seasonal entries [A, B], slot 0
            // takes A, slot 1 takes B, and slot 2 is random.
            if (i == 0 && seasonalCharacterNames.Count > 0)
            {
                var saveChar = seasonalCharacterNames[0];
                var index = characterNames.IndexOf(saveChar);
                if (index != -1)
                {
                    random = index;
                }
            }
            else if (i == 1 && seasonalCharacterNames.Count > 1)
            {
                var saveChar = seasonalCharacterNames[1];
                var index = characterNames.IndexOf(saveChar);
                if (index != -1)
                {
                    random = index;
                }
            }
            else if (i == 2 && seasonalCharacterNames.Count > 2)
            {
                var saveChar = seasonalCharacterNames[2];
                var index = characterNames.IndexOf(saveChar);
                if (index != -1)
                {
                    random = index;
                }
            }
            else if (i == 2 && seasonalCharacterNames.Count == 2)
            {
                // With exactly two seasonal entries, the third try button is hidden, although a
                // third character is still drawn.
                try3.SetActive(false);
            }




            PlayerController player = Instantiate(characters[(int)random]);

            // Removing the pick from both lists keeps them aligned and prevents the same character
            // appearing in two slots. Later IndexOf lookups search the shrunken list, so their
            // indices stay correct.
            characters.RemoveAt((int)random);
            
            currentSlots[i] = player;
            
            // The id is read before its entry is removed from characterNames.
            characterIds[i] = characterNames[(int)random];
            characterNames.RemoveAt((int)random);

            player.material.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
            player.transform.parent = viewCamera[i].transform;
            player.transform.localPosition = new Vector3(0f, -1.25f, 4.5f);
            // The scale is applied after this frame ends, not immediately.
            StartCoroutine(SetScaleNextFrame(player.transform));
            player.transform.Rotate(new Vector3(5f, 160f, 0f));
            // The whole hierarchy is relabelled, so every child mesh also renders on the
            // character-select layer.
            SetLayerRecursively(player.gameObject, GameLayers.CHARACTER_SELECT_LAYER);
        }
    }

    private IEnumerator SetScaleNextFrame(Transform trans)
    {
        yield return new WaitForEndOfFrame();
        trans.localScale = new Vector3(.1f, 0.1f, .1f);
    }

    private void SetLayerRecursively(GameObject obj, int newLayer)
    {
        // Recursion covers every descendant, depth-first.
        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    void Start()
    {

    }

    public void Try1_OnClick()
    {
        GameData.InTrial = true;
        // Every slot handler sets the same trial state; only the slot index read from characterIds
        // differs.
        GameData.TrialCount = 3;
        GameData.TrialCharacter = characterIds[0];
        MenuManager.Instance.RestartGame();
        PluginInterface.GoogleAnalyticsInstance.LogEvent("Trial", GameData.TrialCharacter, string.Empty, 0);
    }

    public void Try2_OnClick()
    {
        GameData.InTrial = true;
        GameData.TrialCount = 3;
        GameData.TrialCharacter = characterIds[1];
        MenuManager.Instance.RestartGame();
        PluginInterface.GoogleAnalyticsInstance.LogEvent("Trial", GameData.TrialCharacter, string.Empty, 0);
    }

    public void Try3_OnClick()
    {
        GameData.InTrial = true;
        GameData.TrialCount = 3;
        GameData.TrialCharacter = characterIds[2];
        MenuManager.Instance.RestartGame();
        PluginInterface.GoogleAnalyticsInstance.LogEvent("Trial", GameData.TrialCharacter, string.Empty, 0);
    }
}
