using System.Collections.Generic;
using TMPro;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the engine's part for a test: builds the usual level objects as a scene holds them (camera
/// with music, terrain, player, freezer, enemy loader) and wakes what it made in order.
/// </summary>
class Level
{
    public GameObject camera, ground, player, freezer, loader;
    public playerMovement movement;
    public powerupStateScript power;
    public Rigidbody2D body;
    public Animator animator;
    public optionValue lives, coins, state;
    public TMP_Text livesText, coinsText;
    private List<GameObject> asleep = new List<GameObject>();

    public Level(int powerState = 0, int lifeCount = 5, int coinCount = 0)
    {
        Engine.Reset();
        Engine.scenes = new[] { "Title", "Level 1", "Level 2" };
        lives = Option(optionValue.optionType.intiger, lifeCount.ToString());
        coins = Option(optionValue.optionType.intiger, coinCount.ToString());
        state = Option(optionValue.optionType.intiger, powerState.ToString());

        camera = Make("Main Camera", "MainCamera", 0, 0);
        camera.AddComponent<Camera>();
        Sound(camera, 100);
        ground = Terrain(0, -0.5f, 200, 1);

        player = Make("Player", "Player", 0, 0);
        body = player.AddComponent<Rigidbody2D>();
        BoxCollider2D box = player.AddComponent<BoxCollider2D>();
        SpriteRenderer sprite = player.AddComponent<SpriteRenderer>();
        animator = player.AddComponent<Animator>();
        movement = player.AddComponent<playerMovement>();
        movement.walkSpeed = 7;
        movement.runSpeed = 12;
        movement.inAirSpeedMult = 0.8f;
        movement.jumpStrength = 15;
        movement.onGroundSpeedLerpValue = 5;
        movement.inAirSpeedLerpValue = 2.5f;
        movement.spriteRenderer = sprite;
        movement.animator = animator;
        movement.runningAudioSource = Sound(player, 0.5f);
        movement.jumpAudioSource = Sound(player, 0.5f);
        power = player.AddComponent<powerupStateScript>();
        power.boxCollider = box;
        power.powerUp = Sound(player, 1);
        power.powerDown = Sound(player, 1);
        power.animatorControllersForStates = new[] { new RuntimeAnimatorController(), new RuntimeAnimatorController(), new RuntimeAnimatorController() };
        power.stateOptionValue = state;
        fireballSpawning spawning = player.AddComponent<fireballSpawning>();
        spawning.soundEffect = Sound(player, 0.2f);
        spawning.fireballVelocity = 15;
        spawning.fireballPrefab = Engine.Prefab("Fireball");
        spawning.fireballPrefab.tag = "Fireball";
        spawning.fireballPrefab.AddComponent<Rigidbody2D>();
        FireballScript fireball = spawning.fireballPrefab.AddComponent<FireballScript>();
        fireball.maxYVelocity = 5;
        fireball.spawnOnWallHit = Engine.Prefab("Wall hit");
        fireball.spawnOnEnemyHit = Engine.Prefab("Enemy hit");
        deathScript death = player.AddComponent<deathScript>();
        death.minY = -20;
        death.deathSound = Sound(player, 3);
        death.gameoverSound = Sound(player, 4);
        LifeCounter lifeCounter = player.AddComponent<LifeCounter>();
        lifeCounter.livesOptionValue = lives;
        lifeCounter.getLifeSound = Sound(player, 1);
        lifeCounter.lifeCounter = Make("Lives", "Untagged", 0, 0);
        livesText = lifeCounter.lifeCounter.AddComponent<TMP_Text>();
        CoinCounter coinCounter = player.AddComponent<CoinCounter>();
        coinCounter.coinsOptionValue = coins;
        coinCounter.coinCounter = Make("Coins", "Untagged", 0, 0);
        coinsText = coinCounter.coinCounter.AddComponent<TMP_Text>();
        RestrictPosition restrict = player.AddComponent<RestrictPosition>();
        restrict.minX = restrict.minY = -1000;
        restrict.maxX = restrict.maxY = 1000;

        freezer = Make("Freezer", "Freezer", 0, 0);
        freezer.AddComponent<FreezeSceneScript>();
        loader = Make("Enemy loader", "enemyLoader", 0, 0);
        loadUnloadScript loading = loader.AddComponent<loadUnloadScript>();
        loading.loadDistance = 30;
        loading.unloadDistance = 40;
        Wake();
    }

    public static optionValue Option(optionValue.optionType type, string value)
    {
        return new optionValue { OptionType = type, value = value };
    }

    public static AudioSource Sound(GameObject g, float seconds)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        source.clip = new AudioClip { length = seconds };
        return source;
    }

    /// <summary>
    /// A new object at x, y; a root one sleeps until Wake, as a scene's objects wait for their
    /// fields before Awake.
    /// </summary>
    public GameObject Make(string name, string tag, float x, float y, GameObject parent = null)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        if (parent == null)
        {
            g.SetActive(false);
            asleep.Add(g);
        }
        else
        {
            g.transform.parent = parent.transform;
        }
        return g;
    }

    public GameObject Terrain(float x, float y, float width, float height)
    {
        GameObject g = Make("Terrain", "Untagged", x, y);
        g.layer = 8;
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return g;
    }

    public void Wake()
    {
        foreach (GameObject g in asleep)
        {
            g.SetActive(true);
        }
        asleep.Clear();
    }

    public static Collision2D Hit(GameObject other, float x, float y)
    {
        return new Collision2D(other, new Vector2(x, y));
    }
}
