/*
 * Extra-life pickup that walks at speed × direction and turns around when it touches something at
 * its side. When a Player touches it through a collision or a trigger, it grants one life via that
 * player's LifeCounter and starts its particle effect. It then sinks 1000 units per physics step
 * and is destroyed five seconds later. setDirection points it away from the side with more
 * players.
 */
using UnityEngine;

public class OneUpScript : MonoBehaviour
{
    public float speed;
    [Range(-1, 1)]
    public int direction;
    private bool collected;
    private Rigidbody2D RB;
    private ParticleSystem PS;

    private void Awake()
    {
        PS = GetComponent<ParticleSystem>();
        // Stopped at once so the effect only plays after collection.
        PS.Stop();
    }

    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        RB.velocity = new Vector2(speed * direction, RB.velocity.y);

        if (collected)
        {
            // Runs on every step after collection; each Destroy call with a delay schedules again,
            // and the first one removes the object after five seconds.
            transform.position -= new Vector3(0f, 1000f, 0f);
            Destroy(gameObject, 5f);
        }

        //gravity
        RB.AddForce(new Vector2(0, 5));
    }

    //changes direction based on contact point on collision.
    private void OnCollisionStay2D(Collision2D collision)
    {
        for (int i = 0; i < collision.contactCount; i++)
        {
            Vector2 contactPoint = collision.GetContact(i).point;
            // Only contacts at or above the centre height turn it, so the floor is ignored.
            // Direction becomes sign(own x − contact x): a contact at x=5 with the pickup at x=4
            // gives −1, so it heads left, away from the contact.
            if (contactPoint.y >= transform.position.y)
            {
                direction = Mathf.RoundToInt(Mathf.Sign(transform.position.x - contactPoint.x));
            }

        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collected)
        {
            if (collision.gameObject.tag.Equals("Player"))
            {
                PS.Play();
                collision.gameObject.GetComponent<LifeCounter>().getLife();
                collected = true;
            }
        }
    }
    /// <summary>
    /// Mirrors the collision handler for trigger colliders; the collected flag stops a second life
    /// if both events fire.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collected)
        {
            if (collider.gameObject.tag.Equals("Player"))
            {
                PS.Play();
                collider.gameObject.GetComponent<LifeCounter>().getLife();
                collected = true;
            }
        }
    }

    //moves away from the side where most players are.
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


        // Players at the same x count as right, and ties (including no players at all) give −1.
        // For example, two players on the left and one on the right give 1.
        if (left > right)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }
    }
}
