/*
 * Tests the game's services from the Home and race scenes: screen orientation, the configuration
 * report, the like, rate and share buttons on Android and iOS, rewarded video coins, purchases,
 * the banner and the interstitial. Most checks capture logged output with Play.Output and look for
 * the lines the services write, alongside coins, toasts and flags. Tests that change shared static
 * state, such as the platform, texture readability, the paid flag or bannerNeeded, put it back in
 * a finally block. This lets the following tests start from the defaults their assertions expect,
 * such as 100 coins.
 */
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Log line expected when the like button opens its page, the same on Android and iOS.
    /// </summary>
    private const string Page = "[OpenURL] https://www.facebook.com/ExampleStudio-100000000000000/";
    /// <summary>
    /// Store link that iOS rating and sharing use and that the check report lists.
    /// </summary>
    private const string AppleUrl = "https://apps.apple.com/app/id0000000000";

    [Fact]
    public void OrientationMethodsSetTheScreen()
    {
        Play.Home();
        ServicesInitializer services = Object.FindObjectOfType<ServicesInitializer>();
        System.Array values = System.Enum.GetValues(typeof(ScreenOrientation));
        int index = Play.Field<int>(services, "currentOrientation");
        // CycleOrientation steps to the next ScreenOrientation value by index and wraps with the
        // modulo, so from the last value it goes back to the first.
        services.CycleOrientation();
        Assert.Equal(values.GetValue((index + 1) % values.Length), Screen.orientation);
        Screen.orientation = ScreenOrientation.Portrait;
        // SwitchOrientation toggles between Portrait and LandscapeLeft, and from AutoRotation it
        // goes to LandscapeLeft.
        services.SwitchOrientation();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        services.SwitchOrientation();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Screen.orientation = ScreenOrientation.AutoRotation;
        services.SwitchOrientation();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        // SetOrientation allows autorotation to the two landscape sides only.
        services.SetOrientation();
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
        Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
    }

    [Fact]
    public void CheckReportsTestModesShareSettingsAndAnUnreadableTexture()
    {
        Play.Home();
        ServicesInitializer services = Object.FindObjectOfType<ServicesInitializer>();
        string output = Play.Output(services.Check);
        Assert.Contains("Test mode is ON for Admob Ads.", output);
        Assert.Contains("Test mode is ON for Unity Ads.", output);
        Assert.Contains("Share Message: Can you beat my time in the pool?", output);
        Assert.Contains("iOS Rate URL: " + AppleUrl, output);
        Assert.Contains("ShareImage texture is readable.", output);
        Texture2D texture = Play.Field<Texture2D>(Scenes.servicesPrefab.GetComponent<GameSettings>(), "sharedTexture");
        // The prefab's texture is made unreadable only for the second check and restored in
        // finally, because later tests share it.
        texture.isReadable = false;
        try
        {
            output = Play.Output(services.Check);
        }
        finally
        {
            texture.isReadable = true;
        }
        // An unreadable texture replaces the readable message with a request to enable read/write.
        Assert.Contains("Please enable read/write on texture [ShareImage]", output);
        Assert.DoesNotContain("texture is readable", output);
    }

    [Theory]
    [InlineData("Like", "Thanks for the like! +50 coins", Page)]
    [InlineData("Rate", "Thanks for rating! +50 coins", "[OpenURL] market://details?id=com.example.swimrace")]
    [InlineData("Share", "Thanks for sharing! +50 coins", "Can you beat my time in the pool?\nmarket://details?id=com.example.swimrace")]
    public void HomeButtonRewardsOnlyTheFirstTimeAndOpensItsAndroidTarget(string button, string reward, string opened)
    {
        Play.Home();
        // The first click logs a design event named after the button, toasts the reward and adds
        // 50 coins to the starting 100.
        string output = Play.Output(() => Play.Click(button));
        Assert.Contains("design event " + button, output);
        Assert.Equal(reward, Play.Text("Toast"));
        Assert.Equal(150, GameSettings.Coins);
        Assert.Contains(opened, output);
        // Only Share starts an activity and writes a jpg into persistent data; Like and Rate just
        // open their targets.
        Assert.Equal(button == "Share", output.Contains("startActivity"));
        Assert.Equal(button == "Share", Directory.GetFiles(Application.persistentDataPath, "*.jpg").Length > 0);
        // After 2.5 seconds the first toast is gone, so the second click can be seen to give
        // neither a toast nor coins while still opening the target.
        Play.Wait(2.5f);
        output = Play.Output(() => Play.Click(button));
        Assert.Null(GameObject.Find("Toast"));
        Assert.Equal(150, GameSettings.Coins);
        Assert.Contains(opened, output);
    }

    [Fact]
    public void OnIOSTheButtonsOpenThePageTheRateUrlAndTheShareSheet()
    {
        Play.Home();
        // Switching to iOS changes all three targets; the platform goes back to Android in finally
        // so other tests keep the Android paths.
        GameSettings.instance.platform = GameSettings.Platforms.iOS;
        string output;
        try
        {
            output = Play.Output(() =>
            {
                Play.Click("Like");
                Play.Click("Rate");
                Play.Click("Share");
            });
        }
        finally
        {
            GameSettings.instance.platform = GameSettings.Platforms.Android;
        }
        Assert.Contains(Page, output);
        Assert.Contains("[OpenURL] " + AppleUrl, output);
        Assert.Contains("[iOS] share sheet: \"Can you beat my time in the pool?\" " + AppleUrl, output);
        Assert.DoesNotContain("[Android]", output);
    }

    [Fact]
    public void FreeCoinsVideoGivesTheVideoReward()
    {
        Play.Home();
        // Start and GetCoins lead to the store, where the free coins button adds 20 to the
        // starting 100.
        Play.Wait(3);
        Play.Click("Start");
        Play.Click("GetCoins");
        Play.Click("GetFreeCoins");
        Assert.Equal(120, GameSettings.Coins);
        Assert.Equal("You got 20 free coins.", Play.Text("Toast"));
        // The AdMob video pays once a watch, also after it reloads, and nothing when closed before its reward.
        for (int coins = 140; coins <= 160; coins += 20)
        {
            string output = Play.Output(() =>
            {
                MobileAds.NeedVideoAdmob(true);
                Play.Wait(2.5f);
            });
            Assert.Equal(coins, GameSettings.Coins);
            // Splitting on the event text gives two pieces exactly when the closed event is logged
            // once per watch.
            Assert.Equal(2, output.Split("RewardBasedVideoClosed event").Length);
        }
        // Calls the private close handler directly, with a null sender and empty arguments, to
        // close a video without its reward; the coins stay at 160.
        typeof(MobileAds).GetMethod("RewardBasedVideoClosed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(MobileAds.instance, new object[] { null, System.EventArgs.Empty });
        Assert.Equal(160, GameSettings.Coins);
    }

    [Fact]
    public void UnpaidPurchasesFailWithAToastAndRestoreFindsNothing()
    {
        Play.Home();
        Play.Click("Settings");
        // Without payment, a purchase fails with a toast, ads stay needed, and Restore reports
        // nothing to restore.
        Play.Click("RemoveAds");
        Assert.Equal("Purchase failed. Please try again.", Play.Text("Toast"));
        Assert.True(MobileAds.AdsNeeded);
        Play.Click("Restore");
        Assert.Equal("No purchases to restore.", Play.Text("Toast"));
        Play.Click("CloseSettings");
        Play.Click("Start");
        Play.Click("GetCoins");
        // Packs 0 to 3 are all clicked without payment, the toast still shows the failure, and the
        // coins stay at 100.
        foreach (string pack in new[] { "0", "1", "2", "3" })
        {
            Play.Click(pack);
        }
        Assert.Equal("Purchase failed. Please try again.", Play.Text("Toast"));
        Assert.Equal(100, GameSettings.Coins);
    }

    [Fact]
    public void PaidCoinPackAddsItsCoinsAndPaidAdRemovalHidesTheBanner()
    {
        Play.Home();
        Play.Wait(6.5f);
        // The banner is showing 6.5 seconds after the Home scene loads.
        Assert.True(BannerView.Showing);
        UnityPurchasing.paid = true;
        try
        {
            Play.Click("Start");
            Play.Click("GetCoins");
            // With paid set, pack 1 adds 500 coins to the starting 100.
            Play.Click("1");
            Assert.Equal(600, GameSettings.Coins);
            Play.Click("CloseStore");
            Play.Click("CloseCustom");
            Play.Click("Settings");
            Play.Click("RemoveAds");
        }
        finally
        {
            // The paid flag and the owned purchases are reset so the ad removal bought here does
            // not carry into later tests.
            UnityPurchasing.paid = false;
            UnityPurchasing.owned.Clear();
        }
        Assert.False(MobileAds.AdsNeeded);
        Assert.False(BannerView.Showing);
    }

    [Fact]
    public void BannerShowsOnceReadyAndHidesWhenNotNeeded()
    {
        Play.Home();
        Play.Wait(6.5f);
        Assert.True(BannerView.Showing);
        // Clearing bannerNeeded hides the banner within 0.1 seconds, and restoring it shows the
        // banner again just as quickly.
        MobileAds.bannerNeeded = false;
        try
        {
            Play.Wait(0.1f);
            Assert.False(BannerView.Showing);
        }
        finally
        {
            MobileAds.bannerNeeded = true;
        }
        Play.Wait(0.1f);
        Assert.True(BannerView.Showing);
    }

    [Fact]
    public void HomeFromTheRaceShowsAnInterstitialThatPausesTimeUntilItCloses()
    {
        Play.Race(2);
        Play.Wait(3);
        Play.Click("StartRace");
        Play.Click("Pause");
        string output = Play.Output(() =>
        {
            Play.Click("Home");
            Play.Wait(1);
        });
        // The interstitial has to open and then close, and time has to run again afterwards,
        // before the Home panel is checked.
        int opened = output.IndexOf("InterstitialOpened event received");
        Assert.True(opened >= 0);
        Assert.True(output.IndexOf("InterstitialClosed event received") > opened);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("HomePanel"));
    }
}
