/*
 * Loads and shows AdColony interstitial and rewarded ads through one persistent component. Create
 * configures the SDK, subscribes to its events and requests one ad per zone. The callbacks store
 * each loaded ad and request a replacement when an ad opens or expires. Reward grants reach
 * OnVideoWatched with the id that was passed to ShowRewardedVideo.
 */
using System;
using UnityEngine;
using AdColony;

public class AVAdColonyManager : MonoBehaviour
{
	private bool created;
    public Action<string> OnVideoWatched;
	private static AVAdColonyManager adColonyAdsInstance;

	public string[] zoneIds = new string[2] { "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID", "YOUR_ADCOLONY_REWARDED_ZONE_ID" };
	private InterstitialAd interstitial;
	private InterstitialAd rewardedVideo;
    private string m_lastZone = string.Empty;
	/// <summary>
	/// Each access renames the object and keeps it across scenes; the created flag makes Create run
	/// its setup only once.
	/// </summary>
	public static AVAdColonyManager AdColonyAdsInstance
	{
		get
		{
			if (adColonyAdsInstance == null)
			{
				adColonyAdsInstance = new GameObject().AddComponent<AVAdColonyManager>();
			}
			adColonyAdsInstance.gameObject.name = "AVAdColonyManager";
			DontDestroyOnLoad(adColonyAdsInstance.gameObject);
			adColonyAdsInstance.Create();
			return adColonyAdsInstance;
		}
	}

	private void Awake()
	{
		// AddComponent in the accessor triggers Awake, so the instance is set and Create runs here
		// first.
		adColonyAdsInstance = this;
		Create();
	}

	public void Create()
	{
		if (created)
		{
			return;
		}
		Configure();
		interstitial = null;
		// Opening an ad uses it up, so a new ad is requested for the same zone at once.
		AdColony.Ads.OnOpened += delegate(InterstitialAd ad)
		{
			if (ad.ZoneId == zoneIds[0])
			{
				RequestInterstitial(ad.ZoneId);
			}
			else
			{
				RequestIntersitialWithOptions(ad.ZoneId);
			}
		};
		AdColony.Ads.OnRequestInterstitial += delegate(InterstitialAd ad)
		{
			// Any zone other than the first fills the rewarded slot.
			if (ad.ZoneId == zoneIds[0])
			{
				interstitial = ad;
			}
			else
			{
				rewardedVideo = ad;
			}
		};
		AdColony.Ads.OnExpiring += delegate(InterstitialAd ad)
		{
			if (ad.ZoneId == zoneIds[0])
			{
				RequestInterstitial(ad.ZoneId);
			}
			else
			{
				RequestIntersitialWithOptions(ad.ZoneId);
			}
		};
		
		RequestInterstitial(zoneIds[0]);
		RequestIntersitialWithOptions(zoneIds[1]);
		AdColony.Ads.OnRewardGranted += VideoWatched;
		created = true;
	}

	public void Configure()
	{
		AppOptions appOptions = new AppOptions();
		// Outside the EEA no GDPR fields are set; otherwise consent is sent as "1" or "0".
		if (AVConsentForm.isInEEAOrUnknown)
		{
			appOptions.GdprRequired = true;
			if (AVConsentForm.PersonalisedAdsAllowed)
			{
				appOptions.GdprConsentString = "1";
			}
			else
			{
				appOptions.GdprConsentString = "0";
			}
		}
		AdColony.Ads.Configure("YOUR_ADCOLONY_APP_ID", appOptions, zoneIds);
	}

	private void VideoWatched(string zoneId, bool success, string name, int amount)
	{
        if (success && OnVideoWatched != null)
        {
            Debug.Log("VIDEO WATCHEDDDDD 2 " + m_lastZone);
            // Passes the caller's id from ShowRewardedVideo, not the SDK's zoneId.
            OnVideoWatched(m_lastZone);
        }

	}

	private void RequestInterstitial(string zone)
	{
		AdColony.Ads.RequestInterstitialAd(zone, null);
	}

	private void RequestIntersitialWithOptions(string zone)
	{
		AdOptions adOptions = new AdOptions();
		adOptions.ShowPrePopup = false;
		adOptions.ShowPostPopup = false;
		AdColony.Ads.RequestInterstitialAd(zone, adOptions);
	}

	public void ShowInterstitial()
	{
		if (interstitial != null)
		{
			AdColony.Ads.ShowAd(interstitial);
		}
	}

	public void ShowRewardedVideo(string videoId)
	{
		if (rewardedVideo != null)
		{
            // The id is stored only when an ad is ready, so a call with no ad keeps the previous
            // id.
            m_lastZone = videoId;
			AdColony.Ads.ShowAd(rewardedVideo);
		}
	}

	public bool VideoAvailable()
	{
		return rewardedVideo != null;
	}
}
