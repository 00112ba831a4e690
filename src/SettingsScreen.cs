/*
 * Settings menu that toggles the persisted mute, quality and left-hand flags in SaveData and
 * mirrors each flag in a button sprite. Mute also sets global volume, and quality also sets light
 * shadows and frame rate. The other buttons pass straight through to the plugin interfaces:
 * notification permission, purchase restore, and the consent form. Start applies all saved values,
 * hides the notification button and shows the application version. MyEnable reapplies sound and
 * quality each time the screen opens.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class SettingsScreen : Menu
{
    public Sprite radiobutton;
    public Sprite radiobuttonPress;
    public Image muteSprite;
    public Image qualitySprite;
    public Image leftHandModeSprite;

    public AudioListener audioListener;
    public GameObject notificationBtn;
    public Light gameLight;
    public TextMeshProUGUI version;

    public GameObject httpHouseAd;

    private void Start()
    {
        SetSounds();
        SetQuality();
        // The notification button is hidden on every Start, and nothing in this class shows it
        // again.
        notificationBtn.SetActive(false);
        SetLeftHand();

        version.text = Application.version;
    }

    public void ResetTutorial_OnClick()
    {
        // Clears each tutorial-done flag listed here, and nothing else in SaveData.
        SaveData.DestroyBuildingTutorial = false;
        SaveData.DestroyBuildingTutorial2 = false;
        SaveData.RampageTutorial = false;
        SaveData.RearDamageTutorial = false;
        SaveData.TurnTutorial = false;
    }

    public void UpdateConsent_OnClick()
    {
        // Outside the EEA-or-unknown case this click does nothing.
        if (AVConsentForm.isInEEAOrUnknown)
        {
            Singleton<AVConsentForm>.Instance.Show();
        }
    }

    public void LeftHandModeBtn_OnClick()
    {
        SaveData.LeftHand = !SaveData.LeftHand;
        SetLeftHand();
    }

    private void SetLeftHand()
    {
        if (SaveData.LeftHand)
        {
            // Here the pressed sprite means the option is on, while mute and quality show the
            // pressed sprite when sound is on or quality is low.
            leftHandModeSprite.sprite = radiobuttonPress;
        }
        else
        {
            leftHandModeSprite.sprite = radiobutton;
        }
    }

    public void NotificationBtn_OnClick()
    {
        PluginInterface.NativeInstance.RequestNotificationPermission();
    }

    public override void MyEnable()
    {
        base.MyEnable();
        // These SaveData flags are shared with PauseScreen, which can toggle them too, so they are
        // reapplied whenever the screen is enabled rather than only in Start.
        SetSounds();
        SetQuality();
        PluginInterface.GoogleAnalyticsInstance.LogPageView("Settings Screen");
    }

    public void ShowHTTPAd()
    {
        // Activating the house ad also logs it as its own page view.
        httpHouseAd.SetActive(true);
        PluginInterface.GoogleAnalyticsInstance.LogPageView("httpAd");
    }

    private void SetQuality()
    {
        if (SaveData.HighQuality)
        {
            gameLight.shadows = LightShadows.Hard;
            Application.targetFrameRate = 60;
            qualitySprite.sprite = radiobutton;
        }
        else
        {
            gameLight.shadows = LightShadows.None;
            qualitySprite.sprite = radiobuttonPress;
            Application.targetFrameRate = 30;
        }
    }
    public void QualityBtn_OnClick()
    {
        SaveData.HighQuality = !SaveData.HighQuality;
        SetQuality();
    }

    public void RestoreBtn_OnClick()
    {
        PluginInterface.BillingInstance.RestorePurchases();
    }

    private void SetSounds()
    {
        Debug.Log("SET SOUNDS");
        if (SaveData.Muted)
        {
            muteSprite.sprite = radiobutton;
            AudioListener.volume = 0;
        }
        else
        {
            muteSprite.sprite = radiobuttonPress; 
            AudioListener.volume = 1;
        }
    }

    public void MuteBtn_OnClick()
    {
        SaveData.Muted = !SaveData.Muted;
        SetSounds();
    }

    public void BackBtn_OnClick()
    {
        // Back returns to whichever menu was shown before, not to a fixed screen.
        MenuManager.Instance.GoToPreviousMenu();
    }
}
