/*
 * Reads the keyboard each frame and drives the player's Rigidbody2D. It detects ground with
 * raycasts and handles jumps, which get a speed-based boost plus an extra downward force once
 * Space is released. A and D walk, with LeftShift to run, and S crouches via powerupStateScript's
 * collider heights. Horizontal speed eases toward its target with Mathf.Lerp at separate rates for
 * ground, air and crouching. When controlable is false, the player walks right on its own whenever
 * on the ground. It also flips the sprite, feeds animator parameters and starts or stops a running
 * sound; stompScript writes isJumping and suckDown after a bounce.
 */
using UnityEngine;

public class playerMovement : MonoBehaviour
{
    [HideInInspector]
    public bool onGround;
    [HideInInspector]
    private Rigidbody2D RB;
    [HideInInspector]
    public bool controlable = true;

    public float walkSpeed;
    public float runSpeed;
    [Range(0,1)]
    public float inAirSpeedMult;
    public float jumpStrength;

    [Space(6)]
    [Range(0f, 10f)]
    public float onGroundSpeedLerpValue;
    [Range(0f, 10f)]
    public float inAirSpeedLerpValue;

    [Space(15)]
    public SpriteRenderer spriteRenderer;
    public Animator animator;

    [Space(6)]
    public AudioSource runningAudioSource;
    public AudioSource jumpAudioSource;

    [HideInInspector]
    public bool isJumping;
    [HideInInspector]
    public bool suckDown;
    [HideInInspector]
    public bool isCrouching;
    [HideInInspector]
    public bool isSkidding;

    private powerupStateScript PSS;

    // Use this for initialization
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
        PSS = GetComponent<powerupStateScript>();
    }

    // Update is called once per frame
    void Update()
    {
        //onGround = true if raycast passes through near character position.
        if (Mathf.Abs(RB.velocity.y) <= 0.01f)
        {
            // Ground is only tested while vertical speed is within 0.01; if no ray hits, onGround
            // keeps its previous value in this branch.
            LayerMask terrainMask = LayerMask.GetMask("Terrain");
            int itterations = 10;
            for (int i = 0; i <= itterations; i++)
            {
                // Eleven rays (i = 0..10) start at offsets from 0.5 right (i=0) to 0.5 left
                // (i=10). A hit only counts at distance ≤ 0, which Unity reports when the origin
                // already lies inside a Terrain collider.
                RaycastHit2D rayHit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y) + Vector2.left*((float)i / itterations - 0.5f), Vector2.down, Mathf.Infinity, terrainMask);
                if (rayHit.collider != null && rayHit.distance <= 0)
                {
                    onGround = true;
                    isJumping = false;
                    break;
                }
            }

            animator.SetBool("onGround", onGround);
            animator.SetBool("isJumping", isJumping);
        }
        else
        {
            onGround = false;
            animator.SetBool("onGround", false);
        }


        Vector2 vel = RB.velocity;
        float nextXVel = 0f;

        if (controlable)
        {
            //jump code
            if (Input.GetKeyDown(KeyCode.Space) && onGround)
            {
                //vel added = 36.666% of current speed
                float velAdded = 0.36666666666f * Mathf.Abs(vel.x);
                // For example, jumpStrength 20 at x speed 12 gives 20 + 0.36667 × 12 ≈ 24.4.
                vel.y = jumpStrength + velAdded;

                if (jumpAudioSource.enabled)
                {
                    jumpAudioSource.Play();
                }


                animator.SetBool("isJumping", true);

                // isJumping stays true until a ground ray hits or setState clears it, so the extra
                // force applies only on the rising part of a jump.
                isJumping = true;
                suckDown = false;
            }

            // suckDown becomes true on the first frame Space is not held and stays that way until
            // the next jump, so a short tap gives a lower jump.
            if (!suckDown)
            {
                if (!Input.GetKey(KeyCode.Space))
                {
                    suckDown = true;
                }

            }
            //extral jump force
            if (isJumping && RB.velocity.y >= 0)
            {
                if (suckDown)
                {
                    // Scaled by the frame's share of a physics step, as forces add up until the step.
                    RB.AddForce(new Vector2(0, -35 * Time.deltaTime / Time.fixedDeltaTime));
                }
            }





            //left or right input
            bool holdingRun = Input.GetKey(KeyCode.LeftShift);
            Vector3 currentTransformRotation = transform.rotation.eulerAngles;
            if (Input.GetKey("a"))
            {
                // For example, running left in the air with runSpeed 12 and inAirSpeedMult 0.5
                // gives −6; holding A and D together cancels to 0.
                nextXVel += (holdingRun ? -runSpeed : -walkSpeed) * (onGround ? 1 : inAirSpeedMult);
            }
            if (Input.GetKey("d"))
            {
                nextXVel += (holdingRun ? runSpeed : walkSpeed) * (onGround ? 1 : inAirSpeedMult);
            }

            // && binds tighter than ||: skidding means A while moving right or standing (x ≥ 0),
            // or D while moving left or standing.
            isSkidding = (Input.GetKey("a") && RB.velocity.x >= 0 || Input.GetKey("d") && RB.velocity.x <= 0);

            animator.SetBool("isSkidding", isSkidding);
            transform.rotation = Quaternion.Euler(currentTransformRotation);

            //crouching
            if (isCrouching)
            {
                // Crouch ends as soon as S is released, on the ground or in the air, but it can
                // only start on the ground.
                if (!Input.GetKey("s"))
                {
                    isCrouching = false;
                    animator.SetBool("isCrouching", false);
                    PSS.setNormalHeight();
                }

            }
            else if (onGround)
            {
                if (Input.GetKey("s"))
                {
                    isCrouching = true;
                    animator.SetBool("isCrouching", true);
                    PSS.setCrouchHeight();
                }
            }

        }
        else
        {
            if(onGround)
            {
                // Without control the target is walkSpeed to the right, but only on the ground; in
                // the air nextXVel stays 0, so the player slows down.
                nextXVel = walkSpeed;
                isCrouching = false;
                animator.SetBool("isCrouching", false);
                PSS.setNormalHeight();
            }
        }




        //flip sprite renderer
        if (RB.velocity.x >= 0.01)
        {
            // The ±0.01 dead zone keeps the last facing when nearly still.
            spriteRenderer.flipX = false;
        }
        else if (RB.velocity.x <= -0.01)
        {
            spriteRenderer.flipX = true;
        }

        //lerpvalue for velocity
        float lerpVal;
        if (isCrouching && onGround)
        {
            lerpVal = 0f;
        }
        else
        {
            lerpVal = (onGround ? onGroundSpeedLerpValue : inAirSpeedLerpValue);
        }



        //set rb.velocity
        if (isCrouching && onGround)
        {
            // A crouch on the ground slides to a stop, closing 3.25 × deltaTime of the gap each
            // frame, about 5.4% at 60 fps.
            vel.x = Mathf.Lerp(vel.x, 0f, 3.25f * Time.deltaTime);
        }
        else
        {
            // Lerp clamps t to 1, so a rate × deltaTime above 1 snaps straight to the target; a
            // rate of 10 at 60 fps closes 1/6 of the gap per frame.
            vel.x = Mathf.Lerp(vel.x, nextXVel, lerpVal * Time.deltaTime);
        }
        RB.velocity = vel;

        //animator variables for walking/running animation
        float absXVel = Mathf.Abs(RB.velocity.x);
        animator.SetFloat("Xvelocity", Mathf.Abs(RB.velocity.x));
        animator.SetFloat("Yvelocity", RB.velocity.y);
        animator.SetFloat("walkSpeedMult", absXVel * 0.275f);
        //allow audiosource to play running sound
        if (absXVel > 9.5f && onGround && !runningAudioSource.isPlaying)
        {
            // The sound starts only above 9.5 units/s on the ground and stops below 9.5 or in the
            // air; exactly 9.5 on the ground leaves it unchanged.
            if (runningAudioSource.enabled)
            {
                runningAudioSource.Play();
            }
        }
        else if (Mathf.Abs(absXVel) < 9.5f || !onGround)
        {
            if (runningAudioSource.enabled)
            {
                runningAudioSource.Stop();
            }
        }
    }
}
