/*
 * Drives the home screen. It switches menu panels, moves the camera between two viewpoints, and
 * reacts to the button whose name GameSettings reports. Every frame it copies the chosen goggles,
 * skin and wear, and the three skill levels, into the static fields of GameManager and
 * PlayerAbilities. The race scene reads those fields later. Picking a distance sets the static
 * reward table, lap count and mode index before scene 1 loads. Best times are kept in PlayerPrefs
 * per mode, and float.MaxValue means no time has been recorded.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour
{
    [SerializeField] private GameObject character;
    [SerializeField] private GameObject homePanel;
    [SerializeField] private GameObject storePanel;
    [SerializeField] private GameObject settingsPanel;
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private GameObject customPanel;
    [SerializeField] private GameObject exitPanel;
    [SerializeField] private GameObject gameSettingsPanel;
    [SerializeField] private GameObject skillsPanel;
    [SerializeField] private GameObject modelPanel;
    [SerializeField] private Image skillsButton;
    [SerializeField] private Image modelButton;
    [SerializeField] private Option goggles;
    [SerializeField] private Option skin;
    [SerializeField] private Option wear;
    [SerializeField] private Skill speed;
    [SerializeField] private Skill recovery;
    [SerializeField] private Skill endurance;
    [SerializeField] private Transform welcomePos;
    [SerializeField] private Transform focusPos;
    [SerializeField] private Transform camTrans;
    /// <summary>
    /// This stays null until a navigation method sets it, and until then Update leaves the camera
    /// where it is.
    /// </summary>
    private Transform currentPos;
    [SerializeField] private Text soundText;
    [SerializeField] private Text coinsText1;
    [SerializeField] private Text coinsText2;
    [SerializeField] private Text qualityText;
    /// <summary>
    /// These mirror the skill levels for display in the inspector; Update overwrites them every
    /// frame.
    /// </summary>
    [SerializeField] [Range(0, 5)] private int speedLevel;
    [SerializeField] [Range(0, 5)] private int recoveryLevel;
    [SerializeField] [Range(0, 5)] private int enduranceLevel;
    string[] qualities = new string[] { "LOW", "HIGH" };
    /// <summary>
    /// Stored as an index into qualities and passed straight to QualitySettings. It defaults to 1,
    /// which shows as HIGH.
    /// </summary>
    int Quality
    {
        get
        {
            return PlayerPrefs.GetInt("Quality", 1);
        }
        set
        {
            PlayerPrefs.SetInt("Quality", value);
            PlayerPrefs.Save();
        }
    }

    public static int currentMode;
    [SerializeField] private Text[] recordTexts;

    /// <summary>
    /// The key is Mode followed by the mode index. A mode with no saved time returns
    /// float.MaxValue.
    /// </summary>
    public static float GetBestTime(int mode)
    {
        return PlayerPrefs.GetFloat("Mode" + mode, float.MaxValue);
    }

    public static void SetBestTime(int mode, float time)
    {
        // Only an improvement is written. For example, with 62.5 saved, 60.1 replaces it and 65 is
        // ignored. Any finite time beats an empty record.
        if (time < GetBestTime(mode))
        {
            PlayerPrefs.SetFloat("Mode" + mode, time);
            PlayerPrefs.Save();
        }
    }

    void Start()
    {
        homeManager = this;
        // Opens the home panel without setting currentPos, so the camera stays put until the first
        // navigation.
        GoToPanel(homePanel);
        SwitchPanel(modelPanel, skillsButton);
        SetQuality();

        character.gameObject.SetActive(true);

        // Change(0) keeps each option on its current item but applies its material to the
        // character and refreshes its labels.
        goggles.Change(0);
        skin.Change(0);
        wear.Change(0);
    }

    void GoToHome()
    {
        currentPos = welcomePos;
        GoToPanel(homePanel);
    }

    void GoToSettings()
    {
        currentPos = welcomePos;
        GoToPanel(settingsPanel);
    }

    void GoToGameSettings()
    {
        currentPos = welcomePos;
        GoToPanel(gameSettingsPanel);
    }

    void GoToCustomization()
    {
        currentPos = focusPos;
        GoToPanel(customPanel);
    }

    /// <summary>
    /// Every panel change also refreshes the sound label and the best-time labels. recordTexts[i]
    /// shows mode i.
    /// </summary>
    void GoToPanel(GameObject panel)
    {
        SetSoundImages();
        storePanel.SetActive(false);
        exitPanel.SetActive(false);
        settingsPanel.SetActive(false);
        gameSettingsPanel.SetActive(false);
        customPanel.SetActive(false);
        homePanel.SetActive(false);
        loadingPanel.SetActive(false);
        panel.SetActive(true);

        for (int i = 0; i < recordTexts.Length; i++)
        {
            float time = GetBestTime(i);

            // A missing record shows as dashes. Any other time is formatted as minutes, seconds
            // and milliseconds.
            recordTexts[i].text = Methods.Approximately(time, float.MaxValue) ? "- : - : -" : Methods.GetMMSSmmm(time);
        }
    }

    /// <summary>
    /// Both tab buttons are dimmed to half alpha, and then the button passed in is brought back to
    /// full alpha.
    /// </summary>
    void SwitchPanel(GameObject panel, Image button)
    {
        skillsPanel.SetActive(false);
        modelPanel.SetActive(false);

        skillsButton.color = Methods.SetAlpha(skillsButton.color, 0.5f);
        modelButton.color = Methods.SetAlpha(modelButton.color, 0.5f);

        panel.SetActive(true);
        button.color = Methods.SetAlpha(button.color, 1f);
    }

    /// <summary>
    /// Dispatches on the clicked button's name. Renaming a button in the scene breaks its action
    /// unless the matching case is changed too, and an unknown name is only logged.
    /// </summary>
    void ButtonClick()
    {
        switch (GameSettings.selectedButton.name)
        {
            // Speed
            case "BuySpeed":
                speed.Buy();
                break;
            // Recovery
            case "BuyRecovery":
                recovery.Buy();
                break;
            // Endurance
            case "BuyEndurance":
                endurance.Buy();
                break;
            // Goggles
            case "GogglesPrev":
                goggles.Change(-1);
                break;
            case "GogglesNext":
                goggles.Change(1);
                break;
            case "GogglesPrice":
                goggles.Buy();
                break;
            case "SelectGoggles":
                goggles.Select();
                break;
            // Skin
            case "SelectSkin":
                skin.Select();
                break;
            // Wear
            case "SelectWear":
                wear.Select();
                break;
            case "SkinPrev":
                skin.Change(-1);
                break;
            case "SkinNext":
                skin.Change(1);
                break;
            case "SkinPrice":
                skin.Buy();
                break;
            // Short
            case "WearPrev":
                wear.Change(-1);
                break;
            case "WearNext":
                wear.Change(1);
                break;
            case "WearPrice":
                wear.Buy();
                break;
            case "Quality":
                ChangeQuality();
                break;
            // Model
            case "Model":
                SwitchPanel(modelPanel, skillsButton);
                break;
            case "Skills":
                SwitchPanel(skillsPanel, modelButton);
                break;
            // Settings
            case "Settings":
                GoToSettings();
                break;
            case "CloseSettings":
                GoToHome();
                break;
            // Game Settings
            case "GoToSettings":
                GoToGameSettings();
                break;
            case "CloseGameSettings":
                GoToCustomization();
                break;
            case "CloseCustom":
                GoToHome();
                break;
            // Exit
            case "Yes":
                GameSettings.Quit();
                break;
            case "No":
                GoToHome();
                break;
            case "Start":
                GoToCustomization();
                break;
            case "Like":
                GameSettings.Like();
                break;
            case "Rate":
                GameSettings.Rate();
                break;
            case "Share":
                GameSettings.Share();
                break;
            case "Sounds":
                ChangeSounds();
                break;
            case "RemoveAds":
                RemoveAds();
                break;
            case "Restore":
                Restore();
                break;
            // The distance buttons map to modes 0, 1 and 2.
            case "100":
                StartRace(0);
                break;
            case "200":
                StartRace(1);
                break;
            case "300":
                StartRace(2);
                break;
            case "GetCoins":
                currentPos = welcomePos;
                GoToPanel(storePanel);
                break;
            case "GetFreeCoins":
                WatchVideo();
                break;
            case "CloseStore":
                currentPos = focusPos;
                GoToCustomization();
                break;
            // Buttons named 0 to 3 buy the coin pack with the same index.
            case "0":
                BuyCoins(0);
                break;
            case "1":
                BuyCoins(1);
                break;
            case "2":
                BuyCoins(2);
                break;
            case "3":
                BuyCoins(3);
                break;
            default:
                Debug.Log("There is no button with this name -> " + GameSettings.selectedButton.name);
                break;
        }
    }

    void RemoveAds()
    {
        Store.store.RemoveAds();
    }

    void Restore()
    {
        Store.store.RestorePurchases();
    }

    int[] rewards100 = new int[] { 100, 80, 50 };
    int[] rewards200 = new int[] { 200, 150, 100 };
    int[] rewards300 = new int[] { 500, 300, 200 };

    /// <summary>
    /// Each mode sets the reward per place, the lap count and the mode index. For example, distance
    /// 1 gives rewards of 200, 150 and 100 and four laps. Any other value keeps the previous
    /// settings but still loads the race.
    /// </summary>
    void StartRace(int distance)
    {
        switch (distance)
        {
            case 0:
                GameManager.rewards = rewards100;
                GameManager.raceLaps = 2;
                currentMode = 0;
                break;
            case 1:
                GameManager.rewards = rewards200;
                GameManager.raceLaps = 4;
                currentMode = 1;
                break;
            case 2:
                GameManager.rewards = rewards300;
                GameManager.raceLaps = 6;
                currentMode = 2;
                break;
        }

        GoToPanel(loadingPanel);
        // The statics set above outlive the scene load, so GameManager reads them in the race
        // scene.
        GameSettings.LoadScene(1);
    }

    void ChangeQuality()
    {
        // Cycles through the two levels: 0 becomes 1 and 1 becomes 0.
        Quality = (Quality + 1) % qualities.Length;
        SetQuality();
    }

    void SetQuality()
    {
        QualitySettings.SetQualityLevel(Quality);
        qualityText.text = "GRAPHICS\n" + qualities[Quality];
    }

    void ChangeSounds()
    {
        SoundsManager.soundsManager.ToggleMaterVolumeOnOff();
        SetSoundImages();
    }

    void SetSoundImages()
    {
        // Any master volume above zero counts as on.
        soundText.text = SoundsManager.soundsManager.GetMasterVolume() > 0 ? "SOUNDS\nON" : "SOUNDS\nOFF";
    }

    void WatchVideo()
    {
        MobileAds.NeedVideo(true);
    }

    void BackButton()
    {

    }

    /// <summary>
    /// Coin pack sizes, in the same order as the indices passed to BuyCoins.
    /// </summary>
    int[] coins = new int[] { 100, 500, 1000, 2500 };

    public void AddCoins(int index)
    {
        GameSettings.Coins += coins[index];
    }

    public void BuyCoins(int index)
    {
        Store.store.BuyThisProduct(index);
    }

    void Update()
    {
        // Copied every frame so the race scene picks up the latest selection; GameManager's Start
        // falls back to random materials if these are null.
        GameManager.currentGoggle = goggles.currentMaterial;
        GameManager.currentSkin = skin.currentMaterial;
        GameManager.currentShort = wear.currentMaterial;

        PlayerAbilities.Speed = speedLevel = speed.Level;
        PlayerAbilities.Recovery = recoveryLevel = recovery.Level;
        PlayerAbilities.Endurance = enduranceLevel = endurance.Level;

        coinsText1.text = coinsText2.text = GameSettings.Coins.ToString("N0");

        if (currentPos)
        {
            // The camera moves toward the target at 45 units per second and turns its Euler angles
            // toward the target's at 30 degrees per second.
            camTrans.position = Vector3.MoveTowards(camTrans.position, currentPos.position, 45 * Time.deltaTime);
            camTrans.eulerAngles = Vector3.MoveTowards(camTrans.eulerAngles, currentPos.eulerAngles, 30 * Time.deltaTime);
        }

        // The click is handled inside this frame's Update.
        if (GameSettings.buttonClicked)
        {
            ButtonClick();
        }

        // Escape works as a back key. Sub-panels step back, and the home panel opens the exit
        // prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (settingsPanel.activeInHierarchy)
            {
                GoToHome();
            }
            else if (customPanel.activeInHierarchy)
            {
                GoToHome();
            }
            else if (gameSettingsPanel.activeInHierarchy)
            {
                GoToCustomization();
            }
            else if (exitPanel.activeInHierarchy)
            {
                GoToHome();
            }
            else
            {
                GoToPanel(exitPanel);
            }


        }
    }

    /// <summary>
    /// Start assigns this static reference.
    /// </summary>
    public static HomeManager homeManager;
}
