/*
 * Mushroom pickup that walks at speed × direction and turns around on side contacts. On first
 * touch by a Player it raises state 0 to state 1 and destroys itself; players in higher states
 * simply use it up. setDirection sends it toward the side with more players.
 */
using UnityEngine;

public class SuperMushroomScript : MonoBehaviour
{
    public float speed = 2.5f;
    [Range(-1,1)]
    public int direction;
    private bool collected;
    private Rigidbody2D RB;

    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // Horizontal velocity is forced every step and only the vertical part is left to physics;
        // a direction of 0 makes it stand still.
        RB.velocity = new Vector2(speed * direction, RB.velocity.y);

        //gravity
        RB.AddForce(new Vector2(0, 5));
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collected)
        {
            if (collision.gameObject.tag.Equals("Player"))
            {
                powerupStateScript PSS = collision.gameObject.GetComponent<powerupStateScript>();
                // Only a state-0 player grows, so picking it up in fire form never lowers the
                // state.
                if(PSS.powerUpState == 0)
                {
                    PSS.setState(1, true, true);
                }
                collected = true;
                Destroy(gameObject);
            }
        }
    }

    //changes direction based on contact point on collision.
    private void OnCollisionStay2D(Collision2D collision)
    {
        for (int i = 0; i < collision.contactCount; i++)
        {
            Vector2 contactPoint = collision.GetContact(i).point;
            // Contacts at or above the centre act as walls and send it away from the contact
            // point; an equal x gives Mathf.Sign's +1.
            if (contactPoint.y >= transform.position.y)
            {
                direction = Mathf.RoundToInt(Mathf.Sign(transform.position.x - contactPoint.x));
            }

        }
    }

    //moves towards the side where most players are.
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


        // Ties and the no-player case give 1 (right). For example, one player on the left and none
        // on the right give −1.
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
