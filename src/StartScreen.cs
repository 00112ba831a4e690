/*
 * Title screen logic. Each time the screen is enabled, it decides which of the try button,
 * legendary notice, promo button and one-off popups to show. While it is active, MyUpdate keeps
 * the game controller ticking in its non-playing mode. The first left or right press starts the
 * game and switches the HUD to game mode. The try button opens TryCharacterPanel, which
 * instantiates trial characters for the player to pick from.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScreen : Menu
{
    public GameController gameController;
    public HUD hud;
    public TryCharacterPanel tryPanel;
    public GameObject tryBtn;
    public Image characterNotice;
    public PlayerController knight;
    public PlayerController mimic;
    public PlayerController death;
    public PlayerController skelaton;
    public PlayerController jawz;
    public PlayerController gran;

    public GameObject promoButton;

    [SerializeField]
    private GameObject WhatsNewPopup;

    public GameObject promo;

    /// <summary>
    /// The HUD is put into start mode first so the screen shows in its start state.
    /// </summary>
    public override void MyEnable()
    {
        hud.EnterStartMode();
        PluginInterface.GoogleAnalyticsInstance.LogPageView("Start Screen");
       
        tryPanel.gameObject.SetActive(false);
        bool shouldShowTryBtn = false;
        int numberOfNotUnlockedCharacters = 0;
        PlayerController[] charactersArr = gameController.GetCharacterPrefabs();
        // Starts at index 1, so the first prefab is never counted as locked.
        for (int i = 1; i < charactersArr.Length; i++)
        {
            if (!SaveData.CharacterUnlocked(charactersArr[i].unlockReferenceName))
            {
                numberOfNotUnlockedCharacters++;
            }
        }

        // Example: outside a trial, with 3 characters unlocked, 6 still locked and TotalPlays 24,
        // 24 % 12 is 0 and the button shows; at TotalPlays 25 this rule alone doesn't show it.
        if (!GameData.InTrial && SaveData.CharactersUnlocked >= 3 && SaveData.TotalPlays % 12 == 0 && numberOfNotUnlockedCharacters > 5)
        {
            shouldShowTryBtn = true;
        }

        // The two checks below can each show the button on their own, whatever the result above.
        // This one applies when the medieval best score is still 0 and neither paired character is
        // owned.
        if (SaveData.BestMedievalScore == 0 &&
            !SaveData.CharacterUnlocked(knight.unlockReferenceName) &&
            !SaveData.CharacterUnlocked(mimic.unlockReferenceName))
        {
            shouldShowTryBtn = true;
        }

        if (SaveData.BestPumpkinScore == 0 &&
            !SaveData.CharacterUnlocked(death.unlockReferenceName) &&
            !SaveData.CharacterUnlocked(skelaton.unlockReferenceName))
        {
            shouldShowTryBtn = true;
        }


        tryBtn.SetActive(shouldShowTryBtn);
        characterNotice.gameObject.SetActive(MenuManager.Instance.characterSelect.ShowLegendaryNotice());


        // With the CompileForAmazon flag set, the promo button and all installed-app checks below
        // are skipped.
        if (GameData.CompileForAmazon)
        {
            promoButton.SetActive(false);
        }
        else
        {
            // The promo button stays visible until jawz's purchase name counts as unlocked.
            promoButton.SetActive(!SaveData.CharacterUnlocked(jawz.purchaseReferenceName));
        }

        if (!GameData.CompileForAmazon)
        {
            // At most one branch runs per enable. The jawz check comes first, the gran check only
            // runs when jawz is already owned or its app is absent, and the what's-new popup only
            // runs when neither bought-character screen was opened.
            if (!SaveData.CharacterUnlocked(jawz.unlockReferenceName) && PluginInterface.NativeInstance.IsAppInstalled("com.torriro.smashymon", "1284844624"))
            {
                MenuManager.Instance.GoToBoughtCharacterScreen(jawz.purchaseReferenceName, true);

            }
            else if (!SaveData.CharacterUnlocked(gran.unlockReferenceName) && PluginInterface.NativeInstance.IsAppInstalled("com.torriro.angrygranupupjump", "1217873616"))
            {
                MenuManager.Instance.GoToBoughtCharacterScreen(gran.purchaseReferenceName, true);
            }
            else if (!SaveData.ShownWhatsNew())
            {
                WhatsNewPopup.SetActive(true);
            }
        }

    }

    public void PromoPressed()
    {
        // If the other app is already installed, the character screen opens directly; otherwise
        // the promo popup is shown.
        if (PluginInterface.NativeInstance.IsAppInstalled("com.torriro.smashymon", "1284844624"))
        {
            MenuManager.Instance.GoToBoughtCharacterScreen(jawz.purchaseReferenceName,true);

        }
        else 
        {
            promo.SetActive(true);
        }

    }

    public void GoToPromo()
    {
        PluginInterface.NativeInstance.OpenStoreToApp("com.torriro.smashymon");
    }

    public void SettingsBtn_OnClick()
    {
        MenuManager.Instance.ShowSettingsScreen();
    }

    public void CharacterBtn_OnClick()
    {
        MenuManager.Instance.ShowCharacterSelectScreen();
    }

    public override void MyUpdate()
    {
        // Passing false keeps the controller updating without active play while the title is up.
        gameController.MyUpdate(false);

        // Input is ignored while the promo popup is open, so tapping it doesn't start a run.
        if ((hud.IsLeftDown() || hud.IsRightDown()) && !promo.activeSelf)
        {
            StartGame();
            
        }
    }

    public void StartGame()
    {
        MenuManager.Instance.StartGame();
        // The HUD leaves start mode only after MenuManager has started the game.
        hud.EnterGameMode();
    }

    public void TryBtnPressed()
    {
        tryPanel.gameObject.SetActive(true);
        // Passing true also shows the close button and ray blocker, and the try button is hidden
        // so it can't be pressed twice.
        tryPanel.SetUp(true);
        tryBtn.SetActive(false);
    }
}
