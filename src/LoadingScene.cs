/*
 * Runs the startup coroutine. It keeps the screen awake and starts sign-in, ad and house-ad setup.
 * It then shows a timed counter from 0 to 30% for three seconds, and finally loads the game scene
 * asynchronously, mapping its progress onto 30 to 100%.
 */
using AVSettingsData;
using static PluginInterface;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{

    public TextMeshProUGUI loadingText;
    // Use this for initialization
    IEnumerator Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        PluginInterface.GameServicesInstance.SignIn();
        AVAchievementManager achievementManager = AVAchievementManager.Instance;
        
        //Admob booting
        PluginInterface.AdmobInstance.Create();
        PluginInterface.AdmobInstance.SetConsent(AVConsentForm.PersonalisedAdsAllowed);
        Debug.Log("MENU SETUP ADMOB CONSENT");
       
        PluginInterface.HouseAdInstance.GetXMLFromServer(true);

        loadingText.text = "LOADING " + 0 + "%";

        float timer = 0;


        while (timer < 3)
        {
            timer += Time.deltaTime;
            // At timer 1.5 s this reads LOADING 15%, so this timed phase ends near 30%, where the
            // real-load range below begins.
            loadingText.text = "LOADING " + (int)(timer * 10) + "%";
            yield return null;
        }

        AsyncOperation async;

        // GameData.CompileForAmazon chooses which of the two scenes is loaded.
        if (!GameData.CompileForAmazon)
            async = SceneManager.LoadSceneAsync("GameScene");
        else
            async = SceneManager.LoadSceneAsync("GameSceneAmazonOld");

        while(!async.isDone)
        {
            // Progress 0.5 gives 30 + 35, which shows as 65%.
            loadingText.text = "LOADING " + (int)(30 + (async.progress*70)) + "%";
            yield return new WaitForEndOfFrame();
        }// wait until the scene loads
    }
}
