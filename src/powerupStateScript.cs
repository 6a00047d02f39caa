/*
 * Tracks the player's power state, 0 to 2, and saves it to an optionValue asset. Normal and crouch
 * collider heights come from per-state tables. setState swaps the animator controller, plays a
 * grow or shrink sound, can freeze the scene for states above 0, and enables fireball spawning
 * only in state 2. damage() either drops one state and grants 2.5 s of blinking invulnerability
 * or, in state 0, hands over to deathScript. Start fetches the animator and fireballSpawning, so
 * it must run before any setState call.
 */
using UnityEngine;

public class powerupStateScript : MonoBehaviour
{
    [HideInInspector]
    public int powerUpState;
    /// <summary>
    /// Indexed by powerUpState, as is animatorControllersForStates, so states must stay within
    /// 0..2.
    /// </summary>
    private static float[] stateHeights = new float[] { 0.9f, 1.675f, 1.675f };
    private static float[] stateCrouchHeights = new float[] { 0.75f, 1.25f, 1.25f };
    [HideInInspector]
    public float currentHeight = 0.9f;
    [HideInInspector]
    public bool invulnerable;
    [HideInInspector]
    public float invTimer;
    private SpriteRenderer spriteRenderer;
    public BoxCollider2D boxCollider;
    public AudioSource powerUp;
    public AudioSource powerDown;

    private Animator animator;
    public RuntimeAnimatorController[] animatorControllersForStates;

    private fireballSpawning FS;
    public optionValue stateOptionValue;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>(); //get sprite renderer to turn off and on for flashing
        FS = GetComponent<fireballSpawning>();
        FS.enabled = false;
        // Restores the saved state silently and without a freeze, so a scene reload keeps the
        // power-up.
        setState(stateOptionValue.getInt(), false, false);
    }

    private void FixedUpdate()
    {
        //if inv timer >0 blink
        if (invTimer >= 0f)
        {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step, so the 2.5 s counts down
            // in physics time.
            invTimer -= Time.deltaTime;
            // The sprite is shown while sin(12.5·t) ≥ 0, a blink cycle of 2π/12.5 ≈ 0.5 s; the
            // timer must fall below 0 before invulnerability ends.
            spriteRenderer.enabled = (Mathf.Sin(Time.timeSinceLevelLoad * 12.5f) >= 0f);
        }
        else
        {
            spriteRenderer.enabled = true;
            invulnerable = false;
        }
    }

    //sets what state the mario controller will be.
    public void setState(int newState, bool playSound = true, bool doFreeze = true)
    {
        if (playSound)
        {
            if(newState > powerUpState)
            {
                powerUp.Play();
            }
            else if(newState < powerUpState)
            {
                powerDown.Play();
            }
        }

        if(newState <= 0)
        {
            animator.runtimeAnimatorController = animatorControllersForStates[newState];
        }
        else
        {
            animator.runtimeAnimatorController = animatorControllersForStates[newState];
            if (doFreeze)
            {
                // Freezes for 1 s whenever the new state is above 0 and doFreeze is set, including
                // a drop from 2 to 1.
                GameObject.FindGameObjectWithTag("Freezer").GetComponent<FreezeSceneScript>().freeze(1f);
            }
        }

        FS.enabled = newState == 2;

        // Written before powerUpState changes, so the animator gets the old state.
        animator.SetInteger("prevState", powerUpState);
        powerUpState = newState;
        stateOptionValue.setValue(newState);
        // Resets the collider to standing height for the new state, even while crouching.
        setNormalHeight();
        GetComponent<playerMovement>().isJumping = false;
    }

    public void setCrouchHeight()
    {
        setHeight(stateCrouchHeights[powerUpState]);
    }
    public void setNormalHeight()
    {
        setHeight(stateHeights[powerUpState]);
    }

    public void setHeight(float h)
    {
        currentHeight = h;
        boxCollider.size = new Vector2(boxCollider.size.x, h);
        // The box centre sits at h/2 + 0.025, so its bottom is 0.025 above the pivot; h = 0.9
        // spans 0.025 to 0.925.
        boxCollider.offset = new Vector2(boxCollider.offset.x, h / 2f + 0.025f);
    }

    //does damage: lowers state and makes invulnerable, or dies in the smallest state
    public void damage()
    {
        if (!invulnerable)
        {
            Debug.Log(name + " was damaged");

            //if powerUpState = 0
            if (powerUpState <= 0)
            {
                // deathScript.die() ignores repeat calls while a death is already running.
                animator.SetBool("isDead", true);
                GetComponent<deathScript>().die();
            }
            //else lower state
            else
            {
                // setState freezes the scene for 1 s here, and enableInvulnerable requests another
                // 1 s freeze right after.
                setState(powerUpState - 1, true, true);
                enableInvulnerable();
                animator.SetBool("damaged", true);
            }

        }
    }

    private void enableInvulnerable()
    {
        invulnerable = true;
        invTimer = 2.5f;
        GameObject.FindGameObjectWithTag("Freezer").GetComponent<FreezeSceneScript>().freeze(1f);
    }
}
