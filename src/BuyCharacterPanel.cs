/*
 * Fills the game-over panel that offers a character for purchase. SetUp destroys the previous
 * preview models and picks a character: the stored trial character while GameData.InTrial is set,
 * otherwise a random locked prefab. It saves that character's IAP details for BuyBtn_OnClick and
 * records it as the trial character. It then places a preview model, plus any companion, in front
 * of viewCamera and fills in the name, price and lines. Update sways the model made by SetUp.
 */
using UnityEngine;
using TMPro;


public class BuyCharacterPanel : MonoBehaviour
{
	public GameController gameRoot;
	public Camera viewCamera;

	PlayerController currentChar;
	PlayerController currentChar2;

	public TextMeshProUGUI characterNameText;
	public TextMeshProUGUI costText;

    public TextMeshProUGUI line1;
    public TextMeshProUGUI line2;
    public TextMeshProUGUI line3;

	string currentCharacter;

    PluginInterface.AVIAP currentCharacterIAP;
    
	void Start () 
	{
	}

	public void BuyBtn_OnClick()
	{
        // Buys the IAP that the last SetUp stored.
        PluginInterface.BillingInstance.RequestPurchase(currentCharacterIAP);	
	}

    void OnEnable()
    {
        PluginInterface.GoogleAnalyticsInstance.LogPageView("Game Over buy Character Panel");
    }

	float time = 0;

    public void SetUp()
    {
        if (currentChar != null)
        {
            Destroy(currentChar.gameObject);
            currentChar = null;
        }
        if (currentChar2 != null)
        {
            Destroy(currentChar2.gameObject);
            currentChar2 = null;
        }
        
        // Used as is only in trial; otherwise replaced by the random pick below.
        PlayerController pc = gameRoot.GetCharacterPrefabForId(GameData.TrialCharacter);

        if (!GameData.InTrial)
        {
            System.Collections.Generic.List<PlayerController> PossChars = new System.Collections.Generic.List<PlayerController>();
            PlayerController[] setOfChars = gameRoot.GetCharacterPrefabs();
            // Starting at 1 means prefab 0 is never offered. Random.Range's integer upper bound is
            // exclusive, so with three locked characters the pick is index 0, 1 or 2.
            for (int i = 1; i < setOfChars.Length; i++)
            {
                if (!SaveData.CharacterUnlocked(setOfChars[i].unlockReferenceName))
                {
                    PossChars.Add(setOfChars[i]);
                }
            }

            pc = PossChars[Random.Range(0, PossChars.Count)];
        }
        
        currentCharacter = pc.unlockReferenceName;
        currentCharacterIAP = pc.IAPDetails;

        // Saving the pick means a later SetUp during a trial shows the same character.
        GameData.TrialCharacter = pc.unlockReferenceName;

        PlayerController character = Instantiate(pc);
        character.material.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");

        character.transform.parent = viewCamera.transform;
        // 5 units ahead of the camera and 1.2 below, at scale 0.1, tilted 17° and turned 180° to
        // face the viewer.
        character.transform.localPosition = new Vector3(0, -1.2f, 5);
        character.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        character.transform.Rotate(17, 180, 0);
        SetLayerRecursively(character.gameObject, GameLayers.CHARACTER_SELECT_LAYER);

        time = 0;
        currentChar = character;

        characterNameText.text = character.characterName;

        if (character.alsoUnlocks.Length > 0)
        {
            // Translate works in local space by default, so the main model shifts one unit to make
            // room. The companion goes at x 2 and further back, at z 7.
            character.transform.Translate(1, 0, 0);
            currentChar2 = Instantiate(character.alsoUnlocks[0]);
            currentChar2.material.shader = Shader.Find("TorriRo/Mobile/DiffuseTint");
            currentChar2.transform.parent = viewCamera.transform;
            currentChar2.transform.localPosition = new Vector3(2, -1.2f, 7);
            currentChar2.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            currentChar2.transform.Rotate(17, 180, 0);
            SetLayerRecursively(currentChar2.gameObject, GameLayers.CHARACTER_SELECT_LAYER);
        }

        line1.text = string.Empty;
        line2.text = string.Empty;
        line3.text = string.Empty;
        if (character.characterSelectLines.Length > 0)
        {
            line1.text = character.characterSelectLines[0];
        }
        if (character.characterSelectLines.Length > 1)
        {
            line2.text = character.characterSelectLines[1];
        }
        if (character.characterSelectLines.Length > 2)
        {
            line3.text = character.characterSelectLines[2];
        }

        costText.text = currentCharacterIAP.price;
        if (character.alsoUnlocks.Length > 0)
        {
            // The name covers both characters when a companion comes with the purchase.
            characterNameText.text = character.characterName + " & " + character.alsoUnlocks[0].characterName;
        }
    }

	void Update () 
	{
		// time grows by 2 each second, so cos(time)/3 degrees per frame swings the model back and
		// forth with a period of π seconds.
		time += Time.deltaTime * 2;
		
		currentChar.transform.Rotate(0, Mathf.Cos(time) / 3, 0);
	}
	
	void SetLayerRecursively(GameObject obj, int newLayer)
	{
	   obj.layer = newLayer;
	 
	   foreach (Transform child in obj.transform)
	   {
	      SetLayerRecursively(child.gameObject, newLayer);
	   }
	}
}
