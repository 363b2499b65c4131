/*
 * Plays the home scene as a player would and checks what it shows and keeps. That covers the
 * single Services object and start-up settings, button and Escape navigation between panels,
 * choosing a race with its loading progress, music and effects, camera moves, buying and selecting
 * options and skills with coins, settings kept across runs, and best times. Panels are read by
 * which ones GameObject.Find can reach and texts through UI Text components. Reopen restarts the
 * home scene on the same PlayerPrefs folder, so saved values can be checked.
 */
using System;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    private static readonly string[] panels = { "HomePanel", "SettingsPanel", "CustomPanel", "GameSettingsPanel", "StorePanel", "ExitPanel", "LoadingPanel" };

    /// <summary>
    /// Joins with commas, in the array's order, those panels that GameObject.Find returns (in
    /// Unity, only active objects), for example "HomePanel" when only the home panel is up.
    /// </summary>
    private static string Shown()
    {
        return string.Join(",", panels.Where(p => GameObject.Find(p)));
    }

    // A new run of the game on the same PlayerPrefs folder.
    private static void Reopen()
    {
        // Unlike Play.Home, this makes no new folder but reuses Application.persistentDataPath,
        // and it leaves Time.timeScale as it is; scene 0 is then loaded and one frame is run.
        Scenes.Setup(Application.persistentDataPath);
        SceneManager.LoadScene(0);
        Engine.Frame(Program.FrameTime);
    }

    private static string Price(string button)
    {
        // A shop button's price is the Text on the button's first child.
        return GameObject.Find(button).transform.GetChild(0).GetComponent<Text>().text;
    }

    private static Material[] Worn(string swimmer)
    {
        // As in the Appearance test, child 1 of a swimmer holds the SkinnedMeshRenderer, with its
        // slots ordered wear, skin, goggles.
        return GameObject.Find(swimmer).transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().materials;
    }

    private static float Alpha(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().color.a;
    }

    [Fact]
    public void StartKeepsOneServicesObjectAcrossScenesAndOpensOnHome()
    {
        // The sleep timeout is set to the system setting first, so a value of NeverSleep
        // afterwards can only come from the home scene's start-up.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Play.Home();
        GameSettings services = Assert.Single(UnityEngine.Object.FindObjectsOfType<GameSettings>());
        Assert.Equal("Services", services.name);
        Assert.Equal(GameSettings.Platforms.Android, services.platform);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal("HomePanel", Shown());
        // A fresh PlayerPrefs folder starts with 100 coins and no record for any race length.
        Assert.Equal("100", Play.Text("Coins"));
        Assert.All(new[] { "Record100", "Record200", "Record300" }, r => Assert.Equal("- : - : -", Play.Text(r)));
        Play.Race(2);
        Play.Home();
        // After a race and a return home there is still exactly one GameSettings, and it is the
        // very same object, not a new copy.
        Assert.Same(services, Assert.Single(UnityEngine.Object.FindObjectsOfType<GameSettings>()));
    }

    [Fact]
    public void AButtonActsOnlyOnMouseUpAndAnUnknownNameIsLogged()
    {
        Play.Home();
        // Selecting the Settings button through the EventSystem and letting time pass does not
        // open its panel; only a full click through Play.Click acts.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(GameObject.Find("Settings"));
        Play.Wait(0.1f);
        Assert.Equal("HomePanel", Shown());
        // An object under HomePanel that is not a known button is clicked: its name is printed,
        // and the shown panels do not change.
        new GameObject("Mystery").transform.SetParent(GameObject.Find("HomePanel").transform);
        Assert.Contains("There is no button with this name -> Mystery", Play.Output(() => Play.Click("Mystery")));
        Assert.Equal("HomePanel", Shown());
    }

    [Theory]
    [InlineData("100", 2, 0, 100, 80, 50)]
    [InlineData("200", 4, 1, 200, 150, 100)]
    [InlineData("300", 6, 2, 500, 300, 200)]
    public void ChoosingARaceSetsItsRulesShowsTheLoadingProgressAndLoadsTheRace(string button, int laps, int mode, params int[] rewards)
    {
        Play.Home();
        // GameManager.rewards and HomeManager.currentMode are static and outlive the test, so they
        // are saved here and put back at the end.
        int[] oldRewards = GameManager.rewards;
        // Cleared so that only the event from this scene change is left to count.
        GameAnalytics.DesignEvents.Clear();
        Play.Click("Start");
        Play.Click("GoToSettings");
        Play.Click(button);
        Assert.Equal("LoadingPanel", Shown());
        // Button 100 gives 2 laps and mode 0, 200 gives 4 laps and mode 1, and 300 gives 6 laps
        // and mode 2, each with its own three rewards.
        Assert.Equal(new[] { laps, mode }, new[] { GameManager.raceLaps, HomeManager.currentMode });
        Assert.Equal(rewards, GameManager.rewards);
        string seen = "";
        // Takes up to ten steps of 0.02 s while LoadingText exists. At each step LoadingText and
        // BaseText must both show sceneProgress as a rounded percent, for example 0.7 as "LOADING
        // 70%", which is the last value seen.
        for (int frame = 0; frame < 10 && GameObject.Find("LoadingText"); frame++)
        {
            seen = Play.Text("LoadingText");
            Assert.Equal("LOADING " + Mathf.RoundToInt(GameSettings.sceneProgress * 100) + "%", seen);
            Assert.Equal(seen, Play.Text("BaseText"));
            Play.Wait(0.02f);
        }
        Assert.Equal("LOADING 70%", seen);
        // After another 1.1 s the Race scene is active and shows its instructions, one design
        // event records the home scene time, and the measured fps must lie between 55 and 65.
        Play.Wait(1.1f);
        Assert.Equal("Race", SceneManager.GetActiveScene().name);
        Assert.True(GameObject.Find("InstructionsPanel"));
        Assert.StartsWith("Home Scene Time:", Assert.Single(GameAnalytics.DesignEvents));
        Assert.InRange(GameSettings.currentFps, 55, 65);
        GameManager.rewards = oldRewards;
        HomeManager.currentMode = 0;
    }

    [Fact]
    public void MusicLoopsOnTheFirstChildEffectsPlayOnTheSecondAndVolumesAreKept()
    {
        Play.Home();
        SoundsManager sounds = SoundsManager.soundsManager;
        AudioSource music = sounds.transform.GetChild(0).GetComponent<AudioSource>();
        AudioSource sfx = sounds.transform.GetChild(1).GetComponent<AudioSource>();
        // Child 0 plays the looping Music clip, and child 1 plays effects such as Tap without
        // looping.
        Assert.Equal("Music", music.clip.name);
        Assert.True(music.loop && music.isPlaying);
        sounds.PlayTap();
        Assert.Equal("Tap", sfx.clip.name);
        Assert.True(sfx.isPlaying && !sfx.loop);
        sounds.SetMusicVolume(1);
        sounds.SetSfxVolume(1);
        // From full volume, each toggle returns 0 and mutes both its source and its saved value.
        // The PlayerPrefs defaults are the opposite of the expected values, so a missing key fails
        // the check.
        Assert.Equal(0, sounds.ToggleMusicVolumeOnOff());
        Assert.Equal(0, sounds.ToggleSfxVolumeOnOff());
        Assert.Equal(new[] { 0f, 0f, 0f, 0f }, new[] { music.volume, sfx.volume, PlayerPrefs.GetFloat("MusicVolume", 1), PlayerPrefs.GetFloat("SfxVolume", 1) });
        // A second toggle returns 1, and the effects volume is saved as 1 again.
        Assert.Equal(1, sounds.ToggleMusicVolumeOnOff());
        Assert.Equal(1, sounds.ToggleSfxVolumeOnOff());
        Assert.Equal(1, PlayerPrefs.GetFloat("SfxVolume", 0));
    }

    [Fact]
    public void ButtonsAndEscapeNavigateTheHomeScreenAndYesQuits()
    {
        Play.Home();
        string[] steps =
        {
            "click Start", "CustomPanel", "click GoToSettings", "GameSettingsPanel", "key Escape", "CustomPanel",
            "click GoToSettings", "GameSettingsPanel", "click CloseGameSettings", "CustomPanel", "click GetCoins", "StorePanel",
            "click CloseStore", "CustomPanel", "key Escape", "HomePanel", "click Settings", "SettingsPanel", "key Escape", "HomePanel",
            "click Settings", "SettingsPanel", "click CloseSettings", "HomePanel", "click Start", "CustomPanel", "click CloseCustom", "HomePanel",
            "key Escape", "ExitPanel", "click No", "HomePanel", "key Escape", "ExitPanel", "key Escape", "HomePanel", "key Escape", "ExitPanel",
        };
        // Steps come in pairs: an action for Program.Run ("click" with a button name or "key" with
        // a key), then the panel list that Shown must give. Escape steps back one level:
        // GameSettingsPanel to CustomPanel, CustomPanel or SettingsPanel to HomePanel, HomePanel
        // to ExitPanel, and ExitPanel back to HomePanel.
        for (int i = 0; i < steps.Length; i += 2)
        {
            Program.Run(steps[i]);
            Assert.Equal(steps[i + 1], Shown());
        }
        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed again right after Yes, since Application.quitting is a static
        // event and would otherwise keep it for later tests.
        Application.quitting += onQuit;
        Play.Click("Yes");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void TheCameraEasesToTheFocusPositionAndBackToTheWelcomePosition()
    {
        Play.Home();
        Transform cam = Camera.main.transform;
        Play.Click("Start");
        // Assert.Equal and NotEqual on Vector3 go through Equals, which compares components
        // exactly, unlike the 1e-5 tolerance of ==. So right after Start the camera must not yet
        // be at FocusPos, and after 0.5 s it must sit exactly on it.
        Assert.NotEqual(GameObject.Find("FocusPos").transform.position, cam.position);
        Play.Wait(0.5f);
        Assert.Equal(GameObject.Find("FocusPos").transform.position, cam.position);
        // The pitch is 5 degrees at the focus position and 10 at the welcome position.
        Assert.Equal(5, cam.eulerAngles.x, 3);
        Play.Click("CloseCustom");
        Play.Wait(0.5f);
        Assert.Equal(GameObject.Find("WelcomePos").transform.position, cam.position);
        Assert.Equal(10, cam.eulerAngles.x, 3);
    }

    [Fact]
    public void AnOptionPagesShowsItsPriceIsBoughtRememberedSelectedAndWornInTheRace()
    {
        Play.Home();
        GameSettings.Coins = 300;
        Play.Click("Start");
        // From where the page opens, GogglesPrev lands on an option already marked SELECTED, which
        // has no price button.
        Play.Click("GogglesPrev");
        Assert.Equal("SELECTED", Play.Text("SelectGoggles"));
        Assert.Null(GameObject.Find("GogglesPrice"));
        Play.Click("GogglesNext");
        // An option that is not owned shows its price, here 100, and hides the select button.
        Assert.Equal("100", Play.Text("PriceText"));
        Assert.Null(GameObject.Find("SelectGoggles"));
        Play.Click("GogglesNext");
        Play.Click("GogglesNext");
        Play.Click("GogglesNext");
        Assert.Equal("300", Play.Text("PriceText"));
        // Browsing already dresses the home character: the option priced 300 puts Goggles Gold in
        // slot 2 before it is bought.
        Assert.Equal("Goggles Gold", Worn("Character")[2].name);
        Play.Click("GogglesPrev");
        Play.Click("GogglesPrev");
        // Two steps back, the purchase takes 100 coins, from 300 down to 200.
        Play.Click("GogglesPrice");
        Assert.Equal(200, GameSettings.Coins);
        Reopen();
        Play.Click("Start");
        Play.Click("GogglesNext");
        // After the reopen, the goggles one step on are owned but not worn, so their button reads
        // SELECT.
        Assert.Equal("SELECT", Play.Text("SelectGoggles"));
        Play.Click("SelectGoggles");
        Play.Wait(0.1f);
        Assert.Equal("SELECTED", Play.Text("SelectGoggles"));
        Assert.Equal("Goggles Blue", GameManager.currentGoggle.name);
        // These are in Worn's slot order: short, skin, goggles.
        Material[] wear = { GameManager.currentShort, GameManager.currentSkin, GameManager.currentGoggle };
        // Three separate race loads each check that the player, YOU, wears exactly these, and that
        // every one of the seven opponents differs from the player in all three slots.
        for (int run = 0; run < 3; run++)
        {
            Play.Race(2);
            Assert.Equal(wear, Worn("YOU"));
            foreach (string opponent in new[] { "MIKE", "LEO", "SAM", "MAX", "KAI", "TOM", "JAY" })
            {
                Material[] worn = Worn(opponent);
                Assert.All(Enumerable.Range(0, 3), i => Assert.NotEqual(wear[i], worn[i]));
            }
        }
    }

    [Fact]
    public void BuyingAnOptionOrASkillIsRefusedWhenCoinsAreShort()
    {
        Play.Home();
        GameSettings.Coins = 150;
        Play.Click("Start");
        Play.Click("SkinNext");
        Play.Click("SkinNext");
        // With 150 coins, the skin two steps on costs 200, so the purchase is refused and Skin2
        // stays unset.
        Play.Click("SkinPrice");
        Assert.Equal("200", Play.Text("PriceText"));
        Assert.Equal(0, PlayerPrefs.GetInt("Skin2", 0));
        Play.Click("Skills");
        // The first speed level costs 100 and leaves 50. The second costs 200 and is refused, so
        // the level stays at 1 and the button shows 200.
        Play.Click("BuySpeed");
        Play.Click("BuySpeed");
        Assert.Equal(1, PlayerPrefs.GetInt("Skill Speed", 0));
        Assert.Equal(50, GameSettings.Coins);
        Assert.Equal("200", Price("BuySpeed"));
    }

    [Fact]
    public void SkillLevelsCostOneToFiveHundredShowPipsStopAtMaxAndSetThePlayerAbilities()
    {
        Play.Home();
        GameSettings.Coins = 1700;
        Play.Click("Start");
        Play.Click("Skills");
        // Level n costs 100n, so after n levels 50n(n + 1) has been spent: 100, 300, 600, 1000 and
        // 1500, leaving 200 of 1700. Each bought level lights its pip to alpha 1, while the last
        // pip stays at 0.5 until level 5.
        for (int level = 1; level <= 5; level++)
        {
            Assert.Equal((100 * level).ToString(), Price("BuySpeed"));
            Play.Click("BuySpeed");
            Assert.Equal(1700 - 50 * level * (level + 1), GameSettings.Coins);
            Assert.Equal(1, Alpha("SpeedPip" + level));
            Assert.Equal(level < 5 ? 0.5f : 1, Alpha("SpeedPip5"));
        }
        // At level 5 the buy button is gone and SpeedMax is shown.
        Assert.Null(GameObject.Find("BuySpeed"));
        Assert.True(GameObject.Find("SpeedMax"));
        // Level 1 of recovery and of endurance take the last 200 coins between them.
        Play.Click("BuyRecovery");
        Play.Click("BuyEndurance");
        Play.Wait(0.1f);
        // The expected abilities after speed level 5 and level 1 of recovery and endurance, read
        // after a short wait.
        Assert.Equal(new[] { 15, 12.5f, 16, 3f / 5000, 3f / 100 },
            new[] { PlayerAbilities.Speed, PlayerAbilities.MinSpeed, PlayerAbilities.MaxSpeed, PlayerAbilities.Recovery, PlayerAbilities.Endurance });
        Assert.Equal(0, GameSettings.Coins);
    }

    [Fact]
    public void QualityAndSoundsToggleTheirTextsAndAreKeptAcrossRuns()
    {
        Play.Home();
        // The master volume is forced to 1, so the settings panel opens on SOUNDS ON.
        SoundsManager.soundsManager.SetMasterVolume(1);
        Play.Click("Settings");
        Assert.Equal("GRAPHICS\nHIGH", Play.Text("QualityText"));
        Assert.Equal("SOUNDS\nON", Play.Text("SoundText"));
        // One click each turns sounds off, which mutes AudioListener, and sets graphics to LOW.
        Play.Click("Sounds");
        Play.Click("Quality");
        Assert.Equal("GRAPHICS\nLOW", Play.Text("QualityText"));
        Assert.Equal("SOUNDS\nOFF", Play.Text("SoundText"));
        Assert.Equal(0, AudioListener.volume);
        Reopen();
        Play.Click("Settings");
        Assert.Equal("GRAPHICS\nLOW", Play.Text("QualityText"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // Quality level 0 and a saved MasterVolume of 0 survive the reopen; the default of 1 makes
        // a missing key fail the check.
        Assert.Equal(0, PlayerPrefs.GetFloat("MasterVolume", 1));
        // Turning sounds on again brings the listener volume back to 1.
        Play.Click("Sounds");
        Assert.Equal("SOUNDS\nON", Play.Text("SoundText"));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void TheBestTimeIsSavedOnlyWhenBetterAndShownAsMinutesSecondsMilliseconds()
    {
        Play.Home();
        // A new time is kept only when it is lower: mode 1 keeps 75.5 over 80, and mode 2 takes
        // 61.125 over 130.25.
        HomeManager.SetBestTime(1, 75.5f);
        HomeManager.SetBestTime(1, 80);
        HomeManager.SetBestTime(2, 130.25f);
        HomeManager.SetBestTime(2, 61.125f);
        Reopen();
        // Mode n is shown under Record 100 × (n + 1). Mode 0 was never set and shows dashes, 75.5
        // s reads 01:15:500 and 61.125 s reads 01:01:125.
        Assert.Equal("- : - : -", Play.Text("Record100"));
        Assert.Equal("01:15:500", Play.Text("Record200"));
        Assert.Equal("01:01:125", Play.Text("Record300"));
    }
}
