/*
 * Drives a walking enemy that can be stomped into a shell and then kicked. FixedUpdate sets its
 * horizontal velocity from speed and direction, turns keepOnPlatform ones at ledges and removes it
 * below y -20. stomp turns it into a stopped shell and kick sends it moving as a kickedShell; both
 * switch the first three child objects on or off. Fireballs or kicked shells defeat it. It joins
 * the loader's allEnemies list in Start and leaves it on defeat or falling.
 */
using System.Collections.Generic;
using UnityEngine;

public class KoopaScript : MonoBehaviour
{
    BoxCollider2D boxCollider;
    Animator animator;
    Rigidbody2D RB;
    SpriteRenderer SR;

    public float speed = 1.95f;
    public float kickMult = 2.25f;
    float initialSpeed;
    float initialKickMult;

    /// <summary>
    /// A direction of 0 holds a shell still; FixedUpdate multiplies it by speed on every step.
    /// </summary>
    [Range(-1, 1)]
    public int direction;
    float rotDirection;
    bool inShell;
    bool defeated;

    public AudioSource bumpSound;
    public AudioSource stompSound;
    public AudioSource kickSound;

    float rekickTimer;
    damageZoneScript DZS;
    loadUnloadScript LUS;

    [Space(10)]
    public bool keepOnPlatform;

    private void Awake()
    {
        LUS = GameObject.FindGameObjectWithTag("enemyLoader").GetComponent<loadUnloadScript>();   
    }

    // Start is called before the first frame update
    void Start()
    {
        DZS = GetComponentInChildren<damageZoneScript>();
        initialKickMult = kickMult;
        initialSpeed = speed;
        animator = GetComponent<Animator>();
        RB = GetComponent<Rigidbody2D>();
        SR = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
        LUS.allEnemies.Add(transform);
        setDirection();
    }

    void FixedUpdate()
    {
        animator.SetBool("inShell", inShell);
        animator.SetBool("isRed", keepOnPlatform);

        // Only x is overwritten, so gravity still acts on y; after defeat, the launch velocity is
        // left alone.
        if (!defeated) RB.velocity = new Vector2(speed * direction, RB.velocity.y);

        if(defeated)
        {
            transform.Rotate(new Vector3(0, 0, -15f * rotDirection));
        }

        animator.SetFloat("XVelocity", Mathf.Abs(RB.velocity.x));

        // A constant upward force of 5 each step partly cancels gravity.
        RB.AddForce(new Vector2(0,5));

        // The sprite is flipped only when direction is 1; a still shell keeps the unflipped side.
        SR.flipX = (direction == 1);

        if(rekickTimer > 0)
        {
            rekickTimer -= Time.deltaTime;
        }

        if (keepOnPlatform && !inShell)
        {
            Vector2 pos = new Vector2(transform.position.x, transform.position.y);

            // The rays start 0.55 scale-widths to each side of the centre and reach one
            // scale-height down. A miss on the left turns it right and a miss on the right turns
            // it left; when both miss, the right check wins.
            RaycastHit2D hitLeft = Physics2D.Raycast(pos + Vector2.left * 0.55f * transform.localScale.x, Vector2.down, transform.localScale.y);
            RaycastHit2D hitRight = Physics2D.Raycast(pos + Vector2.right * 0.55f * transform.localScale.x, Vector2.down, transform.localScale.y);

            if (hitLeft.collider == null) direction = 1;
            if (hitRight.collider == null) direction = -1;
        }

        if (transform.position.y <= -20)
        {
            LUS.allEnemies.Remove(transform);
            Destroy(gameObject);
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (direction != 0)
        {
            for (int i = 0; i < collision.contactCount; i++)
            {
                Vector2 hitPoint = collision.GetContact(i).point;
                // Only contacts above 0.325 scale-heights below the centre count as walls, so
                // floor contacts don't turn it. With scale 1 at y 0, a contact at -0.2 turns it
                // away and one at -0.4 does not.
                if (hitPoint.y > transform.position.y - 0.325f * transform.localScale.y)
                {
                    direction = Mathf.RoundToInt(Mathf.Sign(transform.position.x - hitPoint.x));
                    if (inShell)
                        if (!bumpSound.isPlaying) bumpSound.Play();
                }
            }
        }
    } 

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A moving shell that hits another enemy only plays the sound here; the other enemy reacts
        // to the kickedShell tag in its own collision handler.
        if(inShell && direction != 0 && collision.gameObject.tag.Equals("Enemy")) kickSound.Play();

        if (collision.gameObject.tag.Equals("Fireball") || collision.gameObject.tag.Equals("kickedShell"))
        {
            defeated = true;
            gameObject.layer = 12;
            // The spin and launch follow the sign of the hitter's x velocity. Mathf.Sign returns 1
            // for 0, so a still hitter sends it right.
            rotDirection = Mathf.Sign(collision.gameObject.GetComponent<Rigidbody2D>().velocity.x);
            SR.sortingOrder = 99;
            RB.velocity = new Vector2(rotDirection * 7.5f, 15);

            // All children are switched off for the 2.5 s it spins before it is destroyed.
            for(int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            LUS.allEnemies.Remove(transform);
            Destroy(gameObject, 2.5f);

            if (collision.gameObject.tag.Equals("Fireball")) Destroy(collision.gameObject);
        }
    }

    void stomp()
    {
        // A kick sets rekickTimer to 0.5, so stomps are ignored for that long. Stomping a shell
        // resets speed and kickMult to their Start values, undoing the gains from earlier kicks.
        if(rekickTimer <= 0)
        {
            tag = "Enemy";
            if(inShell)
            {
                kickMult = initialKickMult;
                speed = initialSpeed;
            }
            stompSound.Play();
            inShell = true;
            animator.SetBool("inShell", inShell);
            // The collider shrinks to 1x1 and the shell stops; children 0 and 1 go off and child 2
            // comes on.
            boxCollider.size = Vector2.one;

            direction = 0;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    void kick()
    {
        // The tag changes even when the timer blocks the rest of the kick.
        tag = "kickedShell";

        if(rekickTimer <= 0)
        {
            if(!kickSound.isPlaying) kickSound.Play();
            rekickTimer = 0.5f;

            // The shell moves away from the first object tagged Player: a player with a smaller x
            // sends it right.
            if (GameObject.FindGameObjectWithTag("Player").transform.position.x < transform.position.x)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }

            // Each kick multiplies speed by kickMult and then shrinks kickMult. From the defaults
            // 1.95 and 2.25, the first kick gives speed 4.39 and kickMult about 1.20, and a second
            // kick gives about 5.27.
            speed *= kickMult;
            kickMult = Mathf.Pow(kickMult, 0.225f);

            transform.GetChild(0).gameObject.SetActive(true);

            // This runs after child 0 is activated, because GetComponentInChildren skips inactive
            // objects by default.
            GetComponentInChildren<damageZoneScript>().enablePlayerExit();

            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The koopa faces the side with more Player-tagged objects. Ties, including no players at all,
    /// choose right (1).
    /// </summary>
    public void setDirection()
    {
        int left = 0;
        int right = 0;
        GameObject[] AllPlayers = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject Player in AllPlayers)
        {
            if (Player.transform.position.x < transform.position.x)
            {
                left++;
            }
            else
            {
                right++;
            }
        }

        if (left > right)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }
    }

}
