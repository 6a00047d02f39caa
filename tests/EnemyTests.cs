/*
 * Tests the enemy scripts by building each enemy in a fresh Level, calling Wake, stepping Engine
 * frames and then sending the messages the engine would send, such as trigger and collision
 * events, stomps and kicks. Each test keeps that order: build the level and objects, wake them,
 * and only then step or send. Player contact goes through Level.Touch on a numbered child
 * transform, and the index picks which reaction is wanted. Whether an object still exists is
 * checked by looking it up by name after a number of frames.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Builds a bare fireball at the origin whose only motion is the given horizontal speed. The
    /// knock-off asserts expect the struck enemy to fly at 1.5 times that speed, with 15 upward: a
    /// speed of -5 gives (-7.5, 15).
    /// </summary>
    static GameObject Fireball(Level level, float vx)
    {
        GameObject fireball = level.Make("Fireball", "Fireball", 0, 0);
        fireball.AddComponent<Rigidbody2D>().velocity = new Vector2(vx, 0);
        return fireball;
    }

    static loadUnloadScript Loader(Level level)
    {
        return level.loader.GetComponent<loadUnloadScript>();
    }

    [Fact]
    public void GoombaWalksToThePlayerAndIsStomped()
    {
        Level level = new Level();
        goombaScript goomba = level.Goomba(3, 0);
        level.Wake();
        Engine.Frame();
        // With the goomba at x 3 and the player at the origin, walking toward the player at speed
        // 2 gives -2.
        Assert.Equal(-2, goomba.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Contains(goomba.transform, Loader(level).allEnemies);

        // The player is made to fall at 5 before touching the stomp child, as it would when
        // landing on the goomba.
        level.body.velocity = new Vector2(0, -5);
        level.Touch(goomba.transform.GetChild(1), "OnTriggerEnter2D");
        // The stomp throws the player up at 15.5; the same stomp with space held gives 22 in the
        // next test.
        Assert.Equal(15.5f, level.body.velocity.y);
        Assert.True(goomba.GetComponent<Animator>().GetBool("isDead"));
        Assert.False(goomba.transform.GetChild(0).gameObject.activeSelf);
        // A stomped goomba leaves the loader's enemy list at once, even though the object lives on
        // for a while.
        Assert.DoesNotContain(goomba.transform, Loader(level).allEnemies);
        // It must still exist after 24 frames and be gone two frames later, so it is destroyed on
        // the 25th or 26th frame after the stomp.
        Engine.Frames(24);
        Assert.NotNull(GameObject.Find("Goomba"));
        Engine.Frames(2);
        Assert.Null(GameObject.Find("Goomba"));
    }

    [Fact]
    public void GoombaTurnsAtWallsHurtsFromTheSideAndIsKnockedOffByAFireball()
    {
        // The argument is the player's starting power state, so the side hit later can drop the
        // player from 1 to 0.
        Level level = new Level(1);
        goombaScript goomba = level.Goomba(3, 0);
        goombaScript other = level.Goomba(4, 0);
        other.name = "Other";
        GameObject fireball = Fireball(level, -5);
        level.Wake();
        Engine.Frame();
        other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(fireball));
        // The fireball's -5 becomes -7.5 sideways and 15 upward; the knocked goomba also moves to
        // layer 12 and loses its stomp child.
        Assert.Equal(new Vector2(-7.5f, 15), other.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(12, other.gameObject.layer);
        Assert.False(other.transform.GetChild(1).gameObject.activeSelf);
        Engine.Frame();
        Assert.Null(GameObject.Find("Fireball"));
        // One frame after the knock the goomba is tilted to 15 degrees about z, and the fireball
        // has been removed.
        Assert.Equal(15, other.transform.rotation.eulerAngles.z, 0.01f);
        // Counting the frame at 609, the knocked goomba is still present 124 frames after the hit
        // and gone by the 126th.
        Engine.Frames(123);
        Assert.NotNull(GameObject.Find("Other"));
        Engine.Frames(2);
        Assert.Null(GameObject.Find("Other"));

        // A ground contact built by Level.Hit turns the goomba at x 3, which was walking left, to
        // direction 1.
        goomba.gameObject.SendMessage("OnCollisionStay2D", Level.Hit(level.ground, 2.5f, 0.2f));
        Assert.Equal(1, goomba.direction);

        // Touching the side child hurts the player, taking a big player down to state 0.
        level.Touch(goomba.transform.GetChild(0), "OnTriggerStay2D");
        Assert.Equal(0, level.power.powerUpState);

        level.body.velocity = new Vector2(0, -5);
        // The frame with space held makes the following stomp bounce at 22 instead of 15.5.
        Engine.Frame("space");
        level.Touch(goomba.transform.GetChild(1), "OnTriggerEnter2D");
        Assert.Equal(22, level.body.velocity.y);
    }

    [Fact]
    public void KoopaIsStompedIntoItsShellAndKickedAway()
    {
        Level level = new Level();
        KoopaScript koopa = level.Koopa(3, 0);
        level.Wake();
        Engine.Frame();
        // The koopa walks at 1.95, slower than the goomba's 2, again toward the player.
        Assert.Equal(-1.95f, koopa.GetComponent<Rigidbody2D>().velocity.x);

        level.body.velocity = new Vector2(0, -5);
        level.Touch(koopa.transform.GetChild(1), "OnTriggerEnter2D");
        Engine.Frame();
        // A stomped koopa stops (direction 0) and hides in its shell, with the stomp child off.
        // Unlike the goomba, it stays in the enemy list.
        Assert.Equal(0, koopa.direction);
        Assert.True(koopa.GetComponent<Animator>().GetBool("inShell"));
        Assert.True(koopa.stompSound.isPlaying);
        Assert.False(koopa.transform.GetChild(0).gameObject.activeSelf);
        Assert.Contains(koopa.transform, Loader(level).allEnemies);

        // Child 2 is the kick trigger: touching it tags the shell "kickedShell" and sends it off
        // at 1.95 × 2.25 ≈ 4.39, away from the player on the left.
        level.Touch(koopa.transform.GetChild(2), "OnTriggerStay2D");
        Engine.Frame();
        Assert.Equal("kickedShell", koopa.tag);
        Assert.Equal(1.95f * 2.25f, koopa.GetComponent<Rigidbody2D>().velocity.x, 0.001f);
        Assert.True(koopa.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void ShellsSpeedUpEachKickBounceOffWallsAndDefeatEnemies()
    {
        Level level = new Level();
        KoopaScript koopa = level.Koopa(3, 0);
        goombaScript goomba = level.Goomba(6, 0);
        level.Wake();
        Engine.Frame();
        // The second kick comes at once and the third 26 frames later. The result is 1.95 × 2.25 ×
        // 1.2 ≈ 5.27, one factor of 1.2 above a single kick.
        koopa.gameObject.SendMessage("stomp");
        koopa.gameObject.SendMessage("kick");
        koopa.gameObject.SendMessage("kick");
        Engine.Frames(26);
        koopa.gameObject.SendMessage("kick");
        Engine.Frame();
        Assert.Equal(1.95f * 2.25f * 1.2f, koopa.GetComponent<Rigidbody2D>().velocity.x, 0.01f);

        // A wall contact reverses the shell to -1 and plays the bump sound.
        koopa.gameObject.SendMessage("OnCollisionStay2D", Level.Hit(level.ground, 3.5f, 0));
        Assert.Equal(-1, koopa.direction);
        Assert.True(koopa.bumpSound.isPlaying);

        // A goomba struck by the shell is knocked onto layer 12, as a fireball would do. A
        // fireball knocks the shell itself away at (7.5, 15) and removes it from the enemy list.
        goomba.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(koopa.gameObject));
        Assert.Equal(12, goomba.gameObject.layer);
        koopa.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(Fireball(level, 5)));
        Assert.Equal(new Vector2(7.5f, 15), koopa.GetComponent<Rigidbody2D>().velocity);
        Assert.DoesNotContain(koopa.transform, Loader(level).allEnemies);
    }

    [Fact]
    public void RedKoopaTurnsAtLedges()
    {
        Level level = new Level();
        // With keepOnPlatform set, a koopa at x 99.8 that is made to walk right must turn back to
        // -1 within one frame.
        KoopaScript koopa = level.Koopa(99.8f, 0);
        koopa.keepOnPlatform = true;
        level.camera.transform.position = new Vector3(99.8f, 0, 0);
        level.Wake();
        Engine.Frame();
        koopa.direction = 1;
        Engine.Frame();
        Assert.Equal(-1, koopa.direction);
    }

    [Fact]
    public void PipePlantRisesSinksStaysDownNearThePlayerAndFallsDefeated()
    {
        Level level = new Level();
        // The plant starts at y -2, with in and out times of 1. It is expected to stand 1.4375
        // higher after 25 frames, be back at -2 after 80, and stay down while the player is at the
        // origin.
        GameObject g = level.Make("Plant", "Enemy", 0.5f, -2);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<SpriteRenderer>();
        PipePlantScript plant = g.AddComponent<PipePlantScript>();
        plant.inTime = 1;
        plant.outTime = 1;
        level.Wake();
        Engine.Frames(25);
        Assert.Equal(-2 + 1.4375f, g.transform.position.y, 0.01f);
        Engine.Frames(55);
        Assert.Equal(-2, g.transform.position.y, 0.01f);
        Engine.Frames(200);
        Assert.Equal(-2, g.transform.position.y, 0.01f);

        // With the player moved to x 5 the plant rises again within 60 frames.
        level.player.transform.position = new Vector3(5, 0, 0);
        Engine.Frames(60);
        Assert.Equal(-2 + 1.4375f, g.transform.position.y, 0.01f);

        // A fireball turns gravity on for the plant (gravityScale 1) and throws it at (7.5, 15).
        g.SendMessage("OnCollisionEnter2D", new Collision2D(Fireball(level, 5)));
        Assert.Equal(1, g.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(new Vector2(7.5f, 15), g.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void LavaBubbleWaitsAtLavaLevelThenJumpsBackToItsHeight()
    {
        Level level = new Level();
        GameObject g = level.Make("Bubble", "Enemy", 0, -10);
        Rigidbody2D body = g.AddComponent<Rigidbody2D>();
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<LavaBubbleScript>().inTime = 1;
        level.Wake();
        // The bubble's height is its waking position, y -10. Moved to -16, it is expected to be
        // held at -14.5 after ten frames, with physics off and flipped.
        g.transform.position = new Vector3(0, -16, 0);
        Engine.Frames(10);
        Assert.Equal(-14.5f, g.transform.position.y);
        Assert.False(body.simulated);
        Assert.True(g.GetComponent<SpriteRenderer>().flipY);
        int frames = 10;
        // The frame count includes the first ten, so the rise must start on frame 50 or 51.
        for (; body.velocity.y <= 0; frames++)
        {
            Engine.Frame();
        }
        Assert.InRange(frames, 50, 51);
        Engine.Frame();
        Assert.True(body.simulated);
        // The bubble is launched to climb the 4.5 units from -14.5 back to -10: sqrt(2 × 9.81 ×
        // 4.5) ≈ 9.40.
        Assert.Equal(Mathf.Sqrt(2 * 9.81f * 4.5f), body.velocity.y, 0.001f);
    }
}
