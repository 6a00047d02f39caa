/*
 * Spawns a fireball 0.625 units above the player on a LeftShift press, unless S (crouch) is held.
 * It sends the fireball the way the sprite faces and counts it as active. powerupStateScript
 * enables this only in state 2.
 */
using UnityEngine;

public class fireballSpawning : MonoBehaviour
{
    public AudioSource soundEffect;
    private SpriteRenderer SR;
    private Animator animator;
    [HideInInspector]
    public int activeFireballs;
    public GameObject fireballPrefab;
    public float fireballVelocity;

    private void Awake()
    {
        SR = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        // Spawning requires a count of 2 or less, so at most three fireballs exist at once;
        // FireballScript lowers the count when one is destroyed.
        if (Input.GetKeyDown(KeyCode.LeftShift) && activeFireballs <= 2 && !Input.GetKey("s"))
        {
            GameObject fireball = Instantiate(fireballPrefab, transform.position + new Vector3(0, 0.625f, 0f), transform.rotation);
            // flipX true means the sprite faces left, so the speed is negated; playerMovement sets
            // flipX from its velocity.
            fireball.GetComponent<FireballScript>().Xvelocity = fireballVelocity * (SR.flipX ? -1 : 1);
            soundEffect.Play();
            activeFireballs++;
            animator.SetTrigger("attack");
        }
    }
}
