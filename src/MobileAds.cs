using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
public class MobileAds :MonoBehaviour
{
    enum AdSizes { Small,Full };        // AdSize variables Small:Banner , Full:SmartBanner
    enum Initializations { Manual,Auto };       // Unity Setup Method i.e Manual or automatic Initialization

    [Header("Ad Banner Size")]
    [SerializeField] AdSizes adSize;    // Selected AdSize variable
    [Header("Ad Banner Position")]
    [SerializeField] AdPosition bannerPosition;         // Selected Banner Position

    [Header("Unity Initialization")]
    [SerializeField] Initializations unitySetup;

    [SerializeField] string bannerAndroid = "";     // Android Banner ID
    [SerializeField] string bannerApple = "";        // iOS Banner ID
    [SerializeField] string interAndroid = "";      // Android Interstitial ID
    [SerializeField] string interApple = "";         // iOS Interstitial ID
    [SerializeField] string videoAndroid = "";      // Android Video ID
    [SerializeField] string videoApple = "";         // iOS Video ID
    [SerializeField] string unityAndroid = "";      // Android Unity ID
    [SerializeField] string unityApple = "";         // iOS Unity ID

    [SerializeField] int videoAdReward = 5;         // Reward after watching ad

    #region PlayerPrefs
    public static bool AdsNeeded                    // Static property determining ad status through PlayerPrefs
    {
        get { return PlayerPrefs.GetInt("adsNeeded", 1) == 1; }
        set {  if (value) PlayerPrefs.SetInt("adsNeeded", 1); else PlayerPrefs.SetInt("adsNeeded", 0); PlayerPrefs.Save(); }
    }
    #endregion
    
    #region Controllers
    bool showingBanner = false;         // Controller responsible for the display status of the banner
    bool bannerReady=false;             // Indicating when the banner is ready to show
    bool rewardNeeded = false;          // Controller responsible for if user needs reward,currently used for Video Ad,tedious method
    bool videoRewarded = false;         // Set when the Admob video grants its reward, so closing early gives nothing
    #endregion

    #region Indicators
    public static bool bannerNeeded = false;                        // Static Indicator for banner
    static bool interstitialNeeded = false;                         // Static Indicator for interstitial
    static bool videoNeeded = false;                                // Static Indicator for both Video Ad
    static bool videoAdmobNeeded = false;                           // Static Indicator for AdMob Video
    static bool unityVideoNeeded = false;                           // Static Indicator for Unity Video Ad
    #endregion

    #region AdVariables
    private BannerView banner;              // Holds the banner when created
    private InterstitialAd interstitial;    // Holds the Interstitial when created
    private RewardBasedVideoAd video;       // Holds the Video when created
    #endregion

    #region Instances
    public static MobileAds instance;       // Creating instance for MobileAds
    #endregion

    #region Debug Controllers
    public bool unityTestMode = true;       // Test mode for unity ads
    public bool admobTestMode = true;       // Test mode for admob ads
    bool showing;                           // Status Indicator for Unity API

    string testBanner = "ca-app-pub-3940256099942544/2934735716";   // Test ADMOB Banner
    string testInter = "ca-app-pub-3940256099942544/4411468910";    // Test ADMOB Interstitial
    #endregion

    #region Create Unity Ads
    void CreateUnityAds()
    {
        if (unitySetup == Initializations.Auto) return;         // No manual initialization if Auto is chosen . Done from within unity inspector
        string gameId = null;       // Creating a variable to hold our GAME ID
        if (GameSettings.instance.platform == GameSettings.Platforms.Android)           // Assign Android Ad ID if Android is selected
            gameId = unityAndroid;
        if (GameSettings.instance.platform == GameSettings.Platforms.iOS)               // Assign iOS Ad ID if iOS is selected
            gameId = unityApple;

        if (string.IsNullOrEmpty(gameId)) { Debug.Log("Failed to initialize Unity Ads. Game ID is null or empty."); return; }
        if (!Advertisement.isSupported)     // Check platform is supported by unity ads
        {
            Debug.Log("Unable to initialize Unity Ads. Platform not supported.");
            return;
        }
        if (Advertisement.isInitialized)  {
            Debug.Log("Unity Ads is already initialized."); return; }   // Checking if already intialized

        Advertisement.Initialize(gameId, unityTestMode);        // Initializing Unity test ads
        Debug.Log(string.Format("Initialized Unity Ads - Game ID: {0} - Test Mode {1}.", gameId, unityTestMode ? "ON" : "OFF"));
    }
    #endregion

    #region Setup methods
    void Awake() { instance = this; }               // Create AdManager Instance
    public void DisableAds() { AdsNeeded = false; }
    void Start ()
    {
        StartCoroutine(CreateAds());        // Run Corountine to Create ads
        bannerNeeded = true;                // AdsManager Instance is enabled in each scene prefab ,therefore banner is enabled as default
    }
    #endregion

    #region Create Ads
    IEnumerator CreateAds()
    {
        if (!AdsNeeded) yield return null;
        yield return new WaitForSecondsRealtime(2);     // Wait 2 seconds before creating ads else may not create,since execution clashes with GameSettings.instance
        CreateBanner();                 //Create Banner Ads
        CreateInterstitial();           //Create Interstitial Ads
        CreateVideo();                  //Create Video Ads
        CreateUnityAds();               //Create Unity Video Ads,Called here for In-Build Memmory Usage  optimization
    }

    public AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddKeyword("Game")
            .TagForChildDirectedTreatment(true)
            .Build();
    }
    #endregion

    #region Banner
    private void CreateBanner()
    {
        if (!AdsNeeded) return;

        string banner_id = "unused";
        if (!Application.isEditor)                          // Don't execute in editor to prevent build errors
        {
            if (admobTestMode) banner_id = testBanner;           // Select Test id for admob test mode
            else
            {
                switch (GameSettings.instance.platform)         // Using Settings, Select Platform dependent ad unit ID
                {
                    case GameSettings.Platforms.Android:
                        banner_id = bannerAndroid;
                        break;
                    case GameSettings.Platforms.iOS:
                        banner_id = bannerApple;
                        break;
                }
            }
        }
        Debug.Log("Create Banner Request Sent");
        banner = new BannerView(banner_id,                          // Banner ID
            adSize == AdSizes.Small ? AdSize.Banner : AdSize.SmartBanner , // Ad Size
            bannerPosition);                                        // Ad Position

        if (banner == null) {                                       // Failed to create
            print("Banner not present.");
            Invoke("CreateBanner", 1); return; }                     // Try to create again
        // Add Banner Callback methods
        this.banner.OnAdLoaded += this.AdLoaded;
        this.banner.OnAdFailedToLoad += this.AdFailedToLoad;
        this.banner.OnAdOpening += this.AdOpened;
        this.banner.OnAdClosed += this.AdClosed;
        this.banner.OnAdLeavingApplication += this.AdLeftApplication;
        
        banner.LoadAd(CreateAdRequest());           // Create Request for ad
        Invoke("EnableBannerStatus", 4);            // Waits until ad is fully loaded,therefore 4 seconds to wait
    }
    void EnableBannerStatus() { bannerReady = true; }         // Change status after delay,therefore can show banner
    /// <summary>
    /// Function to show banner
    /// </summary>
    private void ShowBanner()
    {
        if (bannerReady)
        {
            Debug.Log("Show Banner Request Sent");
            showingBanner = true;
            banner.Show();
        }
    }
    /// <summary>
    /// Function to hide banner
    /// </summary>
    private void HideBanner()
    {
        showingBanner = false;
        banner.Hide();
        Debug.Log("Hide Banner Request Sent");
    }
    #region Callback methods
    void AdLoaded(object sender, EventArgs args) { print("AdLoaded event received."); }
    void AdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("FailedToReceiveAd event received with message: "
                            + args.Message);
    }
    void AdOpened(object sender, EventArgs args) { print("AdOpened event received"); }
    void AdClosing(object sender, EventArgs args) { print("AdClosing event received"); }
    void AdClosed(object sender, EventArgs args) { print("AdClosed event received"); }
    void AdLeftApplication(object sender, EventArgs args) { print("AdLeftApplication event received"); }
    #endregion
    #endregion

    #region Interstitial
    private void CreateInterstitial()
    {
        if (!AdsNeeded) return;
        Debug.Log("Create Interstitial Request Sent");
        string interstitial_id = "unused";
        if (!Application.isEditor)              // Don't execute in editor to prevent build errors
        {
            if (admobTestMode) interstitial_id = testInter;          // Select Test id for admob test mode
            else
            {
                switch (GameSettings.instance.platform)         // Using Settings, Select Platform dependent ad unit ID
                {
                    case GameSettings.Platforms.Android:
                        interstitial_id = interAndroid;
                        break;
                    case GameSettings.Platforms.iOS:
                        interstitial_id = interApple;
                        break;
                }
            }
            interstitial = new InterstitialAd(interstitial_id);

            if (interstitial == null) {
                Invoke("CreateInterstitial", 1); return; }     // Try to create again

            // Create interstitial callback methods
            this.interstitial.OnAdLoaded += this.InterstitialLoaded;
            this.interstitial.OnAdFailedToLoad += this.InterstitialFailedToLoad;
            this.interstitial.OnAdOpening += this.InterstitialOpened;
            this.interstitial.OnAdClosed += this.InterstitialClosed;
            this.interstitial.OnAdLeavingApplication += this.InterstitialLeftApplication;

            interstitial.LoadAd(CreateAdRequest());
        }
    }
    /// <summary>
    /// Function to show interstitial
    /// </summary>
    private void ShowInterstitial()
    {
        if (!AdsNeeded) return;
        
        print("Trying to Show Interstitial");
        if (interstitial==null)
        {
            Debug.Log("Interstitial Ad not available");
            return;
        }
        Debug.Log("Show Interstitial Request Sent");
        interstitial.Show();
        CreateInterstitial();
    }

    #region Callback methods
    void InterstitialLoaded(object sender, EventArgs args) { print("InterstitialLoaded event received."); }
    void InterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("InterstitialFailedToLoad event received");
    }
    void InterstitialOpened(object sender, EventArgs args)
    {
        print("InterstitialOpened event received");
        Time.timeScale = 0;
    } 
    void InterstitialClosing(object sender, EventArgs args) { print("InterstitialClosing event received"); }
    void InterstitialClosed(object sender, EventArgs args)
    {
        print("InterstitialClosed event received");
        Time.timeScale = 1;
    }
    void InterstitialLeftApplication(object sender, EventArgs args) { print("InterstitialLeftApplication event received"); }
    #endregion
    #endregion

    #region Admob Video Ads
    private void CreateVideo()
    {
        if (!AdsNeeded) return;

        string video_id = "unused";
        Debug.Log("Create Video Request Sent");
        if (!Application.isEditor)                          // Don't execute in editor to prevent build errors
        {
            switch (GameSettings.instance.platform)         // Using Settings, Select Platform dependent ad unit ID
            {
                case GameSettings.Platforms.Android:
                    video_id = videoAndroid;
                    break;
                case GameSettings.Platforms.iOS:
                    video_id = videoApple;
                    break;
            }
        }
        // Setting Video to MobileAds; the video is a singleton, so its callbacks are added once
        if (video == null)
        {
            video = RewardBasedVideoAd.Instance;

            // Create Video callback methods
            video.OnAdLoaded += RewardBasedVideoLoaded;
            video.OnAdFailedToLoad += RewardBasedVideoFailedToLoad;
            video.OnAdOpening += RewardBasedVideoOpened;
            video.OnAdStarted += RewardBasedVideoStarted;
            video.OnAdRewarded += RewardBasedVideoRewarded;
            video.OnAdClosed += RewardBasedVideoClosed;
            video.OnAdLeavingApplication += RewardBasedVideoLeftApplication;
        }

        video.LoadAd(CreateAdRequest(), video_id);
    }
    /// <summary>
    /// Function to show Admob Video Ad
    /// </summary>
    private bool ShowAdmobVideo()
    {
        bool loaded = video != null && video.IsLoaded();
        Debug.Log("Show Video Request Sent");
        
        if (loaded)          // show only available ads
        {
            video.Show();
            Invoke("CreateVideo", 2);       // Create after 2 seconds
        }
        return loaded;
    }
    #region Callback methods
    void RewardBasedVideoLoaded(object sender, EventArgs args) { print("RewardBasedVideoLoaded event received."); }
    void RewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) { print("RewardBasedVideoFailedToLoad event received with message: " + args.Message); }
    void RewardBasedVideoOpened(object sender, EventArgs args) { print("RewardBasedVideoOpened event received"); }
    void RewardBasedVideoStarted(object sender, EventArgs args) { print("RewardBasedVideoStarted event received"); }
    void RewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("RewardBasedVideoClosed event received");
        if (rewardNeeded && videoRewarded)       // Check reward status and that the video was watched
        {
            Toast.Show("You got " + videoAdReward + " free coins.", 2);        // Show toast
            GameSettings.Coins += videoAdReward;                // Increment coins to reward
        }
        videoRewarded = false;
    }
    void RewardBasedVideoRewarded(object sender, Reward args)
    {
        print("RewardBasedVideoRewarded event received for "+ args.Amount + " " + args.Type);
        videoRewarded = true;
    }
    void RewardBasedVideoLeftApplication(object sender, EventArgs args) { print("RewardBasedVideoLeftApplication event received"); }
    #endregion
    #endregion

    #region Unity Ads
    IEnumerator TryToShowAvailableUnityVideo()
    {
        if (!showing)
        {
            showing = true;
            bool showStatus = false;

            float number = 0;
            // See if Rewarded Video Ad is available
            while (number < 40 && !showStatus)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    Advertisement.Show("rewardedVideo", new ShowOptions()
                    {
                        resultCallback = VideoResult
                    });
                    showStatus = true;
                }
                else
                {
                    number++;
                    yield return new WaitForEndOfFrame();
                    continue;
                }
            }
            number = 0;
            // See if general video ad is available
            while (number < 40 && !showStatus)
            {
                if (Advertisement.IsReady("video"))
                {
                    Advertisement.Show("video", new ShowOptions()
                    {
                        resultCallback = VideoResult
                    });
                    showStatus = true;
                }
                else
                {
                    number++;
                    yield return new WaitForEndOfFrame();
                    continue;
                }
            }

            if (rewardNeeded && !showStatus)        // If ad not found and user need the reward show him the toast
                Toast.Show("Video not available. Please try again.", 2);
            showing = false;
        }
    }
    // See if an ad is available without waiting
    bool ShowAvailableUnityVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo", new ShowOptions()
                {
                    resultCallback = VideoResult
                });
                return true;
            }
        if (Advertisement.IsReady("video"))
            {
                Advertisement.Show("video", new ShowOptions()
                {
                    resultCallback = VideoResult
                });
                return true;
            }
        if (rewardNeeded)   // Show toast if ad need to be rewarded by user, (User is not given reward if he skips the ad)
            Toast.Show("Video not available. Please try again.", 2);
        return false;
    }

    #region Callbacks methods
    void VideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (rewardNeeded)       // If the user has to be rewarded,reward him
                {
                    Toast.Show("You got "+videoAdReward+" free coins.", 2);
                    GameSettings.Coins += videoAdReward;
                }
                break;
            case ShowResult.Skipped:
                if (rewardNeeded)       // If user has to be rewarded skipping is not acceptable
                    Toast.Show("Watch complete video for reward.", 2);
                break;
            case ShowResult.Failed:     // Show toast if operation failed
                if (rewardNeeded)
                    Toast.Show("Video ad failed to load. TRY AGAIN.", 2);
                break;
        }
    }
    #endregion
    #endregion


    void ShowAnyAvailableVideo()
    {
        bool status = ShowAvailableUnityVideo();        // First try to show unity ad
        if (!status)                                    // if failed
        {
            if (!ShowAdmobVideo())                                       // Try to show Admob video, then load the next one
                Toast.Show("Video ad failed to load. TRY AGAIN.", 2);      // Show toast if both fails
        }
    }
    #region Create Requests Externally
    public static void NeedInterstitial()
    {
        interstitialNeeded = true;
    }
    public static void NeedVideoAdmob(bool reward)
    {
        instance.rewardNeeded = reward;
        videoAdmobNeeded = true;
    }
    public static void NeedVideoUnity(bool reward)
    {
        instance.rewardNeeded = reward;
        unityVideoNeeded = true;
    }
    public static void NeedVideo(bool reward)
    {
        instance.rewardNeeded = reward;
        videoNeeded = true;
    }
    #endregion
    public void Manage()
    {
        // Banner
        if (AdsNeeded)          //Ad Settings
        {
            if (bannerNeeded)
            {
                if (!showingBanner)
                {
                    ShowBanner();
                }
            }
            else if (showingBanner)
            {
                HideBanner();
            }
        }
        else if (showingBanner)
        {
            HideBanner();
        }
        // Video
        if (videoNeeded)
        {
            videoNeeded = false;
            if (instance)           //Ad Settings
            ShowAnyAvailableVideo();
        }
        // Interstitial
        if (interstitialNeeded)
        {
            interstitialNeeded = false;
            if (instance)           //Ad Settings
            ShowInterstitial();
        }
        if (videoAdmobNeeded)
        {
            videoAdmobNeeded = false;
            if (instance)           //Ad Settings
            ShowAdmobVideo();
        }
        if (unityVideoNeeded)
        {
            unityVideoNeeded = false;
            if (instance)           //Ad Settings
            StartCoroutine(TryToShowAvailableUnityVideo());
        }
    }
}
