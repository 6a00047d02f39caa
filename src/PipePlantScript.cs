/*
 * Cycles a pipe plant up out of its pipe and back down, and knocks it out when a fireball or
 * kicked shell hits it. Awake records the lowered position and a raised one extendBy along its up
 * axis. FixedUpdate alternates state 1 (rising, then held out) and state 0 (sinking, then held
 * in), with t counting time in the current state. Defeat stops the cycle, turns on gravity and
 * spins it until it is destroyed. It joins the loader's allEnemies list in Start and leaves it on
 * defeat.
 */
using System.Collections.Generic;
using UnityEngine;

public class PipePlantScript : MonoBehaviour
{
    public bool stationary;

    public float inTime;
    public float outTime;

    float t;

    /// <summary>
    /// State 1 rises and stays out for outTime, and state 0 sinks and stays in for inTime; starting
    /// at 1 makes the plant rise first.
    /// </summary>
    int state = 1;
    Vector3 basePosition;
    Vector3 targetPosition;
    float extendBy;

    Quaternion baseRotation;

    bool defeated;
    float rotDirection;

    Rigidbody2D RB;
    SpriteRenderer SR;

    Transform playerTransform;
    loadUnloadScript LUS;

    void Awake()
    {
        LUS = GameObject.FindGameObjectWithTag("enemyLoader").GetComponent<loadUnloadScript>();

        //The plant shrinks into the parent pipe's origin,
        //so the distance it extends by is scaled to ensure
        //that the plant extends fully outside of the pipe

        SR = GetComponent<SpriteRenderer>();
        baseRotation = transform.rotation;
        RB = GetComponent<Rigidbody2D>();
        RB.gravityScale = 0;
        basePosition = transform.position;

        //Small number correcting for inbuilt 0.125f offset.
        extendBy = transform.lossyScale.y * 1.4375f;

        // The raised point follows the plant's own up direction, so a rotated pipe extends that
        // way. At a y scale of 1 it lies 1.4375 units out.
        targetPosition = basePosition + (transform.up * extendBy);

        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    private void Start()
    {
        LUS.allEnemies.Add(transform);
    }

    void FixedUpdate()
    {
        if (!defeated)
        {
            if (!stationary)
            {
                // Velocity and rotation are reset every step, so collisions can't push or turn it
                // off its path.
                RB.velocity = Vector2.zero;
                transform.rotation = baseRotation;
                if (state == 0)
                {
                    //Pipe plant will stay down as long as the player is near in order to prevent
                    //cheesiness when the player gets hit.
                    if (Mathf.Abs(transform.position.x - playerTransform.position.x) >= 1f || t <= 0.5f)
                    {
                        // For the first 0.5 s of state 0, time always advances, so the plant still
                        // finishes sinking. After that, time stops while the player is within 1
                        // unit horizontally.
                        t += Time.deltaTime;
                    }

                    // Lerp clamps t*2 to 1, so the move takes 0.5 s and the plant spends the rest
                    // of inTime fully inside; at t 0.25 it is halfway.
                    transform.position = Vector3.Lerp(targetPosition, basePosition, t * 2);

                    if (t >= inTime)
                    {
                        t = 0;
                        state = 1;
                    }

                }

                // This is not an else-if, so on the step where state 0 ends, state 1 also runs and
                // adds another deltaTime.
                if (state == 1)
                {
                    t += Time.deltaTime;

                    transform.position = Vector3.Lerp(basePosition, targetPosition, t * 2);

                    // outTime includes the 0.5 s rise, so with outTime 2 the plant stays fully out
                    // for 1.5 s.
                    if (t >= outTime)
                    {
                        t = 0;
                        state = 0;
                    }
                }
            }
        } else
        {
            transform.Rotate(new Vector3(0, 0, -15f * rotDirection));
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Fireball") || collision.gameObject.tag.Equals("kickedShell"))
        {
            defeated = true;
            // Switching gravity from 0 to 1 lets the launch velocity carry it off in an arc.
            RB.gravityScale = 1;
            gameObject.layer = 12;
            rotDirection = Mathf.Sign(collision.gameObject.GetComponent<Rigidbody2D>().velocity.x);
            SR.sortingOrder = 99;
            RB.velocity = new Vector2(rotDirection * 7.5f, 15);

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            LUS.allEnemies.Remove(transform);
            Destroy(gameObject, 2.5f);

            if (collision.gameObject.tag.Equals("Fireball")) Destroy(collision.gameObject);
        }
    }
}
