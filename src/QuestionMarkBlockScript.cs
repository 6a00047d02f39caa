/*
 * Runs a question block that can be hit once, from below by a jumping player or from the side by a
 * kicked shell. OnTriggerStay2D sets hit and starts the bump, and FixedUpdate animates the 0.3 s
 * bump. When the bump ends, releaseContent spawns spawnOnHit, scaled by the block, with a
 * SpawningItem that lifts it out. A hidden block starts with its sprite and solid collider off and
 * turns them on when hit.
 */
using UnityEngine;

public class QuestionMarkBlockScript : MonoBehaviour
{
    public GameObject spawnOnHit;
    bool hit;
    Animator animator;

    [Space(12)]
    public AudioSource bumpSound;
    public AudioSource spawnSound;

    private Vector3 basePosition;
    private bool bonking;
    private float bonkTimer;
    private float bonkTime = 0.3f;

    [Space(10)]
    public bool isHiddenBlock;
    SpriteRenderer SR;
    Collider2D mainCollider;

    private void Start()
    {
        basePosition = transform.position;
        animator = GetComponent<Animator>();

        // A hidden block needs at least one non-trigger collider; the last one found becomes
        // mainCollider. Trigger colliders stay on, so the hit can still be sensed.
        if (isHiddenBlock)
        {
            SR = GetComponent<SpriteRenderer>();
            SR.enabled = false;

            Collider2D[] Colliders = GetComponents<Collider2D>();
            foreach (Collider2D col in Colliders)
                if (!col.isTrigger) mainCollider = col;
            mainCollider.enabled = false;
        }
    }

    private void FixedUpdate()
    {
        if (bonking)
        {
            bonkTimer += Time.deltaTime;
            float lerpTime;
            // lerpTime rises from 0 to 1 over the first 0.15 s and falls back over the next 0.15
            // s, so at 0.075 s the block is 0.25 up.
            if(bonkTimer <= bonkTime / 2)
            {
                lerpTime = Mathf.InverseLerp(0, bonkTime/2, bonkTimer);
            }
            else
            {
                lerpTime = Mathf.InverseLerp(bonkTime, bonkTime / 2, bonkTimer);
            }

            transform.position = Vector3.Lerp(basePosition, basePosition + (transform.up * 0.5f), lerpTime);

            if (bonkTimer >= bonkTime)
            {
                bonking = false;
                // Content is released once, at the end of the only bump, because hit stays true
                // and blocks further bumps.
                releaseContent();
            }
        }
        else transform.position = basePosition;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // hit is set on the first qualifying contact, so every later overlap is ignored.
        if (!hit)
        {
            Rigidbody2D PlayerRB = collision.GetComponent<Rigidbody2D>();
            // Unlike the brick block, this also needs a non-negative y velocity, so a player
            // falling under the block does not set it off.
            if (collision.tag.Equals("Player") && transform.position.y - collision.transform.position.y >= 1f
                                                && Mathf.Abs(transform.position.x - collision.transform.position.x) <= 0.85f
                                                && PlayerRB.velocity.y >= 0
                                                && collision.GetComponent<playerMovement>().isJumping)
            {
                hit = true;
                bumpSound.Play();
                bonking = true;

                if (isHiddenBlock)
                {
                    mainCollider.enabled = true;
                    SR.enabled = true;
                }

                // Zeroing the y velocity stops the player's rise at the block.
                PlayerRB.velocity = new Vector2(PlayerRB.velocity.x, 0);
            }

            if (collision.tag.Equals("kickedShell") && Mathf.Abs(transform.position.y - collision.transform.position.y) <= 0.9f)
            {
                // The shell is reversed whatever its scale, unlike at the brick block.
                collision.GetComponent<KoopaScript>().direction *= -1;

                hit = true;
                bumpSound.Play();
                bonking = true;

                if (isHiddenBlock)
                {
                    mainCollider.enabled = true;
                    SR.enabled = true;
                }
            }
        }
    }

    public void releaseContent()
    {
        //Spawn Object
        animator.SetBool("isHit", true);
        // The item spawns 0.025 above the block's pivot, with its scale multiplied by the block's
        // per axis; a block at scale 2 doubles the item.
        Vector3 spawnPos = this.transform.position + Vector3.up * 0.025f;

        GameObject released = Instantiate(spawnOnHit, spawnPos, this.transform.rotation);
        Vector3 releasedScale = released.transform.localScale;
        releasedScale.x *= this.transform.localScale.x;
        releasedScale.y *= this.transform.localScale.y;
        releasedScale.z *= this.transform.localScale.z;
        released.transform.localScale = releasedScale;

        released.AddComponent<SpawningItem>();
        // targetY is the block's y plus half its height: y 3 at scale 1 gives 3.5. SpawningItem
        // lifts the item until its sprite's bottom edge passes this value.
        released.GetComponent<SpawningItem>().targetY = transform.position.y + this.transform.lossyScale.y / 2;
        released.GetComponent<SpawningItem>().startingX = transform.position.x;

        Debug.Log("Spawned a new " + spawnOnHit.name);
        spawnSound.Play();
    }
}
