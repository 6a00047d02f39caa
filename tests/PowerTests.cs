/*
 * xUnit tests step a Level fixture frame by frame through Engine and check the power-state, damage
 * and death behaviour of the player. setState should swap the animator controller, resize the
 * collider, store the state and switch fireball spawning. damage should lower the state once,
 * pause time, and leave a blinking invulnerable spell. At state 0 it should kill the player, which
 * costs a life and reloads or returns to the title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PowerTests
{
    [Fact]
    public void PowerStatesSetControllerHeightFireballsAndOption()
    {
        Level level = new Level();
        Engine.Frame();
        fireballSpawning fireballs = level.player.GetComponent<fireballSpawning>();

        level.power.setState(1, true, true);
        Assert.True(level.power.powerUp.isPlaying);
        // The power-up sound freezes time; 51 frames later the assertion below expects timeScale
        // back at 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Same(level.power.animatorControllersForStates[1], level.animator.runtimeAnimatorController);
        // Only state 2 enables fireball spawning; state 1 leaves it off.
        Assert.Equal(1.675f, level.power.boxCollider.size.y);
        Assert.Equal("1", level.state.value);
        Assert.False(fireballs.enabled);
        Engine.Frames(51);
        Assert.Equal(1, Time.timeScale);

        level.power.setState(2, true, true);
        Assert.True(fireballs.enabled);
        Assert.Equal("2", level.state.value);
    }

    [Fact]
    public void TheStateIsRestoredThenDamageLowersItOnceAndBlinksForTwoAndAHalfSeconds()
    {
        // The constructor argument becomes the restored powerUpState, as the next assertion
        // checks, with no power-up sound or pause.
        Level level = new Level(2);
        Engine.Frame();
        Assert.Equal(2, level.power.powerUpState);
        Assert.True(level.player.GetComponent<fireballSpawning>().enabled);
        Assert.False(level.power.powerUp.isPlaying);
        Assert.Equal(1, Time.timeScale);
        level.power.damage();
        Assert.Equal(1, level.power.powerUpState);
        Assert.True(level.power.powerDown.isPlaying);
        Assert.True(level.power.invulnerable);
        Assert.Equal(0, Time.timeScale);

        // A hit while invulnerable is ignored, so the state stays at 1.
        level.power.damage();
        Assert.Equal(1, level.power.powerUpState);

        Engine.Frames(51);
        bool blinked = false;
        // Over 100 frames at least one must hide the sprite, and the player must still be
        // invulnerable afterwards.
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame();
            blinked |= !level.movement.spriteRenderer.enabled;
        }
        Assert.True(blinked);
        Assert.True(level.power.invulnerable);
        // Thirty more frames end invulnerability and leave the sprite visible.
        Engine.Frames(30);
        Assert.False(level.power.invulnerable);
        Assert.True(level.movement.spriteRenderer.enabled);

        // Once invulnerability is over, damage applies again, taking 1 down to 0.
        level.power.damage();
        Assert.Equal(0, level.power.powerUpState);
    }

    [Fact]
    public void DeathPopsThePlayerThenLosesALifeAndReloadsTheLevel()
    {
        // State 0 with 3 lives, so one hit kills and the lives count drops to 2.
        Level level = new Level(0, 3);
        Engine.Frame();
        deathScript death = level.player.GetComponent<deathScript>();
        level.power.damage();
        Assert.False(level.camera.GetComponent<AudioSource>().isPlaying);
        Assert.True(death.deathSound.isPlaying);
        Assert.Equal(20, level.body.velocity.y);
        Assert.False(level.power.boxCollider.enabled);
        Assert.True(level.animator.GetBool("isDead"));

        level.player.transform.position = new Vector3(4, 3, 0);
        Engine.Frame();
        // While dead, x is pinned back to 0 and y is left as set.
        Assert.Equal(new Vector3(0, 3, 0), level.player.transform.position);

        Engine.Frames(150);
        Assert.Equal("2", level.livesText.text);
        Assert.Equal("2", level.lives.value);
        Assert.Null(GameObject.Find("Player"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void OnTheLastLifeTheGameOverSoundLeadsToTheTitle()
    {
        // On the last life the game-over sound plays instead of the death sound, and the lives
        // value stays "1" after scene 0 loads.
        Level level = new Level(0, 1);
        Engine.Frame();
        deathScript death = level.player.GetComponent<deathScript>();
        level.power.damage();
        Assert.True(death.gameoverSound.isPlaying);
        Assert.False(death.deathSound.isPlaying);

        Engine.Frames(201);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("1", level.lives.value);
    }

    [Fact]
    public void InstakillZonesAndFallingBelowMinYKill()
    {
        Level level = new Level(2);
        GameObject lava = level.Make("Lava", "Untagged", 0, -10);
        damageZoneScript zone = lava.AddComponent<damageZoneScript>();
        zone.instakill = true;
        level.Wake();
        Engine.Frame();
        // An instakill zone drops state 2 straight to 0 and starts the death sequence.
        level.Touch(lava, "OnTriggerStay2D");
        Assert.Equal(0, level.power.powerUpState);
        Assert.True(level.player.GetComponent<deathScript>().deathSound.isPlaying);

        level = new Level(2);
        Engine.Frame();
        // Falling to y -21 kills on the next frame with no damage call.
        level.player.transform.position = new Vector3(0, -21, 0);
        Engine.Frame();
        Assert.True(level.player.GetComponent<deathScript>().deathSound.isPlaying);
        Assert.True(level.animator.GetBool("isDead"));
    }
}
