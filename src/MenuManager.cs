/*
 * Singleton screen switcher. Start registers the instance, prepares billing and ads, and opens the
 * start screen. Each transition then calls MyDisable on the current Menu, deactivates it, assigns
 * the new one and activates it; MyEnable runs before or after activation depending on the method.
 * Assigning currentMenu records the one before it, which is all GoToPreviousMenu can return to.
 * Update forwards MyUpdate to whichever screen is current and refreshes the coin text each frame.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class MenuManager : MonoBehaviour
{
    private Menu m_CurrentMenu;
    /// <summary>
    /// Each assignment shifts the old value into previousMenu, so only one step of history is kept.
    /// For example, start then settings leaves previousMenu set to start.
    /// </summary>
    Menu currentMenu
    {
        get
        {
            return m_CurrentMenu;
        }

        set
        {
            previousMenu = m_CurrentMenu;
            m_CurrentMenu = value;
        }
    }

    internal bool IsInGame()
    {
        return currentMenu == hud;
    }

    Menu previousMenu;
    public GameController gameController;
    public HUD hud;
    public GameOver gameOver;
    public StartScreen startScreen;
    public LanrotiaCharacterSelectScreen characterSelect;
    public SettingsScreen settingsScreen;
    public BoughtCharacterUnlockScreen boughtCharacterScreen;
    public PauseScreen pauseScreen;
    public LoadingScreen loadingScreen;
    public TextMeshProUGUI moneyTxt;
    public GameObject gameRoot;
    /// <summary>
    /// Set only in Start, so Instance is null before that runs.
    /// </summary>
    private static MenuManager m_Instance = null;
    public UnityEvent GameStart;
    public UnityEvent GameOver;
    static AVMsgBoxHandler cs;

    private void MuteGame()
    {
        AudioManager.Instance.MuteAllGameSounds();
    }

    private void UnMuteGame()
    {
        AudioManager.Instance.UnMuteAllGameSounds();
    }

    /// <summary>
    /// SetUpIAPs fills the product list before billing is created. Ad video events mute game audio
    /// while a video plays and restore it afterwards. The first currentMenu assignment leaves
    /// previousMenu null. Sound is unmuted after 3 seconds, and a promotional interstitial is shown
    /// after 1 second only when neither promo character is unlocked.
    /// </summary>
    void Start()
    {
        Debug.Log("MENU START 1");

        Debug.Log("MENU START 2");
        if (!GameData.CompileForAmazon)
        {
            PluginInterface.NativeInstance.CancelNotifications();
        }
           

        Debug.Log("MENU START 3");

        SetUpIAPs();

        if (!GameData.CompileForAmazon)
        {
            PluginInterface.BillingInstance.Create();
            Debug.Log("MENU START 4");

            if (!GameData.CompileForAmazon)
            {
                PluginInterface.UnityAdsInstance.OnVideoShown += MuteGame;
                PluginInterface.UnityAdsInstance.OnVideoDismissed += UnMuteGame;
            }

            Debug.Log("MENU START 5");
        }
        SaveData.LoadTutorialValues();
        Debug.Log("MENU START 6");
        Debug.Log("MENU START 7");
        m_Instance = this;
        currentMenu = startScreen;
        gameOver.MyStart();
        characterSelect.MyStart();
        gameOver.gameObject.SetActive(false);
        startScreen.gameObject.SetActive(true);
        characterSelect.gameObject.SetActive(false);
        hud.gameObject.SetActive(true);
        gameController.SetUp(true);
        settingsScreen.gameObject.SetActive(false);
        boughtCharacterScreen.gameObject.SetActive(false);
        pauseScreen.gameObject.SetActive(false);
        loadingScreen.gameObject.SetActive(true);
        currentMenu.MyEnable();
        StartCoroutine(UnMute());


        if ((!SaveData.CharacterUnlocked(startScreen.jawz.unlockReferenceName)) && (!SaveData.CharacterUnlocked(startScreen.gran.unlockReferenceName)))
        {
            StartCoroutine(ShowPromo());
        }
        Debug.Log("MENU START 8");
    }

    /// <summary>
    /// Replaces the product list with one entry per character prefab, in GetCharacterPrefabs order.
    /// </summary>
    void SetUpIAPs()
    {
        PluginInterface.products = new System.Collections.Generic.List<PluginInterface.AVIAP>();

        foreach (PlayerController pc in gameController.GetCharacterPrefabs())
        {
            PluginInterface.products.Add(pc.IAPDetails);
        }
    }

    private IEnumerator ShowPromo()
    {
        yield return new WaitForSeconds(1);
        if (!GameData.CompileForAmazon)
        {
          PluginInterface.AdmobInstance.ShowIntersitial2();
        }
        else
        {
          AVAdColonyManager.AdColonyAdsInstance.ShowInterstitial();
        }
    }

    private IEnumerator UnMute()
    {
        yield return new WaitForSeconds(3f);
        AudioManager.Instance.UnMuteAllGameSounds();
    }

    /// <summary>
    /// On the web build the banner is hidden during play, pause and character select. Elsewhere it
    /// is hidden only during character select.
    /// </summary>
    public bool ShowWebBanner()
    {
        if (GameData.IsWebDistro)
        {
            return !(currentMenu == hud || currentMenu == pauseScreen || currentMenu == characterSelect);
        }
        else
        {
            return !(currentMenu == characterSelect);
        }
    }

    #region Pause
    void OnApplicationPause(bool pauseStatus)
    {
        

        // When the app is paused with at least 3 gifts, a gift notification is scheduled.
        // Random.Range(0, 3) yields 0, 1 or 2, and 2 keeps the default message. Resuming the app
        // cancels pending notifications.
        if (pauseStatus)
        {
            if (SaveData.GiftCount >= 3)
            {
                string msg = "Your Free Gift is ready!";
                int randomMsg = Random.Range(0, 3);
                if (randomMsg == 0)
                {
                    msg = "Come get your Free Gift!";
                }
                else if (randomMsg == 1)
                {
                    msg = "Open your Free Gift!";
                }
                PluginInterface.NativeInstance.SetNotification(RetentionSaveData.GetNextGiftTime(), "Smashy City", msg);
            }
        }
        else
        {
            PluginInterface.NativeInstance.CancelNotifications();
        }
    }
    #endregion

    /// <summary>
    /// Swaps back to previousMenu. Because the setter records the screen just left, two calls in a
    /// row toggle between the same two screens. MyEnable is not called on the restored screen here.
    /// </summary>
    public void GoToPreviousMenu()
    {
        currentMenu.MyDisable();
        currentMenu.gameObject.SetActive(false);
        currentMenu = previousMenu;
        currentMenu.gameObject.SetActive(true);

        if (currentMenu == startScreen && !loadingScreen.gameObject.activeSelf)
        {
            loadingScreen.gameObject.SetActive(true);
        }
    }

    private void DisableGame()
    {
        gameController.gameCamera.gameObject.SetActive(false);
    }

    private void EnableGame()
    {
        gameController.gameCamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// Proceeds only when the current screen is not settings, the HUD or this screen itself, and
    /// not the start screen unless overrideScreen is true. For example, a call from the start
    /// screen with overrideScreen false does nothing. SetCharacter runs before the screen is
    /// activated, and the loading overlay is hidden.
    /// </summary>
    public void GoToBoughtCharacterScreen(string trialCharacter, bool overrideScreen = false)
    {        
        if (currentMenu != settingsScreen)
        {
            if (currentMenu != hud && currentMenu != boughtCharacterScreen)
            {
                if (currentMenu != startScreen || overrideScreen)
                {
                    currentMenu.MyDisable();
                    EnableGame();
                    hud.gameObject.SetActive(false);
                    currentMenu.gameObject.SetActive(false);
                    currentMenu = boughtCharacterScreen;
                    boughtCharacterScreen.SetCharacter(trialCharacter);
                    currentMenu.gameObject.SetActive(true);
                    currentMenu.MyEnable();
                    loadingScreen.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The GameOver event fires before the HUD is disabled and the play time is saved.
    /// </summary>
    public void ShowGameOverMenu()
    {
        if (GameOver != null)
        {
            GameOver.Invoke();
        }

        currentMenu.MyDisable();
        SaveData.SaveGameTime();
        currentMenu.gameObject.SetActive(false);
        currentMenu = gameOver;
        currentMenu.gameObject.SetActive(true);            
        currentMenu.MyEnable();
    }

    /// <summary>
    /// Turns the game camera back on after ShowCharacterSelectScreen turned it off, and reactivates
    /// the loading overlay only if it is hidden, which replays its intro. ChangeCurrentMonster runs
    /// last, after the start screen is enabled.
    /// </summary>
    public void ReturnToTitle()
    {
        currentMenu.MyDisable();
        EnableGame();

        if (!loadingScreen.gameObject.activeSelf)
        {
            loadingScreen.gameObject.SetActive(true);
        }
        currentMenu.gameObject.SetActive(false);
        currentMenu = startScreen;
        currentMenu.gameObject.SetActive(true);
        currentMenu.MyEnable();
        hud.gameObject.SetActive(true);
        gameController.ChangeCurrentMonster();
    }

    //PLAY
    public void ShowCharacterSelectScreen()
    {
        // The game camera is turned off while the character preview camera is in use.
        DisableGame();

        if (loadingScreen.gameObject.activeSelf)
        {
            loadingScreen.gameObject.SetActive(false);
        }

        currentMenu.MyDisable();

        GameData.InTrial = false;
        hud.gameObject.SetActive(false);
        currentMenu.gameObject.SetActive(false);
        currentMenu = characterSelect;
        // MyEnable runs before the screen object is activated here.
        currentMenu.MyEnable();
        currentMenu.gameObject.SetActive(true);
    }

    void Update()
    {
        // Escape asks for confirmation before quitting from the start screen, and leaves the game
        // from the pause screen. On any other screen it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentMenu == startScreen)
            {
              AVMsgBox.Show(
              "Quit",
              "Are You Sure You Want To Quit?",
              AVMsgBoxType.YES_NO,
              (response) =>
              {
                if (response == AVMsgBoxResponse.YES)
                {
                  Application.Quit();
                }
                else
                {
                  // they do not want to quit
                }
              }
            );
          }
          else if (currentMenu == pauseScreen)
          {
            PauseHome(); 
          }
        }

        currentMenu.MyUpdate();


        moneyTxt.text = "" + SaveData.Coins;
    }

    /// <summary>
    /// Clears the pause flag and re-enables the animators before restarting, so the new run is not
    /// left frozen.
    /// </summary>
    public void PauseHome()
    {
        GameData.IsPaused = false;
        ResumeAniations();
        RestartGame();
    }

    //SETTINGS
    public void ShowSettingsScreen()
    {
        currentMenu.MyDisable();

        if (loadingScreen.gameObject.activeSelf)
        {
            loadingScreen.gameObject.SetActive(false);
        }

        currentMenu.gameObject.SetActive(false);
        currentMenu = settingsScreen;
        currentMenu.gameObject.SetActive(true);
        currentMenu.MyEnable();
    }

    /// <summary>
    /// gameController.Restart runs before the start screen's MyEnable.
    /// </summary>
    public void RestartGame()
    {
        currentMenu.MyDisable();
        loadingScreen.gameObject.SetActive(true);
        currentMenu.gameObject.SetActive(false);

        currentMenu = startScreen;
        currentMenu.gameObject.SetActive(true);
        hud.gameObject.SetActive(true);
        gameController.Restart();
        currentMenu.MyEnable();
    }

    /// <summary>
    /// The loading overlay slides its title out and then deactivates itself. The play counters are
    /// incremented, and a run event is logged on every fifth play, for example 5 and 10. GameStart
    /// fires last, after the HUD is active.
    /// </summary>
    public void StartGame()
    {
        currentMenu.MyDisable();
        PluginInterface.GoogleAnalyticsInstance.LogPageView("InGame");
        loadingScreen.RemoveText();
        SaveData.TotalPlays = SaveData.TotalPlays + 1;
        SaveData.HTTPTotalPlays = SaveData.HTTPTotalPlays + 1;
        if ((SaveData.TotalPlays % 5) == 0)
        {
            PluginInterface.GoogleAnalyticsInstance.LogEvent("Run", "Complete", "" + SaveData.TotalPlays, 0L);
        }
        currentMenu.gameObject.SetActive(false);
        currentMenu = hud;
        hud.MyEnable();
        currentMenu.gameObject.SetActive(true);
        AVAchievementManager.Instance.ResetOneRunAchievements();

        if (GameStart != null)
        {
            GameStart.Invoke();
        }

    }

    /// <summary>
    /// Returns to the HUD without touching the loading overlay or the play counters.
    /// </summary>
    public void ResumeGame()
    {
        currentMenu.MyDisable();
        currentMenu.gameObject.SetActive(false);
        currentMenu = hud;
        hud.MyEnable();
        currentMenu.gameObject.SetActive(true);
    }

    public void ShowPause()
    {
        currentMenu.MyDisable();
        currentMenu.gameObject.SetActive(false);
        currentMenu = pauseScreen;
        currentMenu.MyEnable();
        currentMenu.gameObject.SetActive(true);
    }

    public static MenuManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public bool PlayingGame()
    {
        return currentMenu == hud;
    }

    public bool IsStartShowing()
    {
        return currentMenu == startScreen;
    }

    public void ResumeAniations()
    {
        // Passing true includes animators on inactive children, so hidden objects are resumed as
        // well.
        Animator[] animators = gameRoot.GetComponentsInChildren<Animator>(true);
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].enabled = true;
        }
    }

    public void StopAnimations()
    {
        // Disabling each Animator freezes it where it stands, including those under inactive
        // objects.
        Animator[] animators = gameRoot.GetComponentsInChildren<Animator>(true);
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].enabled = false;
        }
    }
}
