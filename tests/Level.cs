/*
 * Builds a playable level for tests by hand and runs it through Engine. The constructor resets
 * Engine, loads build index 1 and creates three integer option values (lives, coins, power state).
 * It then builds the camera, the ground and a fully wired player, plus the freezer and enemy
 * loader. Make keeps each new root object inactive in a list until Wake turns them all on, so
 * every component's fields are set before it first runs. Tests add enemies, menus or goals with
 * the same helpers and call Wake again. They then drive play with Touch, Hit and Engine frames.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using static TitleScene;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the engine's part for a test: builds the usual level objects as a scene holds them (camera
/// with music, terrain, player, freezer, enemy loader) and wakes what it made in order.
/// </summary>
class Level
{
    /// <summary>
    /// Public so tests can reach the built objects and components directly, read state or change
    /// fields between frames.
    /// </summary>
    public GameObject camera, ground, player, freezer, loader;
    public playerMovement movement;
    public powerupStateScript power;
    public Rigidbody2D body;
    public Animator animator;
    /// <summary>
    /// The three option values are shared with the player's components: state with
    /// powerupStateScript, lives with LifeCounter, coins with CoinCounter. A test sees their
    /// changes here.
    /// </summary>
    public optionValue lives, coins, state;
    public TMP_Text livesText, coinsText;
    /// <summary>
    /// Root objects made since the last Wake, all inactive. Child objects never go in here; they
    /// follow their parent.
    /// </summary>
    private List<GameObject> asleep = new List<GameObject>();

    /// <summary>
    /// The three counts go into the option values as decimal strings. For example, Level(2) starts
    /// the player in power state 2, which the fireball test relies on.
    /// </summary>
    public Level(int powerState = 0, int lifeCount = 5, int coinCount = 0)
    {
        // Engine is reset before anything else, so no objects, scenes or timing from an earlier
        // test carry over.
        Engine.Reset();
        Engine.scenes = new[] { "Title", "Level 1", "Level 2" };
        // Index 1 is "Level 1" in the scene list set just above. The goal test later checks a move
        // from index 1 to 2.
        SceneManager.LoadScene(1);
        Engine.Frame();
        lives = Option(optionValue.optionType.intiger, lifeCount.ToString());
        coins = Option(optionValue.optionType.intiger, coinCount.ToString());
        state = Option(optionValue.optionType.intiger, powerState.ToString());

        camera = Make("Main Camera", "MainCamera", 0, 0);
        camera.AddComponent<Camera>();
        Sound(camera, 100);
        // The ground's centre is at y -0.5 and its box is 1 high, so its top edge is at y 0, where
        // the player starts standing.
        ground = Make("Terrain", "Untagged", 0, -0.5f);
        ground.layer = 8;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(200, 1);

        player = Make("Player", "Player", 0, 0);
        body = player.AddComponent<Rigidbody2D>();
        BoxCollider2D box = player.AddComponent<BoxCollider2D>();
        SpriteRenderer sprite = player.AddComponent<SpriteRenderer>();
        animator = player.AddComponent<Animator>();
        movement = player.AddComponent<playerMovement>();
        // PlayerTests derives its expected velocities from these values. For example, a jump gives
        // y velocity 15, and one ground frame toward walk speed gives 7 × 5 × 0.02 = 0.7.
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
        // One controller per power state. The tests use states 0, 1 and 2.
        power.animatorControllersForStates = new[] { new RuntimeAnimatorController(), new RuntimeAnimatorController(), new RuntimeAnimatorController() };
        power.stateOptionValue = state;
        fireballSpawning spawning = player.AddComponent<fireballSpawning>();
        spawning.soundEffect = Sound(player, 0.2f);
        spawning.fireballVelocity = 15;
        // The fireball prefab carries the Fireball tag, so the fire test can count thrown copies
        // with FindGameObjectsWithTag.
        spawning.fireballPrefab = Engine.Prefab("Fireball");
        spawning.fireballPrefab.tag = "Fireball";
        spawning.fireballPrefab.AddComponent<Rigidbody2D>();
        FireballScript fireball = spawning.fireballPrefab.AddComponent<FireballScript>();
        // The fire test gives a fireball an upward speed of 9 and expects it capped to this 5.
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
        // The lives and coins text holders are roots, so they sleep with everything else until
        // Wake.
        lifeCounter.lifeCounter = Make("Lives", "Untagged", 0, 0);
        livesText = lifeCounter.lifeCounter.AddComponent<TMP_Text>();
        CoinCounter coinCounter = player.AddComponent<CoinCounter>();
        coinCounter.coinsOptionValue = coins;
        coinCounter.coinCounter = Make("Coins", "Untagged", 0, 0);
        coinsText = coinCounter.coinCounter.AddComponent<TMP_Text>();
        RestrictPosition restrict = player.AddComponent<RestrictPosition>();
        // Bounds of ±1000 only matter when a test narrows them. The camera test sets maxX to 3,
        // and the goal test expects maxX to become 1003.
        restrict.minX = restrict.minY = -1000;
        restrict.maxX = restrict.maxY = 1000;

        freezer = Make("Freezer", "Freezer", 0, 0);
        freezer.AddComponent<FreezeSceneScript>();
        loader = Make("Enemy loader", "enemyLoader", 0, 0);
        loadUnloadScript loading = loader.AddComponent<loadUnloadScript>();
        // Worked case from the camera test: a goomba at x 45 with the camera near x 0.75 is 44.25
        // away, past 40, and stays off. With the camera at x 20 it is 25 away, within 30, and
        // turns on.
        loading.loadDistance = 30;
        loading.unloadDistance = 40;
        // Everything is woken together only after every field above is set, as components in a
        // loaded scene would be.
        Wake();
        // Music starts after Wake. The pause test expects it to stop while paused and resume
        // afterward.
        camera.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Builds a pause menu whose root sleeps until the caller runs Wake. menuObjects holds the
    /// front page at index 0 and an options page at index 1. The front page has three selectable
    /// items at y 0, -60 and -120 with arrows to mark the choice.
    /// </summary>
    public PauseMenuScript PauseMenu()
    {
        GameObject menu = Make("PauseMenuObject", "Untagged", 0, 0);
        PauseMenuScript pause = menu.AddComponent<PauseMenuScript>();
        pause.openMenuSound = Sound(menu, 0.3f);
        GameObject page = Child("Front Page", menu, 0);
        FrontMenuScript front = page.AddComponent<FrontMenuScript>();
        Sound(page, 0.1f);
        front.leftArrow = Child("Left Arrow", page, 0, 20);
        front.rightArrow = Child("Right Arrow", page, 0, 20);
        front.selectables = new[] { 0, -60, -120 }.Select(y => Child("Item", page, y, 200)).ToArray();
        front.byebyeSound = Sound(page, 1.5f);
        pause.menuObjects = new[] { page, Options(menu, new AudioMixer()).gameObject };
        return pause;
    }

    /// <summary>
    /// The body, animator, sprite and box that every enemy here has, tagged Enemy. It is a root
    /// object, so it waits for Wake.
    /// </summary>
    public GameObject Enemy(string name, float x, float y)
    {
        GameObject g = Make(name, "Enemy", x, y);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    /// <summary>
    /// A goomba with two trigger children, a damage zone and a stomp trigger, placed at its own
    /// position.
    /// </summary>
    public goombaScript Goomba(float x, float y)
    {
        GameObject g = Enemy("Goomba", x, y);
        goombaScript goomba = g.AddComponent<goombaScript>();
        goomba.sound = Sound(g, 0.5f);
        Trigger<damageZoneScript>("Damage", g);
        Trigger<stompScript>("Stomp", g);
        return goomba;
    }

    /// <summary>
    /// A shell enemy whose children are its damage zone, its stomp trigger and its kick trigger,
    /// the last off until it is in its shell.
    /// </summary>
    public KoopaScript Koopa(float x, float y)
    {
        GameObject g = Enemy("Koopa", x, y);
        KoopaScript koopa = g.AddComponent<KoopaScript>();
        koopa.bumpSound = Sound(g, 0.2f);
        koopa.stompSound = Sound(g, 0.2f);
        koopa.kickSound = Sound(g, 0.2f);
        Trigger<damageZoneScript>("Damage", g);
        Trigger<stompScript>("Stomp", g);
        // The kick trigger is switched off directly on the child, so waking the koopa does not
        // turn it on.
        Trigger<KickScript>("Kick", g).gameObject.SetActive(false);
        return koopa;
    }

    /// <summary>
    /// Adds a child trigger box at the parent's position and returns the new component of type T.
    /// Because it has a parent, it does not join the sleep list.
    /// </summary>
    public T Trigger<T>(string name, GameObject parent) where T : MonoBehaviour
    {
        GameObject g = Make(name, "Untagged", parent.transform.position.x, parent.transform.position.y, parent);
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// A new object at x, y; a root one sleeps until Wake, as a scene's objects wait for their
    /// fields before Awake.
    /// </summary>
    public GameObject Make(string name, string tag, float x, float y, GameObject parent = null)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        // Only root objects are held back. Children keep activeSelf true and become active when
        // their root wakes.
        if (parent == null)
        {
            g.SetActive(false);
            asleep.Add(g);
        }
        else
        {
            // The position was set first, and Unity keeps the world position when the parent is
            // assigned, so the child stays at x, y.
            g.transform.parent = parent.transform;
        }
        return g;
    }

    /// <summary>
    /// Safe to call more than once. The list is emptied, so each object is switched on by only one
    /// Wake. Objects made after the constructor need another call.
    /// </summary>
    public void Wake()
    {
        foreach (GameObject g in asleep)
        {
            g.SetActive(true);
        }
        asleep.Clear();
    }

    /// <summary>
    /// Sends the message to target, or to the object owning target when it is a component, with the
    /// player's box collider as the argument. The receiver sees the player as the thing touching
    /// it. target must be a GameObject or a Component; anything else fails the cast.
    /// </summary>
    public void Touch(Object target, string message)
    {
        (target as GameObject ?? ((Component)target).gameObject).SendMessage(message, power.boxCollider);
    }

    /// <summary>
    /// Builds a collision against other with x, y as its vector. The fire test uses it to make a
    /// fireball hit the ground.
    /// </summary>
    public static Collision2D Hit(GameObject other, float x, float y)
    {
        return new Collision2D(other, new Vector2(x, y));
    }
}
