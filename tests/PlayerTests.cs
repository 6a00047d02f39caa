/*
 * Tests of player movement on a fresh Level: jumping, walking and running, air control, the
 * running sound, crouching and automatic walking. Each expected number is worked out from the
 * movement values Level sets, such as walk speed 7, run speed 12 and jump strength 15. Between
 * frames the tests change position or velocity directly to set up each case.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PlayerOnTerrainJumpsOnSpace()
    {
        Level level = new Level();
        Engine.Frame();
        Assert.True(level.movement.onGround);

        Engine.Frame("space");

        Assert.Equal(15, level.body.velocity.y);
        Assert.True(level.movement.isJumping);
        Assert.True(level.animator.GetBool("isJumping"));
    }

    [Fact]
    public void JumpNeedsGroundIsHigherWithSpeedAndIsCutShortOnRelease()
    {
        Level level = new Level();
        // At y 5 the player is in the air, so space does not jump.
        level.player.transform.position = new Vector3(0, 5, 0);
        Engine.Frame();
        Engine.Frame("space");
        Assert.Equal(0, level.body.velocity.y);

        level.player.transform.position = Vector3.zero;
        Engine.Frame();
        level.body.velocity = new Vector2(6, 0);
        Engine.Frames(3, "space");
        // Jumping at x speed 6 adds 0.3667 × 6 to the jump strength of 15, giving about 17.2 while
        // space is held.
        Assert.Equal(15 + 0.36666666666f * 6, level.body.velocity.y, 0.001f);
        float held = level.body.velocity.y;

        Engine.Frames(3);
        // Three frames after space is released, y speed has fallen 1.4 below the held value.
        Assert.Equal(held - 1.4f, level.body.velocity.y, 0.01f);
    }

    [Fact]
    public void WalkingRunningAndAirControl()
    {
        Level level = new Level();
        Engine.Frame();
        Engine.Frame("d");
        // One ground frame toward walk speed: 7 × 5 × 0.02 = 0.7. With run held the target is 12,
        // giving 1.2.
        Assert.Equal(0.7f, level.body.velocity.x, 0.001f);
        Assert.True(level.movement.isSkidding);
        Engine.Frame("d");
        Assert.False(level.movement.isSkidding);

        level.body.velocity = Vector2.zero;
        Engine.Frame("left shift", "d");
        Assert.Equal(1.2f, level.body.velocity.x, 0.001f);

        level.body.velocity = Vector2.zero;
        Engine.Frames(2, "a");
        Assert.True(level.movement.spriteRenderer.flipX);

        level.player.transform.position = new Vector3(0, 5, 0);
        level.body.velocity = new Vector2(0, -1);
        Engine.Frame("d");
        Assert.False(level.movement.onGround);
        // In the air the lerp uses the air values: 7 × 0.8 × 2.5 × 0.02 = 0.28.
        Assert.Equal(7 * 0.8f * 2.5f * 0.02f, level.body.velocity.x, 0.001f);
    }

    [Fact]
    public void RunningSoundPlaysAboveNineAndAHalf()
    {
        Level level = new Level();
        Engine.Frame();
        // 14 frames of running are still under 9.5 with no sound. The 15th passes 9.5 and starts
        // the sound, and letting go for 3 frames stops it.
        Engine.Frames(14, "left shift", "d");
        Assert.False(level.movement.runningAudioSource.isPlaying);
        Engine.Frame("left shift", "d");
        Assert.True(level.body.velocity.x > 9.5f);
        Assert.True(level.movement.runningAudioSource.isPlaying);

        Engine.Frames(3);
        Assert.False(level.movement.runningAudioSource.isPlaying);
    }

    [Fact]
    public void CrouchingUsesTheStateHeightAndSlidesToAStop()
    {
        Level level = new Level();
        Engine.Frame();
        level.body.velocity = new Vector2(5, 0);
        Engine.Frame("s", "d");
        Assert.True(level.movement.isCrouching);
        Assert.Equal(0.75f, level.power.boxCollider.size.y);
        Assert.Equal(0.4f, level.power.boxCollider.offset.y, 0.001f);
        // Crouching at x speed 5 slows it in one frame to 5 × (1 − 3.25 × 0.02) = 4.675. The box
        // shrinks from 0.9 to 0.75 high.
        Assert.Equal(5 * (1 - 3.25f * 0.02f), level.body.velocity.x, 0.001f);

        Engine.Frame();
        Assert.False(level.movement.isCrouching);
        Assert.Equal(0.9f, level.power.boxCollider.size.y);

        // In power state 1 the crouch height is 1.25 instead.
        level.power.setState(1, false, false);
        Engine.Frame("s");
        Assert.Equal(1.25f, level.power.boxCollider.size.y);
    }

    [Fact]
    public void WithoutControlThePlayerWalksRight()
    {
        Level level = new Level();
        level.movement.controlable = false;
        Engine.Frames(2, "a");
        Assert.True(level.body.velocity.x > 0);
        // Without control, holding a still leaves the player moving right at 7 × (1 − 0.9 × 0.9) =
        // 1.33 after two frames.
        Assert.Equal(7 * (1 - 0.9f * 0.9f), level.body.velocity.x, 0.001f);
    }
}
