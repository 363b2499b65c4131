/*
 * Runs one race scene. It starts paused on the instruction panel, counts down, and turns left,
 * right and boost presses into timed flags that the swimmers read. It also drains and refills
 * stamina and records finishers until the race ends. Start sets appearance and lap count from
 * static fields that the home screen fills before it loads this scene, and StartRace lifts the
 * pause. Each frame, Update checks the end conditions, then runs CountDown, GetInputs and the
 * stamina refill, in that order. Finishers report through SetStats, and the order of those calls
 * decides places, rewards and when the race ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Update recomputes these two every frame: complete once the player and at least three racers
    /// have finished, over when seven have finished without the player.
    /// </summary>
    public bool over;
    public bool complete;
    public bool ready;
    /// <summary>
    /// left and right stay true for 0.8 s after an accepted stroke, and boost stays true for 2 s.
    /// </summary>
    public bool left;
    public bool right;

    // Modes
    public static int[] rewards = new int[] { 100, 75, 50 };
    /// <summary>
    /// Rewards are listed by finishing place, first place first. Both fields are static so the home
    /// scene can set them before loading this one.
    /// </summary>
    public static int raceLaps;

    public bool boost;
    /// <summary>
    /// Counts finishers so far, which is also the zero-based place of the next one to call
    /// SetStats.
    /// </summary>
    [SerializeField] private int reachedPlayers;
    [SerializeField] private int countDownTime = 3;
    [SerializeField] private float countdown;
    /// <summary>
    /// Stamina runs from 0 to 1. A stroke costs endurance and a boost costs three times that, and
    /// recovery adds some back every frame.
    /// </summary>
    [SerializeField] private float stamina;
    [SerializeField] private float endurance;
    [SerializeField] private float recovery;
    [SerializeField] private GameObject ripples;
    [SerializeField] private GameObject instructions;
    [SerializeField] private GameObject leftButton;
    [SerializeField] private GameObject rightButton;
    [SerializeField] private GameObject boostButton;
    [SerializeField] private GameObject mainPanel;
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private GameObject completePanel;
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private Player[] opponents;
    [SerializeField] private Image clockImage;
    [SerializeField] private Image staminaImage;
    [SerializeField] private Text clockText;
    [SerializeField] private Text timerText;
    [SerializeField] private Text playerTime;
    [SerializeField] private Text playerReward;
    public GameObject[] points;
    public Color yourColor = Color.white;

    [SerializeField] private Material[] goggles;
    [SerializeField] private Material[] skins;
    [SerializeField] private Material[] shorts;

    public static Material currentGoggle;
    public static Material currentSkin;
    public static Material currentShort;

    private bool buttonShown;

    [SerializeField]
    private Stat[] stats;

    public void SetRippleParent(Transform rippleTrans)
    {
        rippleTrans.SetParent(ripples.transform);
    }

    /// <summary>
    /// Each call records the next finisher. For example, when reachedPlayers is 2 the caller takes
    /// stats row 2 and rewards[2]. Places beyond the stats rows or the reward table get nothing,
    /// but they are still counted.
    /// </summary>
    public void SetStats(Player p)
    {
        if (reachedPlayers < stats.Length && reachedPlayers < rewards.Length)
        {
            Stat stat = stats[reachedPlayers];

            if (stat)
            {
                stat.Set(p.name, p.timeString, rewards[reachedPlayers].ToString());
            }

            // Only the local player's reward goes into the saved coin total.
            if (p == Player.player)
                GameSettings.Coins += rewards[reachedPlayers];
        }

        // The count rises for every finisher, even unrewarded ones, because Update uses it to
        // detect the end of the race.
        reachedPlayers++;
    }

    /// <summary>
    /// Reads the place of the most recent SetStats call, so it shows the player's reward only when
    /// the player was the last finisher counted.
    /// </summary>
    public void SetPlayerStats()
    {
        playerTime.text = Player.player.timeString;

        if (reachedPlayers - 1 < rewards.Length)
        {
            playerReward.text = rewards[reachedPlayers - 1].ToString("N0");
        }
        else
        {
            playerReward.text = "0";
        }
    }

    public static GameManager gameManager;

    private void Awake()
    {
        gameManager = this;
    }

    private void Start()
    {
        // The scene stays frozen behind the instruction panel until StartRace calls Resume.
        Time.timeScale = 0;

        endurance = PlayerAbilities.Endurance;
        recovery = PlayerAbilities.Recovery;

        // Any lap count below 2 becomes 2.
        raceLaps = Mathf.Max(raceLaps, 2);

        stamina = 1;

        // The extra half second keeps the clock hidden at first: CountDown shows it only once the
        // value drops to countDownTime.
        countdown = countDownTime + 0.5f;

        GoToPanel(instructions);

        boostButton.SetActive(false);

        // If no material was chosen on the home screen, the player gets a random one.
        if (!currentGoggle)
            currentGoggle = GetRandomGoggle(null);

        if (!currentSkin)
            currentSkin = GetRandomSkin(null);

        if (!currentShort)
            currentShort = GetRandomShort(null);

        Player.player.SetApperance(currentGoggle, currentSkin, currentShort);

        // Each opponent gets items that differ from the player's, so the player stands out.
        foreach (Player p in opponents)
        {
            p.SetApperance(GetRandomGoggle(currentGoggle), GetRandomSkin(currentSkin), GetRandomShort(currentShort));
        }
    }

    public void StartRace()
    {
        Resume();
    }

    /// <summary>
    /// Draws again until the pick differs from except. With a null except the first pick is
    /// returned.
    /// </summary>
    public Material GetRandomGoggle(Material except)
    {
        Material result = goggles[Random.Range(0, goggles.Length)];

        if (except)
        {
            while (result == except)
            {
                result = goggles[Random.Range(0, goggles.Length)];
            }
        }

        return result;
    }

    public Material GetRandomSkin(Material except)
    {
        Material result = skins[Random.Range(0, skins.Length)];

        if (except)
        {
            while (result == except)
            {
                result = skins[Random.Range(0, skins.Length)];
            }
        }

        return result;
    }

    public void Left()
    {
        // A stroke is refused before the start, while this button is hidden, or when stamina is
        // below one stroke's cost. Stamina is spent only while the player swims.
        if (!ready || !leftButton.activeInHierarchy || stamina < endurance || countdown > 0)
            return;

        if (Player.player.swimming)
            stamina -= endurance;

        left = true;
        leftButton.SetActive(false);

        // Cancelling the pending reset restarts the 0.8 s window, so a quick second stroke keeps
        // left true for a full 0.8 s.
        if (IsInvoking("DisableLeft"))
            CancelInvoke("DisableLeft");

        Invoke("DisableLeft", 0.8f);
        // The opposite button returns after 0.4 s, so strokes have to alternate left and right.
        Invoke("EnableRight", 0.4f);

    }

    public void Right()
    {
        if (!ready || !rightButton.activeInHierarchy || stamina < endurance || countdown > 0)
            return;

        if (Player.player.swimming)
            stamina -= endurance;

        right = true;
        rightButton.SetActive(false);

        if (IsInvoking("DisableRight"))
            CancelInvoke("DisableRight");

        Invoke("DisableRight", 0.8f);
        Invoke("EnableLeft", 0.4f);
    }

    public void Boost()
    {
        // Needs three strokes' worth of stamina and is refused while a boost is already running.
        if (!ready || !boostButton.activeInHierarchy || stamina < endurance*3 || boost)
            return;

        if (Player.player.swimming)
            stamina -= endurance*3;

        boost = true;

        Invoke("DisableBoost", 2);
    }

    void EnableRight() { rightButton.SetActive(true); }

    void EnableLeft() { leftButton.SetActive(true); }

    void DisableLeft() { left = false; }

    void DisableRight() { right = false; }

    void DisableBoost() { boost = false; }

    int shortIndex;
    /// <summary>
    /// Unlike goggles and skins, shorts are handed out in turn, not at random. With three shorts,
    /// shortIndex 0 and except equal to shorts[0], it returns shorts[1] and leaves shortIndex at 2.
    /// </summary>
    public Material GetRandomShort(Material except)
    {
        Material result = shorts[shortIndex];

        if (except)
        {
            while (result == except)
            {
                shortIndex = (shortIndex + 1) % shorts.Length;
                result = shorts[shortIndex];
            }
        }

        shortIndex = (shortIndex + 1) % shorts.Length;

        return result;
    }

    /// <summary>
    /// Hides the four race panels, then shows the requested one. A null panel leaves all of them
    /// hidden.
    /// </summary>
    void GoToPanel(GameObject panel)
    {
        mainPanel.SetActive(false);
        pausePanel.SetActive(false);
        instructions.SetActive(false);
        completePanel.SetActive(false);

        if (panel)
            panel.SetActive(true);
    }

    bool shown;

    void ShowComplete()
    {
        GoToPanel(completePanel);
    }

    bool paused;

    void PauseResume()
    {
        if (paused)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    void GetInputs()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseResume();
        }

        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            Boost();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Right();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Left();
        }

        // Both stroke buttons are forced back on every frame until the player starts swimming.
        if (!Player.player.swimming)
        {
            leftButton.SetActive(true);
            rightButton.SetActive(true);
        }

        // This runs last, so once the race has ended the buttons stay hidden even if the lines
        // above turned them on.
        if (over || complete)
        {
            boostButton.SetActive(false);
            leftButton.SetActive(false);
            rightButton.SetActive(false);
        }
    }

    public void Like()
    {
        GameSettings.Like();
    }

    public void Rate()
    {
        GameSettings.Rate();
    }

    public void Share()
    {
        GameSettings.Share();
    }

    public void Pause()
    {
        paused = true;
        Time.timeScale = 0;
        GoToPanel(pausePanel);
    }

    public void Resume()
    {
        paused = false;
        Time.timeScale = 1;
        GoToPanel(mainPanel);
    }

    public void Restart()
    {
        MobileAds.NeedInterstitial();
        // Time.timeScale is global and carries over into the next scene, so it has to be reset
        // after a pause.
        Time.timeScale = 1;
        GameSettings.RestartScene();
    }

    public void GoHome()
    {
        MobileAds.NeedInterstitial();
        Time.timeScale = 1;
        GameSettings.LoadScene(0);
    }

    /// <summary>
    /// countdown uses scaled time, so it does not move while the game is paused. The clock ring
    /// fills as countdown divided by countDownTime.
    /// </summary>
    void CountDown()
    {
        countdown -= Time.deltaTime;

        if (countdown <= countDownTime)
        {
            if (!clockImage.transform.parent.gameObject.activeInHierarchy)
            {
                clockImage.transform.parent.gameObject.SetActive(true);
            }

            clockImage.fillAmount = countdown / countDownTime;
            // N0 rounds the value, so 2.6 seconds shows as 3.
            clockText.text = countdown.ToString("N0");
        }

        if (countdown <= 0)
        {
            if (!buttonShown || !Player.player.ready)
            {
                buttonShown = true;
                boostButton.SetActive(true);
            }

            // The clock is hidden only once, and ready is set at that same moment, which unlocks
            // the stroke buttons.
            if (clockImage.transform.parent.gameObject.activeInHierarchy)
            {
                clockImage.transform.parent.gameObject.SetActive(false);
                ready = true;
            }
        }

        timerText.text = Player.player.timeString;
    }

    void Update()
    {
        // Both flags are recomputed every frame, and shown makes sure the end of the race is
        // handled only once.
        complete = Player.player.complete && reachedPlayers >= 3;
        over = (reachedPlayers == 7 && !Player.player.complete);

        if (complete || over)
        {
            if (!shown)
            {
                // Cancelling these pending calls keeps the stroke buttons from coming back after
                // the race.
                CancelInvoke("EnableRight");
                CancelInvoke("EnableLeft");
                shown = true;
                if (over)
                {
                    Player.player.Disqualify();
                    ShowComplete();
                }
                else
                {
                    // A finished player sees the results after a one-second delay, while a
                    // disqualified player sees them at once.
                    Invoke("ShowComplete", 1f);
                }
                
                
            }
        }

        CountDown();
        GetInputs();

        staminaImage.fillAmount = stamina;

        // recovery is the share regained in a 1/60 s frame, so time scales it and a pause stops it.
        stamina = Mathf.Clamp(stamina + recovery * 60 * Time.deltaTime, 0, 1);
    }
}
