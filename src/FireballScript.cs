/*
 * Moves a thrown fireball sideways at the speed fireballSpawning assigns, with its upward speed
 * capped. It is removed when it gets 22 units from the player, hits a layer-8 object side-on, or
 * touches an Enemy-tagged object. Any destruction runs OnDestroy, which lowers the player's
 * activeFireballs count so another fireball can be thrown.
 */
using UnityEngine;

public class FireballScript : MonoBehaviour
{
    private GameObject player;
    private Rigidbody2D RB;
    [HideInInspector]
    public float Xvelocity;
    public float maxYVelocity;
    private bool dead;
    public GameObject spawnOnWallHit;
    public GameObject spawnOnEnemyHit;

    private void Awake()
    {
        RB = GetComponent<Rigidbody2D>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void FixedUpdate()
    {
        // Horizontal speed is overwritten each physics step, so collisions never slow it down;
        // only the vertical component comes from physics.
        RB.velocity = new Vector2(Xvelocity, RB.velocity.y);
        if (RB.velocity.y > maxYVelocity)
        {
            RB.velocity = new Vector2(Xvelocity, maxYVelocity);
        }
        // The dead flag skips this check once a wall hit has already queued destruction.
        if (Vector3.Distance(transform.position, player.transform.position) >= 22 && !dead)
        {
            Destroy(gameObject);
        }
    }

    //destroys the fireball when it hits a wall sideways or an enemy
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.layer == 8)
        {
            for (int i = 0; i < collision.contactCount; i++)
            {
                Vector2 contactPoint = collision.GetContact(i).point;
                // Only contacts at least 0.25 units to the side of the centre count as a wall hit;
                // contacts more nearly underneath leave the fireball alive.
                if (Mathf.Abs(contactPoint.x - transform.position.x) >= 0.25f)
                {
                    dead = true;
                    Vector2 directionVector2 = (contactPoint - new Vector2(transform.position.x, transform.position.y));
                    // This is the angle from the ball to the contact, so the spawned object faces
                    // the wall: a contact straight to the right gives atan2(0, +x) = 0°, and one
                    // straight to the left gives 180°.
                    float wallHitSpriteAngle = Mathf.Rad2Deg * Mathf.Atan2(directionVector2.y, directionVector2.x);
                    Instantiate(spawnOnWallHit, contactPoint, Quaternion.Euler(0f, 0f, wallHitSpriteAngle));
                    Destroy(gameObject);
                    break;
                }
            }
        }
        else if (collision.gameObject.tag.Equals("Enemy"))
        {
            Instantiate(spawnOnEnemyHit, transform.position, spawnOnEnemyHit.transform.rotation);
            Destroy(gameObject);
        }
    }
    private void OnDestroy()
    {
        // Needs the Player found in Awake to carry fireballSpawning; the decrement frees one of
        // its three slots.
        player.GetComponent<fireballSpawning>().activeFireballs--;
    }
}
