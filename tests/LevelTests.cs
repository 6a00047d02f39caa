/*
 * Tests that drive a Level or loose HUD objects through Engine frames and check the results. Each
 * frame call names the keys held during that frame. Objects added with Make stay off until Wake.
 * The tests cover fireball limits and hits, finishing a level at the goal, camera following with
 * enemy streaming and scene freezing, HUD effects and timers, and type checks on option values.
 */
using System.IO;
using TMPro;
using UnityEngine;
using static TitleScene;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void FireStateThrowsUpToThreeFireballsTheWayThePlayerFaces()
    {
        // Power state 2 is the state in which the player can throw fireballs.
        Level level = new Level(2);
        Engine.Frame();
        // Facing left, so the expected fireball speed below is -15.
        level.movement.spriteRenderer.flipX = true;
        // Shift held together with s throws nothing.
        Engine.Frame("left shift", "s");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Fireball"));
        // Four presses of shift, each after a frame without it, are made so that the cap of three
        // fireballs shows.
        for (int i = 0; i < 4; i++)
        {
            Engine.Frame();
            Engine.Frame("left shift");
        }
        GameObject[] fireballs = GameObject.FindGameObjectsWithTag("Fireball");
        Assert.Equal(3, fireballs.Length);
        Assert.Equal(new Vector3(0, 0.625f, 0), fireballs[0].transform.position);
        Assert.Equal(-15, fireballs[0].GetComponent<Rigidbody2D>().velocity.x);

        // An upward speed of 9 should be cut to the prefab's maxYVelocity of 5 on the next frame.
        fireballs[0].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 9);
        fireballs[1].SendMessage("OnCollisionEnter2D", Level.Hit(level.ground, -0.5f, 0.625f));
        // At x -22 this fireball is gone after the next frame, leaving only fireball 0, and the
        // player's count drops to 1.
        fireballs[2].transform.position = new Vector3(-22, 0, 0);
        Engine.Frame();
        Assert.Equal(5, fireballs[0].GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(180, GameObject.Find("Wall hit").transform.rotation.eulerAngles.z, 0.01f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Fireball"));
        Assert.Equal(1, level.player.GetComponent<fireballSpawning>().activeFireballs);

        // Hitting a goomba removes the last fireball. It leaves an Enemy hit object at the
        // fireball's height of 0.625, and the count drops to 0.
        fireballs[0].SendMessage("OnCollisionEnter2D", new Collision2D(level.Goomba(5, 0).gameObject));
        Engine.Frame();
        Assert.Equal(0.625f, GameObject.Find("Enemy hit").transform.position.y);
        Assert.Equal(0, level.player.GetComponent<fireballSpawning>().activeFireballs);
    }

    [Fact]
    public void TouchingTheGoalEndsTheLevel()
    {
        Level level = new Level();
        level.PauseMenu();
        GameObject goal = level.Make("Goal", "Untagged", 5, 0);
        goal.AddComponent<SpriteRenderer>();
        AudioSource sound = Sound(goal, 2);
        goal.AddComponent<EndBoxScript>().loadSceneIndex = 2;
        Animator spinner = level.Make("Spinner", "Untagged", 5, 0, goal).AddComponent<Animator>();
        goombaScript goomba = level.Goomba(8, 0);
        level.Wake();
        Engine.Frame();
        // Seeds Unity's random generator before the touches, so any randomness the goal triggers
        // repeats the same way on every run.
        Random.InitState(0);

        // The goomba touches the goal first; the asserts below then check what the player's touch
        // did.
        goal.SendMessage("OnTriggerEnter2D", goomba.GetComponent<BoxCollider2D>());
        level.Touch(goal, "OnTriggerEnter2D");
        Assert.Null(GameObject.Find("PauseMenuObject"));
        Assert.True(sound.isPlaying);
        Assert.False(level.movement.controlable);
        // The player's right bound goes from 1000 to 1003.
        Assert.Equal(1003, level.player.GetComponent<RestrictPosition>().maxX);
        Assert.False(level.camera.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new Vector2(0, 12.5f), goomba.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(12, goomba.gameObject.layer);
        Assert.True(spinner.GetBool("gotMushroom"));
        Assert.Equal(1, level.power.powerUpState);

        // Build index 2 comes from loadSceneIndex. The scene is still index 1 after 99 frames and
        // has switched by frame 101.
        Engine.Frames(99);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Engine.Frames(2);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CameraFollowsThePlayersAndStreamsTheLevel()
    {
        Level level = new Level();
        level.camera.AddComponent<PlayerFollower>();
        // A second object tagged Player at x 10, while the first player is held at x 3 by maxX.
        // The camera settles at x 0.75 from both.
        level.Make("Player 2", "Player", 10, 0);
        // The background starts at x -20 with threshold 15 and step 20, and is expected to end the
        // first frame at x 0.
        BackgroundCycler background = level.Make("Background", "Untagged", -20, 0).AddComponent<BackgroundCycler>();
        background.threshold = 15;
        background.deltaX = 20;
        goombaScript goomba = level.Goomba(45, 0);
        level.player.GetComponent<RestrictPosition>().maxX = 3;
        level.player.transform.position = new Vector3(5, 0, 0);
        level.Wake();
        Engine.Frame();
        Assert.Equal(0.75f, level.camera.transform.position.x, 0.001f);
        Assert.Equal(0, background.transform.position.x);
        Assert.False(goomba.gameObject.activeSelf);
        Assert.Equal(3, level.player.transform.position.x);

        level.camera.transform.position = new Vector3(20, 0, 0);
        Engine.Frame();
        Assert.True(goomba.gameObject.activeSelf);

        // A 0.5 freeze keeps timeScale at 0 through 24 frames and is over by frame 26. The
        // velocity set meanwhile is zeroed when it ends.
        level.freezer.GetComponent<FreezeSceneScript>().freeze(0.5f);
        level.body.velocity = new Vector2(4, 4);
        Engine.Frames(24);
        Assert.Equal(0, Time.timeScale);
        Engine.Frames(2);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Vector2.zero, level.body.velocity);
    }

    [Fact]
    public void HudTimerFadeMusicRemovalAndSpinning()
    {
        Engine.Reset();
        GameObject hud = new GameObject("HUD");
        // The HUD stays inactive while its parts are added, so MusicRandomizer has its song list
        // before it wakes and chooses a song.
        hud.SetActive(false);
        hud.AddComponent<Image>();
        hud.AddComponent<FadeIn>();
        AudioSource music = Sound(hud, 1);
        MusicRandomizer randomizer = hud.AddComponent<MusicRandomizer>();
        randomizer.possibleSongs = new[] { new AudioClip { length = 60 }, new AudioClip { length = 90 } };
        hud.AddComponent<KeepRotating>();
        hud.SetActive(true);
        Assert.Contains(music.clip, randomizer.possibleSongs);
        Assert.True(music.isPlaying);

        // After 5 frames the image is fully opaque and the spin has reached 36 degrees. By 30
        // frames the fade is down to about half.
        Engine.Frames(5);
        Assert.Equal(1, hud.GetComponent<Image>().color.a);
        Assert.Equal(36, hud.transform.rotation.eulerAngles.z, 0.01f);
        Engine.Frames(25);
        Assert.Equal(0.5f, hud.GetComponent<Image>().color.a, 0.03f);

        Engine.Reset();
        hud = new GameObject("HUD");
        TMP_Text text = hud.AddComponent<TMP_Text>();
        hud.AddComponent<speedrunTimer>();
        hud.AddComponent<DestroyAfter>().destroyAfter = 61;
        // A single frame of 61.25 seconds reads as "1 : 1 : 25" on the timer. It also passes
        // DestroyAfter's 61, so the HUD is destroyed.
        Engine.frameTime = 61.25f;
        Engine.Frame();
        Assert.Equal("1 : 1 : 25", text.text);
        Assert.Null(GameObject.Find("HUD"));
    }

    [Fact]
    public void OptionValuesKeepTheirTypeAndLogAWrongSetter()
    {
        optionValue option = Option(optionValue.optionType.intiger, "5");
        StringWriter log = new StringWriter();
        TextWriter before = System.Console.Out;
        // Console output is captured so the test can count the type-mismatch messages.
        System.Console.SetOut(log);
        option.setValue(true);
        option.setValue("six");
        option.setValue(6.5f);
        // The console is restored before any assert, so a failing assert cannot leave output
        // redirected.
        System.Console.SetOut(before);
        Assert.Equal(5, option.getInt());
        // Each of the three wrong-typed setters (bool, string, float) logs the message once and
        // leaves the value at 5.
        Assert.Equal(3, log.ToString().Split("value does not match optiontype").Length - 1);

        option.setValue(7);
        Assert.Equal("7", option.getString());
    }
}
