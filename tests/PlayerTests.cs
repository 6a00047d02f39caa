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
}
