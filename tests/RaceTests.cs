/*
 * Plays races through the Play, Program and Engine helpers and checks the rules of the race scene
 * from the outside. Each test starts with Race, which resets static rewards, mode and abilities.
 * It then drives the scene with button clicks, key presses and timed waits, and reads or
 * overwrites private fields by reflection. Pace pins opponent speeds so the finishing order is
 * known in advance, and Until steps frames until a condition holds. The tests cover the start
 * countdown, strokes, stamina and boost, lap counting, the results table and coins,
 * disqualification, pausing and scene changes, and the scrolling water, camera rig and home
 * character.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Resets the statics the assertions below depend on before loading a race of the given lap
    /// count. Rewards are 100, 80 and 50 for the first three places, and mode 0 means best times
    /// are read back with GetBestTime(0). All abilities are 0, so the player's speeds stay at the
    /// values checked below, such as 7.5 while swimming.
    /// </summary>
    private static GameManager Race(int laps)
    {
        GameManager.rewards = new[] { 100, 80, 50 };
        HomeManager.currentMode = 0;
        PlayerAbilities.Speed = PlayerAbilities.Recovery = PlayerAbilities.Endurance = 0;
        return Play.Race(laps);
    }

    private static Player[] Opponents(GameManager gm)
    {
        return Play.Field<Player[]>(gm, "opponents");
    }

    /// <summary>
    /// Writes a non-public instance field through reflection. GetField looks only at the target's
    /// runtime type; a name it cannot find there returns null, and SetValue then throws.
    /// </summary>
    private static void Set(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Fixes each opponent's speed (no more re-picks every 5 s); the last speed given holds for the rest.
    private static void Pace(GameManager gm, params float[] speeds)
    {
        Player[] opponents = Opponents(gm);
        for (int i = 0; i < opponents.Length; i++)
        {
            opponents[i].CancelInvoke("ChangeSpeed");
            // Speeds are matched to opponents by index and the last one is reused: Pace(gm, 20, 7,
            // 5) gives opponent 0 a speed of 20, opponent 1 a speed of 7 and every later opponent
            // 5.
            Set(opponents[i], "swimSpeed", speeds[Math.Min(i, speeds.Length - 1)]);
        }
    }

    /// <summary>
    /// Starts the race and waits out the 3.5 seconds the countdown takes in the first test, then
    /// strokes left and right, the pair that puts the player in the water; strokes sent earlier are
    /// refused.
    /// </summary>
    private static void Go()
    {
        Play.Click("StartRace");
        Play.Wait(3.5f);
        Play.Click("Left");
        Play.Click("Right");
    }

    /// <summary>
    /// Advances the engine one frame at a time until the condition holds, for at most 3600 frames;
    /// the final assert turns a condition that never comes true into a test failure rather than a
    /// hang.
    /// </summary>
    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3600 && !done(); i++)
        {
            Engine.Frame(Program.FrameTime);
        }
        Assert.True(done());
    }

    private static int Reached(GameManager gm)
    {
        return Play.Field<int>(gm, "reachedPlayers");
    }

    /// <summary>
    /// Reads a text cell of the results table: Row(2, "Time") looks for the object Stat2 and its
    /// child Time, and a missing row or child throws instead of returning null.
    /// </summary>
    private static string Row(int row, string part)
    {
        return GameObject.Find("Stat" + row).transform.Find(part).GetComponent<Text>().text;
    }

    [Fact]
    public void RaceOpensStoppedAndThePlayerJumpsInWithBothStrokesOnceTheClockIsDone()
    {
        GameManager gm = Race(2);
        Player you = Player.player, mike = Opponents(gm)[0];
        // The race loads paused: instructions are up, the main panel is absent and time stays
        // stopped until StartRace.
        Assert.True(GameObject.Find("InstructionsPanel"));
        Assert.Null(GameObject.Find("MainPanel"));
        Assert.Equal(0, Time.timeScale);
        Play.Click("StartRace");
        Play.Wait(1);
        Assert.True(GameObject.Find("MainPanel"));
        // One second after StartRace the countdown shows 2, while opponents still wait at the
        // start line z = 0.
        Assert.Equal("2", Play.Text("ClockText"));
        Assert.Equal(0, mike.transform.position.z);
        Play.Wait(2.5f);
        Assert.Null(GameObject.Find("ClockHolder"));
        Play.Wait(1);
        // Once the clock is gone, opponents set off by themselves, but the player stays at the
        // wall until both arrow strokes arrive.
        Assert.True(mike.transform.position.z > 0);
        Assert.Equal(0, you.transform.position.z);
        Program.Run("key LeftArrow");
        Program.Run("key RightArrow");
        Play.Wait(2);
        Assert.True(you.swimming);
        Assert.True(you.transform.position.z > 10);
        Transform ripple = GameObject.Find("Ripples").transform.Find("Ripple-YOU");
        Assert.Equal(you.transform.position.x, ripple.position.x);
        Assert.Equal(you.transform.position.z, ripple.position.z, 0.2f);
        Assert.Equal(7.5f, Play.Field<float>(you, "swimSpeed"));
        float stamina = Play.Field<float>(gm, "stamina");
        Play.Click("Right");
        Assert.Equal(10, Play.Field<float>(you, "swimSpeed"));
        // A stroke costs 0.035 stamina, and the expected value adds back three recovery steps of
        // 0.0004: from 0.5 that gives 0.5 - 0.035 + 0.0012 = 0.4662, compared to four decimal
        // places.
        Assert.Equal(stamina - 0.035f + 3 * 0.0004f, Play.Field<float>(gm, "stamina"), 4);
        // After a right stroke the right button hides at once. The left one stays hidden until
        // between 0.35 and 0.45 seconds later, so the next stroke can only be a left one after
        // that pause.
        Assert.Null(GameObject.Find("Right"));
        Play.Wait(0.35f);
        Assert.Null(GameObject.Find("Left"));
        Play.Wait(0.1f);
        Assert.True(GameObject.Find("Left"));
        // Zeroing the opponent's speed exposes the periodic re-pick: within five seconds a new
        // speed between 7.5 and 11 replaces it.
        Set(mike, "swimSpeed", 0f);
        Play.Wait(5);
        Assert.InRange(Play.Field<float>(mike, "swimSpeed"), 7.5f, 11);
    }

    [Fact]
    public void StrokesAndBoostAreRefusedBeforeTheClockIsDoneAndWhenStaminaIsShort()
    {
        GameManager gm = Race(2);
        Play.Click("StartRace");
        Play.Click("Left");
        Play.Click("Right");
        // Before the countdown ends, clicks set neither stroke flag nor the player's ready flag.
        Assert.False(gm.left || gm.right || Player.player.ready);
        Play.Wait(3.5f);
        Play.Click("Left");
        Play.Click("Right");
        Play.Wait(2);
        // 0.034 is just under the 0.035 stroke cost, so the stroke is refused and its button stays
        // visible.
        Set(gm, "stamina", 0.034f);
        Play.Click("Right");
        Assert.False(gm.right);
        Assert.True(GameObject.Find("Right"));
        Set(gm, "stamina", 0.1f);
        // A boost needs three strokes of stamina, 3 x 0.035 = 0.105. So 0.1 is refused for the
        // boost yet still pays for one stroke, while 0.11 pays for the boost.
        Program.Run("key LeftShift");
        Assert.False(gm.boost);
        Program.Run("key RightArrow");
        Assert.True(gm.right);
        Set(gm, "stamina", 0.11f);
        Play.Click("Boost");
        Assert.True(gm.boost);
    }

    [Fact]
    public void BoostCostsThreeStrokesAndGivesMinSpeedPlusSixForTwoSeconds()
    {
        GameManager gm = Race(2);
        Player you = Player.player;
        Go();
        Play.Wait(2);
        float stamina = Play.Field<float>(gm, "stamina");
        Program.Run("key LeftShift");
        Play.Wait(0.1f);
        // Boost speed is the swimming speed 7.5 plus 6, and the animation runs at 1.3 times its
        // normal speed.
        Assert.Equal(13.5f, Play.Field<float>(you, "swimSpeed"));
        Assert.Equal(1.3f, you.GetComponent<Animator>().speed);
        // The expected value charges three stroke costs, 0.105, and credits seven recovery steps
        // of 0.0004 against them.
        Assert.Equal(stamina - 3 * 0.035f + 7 * 0.0004f, Play.Field<float>(gm, "stamina"), 4);
        stamina = Play.Field<float>(gm, "stamina");
        Play.Click("Boost");
        // A second boost during the first one is not charged, so stamina only keeps recovering.
        Assert.True(Play.Field<float>(gm, "stamina") > stamina);
        Play.Wait(2);
        // After two seconds the boost ends, and both the animation speed and the swimming speed
        // return to their normal values.
        Assert.False(gm.boost);
        Assert.Equal(1, you.GetComponent<Animator>().speed);
        Assert.Equal(7.5f, Play.Field<float>(you, "swimSpeed"));
    }

    [Fact]
    public void TwoLapRaceEndsOnlyBackAtWall0()
    {
        GameManager gm = Race(2);
        Player you = Player.player;
        // Slow opponents keep anyone else from finishing while the player swims both laps.
        Pace(gm, 5);
        Go();
        Until(() => Play.Field<int>(you, "currentLaps") == 1);
        // The first lap ends at the far wall, z = 50, and does not count as a finish; only the
        // second, back at z = 0, completes the race.
        Assert.Equal(50, you.transform.position.z);
        Assert.False(you.complete);
        Assert.Equal(0, Reached(gm));
        Until(() => you.complete);
        Assert.Equal(0, you.transform.position.z);
        Assert.Equal(2, Play.Field<int>(you, "currentLaps"));
        float time = you.raceTime;
        Play.Wait(2);
        // The race time freezes at the finish, and the results panel stays hidden while only the
        // player has finished.
        Assert.Equal(time, you.raceTime);
        Assert.Null(GameObject.Find("CompletePanel"));
    }

    [Fact]
    public void FirstThreeFinishersFillTheResultsAndThePlayerGetsTheRewardOfItsPlace()
    {
        GameManager gm = Race(2);
        Player you = Player.player;
        // Mike at 20 wins, the player at 7.5 beats Leo at 7, and the rest at 5 come in later.
        Pace(gm, 20, 7, 5);
        Go();
        Until(() => Reached(gm) == 3);
        // The results panel appears between 0.9 and 1.1 seconds after the third finisher.
        Play.Wait(0.9f);
        Assert.Null(GameObject.Find("CompletePanel"));
        Play.Wait(0.2f);
        Assert.True(GameObject.Find("CompletePanel"));
        Assert.Equal(new[] { "MIKE", "YOU", "LEO" }, new[] { Row(1, "Name"), Row(2, "Name"), Row(3, "Name") });
        Assert.Equal(new[] { "REWARD: 100", "REWARD: 80", "REWARD: 50" }, new[] { Row(1, "Reward"), Row(2, "Reward"), Row(3, "Reward") });
        Assert.Equal(gm.yourColor, GameObject.Find("Stat2").transform.Find("Name").GetComponent<Text>().color);
        Assert.Equal(you.timeString, Row(2, "Time"));
        Assert.Equal(you.timeString, Play.Text("PlayerTime"));
        Assert.Equal("80", Play.Text("PlayerReward"));
        // Coins start at 100, so second place's reward of 80 brings them to 180, and the player's
        // time is stored as the best time for mode 0.
        Assert.Equal(180, GameSettings.Coins);
        Assert.Equal(you.raceTime, HomeManager.GetBestTime(0));
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    public void FourthPlaceGetsZeroAndNoCoinsWhateverTheResultRows(int rows)
    {
        GameManager gm = Race(2);
        Stat[] stats = Play.Field<Stat[]>(gm, "stats");
        // With four rows the extra Stat is a copy of the third. Pace(20, 20, 20, 5) puts three
        // opponents ahead of the player, and either way fourth place earns 0 and the coins stay at
        // the starting 100.
        Set(gm, "stats", rows == 3 ? stats : new[] { stats[0], stats[1], stats[2], UnityEngine.Object.Instantiate(stats[2]) });
        Pace(gm, 20, 20, 20, 5);
        Go();
        Until(() => GameObject.Find("CompletePanel"));
        Assert.Equal(new[] { "MIKE", "LEO", "SAM" }, new[] { Row(1, "Name"), Row(2, "Name"), Row(3, "Name") });
        Assert.Equal("0", Play.Text("PlayerReward"));
        Assert.Equal(100, GameSettings.Coins);
        Assert.Equal(4, Reached(gm));
        Assert.Equal(Player.player.raceTime, HomeManager.GetBestTime(0));
    }

    [Fact]
    public void SevenOpponentsFinishingFirstDisqualifyThePlayerAtOnce()
    {
        GameManager gm = Race(2);
        Player you = Player.player;
        // Every opponent at 20 finishes before the player, and the seventh finisher brings up the
        // results at once instead of after the usual delay.
        Pace(gm, 20);
        Go();
        Until(() => Reached(gm) == 7);
        Assert.True(GameObject.Find("CompletePanel"));
        Play.Wait(1);
        // A second later the player's height has settled at 0.3, and the player is missing from
        // the top three and gets no reward.
        Assert.Equal(0.3f, you.transform.position.y, 3);
        Assert.DoesNotContain("YOU", new[] { Row(1, "Name"), Row(2, "Name"), Row(3, "Name") });
        Assert.Equal("0", Play.Text("PlayerReward"));
        Assert.Equal(100, GameSettings.Coins);
    }

    [Fact]
    public void PauseAndEscapeStopTheRaceResumeGoesOnRestartReloadsAndHomeLoadsHome()
    {
        GameManager gm = Race(2);
        Play.Click("StartRace");
        Play.Click("Pause");
        Assert.True(GameObject.Find("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        // Stamina set while paused is unchanged a second later, so timeScale 0 also halts
        // recovery.
        Set(gm, "stamina", 0.5f);
        Play.Wait(1);
        Assert.Equal(0.5f, Play.Field<float>(gm, "stamina"));
        // Escape toggles the pause: from the pause panel it resumes, and pressed again it stops
        // time.
        Program.Run("key Escape");
        Assert.True(GameObject.Find("MainPanel"));
        Assert.Equal(1, Time.timeScale);
        Program.Run("key Escape");
        Assert.Equal(0, Time.timeScale);
        Play.Click("Resume");
        Assert.True(GameObject.Find("MainPanel"));
        Assert.Equal(1, Time.timeScale);
        Play.Click("Pause");
        Play.Click("Restart");
        // Restart reloads the scene, which shows up as a new GameManager instance; the reloaded
        // race opens paused on its instructions like the first.
        Until(() => GameManager.gameManager != gm);
        Play.Wait(0.1f);
        Assert.True(GameObject.Find("InstructionsPanel"));
        Assert.Equal(0, Time.timeScale);
        Play.Click("StartRace");
        Play.Click("Pause");
        Play.Click("Home");
        Until(() => GameObject.Find("HomePanel"));
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WaterScrollsTheCameraRigFollowsThePlayerAndTheWelcomeCharacterAlternatesClips()
    {
        Play.Home();
        Animation welcome = GameObject.Find("Character").GetComponent<Animation>();
        Assert.True(welcome.IsPlaying("Idle"));
        // The welcome character switches from Idle to Wave by 6.1 seconds, and back to Idle
        // between 13.9 and 14.1 seconds.
        Play.Wait(6.1f);
        Assert.True(welcome.IsPlaying("Wave"));
        Play.Wait(7.8f);
        Assert.True(welcome.IsPlaying("Wave"));
        Play.Wait(0.2f);
        Assert.True(welcome.IsPlaying("Idle"));
        Race(2);
        Material water = Play.Field<Material>(GameObject.Find("Water").GetComponent<Water>(), "material");
        Go();
        float offset = water.mainTextureOffset.y;
        Play.Wait(2);
        // The water texture scrolls 0.1 in two seconds, 0.05 per second in negative y, and the
        // camera rig keeps exactly the player's z.
        Assert.Equal(offset - 0.1f, water.mainTextureOffset.y, 3);
        Assert.Equal(Player.player.transform.position.z, GameObject.Find("CameraRig").transform.position.z);
        Assert.True(Player.player.transform.position.z > 10);
    }
}
