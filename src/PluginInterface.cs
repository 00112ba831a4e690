/*
 * Builds the game's bridge to native plugins: static accessors create, on first use, one
 * persistent GameObject per manager for banner and interstitial ads, rewarded video, game
 * services, analytics, billing, notifications and store links, and house adverts. Each manager
 * base class has virtual methods that do nothing or return defaults, and Android subclasses
 * forward each call to a Java singleton fetched in Awake. Configuration comes from a JSON resource
 * named Keys that is parsed lazily and read through slash-separated paths by GetKey and GetArray.
 * The house-advert manager keeps XML and images in a disk cache and refreshes them from a URL
 * taken from the keys. Billing reads the static products list, so that list has to be filled
 * before billing is created.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.IO;
using System.Xml;

/// <summary>
/// Static hub: each accessor stores its manager in a static field, so callers share one instance
/// per manager type for the life of the app.
/// </summary>
public class PluginInterface
{

    /// <summary>
    /// Typed as the base AdMob, but the accessor below only ever stores an AdMobAndroid here.
    /// </summary>
    private static PluginInterface.AdMob admobInstance;
    private static PluginInterface instance;
    /// <summary>
    /// Parsed root of the Keys resource; null until the first GetKey or GetArray call runs
    /// LoadKeys, then kept for the rest of the run.
    /// </summary>
    private static JToken mKeys;
    private static GameServices gameServicesInstance;
    private static GoogleAnalytics googleAnalyticsInstance;
    private static AVHouseAdManager m_HouseAdInstance;
    /// <summary>
    /// Read by Billing in LoadSKUS, in the billing-supported handler and in every purchase
    /// callback, so it must be assigned before BillingInstance.Create runs or those foreach loops
    /// throw NullReferenceException.
    /// </summary>
    public static List<AVIAP> products;
    private static Billing billingInstance;
    private static NativeManager nativeInstance;
    private static UnityAdsManager unityAdsInstance;



    /// <summary>
    /// The name and DontDestroyOnLoad are applied on every access, not only on creation; repeated
    /// calls act on the same object.
    /// </summary>
    public static PluginInterface.AdMob AdmobInstance
    {
        get
        {
            if (admobInstance == null)
            {
                // AddComponent runs AdMobAndroid.Awake at once, so the Java manager exists before
                // this getter returns.
                admobInstance = new UnityEngine.GameObject().AddComponent<AdMobAndroid>();
               
            }
            admobInstance.gameObject.name = "AdMobManager";
            UnityEngine.Object.DontDestroyOnLoad(admobInstance.gameObject);
            return admobInstance;
        }
    }

    /// <summary>
    /// Walks the JSON one segment at a time: "AdMob/AndroidBannerKey" splits to ["AdMob",
    /// "AndroidBannerKey"] and resolves mKeys["AdMob"]["AndroidBannerKey"]. A missing segment
    /// partway along yields a null token, and indexing that null on the next step throws.
    /// </summary>
    public static string GetKey(string path)
    {
        if (mKeys == null) LoadKeys();
        
        char[] splitChars = {'/'};
        string[] splitPath = path.Split(splitChars);
        
        JToken key = mKeys;
        for (int i = 0; i < splitPath.Length; i++) key = key[splitPath[i]];
        
        // The path has to end at a value token such as a string; it is converted to string here.
        return key.Value<string>();
    }

    /// <summary>
    /// Same walk as GetKey, logging each token on the way. The final cast throws
    /// InvalidCastException if the token is an object or value rather than an array, and a missing
    /// last segment returns null.
    /// </summary>
    public static JArray GetArray(string path)
    {
        if (mKeys == null) LoadKeys();

        char[] splitChars = { '/' };
        string[] splitPath = path.Split(splitChars);

        JToken key = mKeys;
        for (int i = 0; i < splitPath.Length; i++)
        {
            key = key[splitPath[i]];
            Debug.Log(key);
        }
        return (JArray)key;
    }

    public static string GetPackageName()
    {
        return GetKey("BaseLibrary/AndroidPackage");
    }
    
    /// <summary>
    /// Resources.Load returns null when no TextAsset named Keys is in a Resources folder, and
    /// reading .text then throws, so every key lookup depends on that asset.
    /// </summary>
    private static void LoadKeys()
    {
        TextAsset keysFile = (TextAsset) Resources.Load("Keys",typeof(TextAsset));
		
        mKeys = Newtonsoft.Json.Linq.JToken.Parse(keysFile.text);			
        Debug.Log(mKeys);
    }


    /// <summary>
    /// The field is typed PluginInterface but is only filled with a PluginInterfaceAndroid, so the
    /// as-cast on return succeeds.
    /// </summary>
    public static PluginInterfaceAndroid Instance
    {
        get
        {
            if (PluginInterface.instance == null)
                PluginInterface.instance = new PluginInterfaceAndroid();
            return PluginInterface.instance as PluginInterfaceAndroid;
        }
    }

    /// <summary>
    /// With GameData.CompileForAmazon the plain base class is used, whose sign-in and leaderboard
    /// methods do nothing or return false. Otherwise the Android subclass talks to the Java
    /// service.
    /// </summary>
    public static GameServices GameServicesInstance
    {
        get
        {
            if (PluginInterface.gameServicesInstance == null)
            {
                if (GameData.CompileForAmazon)
                {
                    PluginInterface.gameServicesInstance = new GameObject().AddComponent<GameServices>();
                }
                else
                {
                    PluginInterface.gameServicesInstance = new GameObject().AddComponent<GameServicesAndroid>();
                }
                PluginInterface.gameServicesInstance.gameObject.name = "gameServicesManager";
                UnityEngine.Object.DontDestroyOnLoad(PluginInterface.gameServicesInstance.gameObject);
                // Runs after AddComponent, so the subclass Awake has already fetched its Java
                // object. Create reads the "GameServices/Leaderboards" array from the keys.
                PluginInterface.gameServicesInstance.Create();
            }
            return PluginInterface.gameServicesInstance;
        }
    }


    /// <summary>
    /// Picks the analytics back end by the build flag once, then renames and persists the object on
    /// every access.
    /// </summary>
    public static GoogleAnalytics GoogleAnalyticsInstance
    {
        get
        {
            if (PluginInterface.googleAnalyticsInstance == null)
            {
                if (!GameData.CompileForAmazon)
                {
                    PluginInterface.googleAnalyticsInstance = new GameObject().AddComponent<GoogleAnalyticsAndroid>();
                }
                else
                {
                    PluginInterface.googleAnalyticsInstance = new GameObject().AddComponent<GoogleAnalyticsAmazon>();
               
                }
            }
            PluginInterface.googleAnalyticsInstance.gameObject.name = "googleAnalyticsManager";
            UnityEngine.Object.DontDestroyOnLoad(PluginInterface.googleAnalyticsInstance.gameObject);
            return PluginInterface.googleAnalyticsInstance;
        }
    }

    /// <summary>
    /// Only creates the component; nothing is loaded until a caller runs GetXMLFromServer.
    /// </summary>
    public static AVHouseAdManager HouseAdInstance
    {
        get
        {
            if (PluginInterface.m_HouseAdInstance == null)
            {
                PluginInterface.m_HouseAdInstance = new GameObject().AddComponent<AVHouseAdManager>();
                PluginInterface.m_HouseAdInstance.gameObject.name = "AVHouseAdManager";
                UnityEngine.Object.DontDestroyOnLoad(PluginInterface.m_HouseAdInstance.gameObject);
            }
            return PluginInterface.m_HouseAdInstance;
        }
    }

    /// <summary>
    /// AddComponent runs Billing.OnEnable, which subscribes to the OpenIAB events. Create, which
    /// maps SKUs and initialises OpenIAB, is left to the caller and must follow assignment of
    /// products.
    /// </summary>
    public static Billing BillingInstance
    {
        get
        {
            if (PluginInterface.billingInstance == null)
            {
                PluginInterface.billingInstance = new GameObject().AddComponent<Billing>();
            }
            PluginInterface.billingInstance.gameObject.name = "BillingManager";
            UnityEngine.Object.DontDestroyOnLoad(PluginInterface.billingInstance.gameObject);
            return PluginInterface.billingInstance;
        }
    }

    /// <summary>
    /// Creates the Android native manager whatever the build flag.
    /// </summary>
    public static NativeManager NativeInstance
    {
        get
        {
            if (PluginInterface.nativeInstance == null)
            {
                PluginInterface.nativeInstance = new GameObject().AddComponent<NativeManagerAndroid>();
                PluginInterface.nativeInstance.gameObject.name = "AVNativeManager";
                UnityEngine.Object.DontDestroyOnLoad(PluginInterface.nativeInstance.gameObject);
            }
            return PluginInterface.nativeInstance;
        }
    }

    public static UnityAdsManager UnityAdsInstance
    {
        get
        {
            if (PluginInterface.unityAdsInstance == null)
            {
                PluginInterface.unityAdsInstance = new GameObject().AddComponent<UnityAdsManager>();
                // Create reads the current consent and the "UnityAds/AndroidKey" entry and
                // initialises Unity Ads once, on the first access.
                PluginInterface.unityAdsInstance.Create();
            }
            PluginInterface.unityAdsInstance.gameObject.name = "AVUnityManager";
            UnityEngine.Object.DontDestroyOnLoad(PluginInterface.unityAdsInstance.gameObject);
            return PluginInterface.unityAdsInstance;
        }
    }

    /// <summary>
    /// Base advert API: every platform call is a no-op, and the queries return 0 height or false
    /// readiness, so an instance of this class alone shows nothing.
    /// </summary>
    public class AdMob : MonoBehaviour
    {
        protected bool m_ShowingAdvert;
        /// <summary>
        /// BottomCenter is 0x12, which is Bottom (0x2) combined with Center (0x10).
        /// </summary>
        protected AVAdPositionConfiguration m_BannerConfig = AVAdPositionConfiguration.eAdConfigBottomCenter;

        /// <summary>
        /// Goes through the static accessor rather than this, so it drives the shared AdMobAndroid
        /// singleton. It needs three AdMob entries in the keys, and the application ID is set
        /// before the banner and interstitial are created.
        /// </summary>
        public void Create()
        {
            Debug.Log("MENU SETUP CREATE ADMOB");
            PluginInterface.AdmobInstance.SetApplicationID(PluginInterface.GetKey("AdMob/AndroidApplicationKey"));
            PluginInterface.AdmobInstance.CreateBanner(PluginInterface.GetKey("AdMob/AndroidBannerKey"));
            PluginInterface.AdmobInstance.CreateInterstitial(PluginInterface.GetKey("AdMob/AndroidInterstitialKey"));
        }

        public virtual void SetApplicationID(string key)
        {
        }

        public virtual void SetConsent(bool consent)
        {
        }

        public virtual void CreateBanner(string key)
        {
        }

        /// <summary>
        /// Stores the position before showing, so an override of ShowBanner can read
        /// m_BannerConfig.
        /// </summary>
        public virtual void ShowBannerWithConfiguration(AVAdPositionConfiguration config)
        {
            this.SetBannerConfiguration(config);
            this.ShowBanner();
        }

        public virtual void SetBannerConfiguration(AVAdPositionConfiguration config)
        {
            this.m_BannerConfig = config;
        }

        public virtual void ShowBanner()
        {
        }

        public virtual void HideBanner()
        {
        }

        public virtual float GetBannerHeight()
        {
            return 0.0f;
        }

        public bool IsAdvertShowing()
        {
            return this.m_ShowingAdvert;
        }

        public virtual void CreateInterstitial(string key)
        {
        }

        public virtual bool IsInterstitialReady()
        {
            return false;
        }

        public virtual void ShowIntersitial()
        {
        }

        public virtual void RefreshBanner()
        {
        }

        public virtual void CreateInterstitial2(string key)
        {
        }

        public virtual bool IsInterstitial2Ready()
        {
            return false;
        }

        public virtual void ShowIntersitial2()
        {
        }

    }

    /// <summary>
    /// Android advert bridge: each override forwards to a method of the Java manager singleton by
    /// name.
    /// </summary>
    public class AdMobAndroid : AdMob
    {
        private AndroidJavaObject adMobJava;

        /// <summary>
        /// Fetches the current Unity activity and hands it to the Java class's static getInstance;
        /// every other override uses adMobJava, so they only work after this has run.
        /// </summary>
        private void Awake()
        {
            Debug.Log("AV admob awake");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass adMobClass = new AndroidJavaClass("com.torriro.unityplugins.admob.AdMobManager");
            this.adMobJava = adMobClass.CallStatic<AndroidJavaObject>("getInstance", new AndroidJavaObject[1]
      {
        currentActivity
      });
        }

        public override void SetApplicationID(string key)
        {
            this.adMobJava.Call("setApplicationID", key);
        }

        public override void CreateBanner(string key)
        {
            // Requests the smart-banner size together with the ad unit key.
            this.adMobJava.Call("setBannerKeyAndInitialize", key, "SMART_BANNER");
        }

        public override void SetConsent(bool consent)
        {
            this.adMobJava.Call("setConsent", consent);
        }

        public override void CreateInterstitial(string key)
        {
            this.adMobJava.Call("setInterstitialKeyAndInitialize", key);
        }

        public override void ShowIntersitial()
        {
            this.adMobJava.Call("showInterstitial");
        }

        public override void ShowBanner()
        {
            this.adMobJava.Call("showBanner");
        }

        public override void HideBanner()
        {
            this.adMobJava.Call("hideBanner");
        }

        /// <summary>
        /// The Java side returns an int, which is widened to the float the base signature declares.
        /// </summary>
        public override float GetBannerHeight()
        {
            return this.adMobJava.Call<int>("getBannerHeight");
        }

        /// <summary>
        /// The second interstitial is left empty on Android, and IsInterstitial2Ready keeps the
        /// base false.
        /// </summary>
        public override void CreateInterstitial2(string key)
        {
        }

        public override void ShowIntersitial2()
        {
        }

    }

    /// <summary>
    /// Base game-services API: holds the leaderboard list loaded from the keys, while every
    /// platform call does nothing or returns false.
    /// </summary>
    public class GameServices : MonoBehaviour
    {
        /// <summary>
        /// Appended to by LoadLeaderboards, so each further Create call adds the same entries
        /// again.
        /// </summary>
        public List<AVLeaderboardID> leaderBoardList = new List<AVLeaderboardID>();

        public void Create()
        {
            this.LoadLeaderboards();
        }

        public virtual void OnStart()
        {
        }

        public virtual void SignIn()
        {
        }

        public virtual void SignOut()
        {
        }

        public virtual bool IsSignedIn()
        {
            return false;
        }

        public virtual void IncrementAchievement(AVAchievementID id, int value)
        {
        }

        public virtual bool UnlockAchievement(AVAchievementID id)
        {
            return false;
        }

        public virtual void ShowAchievements()
        {
        }

        public virtual void ShowLeaderboard(AVLeaderboardID id)
        {
        }

        public virtual void UpdateLeaderboard(AVLeaderboardID id, float score)
        {
        }

        public virtual void ShowLeaderboards()
        {
        }

        /// <summary>
        /// Each array element is read as an object; a missing Name, AndroidID, iOSID or AmazonID
        /// property casts to a null string rather than throwing.
        /// </summary>
        public void LoadLeaderboards()
        {
            JArray leaderboardsList = PluginInterface.GetArray("GameServices/Leaderboards");
            foreach (var item in leaderboardsList.Children())
            {
                
                var name = (string)item["Name"];
                var androidID = (string)item["AndroidID"];
                var iosID = (string)item["iOSID"];
                var amazonID = (string)item["AmazonID"];
                Debug.Log("LB = " + name);
                leaderBoardList.Add(new AVLeaderboardID(){
                    Name = name,
                    AndroidID = androidID,
                    iOSID = iosID,
                    AmazonID = amazonID
                });
            }
        }
        
    }

    /// <summary>
    /// Android game services: sign-in state is read from the Java side on every call.
    /// </summary>
    private class GameServicesAndroid : GameServices
    {
        private AndroidJavaObject gameServicesJava;

        /// <summary>
        /// Gets the current activity and the Java service singleton; every override below depends
        /// on gameServicesJava being set here.
        /// </summary>
        private void Awake()
        {
            Debug.Log("AV game services awake");
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var gameServiceClass = new AndroidJavaClass("com.torriro.unityplugins.googlegameservices.AVGoogleGameService");
            this.gameServicesJava = gameServiceClass.CallStatic<AndroidJavaObject>("getInstance", currentActivity);
        }

        public override void OnStart()
        {
        }

        public override void SignIn()
        {
            this.gameServicesJava.Call("signIn");
        }

        /// <summary>
        /// Unlike the unlock, show and update methods, this one is sent without checking sign-in
        /// first.
        /// </summary>
        public override void IncrementAchievement(AVAchievementID id, int value)
        {
            this.gameServicesJava.Call("incrementAchievement", id.AndroidID, value);
        }

        private void SignInComplete(string success)
        {
        }

        public override void SignOut()
        {
            this.gameServicesJava.Call("signOut");
        }

        public override bool IsSignedIn()
        {
            return this.gameServicesJava.Call<bool>("isSignedIn");
        }

        /// <summary>
        /// Each guard makes a Java isSignedIn call; when signed out the request is dropped without
        /// a message.
        /// </summary>
        public override void ShowAchievements()
        {
            if (!this.IsSignedIn())
                return;
            this.gameServicesJava.Call("showAchievements");
        }

        public override void ShowLeaderboards()
        {
            if (!this.IsSignedIn())
                return;
            this.gameServicesJava.Call("showLeaderboards");
        }

        public override void ShowLeaderboard(AVLeaderboardID id)
        {
            if (!this.IsSignedIn())
                return;
            this.gameServicesJava.Call("showLeaderboard", id.AndroidID);
        }

        /// <summary>
        /// Returns true once the Java call has been made; it does not report whether the unlock
        /// later succeeds.
        /// </summary>
        public override bool UnlockAchievement(AVAchievementID id)
        {
            if (!this.IsSignedIn())
                return false;
            this.gameServicesJava.Call("unlockAchievement", id.AndroidID);
            return true;
        }

        public override void UpdateLeaderboard(AVLeaderboardID id, float score)
        {
            if (!this.IsSignedIn())
                return;
            // Sends the Android leaderboard ID and the float score unchanged.
            this.gameServicesJava.Call("updateLeaderboard", id.AndroidID, score);
        }

    }

    /// <summary>
    /// Base analytics API with no-op logging, used directly only through the subclasses below.
    /// </summary>
    public class GoogleAnalytics : MonoBehaviour
    {

        public void Create()
        {
            if (!GameData.CompileForAmazon)
                PluginInterface.AdmobInstance.SetApplicationID(PluginInterface.GetKey("AdMob/AndroidApplicationKey"));
        }

        /// <summary>
        /// The default of 0 for opt_value comes from this declaration; the overrides declare none,
        /// so calls made through a GoogleAnalytics reference, such as the accessor's, get 0 when it
        /// is left out.
        /// </summary>
        public virtual void LogEvent(string category, string action, string opt_label, long opt_value = 0)
        {
        }

        public virtual void LogPageView(string page)
        {
        }

        public virtual void Dispatch()
        {
        }

    }

    /// <summary>
    /// Analytics variant for the Amazon build: events and page views go to
    /// GoogleAnalyticsNewPlugin.Instance, and Dispatch does nothing.
    /// </summary>
    public class GoogleAnalyticsAmazon : GoogleAnalytics
    {
        private AndroidJavaObject googleAnalyticsJava;

        private void Awake()
        {
        }

        public override void LogEvent(string category, string action, string opt_label, long opt_value)
        {
            GoogleAnalyticsNewPlugin.Instance.LogEvent(category, action, opt_label, opt_value);
        }

        public override void LogPageView(string page)
        {
            GoogleAnalyticsNewPlugin.Instance.LogPageView(page);
        }

        public override void Dispatch()
        {
            
        }
    }

    /// <summary>
    /// Android analytics: calls go to a Java manager created with the
    /// "GoogleAnalytics/AndroidAnalyticsKey" tracking key.
    /// </summary>
    public class GoogleAnalyticsAndroid : GoogleAnalytics
    {
        private AndroidJavaObject googleAnalyticsJava;

        /// <summary>
        /// Runs inside AddComponent, so GetKey here loads Keys if no other lookup has done so yet.
        /// </summary>
        private void Awake()
        {
            Debug.Log("AV google analytics awake");
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var googleAnalyticsClass = new AndroidJavaClass("com.torriro.unityplugins.googleanalytics.GoogleAnalyticsManager");
            this.googleAnalyticsJava = googleAnalyticsClass.CallStatic<AndroidJavaObject>("getInstance", currentActivity, PluginInterface.GetKey("GoogleAnalytics/AndroidAnalyticsKey"));
        }

        public override void LogEvent(string category, string action, string opt_label, long opt_value)
        {
            this.googleAnalyticsJava.Call("logEvent", category, action, opt_label, opt_value);
        }

        public override void LogPageView(string page)
        {
            this.googleAnalyticsJava.Call("logPageView", page);
        }

        public override void Dispatch()
        {
            this.googleAnalyticsJava.Call("dispatch");
        }

    }

    /// <summary>
    /// House adverts: GetXMLFromServer first loads cached XML and images from persistent storage,
    /// then may download fresh XML. ParseXmlFile merges ad elements into m_AdvertList, Update
    /// fetches missing images one at a time, and slot lookups build and cache AVHouseAdSlot objects
    /// by name.
    /// </summary>
    public class AVHouseAdManager : MonoBehaviour
    {
        /// <summary>
        /// Invoked at the end of each XML download attempt, including one that failed and left the
        /// old data in place.
        /// </summary>
        public System.Action OnAdsFetched;
        /// <summary>
        /// Raised with no arguments once advert data has been read from cache or from the network.
        /// </summary>
        public event EventAdData advertDataUpdated;
        /// <summary>
        /// Raised with the advert's slotId when an image has been taken from cache or downloaded.
        /// </summary>
        public event EventAdImage advertImageDownloaded;

        protected virtual void AdvertDataUpdated()
        {
            if (this.advertDataUpdated != null)
                this.advertDataUpdated();
        }

        protected virtual void AdvertImageDownloaded(string slotId)
        {
            if (this.advertImageDownloaded == null)
                return;
            this.advertImageDownloaded(slotId);
        }

        /// <summary>
        /// Raw XML text; it starts empty, and an empty value means no advert data is available.
        /// </summary>
        private string m_XmlSrc = string.Empty;
        /// <summary>
        /// Null until the first ad element is parsed; Update and the lookups test for null before
        /// use.
        /// </summary>
        private List<AVHouseAd> m_AdvertList;
        /// <summary>
        /// While set, Update starts no image downloads and further server downloads are ignored.
        /// </summary>
        private bool m_IsDownloadingNewXML;
        /// <summary>
        /// Limits image downloads to one at a time; set before the first yield of
        /// DownloadImageForAdvert and cleared at its end.
        /// </summary>
        private bool m_IsDownloadingImage;
        /// <summary>
        /// Cached XML older than this many minutes is refreshed from the server.
        /// </summary>
        private const int MINUTES_BEFORE_XML_REFRESH = 60;
        /// <summary>
        /// Filled lazily as persistentDataPath/HouseAds/; holds the XML cache and the PNG images.
        /// </summary>
        private string cachePath;
        private AVHouseAd m_CurrentAdvert;
        private AVHouseAd m_CurrentFullscreenAdvert;
        /// <summary>
        /// Slots already built, keyed by Name; cleared after each XML download so that they are
        /// rebuilt from the new list.
        /// </summary>
        private List<AVHouseAdSlot> m_AdSlots;
        /// <summary>
        /// Set by LoadXmlFromCache; DownloadXML writes to this path, so the cache load has to run
        /// before any download, as GetXMLFromServer ensures.
        /// </summary>
        private string xmlCacheFilePath;

        /// <summary>
        /// The cache is read first so cached ads are ready at once. A download starts when forced,
        /// or when the data is stale and the platform URL is non-empty; the URL is only looked up
        /// when an update is needed.
        /// </summary>
        public void GetXMLFromServer(bool force)
        {
            this.LoadXmlFromCache();

            if (force || (this.RequiresXmlUpdate() && HouseAdUrls.GetUrlForCurrentPlatform() != string.Empty))	
                this.StartCoroutine(this.DownloadXmlFromServer());
        }

        /// <summary>
        /// A missing cache file leaves m_XmlSrc as it was, empty on the first call, and returns
        /// after logging. Otherwise the XML is parsed, listeners are told, and each ad's image is
        /// looked for as slotId plus updateTime plus ".png", so slot "menu" at updateTime 42 reads
        /// "menu42.png".
        /// </summary>
        private void LoadXmlFromCache()
        {
            if (this.cachePath == null) this.cachePath = Path.Combine(Application.persistentDataPath, "HouseAds/");
            this.xmlCacheFilePath = Path.Combine(this.cachePath, "advertCache.xml");
            if (File.Exists(this.xmlCacheFilePath)) this.m_XmlSrc = File.ReadAllText(this.xmlCacheFilePath);
            if (this.m_XmlSrc == string.Empty)
            {
                Debug.Log("AVHouseAdManager: XML Cache Not Found.");
                return;
            }

            this.ParseXmlFile();
            this.AdvertDataUpdated();

            if (cachePath == null) this.cachePath = Path.Combine(Application.persistentDataPath, "HouseAds/");
            for (int i = 0; this.m_AdvertList != null && i < this.m_AdvertList.Count; i++)
            {
                AVHouseAd ad = this.m_AdvertList[i];
                string name = ad.slotId + ad.updateTime + ".png";
                string path = Path.Combine(this.cachePath, name);
                ad.image = this.GetLocalImage(path);

                // Raised for each ad, even one whose cached image was missing and is still null.
                this.AdvertImageDownloaded(ad.slotId);
            }
        }

        /// <summary>
        /// Decides whether to download: no stored timestamp means never downloaded, so true. The
        /// timestamp written by DownloadXML is parsed back, and 90 minutes since it gives 90 &gt;=
        /// 60, so true, while 30 minutes gives false.
        /// </summary>
        private bool RequiresXmlUpdate()
        {
            string lastUpdateTimestamp = PlayerPrefs.GetString("TimeOfLastAdvertUpdate");
            if (lastUpdateTimestamp == string.Empty) return true;
            if (this.m_XmlSrc == null) return true;
            DateTime time = DateTime.Parse(lastUpdateTimestamp);
            if ((DateTime.Now - time).TotalMinutes >= MINUTES_BEFORE_XML_REFRESH) return true;
            return false;
        }

        /// <summary>
        /// Runs each frame when nothing is downloading; it starts one download for the first active
        /// ad that has no image. A failed download leaves the image null, so that ad is chosen
        /// again on a later frame, and inactive ads are never fetched here.
        /// </summary>
        private void Update()
        {
            if (this.m_IsDownloadingNewXML || this.m_IsDownloadingImage || this.m_AdvertList == null)
                return;

            for (int i = 0; i < this.m_AdvertList.Count; i++)
            {
                if (this.m_AdvertList[i].active && this.m_AdvertList[i].image == null)
                {
                    this.StartCoroutine(this.DownloadImageForAdvert(this.m_AdvertList[i]));
                    break;
                }
            }
        }

        /// <summary>
        /// Finds or builds the slot for this name and returns whatever that slot's GetNextAdvert
        /// yields.
        /// </summary>
        public AVHouseAd GetAdFromSlot(string slot)
        {
            AVHouseAdSlot avHouseAdSlot = this.GetAdsWithSlotID(slot);
            
            return avHouseAdSlot.GetNextAdvert();
        }

        /// <summary>
        /// A cached slot with the same name is returned as is. A new slot takes every ad whose
        /// slotId contains the name as a substring, so "menu" also matches "mainmenu". A slot built
        /// while m_AdvertList is still null is cached empty until the next XML download clears
        /// m_AdSlots.
        /// </summary>
        private AVHouseAdSlot GetAdsWithSlotID(string slot)
        {
            AVHouseAdSlot avHouseAdSlot = new AVHouseAdSlot();
            avHouseAdSlot.Name = slot;
            if (this.m_AdSlots == null) this.m_AdSlots = new List<AVHouseAdSlot>();
            if (this.m_AdSlots != null)
            {
                foreach (AVHouseAdSlot existingSlot in this.m_AdSlots)
                {
                    if (existingSlot.Name == slot)
                    {
                        return existingSlot;
                    }
                }

                if (this.m_AdvertList != null)
                {
                    foreach (AVHouseAd avHouseAd in this.m_AdvertList)
                    {
                        if (avHouseAd.slotId.Contains(slot))
                        {
                            // Case-insensitive fallback rule: asking for "menu" skips
                            // "menuFallBack", while asking for "menuFallBack" keeps matching
                            // fallback ads.
                            if (slot.ToLower().Contains("FallBack".ToLower()) ||
                                !avHouseAd.slotId.ToLower().Contains("FallBack".ToLower()))
                            {
                                Debug.Log("AV " +  avHouseAd.defaultAd + " @ " + slot + " " + avHouseAd.slotId);
                                if (avHouseAd.defaultAd)
                                {
                                    // Each default ad overwrites the last one, so the last
                                    // matching default in list order wins.
                                    avHouseAdSlot.DefaultAdvert = avHouseAd;
                                }
                                else avHouseAdSlot.AddAdvert(avHouseAd);
                            }
                        }
                    }
                }
                
                avHouseAdSlot.Reverse();
                this.m_AdSlots.Add(avHouseAdSlot);
            }
            else
            {
                this.m_AdSlots = new List<AVHouseAdSlot>();
            }
            return avHouseAdSlot;
        }

        public AVHouseAd GetAdvertAtSlot(string slot)
        {
            return this.GetAdvertAtSlot(slot, false);
        }

        /// <summary>
        /// Only the first ad whose slotId contains the name is considered: if its image is still
        /// null and allowNullImage is false, null is returned even when a later match has an image.
        /// </summary>
        public AVHouseAd GetAdvertAtSlot(string slot, bool allowNullImage)
        {
            if (this.m_AdvertList != null)
            {
                foreach (AVHouseAd advert in this.m_AdvertList)
                {
                    if (advert.slotId.Contains(slot))
                    {
                        if (!allowNullImage && advert.image == null)
                        {
                            Debug.Log("AVHouseAdManager: AVHouseAd slot found for id '" + slot +
                                                "' but no image has downloaded yet.");
                            return null;
                        }
                        return advert;
                    }
                }
                Debug.Log("AVHouseManager: Failed to find a matching AVHouseAd slot for Id '" + slot + "'.");
            }
            return null;
        }

        /// <summary>
        /// The guard makes repeat or overlapping calls harmless. Because the file name includes
        /// updateTime, an ad whose updateTime changed looks for a new file and downloads it again
        /// instead of reusing the old image.
        /// </summary>
        private IEnumerator DownloadImageForAdvert(AVHouseAd advert)
        {
            if (this.m_IsDownloadingImage || !advert.active || advert.image != null)
                yield break;
            this.m_IsDownloadingImage = true;
            string name = advert.slotId + advert.updateTime + ".png";

            if (this.cachePath == null) this.cachePath = Path.Combine(Application.persistentDataPath, "HouseAds/");
            string path = Path.Combine(this.cachePath, name);
            advert.image = this.GetLocalImage(path);

            // Waits for the nested download, so the flag stays set until the network fetch and the
            // disk write are finished.
            if (advert.image == null)
                yield return this.StartCoroutine(this.DownloadImageToAdvert(advert, path));
            this.m_IsDownloadingImage = false;
        }

        /// <summary>
        /// LoadImage resizes the 1x1 texture to the file's size; a file that does not decode to
        /// more than 20 pixels in both width and height is logged and null is returned, which
        /// triggers a download.
        /// </summary>
        private Texture2D GetLocalImage(string path)
        {
            if (File.Exists(path))
            {
                byte[] data = File.ReadAllBytes(path);
                Texture2D texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                texture2D.LoadImage(data);
                if (texture2D != null && texture2D.width > 20 &&
                    texture2D.height > 20)
                {
                    return texture2D;
                }
                Debug.LogError("AVHouseAdManager.GetLocalImage() - Error loading image: " + path);
            }

            return null;
        }

        /// <summary>
        /// On a network error the advert keeps a null image and nothing is written. On success the
        /// texture is re-encoded as PNG into the cache folder under savePath, then listeners are
        /// told.
        /// </summary>
        private IEnumerator DownloadImageToAdvert(AVHouseAd advert, string savePath)
        {
            WWW wwwImage = new WWW(advert.imageURL);
            yield return wwwImage;

            if (wwwImage.error != null)
            {
                Debug.LogError("Image Download error: " + wwwImage.error);

            }
            else
            {
                Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                wwwImage.LoadImageIntoTexture(texture);
                advert.image = texture;
                // Creates the folder if it is missing, since the first image may be saved before
                // any XML has been cached.
                Directory.CreateDirectory(this.cachePath);
                FileStream fileStream = new FileStream(savePath, FileMode.Create);
                BinaryWriter binaryWriter = new BinaryWriter(fileStream);
                binaryWriter.Write(advert.image.EncodeToPNG());
                binaryWriter.Close();
                fileStream.Close();
                this.AdvertImageDownloaded(advert.slotId);
            }

            // Runs for success and error alike, releasing the request before forcing a garbage
            // collection.
            wwwImage.Dispose();
            wwwImage = null;
            GC.Collect();
        }

        /// <summary>
        /// Waits two seconds, downloads, then parses only non-empty text. After a failed download
        /// m_XmlSrc still holds the cached text, which is parsed again, and ParseXmlFile's merging
        /// keeps that from adding duplicates.
        /// </summary>
        private IEnumerator DownloadXmlFromServer()
        {
            if (!this.m_IsDownloadingNewXML)
            {
                this.m_IsDownloadingNewXML = true;
                yield return new WaitForSeconds(2f);
                Debug.Log("HouseAdUrls.GetUrlForCurrentPlatform() = " + HouseAdUrls.GetUrlForCurrentPlatform());
                yield return this.StartCoroutine(this.DownloadXML(HouseAdUrls.GetUrlForCurrentPlatform() + "/true"));
                Debug.Log("XML = " + this.m_XmlSrc);
                if (this.m_XmlSrc != string.Empty)
                {
                    this.ParseXmlFile();
                }
                else
                {
                    Debug.LogError("Advert XML source was empty! From link: " + HouseAdUrls.GetUrlForCurrentPlatform() + "/true");
                }

                // Dropping the built slots makes the next GetAdFromSlot rebuild them against the
                // updated advert list.
                if (this.m_AdSlots != null)
                {
                    this.m_AdSlots.Clear();
                }
                else
                {
                    this.m_AdSlots = new List<AVHouseAdSlot>();
                }

                this.m_IsDownloadingNewXML = false;

                if (OnAdsFetched != null)
                    OnAdsFetched();
            }
        }

        /// <summary>
        /// Merges ad elements into m_AdvertList by slotId. With "a" at updateTime 5 in the list,
        /// "a" at 6 replaces it with a new object whose image is null, so it is fetched again; "a"
        /// at 5 keeps the old entry and its image; an unknown "b" is appended. Entries missing from
        /// the new XML stay in the list.
        /// </summary>
        private void ParseXmlFile()
        {
            StringReader input = new StringReader(this.m_XmlSrc);
            XmlReader reader = XmlReader.Create(input);
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "container")
                    {
                        if (reader.GetAttribute("slotid") == "showingHouseAds")
                        {
                        }
                    }

                    if (reader.Name == "ad")
                    {
                        AVHouseAd currentNode = this.GetAdFromCurrentNode(reader);
                        bool alreadyListed = false;
                        if (this.m_AdvertList == null)
                            this.m_AdvertList = new List<AVHouseAd>();
                        for (int index = 0; index < this.m_AdvertList.Count; ++index)
                        {
                            if (this.m_AdvertList[index].slotId == currentNode.slotId)
                            {
                                alreadyListed = true;
                                if (this.m_AdvertList[index].updateTime != currentNode.updateTime)
                                {
                                    this.m_AdvertList[index] = currentNode;
                                    // Setting index to Count ends the scan after a replacement.
                                    index = this.m_AdvertList.Count;
                                }
                            }
                        }

                        if (!alreadyListed)
                            this.m_AdvertList.Add(currentNode);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one advert from the current element's attributes. updatetime goes through
        /// int.Parse, so a non-integer value throws FormatException. x and y use the invariant
        /// culture, so "1.5" parses the same on every device locale. hd must be exactly "true" and
        /// active exactly "1", and anything else leaves them false.
        /// </summary>
        private AVHouseAd GetAdFromCurrentNode(XmlReader reader)
        {
            AVHouseAd avHouseAd = new AVHouseAd();
            string updateTime = reader.GetAttribute("updatetime");
            if (!string.IsNullOrEmpty(updateTime))
                avHouseAd.updateTime = int.Parse(updateTime);
            avHouseAd.slotId = reader.GetAttribute("slotid");
            avHouseAd.adURL = reader.GetAttribute("adurl");
            avHouseAd.imageURL = reader.GetAttribute("imgurl");
            if (reader.GetAttribute("hd") == "true")
                avHouseAd.HD = true;
            string x = reader.GetAttribute("x");
            if (!string.IsNullOrEmpty(x))
                avHouseAd.x = float.Parse(x, System.Globalization.CultureInfo.InvariantCulture);
            string y = reader.GetAttribute("y");
            if (!string.IsNullOrEmpty(y))
                avHouseAd.y = float.Parse(y, System.Globalization.CultureInfo.InvariantCulture);
            if (reader.GetAttribute("active") == "1")
            {
                avHouseAd.active = true;
            }

            return avHouseAd;
        }

        /// <summary>
        /// The caller appends "/true" to the platform URL, so "/true" here means the base URL was
        /// empty, and it is rejected like an empty string.
        /// </summary>
        private IEnumerator DownloadXML(string xmlURL)
        {
            if (xmlURL != string.Empty && xmlURL != "/true")
            {
                WWW wwwXml = new WWW(xmlURL);
                yield return wwwXml;

                if (wwwXml.error != null)
                {
                    Debug.LogError("Xml Download Error(" + xmlURL + "): " + wwwXml.error);
                }
                else
                {
                    // The response bytes are decoded as UTF-8 before being cached.
                    this.m_XmlSrc = System.Text.Encoding.UTF8.GetString(wwwXml.bytes, 0, wwwXml.bytes.Length);
                    // This timestamp is what RequiresXmlUpdate later parses to judge staleness.
                    PlayerPrefs.SetString("TimeOfLastAdvertUpdate", DateTime.Now.ToString());
                    PlayerPrefs.Save();
                    Debug.Log("AVHouseAdManager xml = " + this.m_XmlSrc);
                    // A copy of the XML is also kept in PlayerPrefs, apart from the file cache.
                    PlayerPrefs.SetString("HOUSEADXML", this.m_XmlSrc);
                    Directory.CreateDirectory(this.cachePath);
                    File.WriteAllText(this.xmlCacheFilePath, this.m_XmlSrc);
                    // Listeners run here, before DownloadXmlFromServer parses the new text into
                    // m_AdvertList.
                    AdvertDataUpdated();
                }
            }
            else
            {
                Debug.LogError("AVHouseAdManager: Xml download string was empty");
            }
        }

        /// <summary>
        /// Chooses the link entry from the keys by the build flag, so both "HouseAds/AmazonLink"
        /// and "HouseAds/AndroidLink" are needed only for their own builds.
        /// </summary>
        public class HouseAdUrls
        {
            public static string GetUrlForCurrentPlatform()
            {
                if (GameData.CompileForAmazon) return PluginInterface.GetKey("HouseAds/AmazonLink");
                else return PluginInterface.GetKey("HouseAds/AndroidLink");
            }
        }
    }

    /// <summary>
    /// One in-app product: name is the OpenIAB product ID that LoadSKUS maps to each store SKU, and
    /// the purchased flag is kept in PlayerPrefs under the Android SKU.
    /// </summary>
    [Serializable]
    public class AVIAP
    {
        public string name;
        public string displayName;
        public string androidSKU;
        public string iOSSKU;
        public string amazonSKU;
        public string amazonUGSKU;
        public System.Action onPurchase;

        public bool consumable;

        public string price;

        /// <summary>
        /// Runs the reward callback first, then records a global purchase flag and a per-product
        /// flag; SKU "coins" gives the key "AVPurchasecoins".
        /// </summary>
        public void Purchase()
        {
            this.onPurchase();
            PlayerPrefs.SetInt("AVMadePurchase", 1);
            PlayerPrefs.SetInt("AVPurchase" + this.androidSKU, 1);
        }

        /// <summary>
        /// Products that share an androidSKU share this flag.
        /// </summary>
        public bool HasBeenPurchased()
        {
            return PlayerPrefs.GetInt("AVPurchase" + this.androidSKU, 0) == 1;
        }
    }

    /// <summary>
    /// Billing through OpenIAB. OnEnable subscribes, Create maps SKUs and initialises, the
    /// billing-supported event marks it ready and queries the inventory, and purchase and consume
    /// events run each product's onPurchase.
    /// </summary>
    public class Billing : MonoBehaviour
    {
        /// <summary>
        /// Set only by the billing-supported event; until then restore and non-Amazon purchases are
        /// refused.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// SKU mapping has to happen before OpenIAB.init, so LoadSKUS runs first.
        /// </summary>
        public void Create()
        {
            LoadSKUS();
            LoadOptions();
            Debug.Log("AV IAP Create");
        }

        public void RestorePurchases()
        {
            if (!this.isInitialized)
                return;
            OnePF.OpenIAB.restoreTransactions();
        }

        /// <summary>
        /// Outside the Amazon build the request uses product.name, which OpenIAB resolves to the
        /// store SKU, and is only logged and dropped before initialisation. The Amazon path sends
        /// amazonSKU to AmazonPurchaser without checking isInitialized.
        /// </summary>
        public void RequestPurchase(AVIAP product)
        {

            if (!GameData.CompileForAmazon)
            {
                if (this.isInitialized)
                {
                    Debug.Log("AV IAP Request purchase:" + product.name);
                    OnePF.OpenIAB.purchaseProduct(product.name, string.Empty);
                }
                else
                {
                    Debug.Log("AV IAP no inited");
                }
            }
            else
            {
                AmazonPurchaser.Instance.Purchase(product.amazonSKU);
            }

        }

        private void OnApplicationPause(bool p)
        {
        }

        /// <summary>
        /// Runs inside AddComponent, so the handlers are attached before Create calls OpenIAB.init
        /// and no early event is missed.
        /// </summary>
        private void OnEnable()
        {
            Debug.Log("AV IAP Enable");
            OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;
            OpenIABEventManager.transactionRestoredEvent += OnRestoreEvent;
        }

        private void OnDisable()
        {
            Debug.Log("AV IAP Disable");
            OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;    
        }

        /// <summary>
        /// Inventory checks time out after 20 s and store discovery after 10 s. Only the Google
        /// store is offered, purchases are verified with the "Billing/AndroidStoreKey" public key,
        /// and the installer store is tried before the best fit.
        /// </summary>
        private void LoadOptions()
        {
            var opt = new OnePF.Options();
            opt.checkInventoryTimeoutMs = 20000;
            opt.discoveryTimeoutMs = 10000;
            opt.checkInventory = false;
            opt.verifyMode = OnePF.OptionsVerifyMode.VERIFY_EVERYTHING;
            opt.prefferedStoreNames = new[] {OnePF.OpenIAB_Android.STORE_GOOGLE};
            opt.availableStoreNames = new[] {OnePF.OpenIAB_Android.STORE_GOOGLE};
            opt.storeKeys.Add(OnePF.OpenIAB_Android.STORE_GOOGLE, PluginInterface.GetKey("Billing/AndroidStoreKey"));
            opt.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;
            OnePF.OpenIAB.init(opt);
            Debug.Log("AV IAP LoadOptions");
        }

        /// <summary>
        /// Each non-null SKU field maps product.name to that store's SKU; a null field leaves the
        /// product unmapped for that store.
        /// </summary>
        private void LoadSKUS()
        {
            foreach (AVIAP product in products)
            {
                if (product.androidSKU != null)
                    OnePF.OpenIAB.mapSku(product.name, OnePF.OpenIAB_Android.STORE_GOOGLE, product.androidSKU);
                if (product.amazonSKU != null)
                    OnePF.OpenIAB.mapSku(product.name, OnePF.OpenIAB_Android.STORE_AMAZON, product.amazonSKU);
                if (product.iOSSKU != null)
                    OnePF.OpenIAB.mapSku(product.name, OnePF.OpenIAB_iOS.STORE, product.iOSSKU);
            }
        }

        /// <summary>
        /// Marks billing ready and queries the store for the androidSKU of each product, in list
        /// order.
        /// </summary>
        private void OnBillingSupportedEvent()
        {
            Debug.Log("AV IAP OnBillingSupported");
            this.isInitialized = true;
            string[] productsDetails = new string[products.Count];
            for (int i = 0; i < productsDetails.Length; i++)
            {
                productsDetails[i] = products[i].androidSKU;
            }

            OnePF.OpenIAB.queryInventory(productsDetails);

        }

        private void OnBillingNotSupportedEvent(string s)
        {
            Debug.Log("AV IAP not supported " + s);
        }

        /// <summary>
        /// Copies the store price into each product whose name matches an available SKU. Owned
        /// consumables are consumed again, which leads to OnConsumeSucceededEvent and their reward.
        /// Owned non-consumables not yet flagged in PlayerPrefs run Purchase, and those already
        /// flagged are skipped so their callbacks do not repeat.
        /// </summary>
        private void OnQueryInventorySucceededEvent(OnePF.Inventory inventory)
        {
            Debug.Log("AV IAP OnQueryInventorySucceededEvent");
            if (inventory != null)
            {
                Debug.Log(inventory.ToString());
                
                var originalProducts = inventory.GetAllAvailableSkus();
                foreach (var originalProduct in originalProducts)
                {
                    foreach (AVIAP product in products)
                    {
                        if (product.name.Equals(originalProduct.Sku))
                        {
                            product.price = originalProduct.Price;
                        }
                    }    
                }
                
                
                var purchases = inventory.GetAllPurchases();
                foreach (var p in purchases)
                {
                    foreach (var iapProd in products)
                    {
                        if (iapProd.name == p.Sku)
                        {

                            if (iapProd.consumable)
                            {
                                OnePF.OpenIAB.consumeProduct(p);
                            }
                            else if (!iapProd.HasBeenPurchased())
                            {
                                iapProd.Purchase();
                            }

                        }
                    }
                }

            }
        }

        private void OnQueryInventoryFailedEvent(string s)
        {
        }

        /// <summary>
        /// A restored transaction runs the matching product's callback but does not set its
        /// PlayerPrefs flags.
        /// </summary>
        private void OnRestoreEvent(string purchase)
        {
            Debug.Log("RESTORE " + purchase);
            foreach (var product in products)
            {
                if (product.name == purchase)
                {
                    product.onPurchase();
                }
            } 
        }

        /// <summary>
        /// A consumable is not rewarded here: it is consumed, and the reward comes from the
        /// consume-succeeded handler. A non-consumable runs Purchase, which rewards and flags it.
        /// </summary>
        private void OnPurchaseSucceededEvent(OnePF.Purchase purchase)
        {
             Debug.Log("AV IAP OnPurchaseSucceededEvent: " + purchase.Sku);
            
            foreach (AVIAP product in products)
            {
                if (product.name.Equals(purchase.Sku))
                {
                    Debug.Log("Handle purchase for item " + product.name);

                    if (product.consumable)
                    {
                        OnePF.OpenIAB.consumeProduct(purchase);
                        Debug.Log("AV IAP CONSUME: " + purchase.Sku);
                    }
                    else
                    {
                        product.Purchase();
                        Debug.Log("AV IAP ONPURCHASE: " + purchase.Sku);
                    }
                }
            }

            Debug.Log("Purchase Success" + purchase.ToString());
 
        }

        private void OnPurchaseFailedEvent(int i, string s)
        {
            Debug.Log("AV IAP OnPurchaseFailedEvent: " + s);
        }

        /// <summary>
        /// Runs the reward for each product whose name matches the consumed SKU; no PlayerPrefs
        /// flag is set, so consumables can be bought again.
        /// </summary>
        private void OnConsumeSucceededEvent(OnePF.Purchase purchase)
        {
            Debug.Log("AV IAP OnConsumeSucceededEvent");

            foreach (AVIAP product in products)
            {
                if (product.name == purchase.Sku)
                {
                     product.onPurchase();
                }
            }
            Debug.Log("Consume Success" + purchase.ToString());
        }

        private void OnConsumeFailedEvent(string s)
        {
        }
    }

    /// <summary>
    /// Base native API: notifications and store calls do nothing, and IsAppInstalled reports false.
    /// </summary>
    public class NativeManager : MonoBehaviour
    {
        public virtual void RequestNotificationPermission()
        {
        }

        public virtual void CancelNotifications()
        {
        }

        public virtual void SetNotification(DateTime when, string title, string contents)
        {
        }

        public virtual void OpenStoreToApp(string app)
        {
        }

        public virtual void OpenStoreToRate()
        {
            Debug.Log("Wrong rate");
        }

        public virtual bool IsAppInstalled(string androidPackage, string iosURLScheme)
        {
            return false;
        }
    }

    public class NativeManagerAndroid : NativeManager
    {
        private AndroidJavaObject nativeManager;

        /// <summary>
        /// Fetches the Java notification manager singleton for the current activity; all overrides
        /// below call through it.
        /// </summary>
        private void Awake()
        {
            Debug.Log("AV game services awake");
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var notificationClass = new AndroidJavaClass("com.torriro.unityplugins.notifications.NotificationManager");
            
            
            this.nativeManager = notificationClass.CallStatic<AndroidJavaObject>("getInstance", currentActivity);
        }

        public override void CancelNotifications()
        {
            this.nativeManager.Call("clearNotifications");
        }

        /// <summary>
        /// Only schedules times more than one minute ahead, so a time 30 seconds away is dropped
        /// silently. The time is sent as invariant-culture Unix seconds, so a decimal point is used
        /// whatever the locale.
        /// </summary>
        public override void SetNotification(DateTime when, string title, string contents)
        {
            Debug.Log("Start Notification code");
            if (when.CompareTo(DateTime.Now.AddMinutes(1.0)) > 0 && when != DateTime.MinValue)
            {
                Debug.Log("Call Native Notification code");
                this.nativeManager.Call("startNotification", GetTime(when).ToString(System.Globalization.CultureInfo.InvariantCulture), title, contents, 0);
            }
        }

        /// <summary>
        /// Seconds since the Unix epoch in UTC; an Unspecified or Local time is first converted
        /// from local time. One minute after the epoch in UTC gives 60, and fractional seconds are
        /// kept.
        /// </summary>
        private double GetTime(DateTime when)
        {
            return (when.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        public override void OpenStoreToRate()
        {
            this.nativeManager.Call("openStoreToRate");
        }

        public override void OpenStoreToApp(string appLink)
        {
            this.nativeManager.Call("openStoreToApp", appLink);
        }

        /// <summary>
        /// Only the Android package is checked; iosURLScheme is ignored.
        /// </summary>
        public override bool IsAppInstalled(string androidPackage, string iosURLScheme)
        {
            return nativeManager.Call<bool>("isPackageInstalled", androidPackage);
        }
    }

    public class NativeManagerIOS : NativeManager
    {

    }

    /// <summary>
    /// Rewarded video through Unity Ads: Create applies the current consent, follows later consent
    /// changes and initialises with the key. ShowVideo records a zone ID that is passed back
    /// through the result callbacks.
    /// </summary>
    public class UnityAdsManager : MonoBehaviour
    {

        public System.Action<string> OnVideoWatched;
        public System.Action OnVideoShown;
        public System.Action OnVideoDismissed;
        public System.Action<string> NoVideoAvailable;
        
        /// <summary>
        /// The videoId of the latest ShowVideo call; it is what OnVideoWatched and NoVideoAvailable
        /// receive, while placementID only picks the Unity Ads placement.
        /// </summary>
        protected string m_lastZone = string.Empty;

        public void Create()
        {
            this.SetConsent(AVConsentForm.PersonalisedAdsAllowed);
            // Subscribing here means later consent changes reach Unity Ads without another Create
            // call.
            AVConsentForm.ConsentSet += this.SetConsent;
            this.SetVideoKey(PluginInterface.GetKey("UnityAds/AndroidKey"));

        }

        protected void SetVideoKey(string key)
        {
            UnityEngine.Advertisements.Advertisement.Initialize(key); 
        }
        
        /// <summary>
        /// Sends the "gdpr" metadata with "consent" set to the string "true" or "false".
        /// </summary>
        public void SetConsent(bool consent)
        {
             UnityEngine.Advertisements.MetaData metaData = new UnityEngine.Advertisements.MetaData("gdpr");
             if (consent)
                 metaData.Set("consent", "true");
             else metaData.Set("consent", "false");
             
             UnityEngine.Advertisements.Advertisement.SetMetaData(metaData);
            Debug.Log("MENU SETUP SET UNITY ADS CONSENT " + consent);
        }

        /// <summary>
        /// ShowVideo("coins") with the default placement stores "coins"; if "rewardedVideo" is not
        /// ready, NoVideoAvailable receives "coins" at once instead of showing anything.
        /// </summary>
        public void ShowVideo(string videoId, string placementID = "rewardedVideo")
        {
            this.m_lastZone = videoId;
            Debug.Log("AV show video");
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = VideoComplete;
            if (UnityEngine.Advertisements.Advertisement.IsReady(placementID))
            {
                Debug.Log("AV show video started");
                UnityEngine.Advertisements.Advertisement.Show(placementID,options);
            }
            else this.NoAdAvailable(videoId);
        }

        /// <summary>
        /// Readiness depends only on the placement; videoId is ignored.
        /// </summary>
        public bool VideoAvailable(string videoId, string placementID = "rewardedVideo")
        {
            return UnityEngine.Advertisements.Advertisement.IsReady(placementID);
        }

        /// <summary>
        /// Only a Finished result grants the reward; Skipped and Failed call no handler.
        /// </summary>
        public void VideoComplete(UnityEngine.Advertisements.ShowResult result)
        {
            if (result == UnityEngine.Advertisements.ShowResult.Finished && this.OnVideoWatched != null)
                this.OnVideoWatched(this.m_lastZone);
        }

        /// <summary>
        /// The argument is ignored and the stored m_lastZone is passed on.
        /// </summary>
        public void NoAdAvailable(string param)
        {
            if (this.NoVideoAvailable != null)
                this.NoVideoAvailable(this.m_lastZone);
        }

        /// <summary>
        /// The argument is ignored; listeners get no parameters.
        /// </summary>
        public void VideoShown(string param)
        {
            if (this.OnVideoShown != null)
                this.OnVideoShown();
        }

        public void VideoDismissed(string param)
        {
            if (this.OnVideoDismissed != null)
                this.OnVideoDismissed();
        }
    }

    /// <summary>
    /// Bit flags: edges and centre use one bit each, and corners combine them, so BottomLeft 0x6 is
    /// Bottom 0x2 with Left 0x4, TopRight 0x9 is Top 0x1 with Right 0x8, and TopCenter 0x11 is Top
    /// 0x1 with Center 0x10.
    /// </summary>
    public enum AVAdPositionConfiguration
    {
        eAdConfigTop = 0x1,
        eAdConfigBottom = 0x2,
        eAdConfigLeft = 0x4,
        eAdConfigRight = 0x8,
        eAdConfigCenter = 0x10,
        eAdConfigBottomLeft = 0x6,
        eAdConfigBottomRight = 0xA,
        eAdConfigBottomCenter = 0x12,
        eAdConfigTopLeft = 0x5,
        eAdConfigTopRight = 0x9,
        eAdConfigTopCenter = 0x11,
    }
}
