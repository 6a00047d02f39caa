/*
 * Makes a brick block react to hits from below and from the side. A jumping player with a powerup
 * state of at least 1 breaks it, a weaker one only bumps it up and back, and a kicked shell at its
 * height always breaks it. OnTriggerStay2D picks the outcome and sets the bump flag and timer that
 * FixedUpdate animates. brickBreak plays the effects and removes the block after a delay.
 */
using UnityEngine;

public class BrickBlockScript : MonoBehaviour
{
    private ParticleSystem PS;
    public AudioSource breakSound;
    public AudioSource bumpSound;

    private Vector3 basePosition;
    private bool bonking;
    private float bonkTimer;
    private float bonkTime = 0.3f;

    void Awake()
    {
        basePosition = transform.position;
        PS = GetComponent<ParticleSystem>();
        PS.Stop();
    }

    private void FixedUpdate()
    {
        if (bonking)
        {
            bonkTimer += Time.deltaTime;
            float lerpTime;
            // The bump lasts 0.3 s: lerpTime rises from 0 to 1 over the first 0.15 s, then falls
            // back to 0. At bonkTimer 0.225 the second InverseLerp gives 0.5, so the block sits a
            // quarter unit up.
            if (bonkTimer <= bonkTime / 2)
            {
                lerpTime = Mathf.InverseLerp(0, bonkTime / 2, bonkTimer);
            }
            else
            {
                lerpTime = Mathf.InverseLerp(bonkTime, bonkTime / 2, bonkTimer);
            }

            transform.position = Vector3.Lerp(basePosition, basePosition + (transform.up * 0.5f), lerpTime);

            if (bonkTimer >= bonkTime)
            {
                bonking = false;
            }
        }
        else transform.position = basePosition;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The player's origin must be at least 1 unit below the block's, within 0.85 horizontally,
        // with isJumping set. This runs every physics step while they overlap, so a small player
        // restarts the bump on each step these conditions still hold.
        if (collision.tag.Equals("Player") && (transform.position.y - collision.transform.position.y >= 1f)
                                            && Mathf.Abs(transform.position.x - collision.transform.position.x) <= 0.85f
                                            && collision.GetComponent<playerMovement>().isJumping)
        {
            Rigidbody2D PlayerRB = collision.GetComponent<Rigidbody2D>();

            if (collision.GetComponent<powerupStateScript>().powerUpState >= 1)
            {
                brickBreak();

                // Zeroing the upward speed makes the player drop away instead of rising through
                // the broken block.
                PlayerRB.velocity = new Vector2(PlayerRB.velocity.x, 0);
            }
            else
            {
                bumpSound.Play();
                bonking = true;
                bonkTimer = 0;
            }
        }

        if (collision.tag.Equals("kickedShell") && Mathf.Abs(transform.position.y - collision.transform.position.y) <= 0.9f)
        {
            // Only shells whose scale has a squared magnitude of at most 3 are sent back; the
            // block breaks either way.
            if (collision.transform.lossyScale.sqrMagnitude <= 3f)
            {
                collision.GetComponent<KoopaScript>().direction *= -1;
            }

            brickBreak();
        }
    }

    void brickBreak()
    {
        breakSound.Play();
        PS.Play();
        GetComponent<SpriteRenderer>().enabled = false;
        // Layer 12 is the same layer the other scripts here give to spent objects. The object
        // stays for 5 s, so the sound and particles on it keep playing.
        gameObject.layer = 12;
        Destroy(gameObject, 5);
    }
}
