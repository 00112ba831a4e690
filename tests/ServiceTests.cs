// J16 services, and the rules they rest on: the house-ad XML, its images and cache, ad slots,
// consent, achievement progress, the gift notification, video ads and the Amazon flavour. The
// house ads come from a server of the test's own (a free port), which a copy of Resources' Keys
// names; the plug-in stand-ins' calls are read from the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs against its own house-ad server and its own copy of Resources, with the log
/// captured from construction on. The explicit Dispose undoes all of that before the base Dispose
/// runs.
/// </summary>
public class ServiceTests : MenuGame, IDisposable
{
	private const string Java = "unityplugins.";
	private readonly string oldResources = Resources.Folder;
	private readonly string resources = Path.Combine(Path.GetTempPath(), "game-res-" + Guid.NewGuid().ToString("N"));
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter log = new StringWriter();
	private readonly HttpListener server = new HttpListener();
	private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	private readonly string url;

	public ServiceTests()
	{
		// Port 0 makes the system pick a free port. The listener is stopped again at once so that
		// HttpListener can take that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/houseads";
		free.Stop();
		// HttpListener prefixes must end with "/".
		server.Prefixes.Add(url + "/");
		server.Start();
		// Serves the files map until the listener closes. GetContext then throws, which ends the
		// loop; unknown paths get 404.
		Task.Run(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext c;
				try { c = server.GetContext(); } catch (Exception) { return; }
				bool found = files.TryGetValue(c.Request.Url.AbsolutePath, out byte[] body);
				c.Response.StatusCode = found ? 200 : 404;
				if (found) c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		// Every Resources file is copied with the fixed house-ad address replaced by this server's
		// URL, so the game fetches its feed and pictures from here.
		foreach (string file in Directory.GetFiles(oldResources, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(resources, Path.GetRelativePath(oldResources, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.WriteAllText(copy, File.ReadAllText(file).Replace("http://127.0.0.1:8089/houseads", url));
		}
		Resources.Folder = resources;
		// StartScreen1 is at picture version 3 and StartScreen2 at version 1. GameOver asks for
		// gone.png, which is never served, and Pause is inactive. The tests expect cached pictures
		// named by slot then version, e.g. StartScreen13.png.
		Ads(("StartScreen1", 3, "ad.png", 1), ("StartScreen2", 1, "ad.png", 1), ("GameOver", 1, "gone.png", 1), ("Pause", 2, "ad.png", 0));
		files["/houseads/ad.png"] = Png(64, 32);
		Debug.Quiet = false;
		Console.SetOut(log);
	}

	void IDisposable.Dispose()
	{
		// Undoes the constructor in reverse. Closing the server also ends its loop. Base Dispose
		// comes last and still checks for engine exceptions.
		Console.SetOut(console);
		Resources.Folder = oldResources;
		server.Close();
		Directory.Delete(resources, true);
		Dispose();
	}

	// The feed the server answers, one <ad> each (slot, picture version, picture, active).
	private void Ads(params (string slot, int time, string image, int active)[] ads)
	{
		// The feed is served at /houseads/true, one ad element for each tuple passed in.
		files["/houseads/true"] = System.Text.Encoding.UTF8.GetBytes("<container slotid=\"showingHouseAds\">" + string.Concat(ads.Select(a =>
			$"<ad slotid=\"{a.slot}\" updatetime=\"{a.time}\" adurl=\"{url}/{a.slot}\" imgurl=\"{url}/{a.image}\" hd=\"true\" x=\"0.5\" y=\"1\" active=\"{a.active}\"/>")) + "</container>");
	}

	// A PNG's signature and header, which is all a texture reads of it here.
	private static byte[] Png(int width, int height)
	{
		byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
		// HostToNetworkOrder puts the width and height in big-endian order over the zeros at
		// offsets 16 and 20.
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
		return png;
	}

	private string Cache(string name) => Path.Combine(data, "HouseAds", name);

	// Runs the game until the condition holds, giving the downloads real time.
	private void Until(Func<bool> done)
	{
		// Each round gives 0.1 s of game time plus 10 ms of real time, so downloads running on
		// other threads can finish. After 200 rounds the final assert fails the test.
		for (int i = 0; i < 200 && !done(); i++)
		{
			Do("wait 0.1");
			Thread.Sleep(10);
		}
		Assert.True(done());
	}

	private int Count(string text) => Regex.Matches(log.ToString(), Regex.Escape(text)).Count;

	[Fact]
	public void ServicesFetchAdsAskConsentLogAnalyticsAndSetTheGiftNotification()
	{
		Start();
		Do("wait 4");
		// Waits for StartScreen1's picture to be cached, meaning the feed was fetched and parsed.
		Until(() => File.Exists(Cache("StartScreen13.png")));
		Assert.True(File.Exists(Cache("advertCache.xml")));
		Do("press WhatsNewCloseBtn");
		Do("press ConsentYesBtn");
		Assert.Contains("Advertisement.SetMetaData gdpr {consent=true}", log.ToString());
		Play();
		Assert.Contains(Java + "googleanalytics.GoogleAnalyticsManager.getInstance.logPageView(InGame)", log.ToString());
		// After the restart the saved consent is used: no consent panel appears, and AdMob is told
		// the choice.
		Restart();
		Do("wait 4");
		Assert.False(Shows("ConsentPanel"));
		Assert.Contains(Java + "admob.AdMobManager.getInstance.setConsent(True)", log.ToString());
		SaveData.GiftCount = 3;
		Do("app pause");
		Assert.Contains(Java + "notifications.NotificationManager.getInstance.startNotification(", log.ToString());
		int cleared = Count("clearNotifications()");
		// Resuming clears notifications exactly once more.
		Do("app resume");
		Assert.Equal(cleared + 1, Count("clearNotifications()"));
	}

	[Fact]
	public void HouseAdsAreParsedCachedHandedOutBySlotAndReadBackWithoutTheServer()
	{
		Start();
		List<string> shown = new List<string>();
		// The handler is attached right after boot, before downloads finish, so every picture that
		// arrives is recorded.
		PluginInterface.HouseAdInstance.advertImageDownloaded += shown.Add;
		// Also waits for the failed gone.png download to be logged, so every download has ended.
		Until(() => File.Exists(Cache("StartScreen21.png")) && Count("Image Download error") > 0);
		Do("wait 0.1");
		PluginInterface.AVHouseAdManager ads = PluginInterface.HouseAdInstance;
		// GameOver's picture failed and Pause is inactive, so only the two StartScreen slots get
		// pictures.
		Assert.Equal(new[] { "StartScreen1", "StartScreen2" }, shown.OrderBy(s => s));
		AVHouseAd first = ads.GetAdvertAtSlot("StartScreen1");
		Assert.True(first.HD && first.y == 1f && first.updateTime == 3 && first.image.width == 64 && first.adURL == url + "/StartScreen1");
		Assert.Null(ads.GetAdvertAtSlot("GameOver"));
		Assert.Null(ads.GetAdvertAtSlot("Pause", true).image);
		// Apart from the XML, only the two pictures that downloaded are cached.
		Assert.Equal(new[] { "advertCache.xml", "StartScreen13.png", "StartScreen21.png" }, Directory.GetFiles(Cache("")).Select(Path.GetFileName).OrderBy(s => s));
		// The slot hands out its adverts in turn, the last listed first.
		Assert.Equal(new[] { "StartScreen2", "StartScreen1", "StartScreen2" }, new[] { 0, 1, 2 }.Select(i => ads.GetAdFromSlot("StartScreen").slotId));
		Assert.Null(ads.GetAdFromSlot("GameOver"));

		// With the server stopped, the next boot can only use the cache.
		server.Stop();
		Restart();
		shown.Clear();
		// The handler is attached again, to the house-ad instance after the restart.
		PluginInterface.HouseAdInstance.advertImageDownloaded += shown.Add;
		Do("wait 4");
		Assert.Contains("StartScreen1", shown);
		Assert.Equal(64, PluginInterface.HouseAdInstance.GetAdvertAtSlot("StartScreen1").image.width);
		// Only one such line appears over both boots, so the second boot found its cache.
		Assert.Equal(1, Count("XML Cache Not Found"));
		Assert.True(Shows("StartScreen"));
	}

	[Fact]
	public void ConsentIsSavedAndRaisedToTheAdPluginsAndAVideoWithNoAdIsReportedMissing()
	{
		Home();
		List<bool> raised = new List<bool>();
		AVConsentForm.ConsentSet += raised.Add;
		Do("press SettingsBtn");
		Do("press ConsentBtn");
		Do("press ConsentYesBtn");
		Assert.True(AVConsentForm.HasPickedConsent && AVConsentForm.PersonalisedAdsAllowed);
		// The event is raised once, with the choice made.
		Assert.Equal(new[] { true }, raised);
		Assert.Contains("MENU SETUP SET UNITY ADS CONSENT True", log.ToString());
		Assert.False(Shows("ConsentPanel"));
		string missing = null;
		PluginInterface.UnityAdsInstance.NoVideoAvailable += zone => missing = zone;
		PluginInterface.UnityAdsInstance.ShowVideo("coins");
		Assert.Equal("coins", missing);
		// A video the player skipped earns nothing; one watched to the end does.
		string watched = null;
		PluginInterface.UnityAdsInstance.OnVideoWatched += zone => watched = zone;
		PluginInterface.UnityAdsInstance.VideoComplete(UnityEngine.Advertisements.ShowResult.Skipped);
		Assert.Null(watched);
		PluginInterface.UnityAdsInstance.VideoComplete(UnityEngine.Advertisements.ShowResult.Finished);
		Assert.Equal("coins", watched);
	}

	[Fact]
	public void AchievementsCountOverAllRunsButPointsWithinOneRun()
	{
		const string service = Java + "googlegameservices.AVGoogleGameService.getInstance.";
		Home();
		AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.DestroyHelicopters, 2);
		Assert.Contains(service + "incrementAchievement(ACHIEVEMENT_DESTROY_HELICOPTERS_PLACEHOLDER, 2)", log.ToString());
		SaveData.UnlockCharacter(Sku("wolfblue"));
		// Unlocking the same character twice adds progress only once.
		SaveData.UnlockCharacter(Sku("wolfblue"));
		Assert.Equal(1, Count(service + "incrementAchievement(ACHIEVEMENT_UNLOCK_CHARACTERS_PLACEHOLDER, 1)"));
		// Points: 10000 in one run unlock (the service is asked, and refuses while signed out).
		Play();
		Die(6000);
		Do("press ReplayBtn");
		Play();
		Die(6000);
		Assert.Equal(0, Count(service + "isSignedIn()"));
		// 4000 more on top of this run's 6000 reaches 10000, and only then is the sign-in checked.
		AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.GetPoints, 4000);
		Assert.Equal(1, Count(service + "isSignedIn()"));
	}

	// On a device east of UTC too, the plug-in is given seconds since 1970 in UTC.
	[Fact]
	public void TheGiftNotificationIsSetADayAheadOnlyFromTheThirdGift()
	{
		// Tokyo is nine hours ahead of UTC, so a local-time value would be off by 32400 s and fall
		// outside the range checked below.
		Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
		TimeZoneInfo.ClearCachedData();
		Home();
		SaveData.GiftCount = 2;
		Do("app pause");
		// A gift count of 2 sets no notification.
		Assert.DoesNotContain("startNotification", log.ToString());
		SaveData.GiftCount = 3;
		Do("app pause");
		// The first argument of startNotification is read with the invariant culture.
		double when = double.Parse(Regex.Match(log.ToString(), @"startNotification\(([0-9.]+),").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		// It must equal now plus one day in UTC Unix seconds, to within 60 s early or 1 s late.
		Assert.InRange(when - DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds(), -60, 1);
	}

	[Fact]
	public void TheAmazonFlavourBuysThroughAmazonAndIsRefused()
	{
		Start(amazon: true);
		Do("wait 4");
		// The Amazon flavour boots into its own game scene.
		Assert.Equal("GameSceneAmazonOld", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Do("press ConsentNoBtn");
		Do("press CharacterBtn");
		Do("press CharBtn2");
		Do("press BuyCharacterBtn");
		Do("wait 2");
		Assert.Matches("AmazonIapV2.Purchase .* not paid", log.ToString());
		// The purchase was refused, so the character stays locked.
		Assert.False(SaveData.CharacterUnlocked(Sku("lizardgreen")));
		Assert.Contains("GoogleAnalyticsNewPlugin.LogPageView Start Screen", log.ToString());
		Assert.Contains("AdColony.Ads.RequestInterstitialAd YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID: not filled", log.ToString());
	}
}
