/*
 * Tests coins, power-ups and blocks by building each object in a fresh Level, or as an Engine
 * prefab that a block spawns. Each test then wakes the level, steps Engine frames and sends the
 * messages the engine would send. The helpers each build one kind of object with the parts its
 * script needs and set its sounds through TitleScene's Sound. Jump and Released pace the player
 * and a spawned item. Objects are looked up by name after frames to tell when they have been
 * destroyed.
 */
using UnityEngine;
using static TitleScene;
using Xunit;

public class ItemTests
{
    static GameObject Item<T>(string name) where T : Component
    {
        // Builds a prefab, not a scene object, with the physics, sprite, collider and particle
        // parts an item needs plus the script T; a block's spawnOnHit takes it and spawns copies,
        // which the tests then look up by the same name.
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<T>();
        return prefab;
    }

    /// <summary>
    /// Sets up a question block at (x, y) on layer 8 with two box colliders, the second a trigger;
    /// the hidden-block test relies on the first being the solid one that a hidden block disables.
    /// Waking and one frame run here, so the block is ready to be touched when this returns.
    /// </summary>
    static QuestionMarkBlockScript Block(Level level, GameObject item, float x, float y, bool hidden = false)
    {
        GameObject g = level.Make("Block", "Untagged", x, y);
        g.layer = 8;
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        QuestionMarkBlockScript block = g.AddComponent<QuestionMarkBlockScript>();
        block.spawnOnHit = item;
        block.bumpSound = Sound(g, 0.2f);
        block.spawnSound = Sound(g, 0.5f);
        block.isHiddenBlock = hidden;
        level.Wake();
        Engine.Frame();
        return block;
    }

    /// <summary>
    /// Builds a brick with the same pattern as Block (wake and one frame before returning), without
    /// colliders or a spawned item.
    /// </summary>
    static BrickBlockScript Brick(Level level, float x, float y)
    {
        GameObject g = level.Make("Brick", "Untagged", x, y);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<ParticleSystem>();
        BrickBlockScript brick = g.AddComponent<BrickBlockScript>();
        brick.breakSound = Sound(g, 0.5f);
        brick.bumpSound = Sound(g, 0.2f);
        level.Wake();
        Engine.Frame();
        return brick;
    }

    /// <summary>
    /// The coin sits at x 2 with an audio source and particles, so the collection test can check
    /// that both start.
    /// </summary>
    static CoinScript Coin(Level level)
    {
        GameObject g = level.Make("Coin", "Untagged", 2, 0);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<ParticleSystem>();
        Sound(g, 0.5f);
        CoinScript coin = g.AddComponent<CoinScript>();
        level.Wake();
        Engine.Frame();
        return coin;
    }

    /// <summary>
    /// Stomps and then kicks a koopa in one go, giving a shell that moves right (direction 1) for
    /// the tests that throw it at blocks and bricks.
    /// </summary>
    static KoopaScript KickedShell(Level level, float x, float y)
    {
        KoopaScript koopa = level.Koopa(x, y);
        level.Wake();
        Engine.Frame();
        koopa.gameObject.SendMessage("stomp");
        koopa.gameObject.SendMessage("kick");
        return koopa;
    }

    /// <summary>
    /// Lands the player, as the ground would stop it, and jumps.
    /// </summary>
    static void Jump(Level level)
    {
        // The frame between the two resets can change the velocity, so it is zeroed again and the
        // jump frame (space held) starts from rest.
        level.body.velocity = Vector2.zero;
        Engine.Frame();
        level.body.velocity = Vector2.zero;
        Engine.Frame("space");
    }

    /// <summary>
    /// Steps frames while the item still carries SpawningItem, which marks it as rising out of its
    /// block; the cap of 100 frames stops the loop if the component is never removed.
    /// </summary>
    static GameObject Released(string name)
    {
        for (int i = 0; i < 100 && GameObject.Find(name).GetComponent<SpawningItem>() != null; i++)
        {
            Engine.Frame();
        }
        return GameObject.Find(name);
    }

    [Fact]
    public void CoinCountsOnceForThePlayerAndGoesAfterThreeSeconds()
    {
        Level level = new Level();
        CoinScript coin = Coin(level);

        // The second touch must not count again: one coin gives "1" in both the text and the
        // stored value.
        level.Touch(coin, "OnTriggerEnter2D");
        level.Touch(coin, "OnTriggerEnter2D");
        Assert.Equal("1", level.coinsText.text);
        Assert.Equal("1", level.coins.value);
        Assert.False(coin.GetComponent<SpriteRenderer>().enabled);
        Assert.True(coin.GetComponent<AudioSource>().isPlaying);
        Assert.True(coin.GetComponent<ParticleSystem>().isPlaying);

        // The coin must still exist after 148 frames and be gone two frames later, so it is
        // destroyed on the 149th or 150th frame.
        Engine.Frames(148);
        Assert.NotNull(GameObject.Find("Coin"));
        Engine.Frames(2);
        Assert.Null(GameObject.Find("Coin"));
    }

    [Fact]
    public void AHundredCoinsBecomeALifeAndAKickedShellCollectsForThePlayer()
    {
        // Starts at power state 0 with 5 lives and 99 coins, so one more coin rolls the count over
        // to 0 and the lives to 6.
        Level level = new Level(0, 5, 99);
        CoinScript coin = Coin(level);
        GameObject shell = level.Make("Shell", "kickedShell", 2, 0);
        shell.AddComponent<BoxCollider2D>();

        // The coin is collected by the kicked shell's collider, not the player's, yet the player's
        // count and lives still change.
        coin.gameObject.SendMessage("OnTriggerEnter2D", shell.GetComponent<BoxCollider2D>());
        Assert.Equal("0", level.coinsText.text);
        Assert.Equal("6", level.livesText.text);
        Assert.True(level.player.GetComponent<LifeCounter>().getLifeSound.isPlaying);
    }

    [Fact]
    public void MushroomRisesFromItsBlockThenWalksToThePlayerAndMakesItBig()
    {
        Level level = new Level();
        QuestionMarkBlockScript block = Block(level, Item<SuperMushroomScript>("Mushroom"), 0.5f, 2);
        block.releaseContent();
        GameObject mushroom = GameObject.Find("Mushroom");
        // Layer 12 while rising; after release the mushroom is back on layer 0 and no longer
        // kinematic.
        Assert.Equal(12, mushroom.layer);
        Engine.Frames(10);
        Assert.Equal(0.5f, mushroom.transform.position.x);
        Assert.True(mushroom.transform.position.y > 2.2f);
        Assert.True(mushroom.GetComponent<Rigidbody2D>().isKinematic);

        mushroom = Released("Mushroom");
        // The block is at y 2 and one unit tall, so its top is at 2.5; the released mushroom's
        // sprite, one unit centred on it, must lie wholly above that.
        Assert.True(mushroom.GetComponent<SpriteRenderer>().bounds.min.y > 2.5f);
        Assert.False(mushroom.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(0, mushroom.layer);
        Engine.Frame();
        // Released mushrooms walk at 2.5 toward the player at the origin, which is left of x 0.5,
        // hence -2.5.
        Assert.Equal(-2.5f, mushroom.GetComponent<Rigidbody2D>().velocity.x);

        mushroom.SendMessage("OnCollisionEnter2D", new Collision2D(level.player));
        Assert.Equal(1, level.power.powerUpState);
        Engine.Frame();
        Assert.Null(GameObject.Find("Mushroom"));
    }

    [Fact]
    public void MushroomTurnsAtWallsAndABigPlayerOnlyUsesItUp()
    {
        Level level = new Level(1);
        GameObject mushroom = level.Make("Mushroom", "Untagged", 0, 0);
        mushroom.AddComponent<Rigidbody2D>();
        SuperMushroomScript script = mushroom.AddComponent<SuperMushroomScript>();
        script.direction = 1;
        level.Wake();

        // Both contacts are built by Level.Hit against the ground: the one with -0.5 as its last
        // value leaves the direction at 1, while the one with 0.1 counts as a wall and turns it to
        // -1.
        mushroom.SendMessage("OnCollisionStay2D", Level.Hit(level.ground, 0.4f, -0.5f));
        Assert.Equal(1, script.direction);
        mushroom.SendMessage("OnCollisionStay2D", Level.Hit(level.ground, 0.5f, 0.1f));
        Assert.Equal(-1, script.direction);

        Engine.Frame();
        // The player starts big (Level(1)), so the mushroom keeps state 1, plays no power-up sound
        // and is still removed on the next frame.
        mushroom.SendMessage("OnCollisionEnter2D", new Collision2D(level.player));
        Assert.Equal(1, level.power.powerUpState);
        Assert.False(level.power.powerUp.isPlaying);
        Engine.Frame();
        Assert.Null(GameObject.Find("Mushroom"));
    }

    [Fact]
    public void FlowerMakesASmallOrBigPlayerFire()
    {
        // Each starting state gets its own Level; every one ends at state 2, but the power-up
        // sound plays only when coming from 0 or 1.
        foreach (int state in new[] { 0, 1, 2 })
        {
            Level level = new Level(state);
            GameObject flower = level.Make("Flower", "Untagged", 0, 0);
            flower.AddComponent<FireFlowerScript>();
            level.Wake();
            Engine.Frame();
            flower.SendMessage("OnCollisionEnter2D", new Collision2D(level.player));
            Assert.Equal(2, level.power.powerUpState);
            Assert.Equal(state < 2, level.power.powerUp.isPlaying);
            Engine.Frame();
            Assert.Null(GameObject.Find("Flower"));
        }
    }

    [Fact]
    public void OneUpWalksAwayAndGivesOneLifeOnce()
    {
        Level level = new Level();
        GameObject prefab = Item<OneUpScript>("1-Up");
        // The prefab's speed of 3 comes out as a velocity of +3, moving away from the player at
        // the origin.
        prefab.GetComponent<OneUpScript>().speed = 3;
        QuestionMarkBlockScript block = Block(level, prefab, 0.5f, 2);
        block.releaseContent();
        GameObject oneUp = Released("1-Up");
        Engine.Frame();
        Assert.Equal(3, oneUp.GetComponent<Rigidbody2D>().velocity.x);

        // A collision and a trigger touch together must give only one life.
        oneUp.SendMessage("OnCollisionEnter2D", new Collision2D(level.player));
        level.Touch(oneUp, "OnTriggerEnter2D");
        Assert.Equal("6", level.livesText.text);
        Assert.True(oneUp.GetComponent<ParticleSystem>().isPlaying);
        Engine.Frame();
        // The collected 1-Up is first moved far below the level and destroyed only later, within
        // the next 251 frames.
        Assert.True(oneUp.transform.position.y < -900);
        Engine.Frames(251);
        Assert.Null(GameObject.Find("1-Up"));
    }

    [Fact]
    public void QuestionBlockBonksOnceAndReleasesAtTheEndOfTheBonk()
    {
        Level level = new Level();
        QuestionMarkBlockScript block = Block(level, Item<FireFlowerScript>("Flower"), 0.5f, 2);
        Jump(level);

        // A bonk stops the player's rise, which is why the velocity drops to 0.
        level.Touch(block, "OnTriggerStay2D");
        Assert.True(block.bumpSound.isPlaying);
        Assert.Equal(0, level.body.velocity.y);
        // After 7 frames the block is about 0.47 above its rest height of 2; the item appears
        // between the 13th and 16th frame, when the block is back at 2.
        Engine.Frames(7);
        Assert.Equal(2.47f, block.transform.position.y, 0.01f);
        Engine.Frames(6);
        Assert.Null(GameObject.Find("Flower"));
        Engine.Frames(3);
        Assert.NotNull(GameObject.Find("Flower"));
        Assert.True(block.spawnSound.isPlaying);
        Assert.True(block.GetComponent<Animator>().GetBool("isHit"));
        Assert.Equal(2, block.transform.position.y);

        // A used block does not bonk again: the player's jump speed of 15 is left as it was.
        Jump(level);
        level.Touch(block, "OnTriggerStay2D");
        Assert.Equal(15, level.body.velocity.y);
    }

    [Fact]
    public void QuestionBlockNeedsARisingJumpingPlayerWithinReach()
    {
        Level level = new Level();
        QuestionMarkBlockScript block = Block(level, Item<FireFlowerScript>("Flower"), 0.5f, 2);
        // Three touches that must all fail: one before any jump, one while falling at -1, and one
        // while rising but standing at x -0.5, a unit left of the block at 0.5.
        level.Touch(block, "OnTriggerStay2D");
        Jump(level);
        level.body.velocity = new Vector2(0, -1);
        level.Touch(block, "OnTriggerStay2D");
        level.body.velocity = new Vector2(0, 1);
        level.player.transform.position = new Vector3(-0.5f, 0, 0);
        level.Touch(block, "OnTriggerStay2D");
        Engine.Frames(20);
        Assert.False(block.bumpSound.isPlaying);
        Assert.Null(GameObject.Find("Flower"));
    }

    [Fact]
    public void HiddenBlockAppearsWhenAKickedShellHitsIt()
    {
        Level level = new Level();
        // Hidden blocks start with the sprite and the solid collider off; only the trigger
        // collider stays on so a hit can still be detected.
        QuestionMarkBlockScript block = Block(level, Item<FireFlowerScript>("Flower"), 3, 0.5f, true);
        Assert.False(block.GetComponent<SpriteRenderer>().enabled);
        Assert.False(block.GetComponent<BoxCollider2D>().enabled);
        Assert.True(block.GetComponents<BoxCollider2D>()[1].enabled);

        KoopaScript shell = KickedShell(level, 2, 0);
        Assert.Equal(1, shell.direction);
        // The shell from x 2 moves right into the block at x 3, bounces back to direction -1 and
        // makes the block visible and solid; the item then appears within 16 frames.
        block.gameObject.SendMessage("OnTriggerStay2D", shell.GetComponent<BoxCollider2D>());
        Assert.Equal(-1, shell.direction);
        Assert.True(block.GetComponent<SpriteRenderer>().enabled);
        Assert.True(block.GetComponent<BoxCollider2D>().enabled);
        Engine.Frames(16);
        Assert.NotNull(GameObject.Find("Flower"));
    }

    [Fact]
    public void BrickBonksForASmallPlayerAndBreaksForABigOne()
    {
        Level level = new Level();
        BrickBlockScript brick = Brick(level, 0.5f, 2);
        Jump(level);
        level.Touch(brick, "OnTriggerStay2D");
        Assert.True(brick.bumpSound.isPlaying);
        Engine.Frames(7);
        Assert.Equal(2.47f, brick.transform.position.y, 0.01f);
        Engine.Frames(10);
        Assert.Equal(2, brick.transform.position.y);

        // Becoming big (state 1) makes the next bonk break the brick instead: sound and particles
        // start, the sprite hides, the layer becomes 12, and the brick is destroyed on the 250th
        // or 251st frame.
        level.power.setState(1, false, false);
        Jump(level);
        level.Touch(brick, "OnTriggerStay2D");
        Assert.True(brick.breakSound.isPlaying);
        Assert.True(brick.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(brick.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(12, brick.gameObject.layer);
        Assert.Equal(0, level.body.velocity.y);
        Engine.Frames(249);
        Assert.NotNull(GameObject.Find("Brick"));
        Engine.Frames(2);
        Assert.Null(GameObject.Find("Brick"));
    }

    [Fact]
    public void BrickBrokenByAKickedShellSendsItBack()
    {
        Level level = new Level();
        BrickBlockScript brick = Brick(level, 3, 0.5f);
        KoopaScript shell = KickedShell(level, 2, 0);
        // A kicked shell breaks the brick as a big player does and is itself sent back, turning
        // from direction 1 to -1.
        brick.gameObject.SendMessage("OnTriggerStay2D", shell.GetComponent<BoxCollider2D>());
        Assert.Equal(-1, shell.direction);
        Assert.True(brick.breakSound.isPlaying);
    }
}
