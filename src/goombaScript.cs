/*
 * Walking enemy that registers with the loadUnloadScript on the enemyLoader object, which switches
 * it on and off by camera distance. It walks at speed × direction and turns on side contacts. A
 * stomp stops it, plays its sound and destroys it when the sound ends. A Fireball or kickedShell
 * sends it spinning away and destroys it after 2.5 s. Falling to y ≤ −25 destroys it as well.
 */
using System.Collections.Generic;
using UnityEngine;

public class goombaScript : MonoBehaviour
{
    private Rigidbody2D RB;
    [Range(-1, 1)]
    public int direction;
    public float speed = 2f;
    private float rotDirection;
    private bool dead;
    private Animator animator;
    public AudioSource sound;
    private SpriteRenderer SR;
    private bool defeated;

    private loadUnloadScript LUS;

    private void Awake()
    {
        // Needs an object tagged enemyLoader with a loadUnloadScript in the scene.
        LUS = GameObject.FindGameObjectWithTag("enemyLoader").GetComponent<loadUnloadScript>();
        RB = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        SR = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        // Once listed, the loader may deactivate this object, and an inactive goomba gets no
        // FixedUpdate.
        LUS.allEnemies.Add(transform);
        setDirection();
    }

    private void FixedUpdate()
    {
        if (!dead && !defeated)
        {
            // Velocity is driven only while alive; a defeated goomba keeps its knockback, and a
            // stomped one stands still.
            RB.velocity = new Vector2(speed * direction, RB.velocity.y);
        }
        else if (dead)
        {
            RB.velocity = new Vector2(0, RB.velocity.y);

            // Destruction waits for the stomp sound, so the squashed sprite stays on screen until
            // it ends.
            if(!sound.isPlaying)
            {
                LUS.allEnemies.Remove(transform);
                Destroy(gameObject);
            }
        }


        if (defeated)
        {
            // Turns 15° per physics step, clockwise when knocked right (rotDirection 1) and
            // counter-clockwise when knocked left.
            transform.Rotate(new Vector3(0, 0, -15*rotDirection));
        }

        //destroys goomba if fall below Y = -25
        if (transform.position.y <= -25)
        {
            Destroy(gameObject);
            LUS.allEnemies.Remove(transform);
        }

        //gravity
        RB.AddForce(new Vector2(0, 5));
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Fireball") || collision.gameObject.tag.Equals("kickedShell"))
        {
            defeated = true;
            // Moved to layer 12; sortingOrder 99 draws it in front of lower orders on its sorting
            // layer.
            gameObject.layer = 12;
            // Follows the hitter's horizontal velocity: a shell moving left gives −1, so the
            // goomba flies left at 7.5 and up at 15. A velocity of 0 gives +1.
            rotDirection = Mathf.Sign(collision.gameObject.GetComponent<Rigidbody2D>().velocity.x);
            SR.sortingOrder = 99;
            RB.velocity = new Vector2(rotDirection * 7.5f, 15);
            
            for (int i = 0; i < transform.childCount; i++)
            {
                // Children are deactivated, so trigger zones parented under it stop reacting.
                transform.GetChild(i).gameObject.SetActive(false);
            }

            LUS.allEnemies.Remove(transform);
            Destroy(gameObject,2.5f);
            if (collision.gameObject.tag.Equals("Fireball"))
            {
                // Destroying the fireball runs its OnDestroy and frees a spawn slot; a kicked
                // shell keeps moving.
                Destroy(collision.gameObject);
            }
        }
    }

    //changes direction based on contact point on collision.
    private void OnCollisionStay2D(Collision2D collision)
    {
        for (int i = 0; i < collision.contactCount; i++)
        {
            Vector2 contactPoint = collision.GetContact(i).point;
            // Contacts at or above the centre act as walls, and the goomba walks away from the
            // contact point.
            if (contactPoint.y >= transform.position.y)
            {
                direction = Mathf.RoundToInt(Mathf.Sign(transform.position.x - contactPoint.x));
            }

        }
    }

    //called by stomp script, sets death related bools, sounds and objects
    public void stomp()
    {
        // The dead flag makes FixedUpdate hold it still and destroy it once the sound stops.
        dead = true;
        animator.SetBool("isDead", dead);
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children are switched off, so attached trigger zones stop hurting or re-stomping.
            transform.GetChild(i).gameObject.SetActive(false);
        }
        sound.Play();
    }

    //walks towards the side where most players are.
    public void setDirection()
    {
        int left = 0;
        int right = 0;

        foreach (GameObject mario in GameObject.FindGameObjectsWithTag("Player"))
        {
            if (mario.transform.position.x < transform.position.x)
            {
                left++;
            }
            else
            {
                right++;
            }
        }


        // Players at the same x count as right; ties and the no-player case walk right.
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
