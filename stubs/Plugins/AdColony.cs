/*
 * Stand-in for the AdColony ads plug-in (namespace AdColony): Ads.Configure, RequestInterstitialAd,
 * ShowAd and the events OnRequestInterstitial, OnOpened, OnExpiring, OnRewardGranted;
 * InterstitialAd, AppOptions, AdOptions. Configuring succeeds; a request is never filled, so
 * OnRequestInterstitial is never raised and there is no ad to show. Each call is logged.
 */
using System;
using UnityEngine;

namespace AdColony
{
	public class InterstitialAd
	{
		public string ZoneId;
	}

	public class AppOptions
	{
		public bool GdprRequired;
		public string GdprConsentString;
	}

	public class AdOptions
	{
		public bool ShowPrePopup;
		public bool ShowPostPopup;
	}

	public static class Ads
	{
		// Raised by a filled ad only, which the stand-in never has.
#pragma warning disable 0067
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action<InterstitialAd> OnOpened;
		public static event Action<InterstitialAd> OnExpiring;
		public static event Action<string, bool, string, int> OnRewardGranted;
#pragma warning restore 0067

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
			Debug.Log("AdColony.Ads.Configure " + appId + " zones " + string.Join(",", zoneIds)
				+ (appOptions != null && appOptions.GdprRequired ? " gdpr consent " + appOptions.GdprConsentString : "") + ": configured");
		}

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			Debug.Log("AdColony.Ads.RequestInterstitialAd " + zoneId + ": not filled");
		}

		public static void ShowAd(InterstitialAd ad)
		{
			Debug.Log("AdColony.Ads.ShowAd " + (ad == null ? "null" : ad.ZoneId) + ": no ad");
		}
	}
}
