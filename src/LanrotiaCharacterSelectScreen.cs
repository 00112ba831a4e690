/*
 * Runs the character-select screen. SetRarity fills a shared pool of character buttons with one
 * rarity tier, or switches to a separate panel of special buttons for legendary and special
 * characters. Selection ends in SetMonster, which sets the text, shows the buy or play button and
 * rebuilds the 3D preview through SetCurrentMonster. SetMonster also stores the chosen prefab in
 * monster, which PlayBtnClick and buyClick later use. MyEnable opens on the saved character, and
 * MyUpdate fades the background toward the tier colour that SetRarity picks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class LanrotiaCharacterSelectScreen : Menu
{
    /// <summary>
    /// Optional object that MyEnable hides each time the screen opens. It is skipped when
    /// unassigned.
    /// </summary>
    public GameObject DisableOnShow;
    /// <summary>
    /// Holds the unlockReferenceName of the character last built into the preview by
    /// SetCurrentMonster.
    /// </summary>
    public string CurrentMonster;
    public Image background;
    public RectTransform characterCircle;
    public GameController gameRoot;
    public TextMeshProUGUI costTxt;
    public TextMeshProUGUI characterName;
    public TextMeshProUGUI line1;
    public TextMeshProUGUI line2;
    public TextMeshProUGUI line3;
    /// <summary>
    /// Fixed pool of buttons that SetRarity fills in order. Slots beyond the tier's character count
    /// are hidden.
    /// </summary>
    public LanrotiaCharacterButton[] characterButtons;
    /// <summary>
    /// Buttons for the legendary and special panel, each bound to one prefab.
    /// </summary>
    public LanrotiaSpecialCharacterButton[] specialBtns;
    public GameObject buyButton;
    public GameObject smashButton;
    public Color commonColor;
    public Color rareColor;
    public Color exoticColor;
    public Color epicColor;
    public Color legendaryColor;
    private PlayerController.Rarity currentRarity;
    /// <summary>
    /// Background fade state. SetRarity records the current colour in fromColor, sets targetColor
    /// and resets colorTime to 0, then MyUpdate blends from one to the other until colorTime
    /// reaches 1.
    /// </summary>
    private Color targetColor;
    private Color fromColor;
    private float colorTime;
    /// <summary>
    /// Character most recently passed to SetMonster. Play and Buy read it, so it stays null until a
    /// selection has happened.
    /// </summary>
    private PlayerController monster;
    public GameObject moneyHolder;
    public GameObject characterCamera;
    public GameObject normalButtons;
    public GameObject specialButtons;
    public Image legendaryNotice;
    public ScrollRect scrollBar;

    /// <summary>
    /// Prefabs whose selection shows cross-promotion panels. They are compared by
    /// unlockReferenceName, while their unlock state is checked by purchaseReferenceName.
    /// </summary>
    public PlayerController jawz;
    public PlayerController gran;
    public GameObject battlePromo;
    public GameObject granPromo;
    public Transform monsterHolder;

    /// <summary>
    /// Switches the visible tier. Legendary shows the special panel and clicks its first button.
    /// Any other tier refills the normal buttons with the matching prefabs that are not
    /// isInSpecial, in GetCharacterPrefabs order, and clicks the first one. Either way the
    /// background fade restarts toward that tier's colour.
    /// </summary>
    public void SetRarity(PlayerController.Rarity rarity)
    {
        if (rarity == PlayerController.Rarity.LEGENDARY)
        {
            normalButtons.SetActive(false);
            specialButtons.SetActive(true);
            specialBtns[0].MyClick();
        }
        else
        {
            normalButtons.SetActive(true);
            specialButtons.SetActive(false);
            // Counts the filled slots. It assumes characterButtons has at least as many entries as
            // the tier has characters.
            int butnIndex = 0;

            foreach (PlayerController pc in gameRoot.GetCharacterPrefabs())
            {
                if (pc.rarity == rarity)
                {
                    // Characters flagged isInSpecial live on the special panel, even when their
                    // rarity matches this tier.
                    if (!pc.isInSpecial)
                    {
                        characterButtons[butnIndex].SetMonster(pc);
                        characterButtons[butnIndex].gameObject.SetActive(true);
                        butnIndex++;
                    }
                }
            }

            // Hides the unused slots. For example, with 8 buttons and 5 common characters, slots 5
            // to 7 are turned off.
            for (int i = butnIndex; i < characterButtons.Length; i++)
            {
                characterButtons[i].gameObject.SetActive(false);
            }

            // Clicks the first filled slot so that the tier opens with a character already
            // selected.
            characterButtons[0].MyClick();
        }        
        // Starting the fade from the current colour keeps the change smooth when a tier is picked
        // again before the previous fade has ended.
        fromColor = background.color;

        switch (rarity)
        {
            case PlayerController.Rarity.COMMON:
                targetColor = commonColor;
                break;
            case PlayerController.Rarity.RARE:
                targetColor = rareColor;
                break;
            case PlayerController.Rarity.EXOTIC:
                targetColor = exoticColor;
                break;
            case PlayerController.Rarity.EPIC:
                targetColor = epicColor;
                break;
            case PlayerController.Rarity.LEGENDARY:
                targetColor = legendaryColor;
                break;
        }

        colorTime = 0;
    }

    /// <summary>
    /// Shows the ad banner only when the build flag is off and no in-app purchase has been made. It
    /// then hides the coin display, turns on the preview camera and selects the saved character.
    /// </summary>
    public override void MyEnable()
    {        
        base.MyEnable();
        if (!GameData.CompileForAmazon)
        {
          if(!GameData.MadeAnIAP)
            PluginInterface.AdmobInstance.ShowBanner();          
        }
        moneyHolder.SetActive(false);
        characterCamera.SetActive(true);
        
        if (DisableOnShow != null)
        {
            DisableOnShow.SetActive(false);
        }

        SetToPlayersChar();
    }

    /// <summary>
    /// Opens the tier of the saved character, then clicks that character's own button. SetRarity
    /// must run first so that the buttons hold this tier's prefabs, and this second click replaces
    /// the default first-button selection that SetRarity made.
    /// </summary>
    public void SetToPlayersChar()
    {
        PlayerController playerchar = gameRoot.GetCharacterPrefabForId(SaveData.CurrentCharacter);
        
        if (playerchar.isInSpecial)
        {
            SetRarity(PlayerController.Rarity.LEGENDARY);
        }
        else
        {
            SetRarity(playerchar.rarity);
        }

        // Legendary characters are searched on the special panel too, because SetRarity shows that
        // panel for the legendary tier.
        if (playerchar.isInSpecial || playerchar.rarity == PlayerController.Rarity.LEGENDARY)
        {
            for (int i = 0; i < specialBtns.Length; i++)
            {
                // Special buttons are matched by unlockReferenceName.
                if (specialBtns[i].monsterPrefab.unlockReferenceName.Equals(playerchar.unlockReferenceName))
                {
                    specialBtns[i].MyClick();
                }
            }

        }
        else
        {
            // Normal buttons are matched by reference against the prefab returned from
            // GetCharacterPrefabForId.
            foreach(LanrotiaCharacterButton charButton in characterButtons)
            {
                if (charButton.monster == playerchar)
                {
                    charButton.MyClick();
                }
            }
        }
    }

    /// <summary>
    /// Flings the scroll content to the right, which moves the view toward the start of the list. A
    /// view at or past the right end (x &gt;= 1) is first set to 0.95 before the velocity is
    /// applied.
    /// </summary>
    public void LeftArrowClick()
    {
        if (scrollBar.normalizedPosition.x >= 1)
        {
            scrollBar.normalizedPosition = new Vector2(0.95f, scrollBar.normalizedPosition.y);
        }
        scrollBar.velocity = new Vector2(1000, 0);
    }

    /// <summary>
    /// Mirror of LeftArrowClick. A view at or before the left end is first set to 0.05, then the
    /// content is flung left toward the end of the list.
    /// </summary>
    public void RightArrowClick()
    {
        if (scrollBar.normalizedPosition.x <= 0)
        {
            scrollBar.normalizedPosition = new Vector2(0.05f, scrollBar.normalizedPosition.y);
        }
        scrollBar.velocity = new Vector2(-1000, 0);
    }

    /// <summary>
    /// Reverses the banner, coin display and preview camera changes made by MyEnable. The banner is
    /// hidden whatever the purchase state.
    /// </summary>
    public override void MyDisable()
    {
        base.MyDisable();
        if (!GameData.CompileForAmazon)
        {
            PluginInterface.AdmobInstance.HideBanner();
        }
        moneyHolder.SetActive(true);
        characterCamera.SetActive(false);
    }

    /// <summary>
    /// Gives each normal button a reference back to this screen. MenuManager.Start calls this once.
    /// </summary>
    public override void MyStart()
    {
        foreach(LanrotiaCharacterButton butn in characterButtons)
        {
            butn.SetCharacterSelectScreen(this);
        }
    }

    /// <summary>
    /// If the other app is found installed, opens the bought-character screen for the jawz prefab.
    /// Otherwise it opens that app's store page. Passing true only lifts the start-screen check in
    /// GoToBoughtCharacterScreen.
    /// </summary>
    public void BattlesPromoPressed()
    {
        if (PluginInterface.NativeInstance.IsAppInstalled("com.torriro.smashymon", "APP_STORE_ID_PLACEHOLDER_1"))
        {
            MenuManager.Instance.GoToBoughtCharacterScreen(jawz.purchaseReferenceName, true);
        }
        else
        {
            PluginInterface.NativeInstance.OpenStoreToApp("com.torriro.smashymon");
        }
    }

    /// <summary>
    /// Same flow as BattlesPromoPressed, for the gran prefab and its app.
    /// </summary>
    public void GranPromoPressed()
    {
        if (PluginInterface.NativeInstance.IsAppInstalled("com.torriro.angrygranupupjump", "APP_STORE_ID_PLACEHOLDER_2"))
        {
            MenuManager.Instance.GoToBoughtCharacterScreen(gran.purchaseReferenceName, true);
        }
        else
        {
            PluginInterface.NativeInstance.OpenStoreToApp("com.torriro.angrygranupupjump");
        }
    }

    /// <summary>
    /// Saves the previewed character as the player's choice and returns to the title screen, where
    /// ReturnToTitle calls ChangeCurrentMonster.
    /// </summary>
    public void PlayBtnClick()
    {
        SaveData.CurrentCharacter = monster.unlockReferenceName;
        MenuManager.Instance.ReturnToTitle();
    }

    public void BackBtnClick()
    {
        MenuManager.Instance.ReturnToTitle();
    }

    /// <summary>
    /// Returns true if any special button is not yet previewed. Buttons without a notice image
    /// count as previewed.
    /// </summary>
    public bool ShowLegendaryNotice()
    {
        bool show = false;
        foreach(LanrotiaSpecialCharacterButton sBtn in specialBtns)
        {
            if (!sBtn.Previewed())
            {
                show = true;
            }

        }

        return show;
    }

    /// <summary>
    /// Fills the screen for one character. Up to three select lines are copied, and missing ones
    /// are blanked; for example, a character with two lines leaves line3 empty. A normal button
    /// moves the selection circle onto itself, while a special button clears every special
    /// highlight and then sets its own.
    /// </summary>
    public void SetMonster(PlayerController monster, LanrotiaCharacterButton button = null, LanrotiaSpecialCharacterButton specialButton = null)
    {
        legendaryNotice.gameObject.SetActive(ShowLegendaryNotice());
        this.monster = monster;

        characterName.text = monster.characterName;
        line1.text = monster.characterSelectLines.Length > 0 ? monster.characterSelectLines[0] : string.Empty;
        line2.text = monster.characterSelectLines.Length > 1 ? monster.characterSelectLines[1] : string.Empty;
        line3.text = monster.characterSelectLines.Length > 2 ? monster.characterSelectLines[2] : string.Empty;

        if (button != null)
        {
            characterCircle.anchoredPosition = button.rectTransform.anchoredPosition;
        }
        else if (specialButton != null)
        {
            foreach(LanrotiaSpecialCharacterButton butn in specialBtns)
            {
                butn.SetSelected(false);
            }
            specialButton.SetSelected(true);
        }

        // Shows the play button for owned characters and the buy button, with its price, for
        // locked ones.
        if (SaveData.CharacterUnlocked(monster.unlockReferenceName))
        {
            buyButton.SetActive(false);
            smashButton.SetActive(true);
        }
        else
        {
            buyButton.SetActive(true);
            smashButton.SetActive(false);
        }
        costTxt.text = monster.IAPDetails.price;

        // SetCurrentMonster must run after the text lines are filled, because it may blank them
        // for promotional characters.
        SetCurrentMonster(monster);
     
        // A locked bundle shows both names, for example "A & B", using only the first alsoUnlocks
        // entry.
        if (!SaveData.CharacterUnlocked(monster.unlockReferenceName))
        {
            if (monster.alsoUnlocks.Length > 0)
            {
                characterName.text = monster.characterName + " & " + monster.alsoUnlocks[0].characterName;
            }
        }
    }

    /// <summary>
    /// Starts the store purchase for the character held in monster.
    /// </summary>
    public void buyClick()
    {
        PluginInterface.BillingInstance.RequestPurchase(monster.IAPDetails);
    }

    /// <summary>
    /// Advances the fade by three units per second, so it ends in about a third of a second. At 60
    /// frames per second, deltaTime is about 0.0167, so each frame adds 0.05 and the fade takes 20
    /// frames. The final frame snaps exactly to targetColor.
    /// </summary>
    public override void MyUpdate()
    {
        if (colorTime < 1)
        {
            colorTime += Time.deltaTime * 3;
            if (colorTime >= 1)
            {
                background.color = targetColor;
            }
            else
            {
                background.color = Color.Lerp(fromColor, targetColor, colorTime);
            }
        }
    }

    /// <summary>
    /// Rebuilds the 3D preview. It clears monsterHolder, moves the holder to the prefab's
    /// charSelectY and charSelectZ, and wraps a fresh copy of the prefab in a tilted object that
    /// carries a LanrotiaCharacterSelecter. It then sets the promotion panels and may blank the
    /// select lines.
    /// </summary>
    private void SetCurrentMonster(PlayerController pc)
    {
        // Destroy takes effect at the end of the frame, so the old preview objects still exist
        // briefly alongside the new ones.
        foreach (Transform child in monsterHolder) { Destroy(child.gameObject); }
        CurrentMonster = pc.unlockReferenceName;
        monsterHolder.transform.localPosition = new Vector3(monsterHolder.transform.localPosition.x, pc.charSelectY, pc.charSelectZ);

        // The wrapper holds the -10 degree tilt, so the spawned model's own rotation can be set
        // independently beneath it.
        GameObject monsterObj = new GameObject();
        monsterObj.transform.parent = monsterHolder;
        monsterObj.transform.localRotation = Quaternion.Euler(-10, 0, 0);

        LanrotiaCharacterSelecter kcc = monsterObj.AddComponent<LanrotiaCharacterSelecter>();

        monsterObj.transform.localPosition = new Vector3(0, 0, 0);
        // Instantiates a copy of the prefab, leaving the prefab asset itself untouched.
        PlayerController spawnPc = Instantiate(pc);

        kcc.characterMaterial = spawnPc.material;
        GameObject go = spawnPc.gameObject;
        kcc.purchaseId = pc.unlockReferenceName;

        go.transform.parent = monsterObj.transform;
        go.transform.localPosition = Vector3.zero;
        // Translate works in the model's own axes by default, and moves it down one unit under the
        // wrapper.
        go.transform.Translate(0, -1, 0);
        go.transform.localRotation = Quaternion.Euler(0, 180, 0);
        go.transform.localScale = pc.characterSelectScale;
        // The layer is applied to the whole model hierarchy, not just its root.
        SetLayerRecursively(go.gameObject, GameLayers.CHARACTER_SELECT_LAYER);
        monsterObj.name = go.name;

        // SetUp runs only after characterMaterial and purchaseId have been assigned.
        kcc.SetUp();       

        // A locked bundle also previews its first bonus character. The main model shifts one unit
        // left and the bonus sits at local (3, 0, 5) under the holder.
        if (!SaveData.CharacterUnlocked(pc.unlockReferenceName))
        {
            if (pc.alsoUnlocks.Length > 0)
            {
                monsterObj.transform.Translate(-1, 0, 0);

                GameObject monsterObj2 = new GameObject();
                monsterObj2.transform.parent = monsterHolder;
                monsterObj2.transform.localRotation = Quaternion.Euler(-10, 0, 0);

                LanrotiaCharacterSelecter kcc2 = monsterObj2.AddComponent<LanrotiaCharacterSelecter>();

                monsterObj2.transform.localPosition = new Vector3(3, 0, 5);
                PlayerController spawnPc2 = Instantiate(pc.alsoUnlocks[0]);

                kcc2.characterMaterial = spawnPc2.material;
                GameObject go2 = spawnPc2.gameObject;
                kcc2.purchaseId = pc.alsoUnlocks[0].unlockReferenceName;

                go2.transform.parent = monsterObj2.transform;
                go2.transform.localPosition = Vector3.zero;
                go2.transform.Translate(0, -1, 0);
                go2.transform.localRotation = Quaternion.Euler(0, 180, 0);
                go2.transform.localScale = pc.alsoUnlocks[0].characterSelectScale;
                SetLayerRecursively(go2.gameObject, GameLayers.CHARACTER_SELECT_LAYER);

                kcc2.SetUp();
            }
        }

        Debug.Log("CHECKING NOW");

        // The promotion panel shows while the linked purchase is locked, but it is always hidden
        // on the flagged build. The select lines are blanked whenever that purchase is locked,
        // flag or not, which overrides the text SetMonster just wrote.
        if (pc.unlockReferenceName == jawz.unlockReferenceName)
        {
            battlePromo.SetActive(!SaveData.CharacterUnlocked(jawz.purchaseReferenceName));
            if (GameData.CompileForAmazon)
            {
                battlePromo.SetActive(false);
            }
            if (!SaveData.CharacterUnlocked(jawz.purchaseReferenceName))
            {
                line1.text = string.Empty;
                line2.text = string.Empty;
                line3.text = string.Empty;
            }
        }
        else
        {
            // Choosing any other character hides this panel, so it never lingers from an earlier
            // selection.
            battlePromo.SetActive(false);
        }

        if (pc.unlockReferenceName == gran.unlockReferenceName)
        {
            granPromo.SetActive(!SaveData.CharacterUnlocked(gran.purchaseReferenceName));
            if (GameData.CompileForAmazon)
            {
                granPromo.SetActive(false);
            }

            if (!SaveData.CharacterUnlocked(gran.purchaseReferenceName))
            {
                line1.text = string.Empty;
                line2.text = string.Empty;
                line3.text = string.Empty;
            }
        }
        else
        {
            granPromo.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the layer depth-first on the object and then on every descendant.
    /// </summary>
    private void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }
}
