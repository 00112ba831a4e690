/*
 * Pause menu that flips the saved mute and quality flags and applies them right away. Each click
 * toggles the SaveData flag and then reapplies it. Start applies the saved values once, so the
 * buttons and settings match before any click. Resume and Home hand control back to MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : Menu
{
    public Sprite radiobutton;
    public Sprite radiobuttonPressed;
    public Image muteSprite;
    public AudioListener audioListener;

    public Image qualitySprite;
    public Light gameLight;

    private void Start()
    {
        SetSounds();
        SetQuality();
    }

    public void PrivacyBtn_OnClick()
    {
        Application.OpenURL("http://www.torriro.com/privacy.php");
    }

    public void QualityBtn_OnClick()
    {
        SaveData.HighQuality = !SaveData.HighQuality;
        SetQuality();
    }

    public void ResumeBtn_OnClick()
    {
        // Animations are resumed and the paused flag is cleared before MenuManager resumes the
        // game.
        MenuManager.Instance.ResumeAniations();
        GameData.IsPaused = false;
        MenuManager.Instance.ResumeGame();
    }


    public void MuteBtn_OnClick()
    {
        SaveData.Muted = !SaveData.Muted;
        SetSounds();
    }

    public override void MyEnable()
    {
        base.MyEnable();
        PluginInterface.GoogleAnalyticsInstance.LogPageView("Pause Screen");
    }

    private void SetSounds()
    {
        if (SaveData.Muted)
        {
            muteSprite.sprite = radiobutton;
            // AudioListener.volume is static, so this silences every listener, not just the
            // audioListener field.
            AudioListener.volume = 0;
        }
        else
        {
            muteSprite.sprite = radiobuttonPressed;

            AudioListener.volume = 1;
        }
    }

    private void SetQuality()
    {
        if (SaveData.HighQuality)
        {
            // High quality means hard shadows at 60 fps, and low quality means no shadows at 30
            // fps.
            gameLight.shadows = LightShadows.Hard;
            Application.targetFrameRate = 60;
            qualitySprite.sprite = radiobutton;
        }
        else
        {
            gameLight.shadows = LightShadows.None;
            qualitySprite.sprite = radiobuttonPressed;
            Application.targetFrameRate = 30;
        }
    }

    public void GoHome()
    {
        MenuManager.Instance.PauseHome();
        
    }
}
