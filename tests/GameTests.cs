/*
 * Plays the game through Example's commands and checks what a player would see. Every engine,
 * input and scene value is static, so the constructor resets the game's static flags and calls
 * Example.Start, and the assembly attribute runs the tests one at a time. Helpers read components
 * by object name or tag through Example.Find. Waits are measured in 0.02-second frames, so pairs
 * such as 0.9 then 0.2 seconds bracket a one-second delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game played through the example, as a player would; the engine's state is static.</summary>
public class GameTests
{
    public GameTests()
    {
        // These static flags outlive a test, and the menu reads them, so each test starts with
        // nothing earned and music on.
        Finish.tutorial = Finish.level1 = Finish.level2 = Finish.level3 = Finish.level4 = false;
        Settings.isMusicOn = true;
        Example.Start();
    }

    /// <summary>
    /// Output is discarded; tests that check a message call Example.Do themselves.
    /// </summary>
    static void Do(params string[] lines)
    {
        foreach (string line in lines) Example.Do(line);
    }

    static T Get<T>(string name) { return Example.Find(name).GetComponent<T>(); }

    static bool Shown(string name) { return Get<Renderer>(name).enabled; }

    /// <summary>
    /// Reads activeSelf, so a visible child of a hidden parent still counts as active.
    /// </summary>
    static bool Active(string name) { return Example.Find(name).activeSelf; }

    static string Scene() { return SceneManager.GetActiveScene().name; }

    static Sprite Hearts() { return Get<Image>("Hearts").sprite; }

    [Fact]
    public void BootLoadsTheMenu()
    {
        Assert.Equal("Menu", Scene());
    }

    [Fact]
    public void MusicPlaysThroughSceneLoadsUntilTurnedOff()
    {
        AudioSource music = Get<AudioSource>("Music");
        // 50 frames; the clip's time counts real seconds, so it is just under 1 and over 0.9.
        Do("wait 1");
        BGM.ToggleMusic(true);
        Assert.True(music.isPlaying && music.time > 0.9f);
        // Opening Settings loads a new scene, yet the same kept Music source remains and only
        // ToggleMusic stops it.
        Do("click Settings", "click ToggleMusic");
        Assert.Same(music, Get<AudioSource>("Music"));
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void MenuShowsWhatIsEarned()
    {
        foreach (string name in new[] { "paper_scroll", "recipe", "egg", "milk", "flour", "apple", "green1", "green2", "green3" })
            Assert.False(Shown(name), name);
        foreach (string name in new[] { "level1", "level2", "level3", "level4", "cake" })
            Assert.False(Active(name), name);
        Finish.tutorial = true;
        // A single frame so the menu re-reads the flags just set.
        Do("stop");
        Assert.True(Shown("paper_scroll") && Shown("recipe") && Active("level1") && !Active("level2") && Get<Text>("scroll") == null);
        string[] items = { "egg", "milk", "flour" };
        for (int level = 1; level <= 3; level++)
        {
            Finish.level1 = true;
            Finish.level2 = level >= 2;
            Finish.level3 = level == 3;
            Do("stop");
            // The _t object exists but carries no Text; a missing object would make Get throw
            // instead.
            Assert.True(Shown(items[level - 1]) && Shown("green" + level) && Active("level" + (level + 1)) && Get<Text>(items[level - 1] + "_t") == null);
            Assert.False(level < 3 && (Shown(items[level]) || Active("level" + (level + 2))));
        }
        Finish.level4 = true;
        Do("stop");
        Assert.True(Active("cake") && Shown("apple"));
        foreach (string name in new[] { "green1", "green2", "green3", "egg_recipe", "milk_recipe", "flour_recipe", "apple_recipe" })
            Assert.False(Shown(name), name);
        Assert.False(Get<Text>("cake_recipe").enabled || Get<Text>("apple_t").enabled);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesUnlessHidden()
    {
        // Level_1's object is hidden while nothing is earned, so the click is refused with a
        // message.
        Assert.Contains("hidden", Example.Do("click Level_1"));
        Finish.tutorial = Finish.level1 = Finish.level2 = Finish.level3 = Finish.level4 = true;
        string[] buttons = { "Tutorial", "Level_1", "Level_2", "Level_3", "Level_4", "Settings", "End" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // The load is queued and happens at the end of the stop frame; Tutorial should land on
            // build index 2 and End on 8.
            SceneManager.LoadScene(1);
            Do("stop", "click " + buttons[i]);
            Assert.Equal(i + 2, SceneManager.GetActiveScene().buildIndex);
        }
        SceneManager.LoadScene(1);
        Do("stop", "click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SettingsChangeTheScreenAndRemember()
    {
        Do("click Settings");
        Dropdown dropdown = Get<Dropdown>("resolutions_dropdown");
        Assert.True(Get<Toggle>("fullscreen").isOn && Get<Toggle>("music").isOn);
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080" }, dropdown.options.ConvertAll(o => o.text));
        Assert.Equal(1, dropdown.value);
        // Option 0 is the first resolution, 1280 x 720.
        Do("click ChangeFulscreenMode", "click ToggleMusic", "click SetResolution 0", "click GoToMainMenu");
        Assert.Equal("Menu", Scene());
        Do("click Settings");
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        Assert.Equal(1280, Screen.currentResolution.width);
        // Toggles and dropdown show the saved choices again after the settings scene reloads.
        Assert.False(Get<Toggle>("fullscreen").isOn || Get<Toggle>("music").isOn || Settings.isMusicOn);
        Assert.Equal(0, Get<Dropdown>("resolutions_dropdown").value);
        Do("click ChangeFulscreenMode");
        Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);
    }

    [Fact]
    public void PlayerRunsAndJumpsFromTheGround()
    {
        Do("click Tutorial", "left");
        Rigidbody2D body = Get<Rigidbody2D>("Charakter");
        Animator animator = Get<Animator>("Charakter");
        SpriteRenderer sprite = Get<SpriteRenderer>("Charakter");
        // Running left gives speed -6, stav 1 and a flipped sprite.
        Assert.True(body.velocity.x == -6f && animator.integers["stav"] == 1 && sprite.flipX);
        Do("right");
        Assert.True(body.velocity.x == 6f && !sprite.flipX);
        Do("stop");
        Assert.True(body.velocity.x == 0f && animator.integers["stav"] == 0);
        Do("jump");
        Assert.True(body.velocity.y == 12f && animator.integers["stav"] == 2);
    }

    [Fact]
    public void JumpNeedsSolidGroundAndFallingShows()
    {
        // The player stands on the platform at (14, 3), far above the ground at y 0; three seconds
        // later it has vanished, so the jump leaves the vertical speed at 0.
        Do("click Tutorial", "touch DisappearingPlatform", "wait 3", "jump");
        Rigidbody2D body = Get<Rigidbody2D>("Charakter");
        Assert.Equal(0f, body.velocity.y);
        body.velocity = new Vector2(0f, -3f);
        Do("stop");
        // A downward speed shows stav 3.
        Assert.Equal(3, Get<Animator>("Charakter").integers["stav"]);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Do("click Tutorial", "touch DisappearingPlatform");
        // Camera keeps z -10 and sits half a unit above the player at (14, 3).
        Assert.Equal(new Vector3(14f, 3.5f, -10f), Example.Find("Camera").transform.position);
    }

    [Fact]
    public void FinishingTheTutorialUnlocksLevelOne()
    {
        // One Recipe completes the tutorial; the scene must still be Tutorial after 0.9 s and the
        // menu after 1.1 s.
        Do("click Tutorial", "touch Recipe", "touch Finish", "wait 0.9");
        Assert.True(Get<Text>("scroll_text").text == "1/1" && Example.Find("Recipe") == null && Get<AudioSource>("Charakter").isPlaying);
        Assert.Equal("Tutorial", Scene());
        Do("wait 0.2");
        Assert.True(Scene() == "Menu" && Finish.tutorial && Active("level1"));
    }

    [Fact]
    public void FinishWithAShortCountDoesNothing()
    {
        Finish.tutorial = true;
        // Three of Level1's four eggs are too few.
        Do("stop", "click Level_1", "touch egg", "touch egg", "touch egg", "touch Finish", "wait 2");
        Assert.True(Scene() == "Level1" && !Finish.level1);
    }

    [Fact]
    public void CollectingEachLevelsItemsCountsThemAndFinishes()
    {
        string[] items = { "egg", "milk", "flour", "apple" };
        int[] counts = { 4, 2, 3, 4 };
        for (int level = 0; level < 4; level++)
        {
            // Level1 has build index 3, so level + 3 walks through Level1 to Level4.
            SceneManager.LoadScene(level + 3);
            Do("stop");
            // Each touch finds the first item left, since a collected one leaves the scene.
            for (int i = 0; i < counts[level]; i++) Do("touch " + items[level]);
            Assert.Equal(counts[level] + "/" + counts[level], Get<Text>(items[level] + "_text").text);
            Assert.True(Example.Find(items[level]) == null && Get<AudioSource>("Charakter").isPlaying);
            Do("touch Finish", "wait 1.1");
            Assert.Equal("Menu", Scene());
        }
        Assert.True(Finish.level1 && Finish.level2 && Finish.level3 && Finish.level4);
    }

    [Fact]
    public void TrapAndResetCostHeartsAndRespawn()
    {
        Do("click Tutorial", "touch traps");
        GameObject player = Example.Find("Charakter");
        Rigidbody2D body = Get<Rigidbody2D>("Charakter");
        Assert.Equal("heart_2", Hearts().name);
        Assert.Equal(new Vector3(0f, 1f, 0f), player.transform.position);
        // Sent directly, so the player is not moved onto the trap.
        player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Example.Find("Trap") });
        // Die has not run yet: Step sends it after the next frame.
        Assert.True(body.bodyType == RigidbodyType2D.Static && Get<Animator>("Charakter").triggers.Contains("smrt"));
        Do("stop");
        Assert.True(body.bodyType == RigidbodyType2D.Dynamic && Hearts().name == "heart_1");
        // RunFrame skips Step, so the trigger set by R is never answered with Die and the body
        // stays Static.
        Input.pressed.Add("R");
        Engine.RunFrame(Example.FrameSeconds);
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        Do("stop");
        Get<Hearts>("Hearts").ChangeSprite(3);
        Get<Hearts>("Hearts").ChangeSprite(-1);
        Assert.Equal("heart_0", Hearts().name);
    }

    [Fact]
    public void CheckpointMovesTheRespawnPoint()
    {
        // The checkpoint at (10, 1) becomes the respawn point, and afterwards no object is named
        // or tagged checkpoint.
        Do("click Tutorial", "touch checkpoint", "touch traps");
        Assert.Equal(new Vector3(10f, 1f, 0f), Example.Find("Charakter").transform.position);
        Assert.Null(Example.Find("checkpoint"));
    }

    [Fact]
    public void FourthDeathReloadsTheLevelWithFullHearts()
    {
        // Three deaths use up the hearts down to heart_0.
        Do("click Tutorial", "key R", "key R", "key R");
        PlayerLife life = Get<PlayerLife>("Charakter");
        Assert.Equal("heart_0", Hearts().name);
        Do("key R", "stop");
        // Right after the reload the new hearts show no sprite and the player has a new
        // PlayerLife.
        Assert.True(Scene() == "Tutorial" && Hearts() == null && life != Get<PlayerLife>("Charakter"));
        Do("key R");
        Assert.Equal("heart_2", Hearts().name);
    }

    [Fact]
    public void SlowMotionOnlyAfterTheCountdown()
    {
        Do("click Tutorial", "wait 1", "key LeftShift");
        Text countdown = Get<Text>("Countdown");
        Image clock = Get<Image>("Clock");
        // One second into a 15-second countdown; slow motion is refused until it ends.
        Assert.True(countdown.text == "14" && clock.sprite.name == "clock_4" && Time.timeScale == 1f);
        Do("wait 14.1");
        Assert.False(countdown.enabled);
        Do("key LeftShift");
        // Half speed, with the fixed step scaled below 0.01.
        Assert.True(Time.timeScale == 0.5f && Time.fixedDeltaTime < 0.01f);
        // The clock sprite advances once every 1.25 real seconds of slow motion.
        foreach (string sprite in new[] { "clock_0", "clock_1", "clock_2", "clock_3" })
        {
            Assert.Equal(sprite, clock.sprite.name);
            Do("wait 1.25");
        }
        Do("wait 0.1");
        Assert.True(Time.timeScale == 1f && Time.fixedDeltaTime == 0.02f && countdown.enabled && countdown.text == "15" && clock.sprite.name == "clock_4");
        // Deaths during slow motion still leave normal time afterwards.
        Do("wait 15", "key LeftShift", "key R", "key R", "key R", "key R", "stop");
        Assert.True(Time.timeScale == 1f && Time.fixedDeltaTime == 0.02f);
    }

    [Fact]
    public void PlatformAndArrowFollowTheirWaypoints()
    {
        Do("click Tutorial", "wait 0.5");
        Transform platform = Example.Find("Platform").transform;
        Transform arrow = Example.Find("Arrow").transform;
        Assert.Equal(-5.04f, platform.position.x, 2);
        Assert.Equal(27.4f, arrow.position.x, 2);
        Do("wait 0.6");
        // After 1.1 s the arrow is back between its start at 30 and 29.
        Assert.InRange(arrow.position.x, 29f, 30f);
        Do("wait 2");
        Assert.InRange(platform.position.x, -5.7f, -5.5f);
    }

    [Fact]
    public void DisappearingPlatformSwitchesOnAndOff()
    {
        Do("click Tutorial");
        BoxCollider2D collider = Get<BoxCollider2D>("DisappearingPlatform");
        // Shown and collider state after each wait, cumulative: on to 2.9 s, off at 3.1 s, on
        // again at 6.1 and 9.9 s, off at 10.1 s.
        bool[] shown = { true, false, true, true, false };
        string[] waits = { "wait 2.9", "wait 0.2", "wait 3", "wait 3.8", "wait 0.2" };
        for (int i = 0; i < waits.Length; i++)
        {
            Do(waits[i]);
            Assert.True(Shown("DisappearingPlatform") == shown[i] && collider.enabled == shown[i]);
        }
    }

    [Fact]
    public void PlayerRidesThePlatformUntilLeaving()
    {
        Do("click Tutorial", "touch Platform", "wait 0.5");
        Transform player = Example.Find("Charakter").transform;
        // A rider becomes the platform's child and moves with it.
        Assert.Same(Example.Find("Platform").transform, player.parent);
        Assert.Equal(Example.Find("Platform").transform.position, player.position);
        Do("leave Platform");
        Vector3 left = player.position;
        Do("wait 0.5");
        // Leaving unparents the player, which then stays where it was.
        Assert.True(player.parent == null && left.Equals(player.position));
    }
}
