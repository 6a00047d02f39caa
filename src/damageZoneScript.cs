/*
 * Trigger zone on an enemy that damages a Player staying inside it, or kills outright when
 * instakill is set. If a stompScript exists anywhere under the same root, damage is skipped while
 * the player falls faster than 0.0125 units/s, so the stomp decides. enablePlayerExit switches
 * hits off until the player is farther away than the parent's scale magnitude, which is checked
 * every physics step.
 */
using UnityEngine;

public class damageZoneScript : MonoBehaviour
{
    private bool canHitPlayer = true;
    private Rigidbody2D ParentRB;
    private bool velocityCheckVertical;
    private Transform playerTransform;
    private bool waitForPlayerExit;
    public bool instakill = false;

    private void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        ParentRB = GetComponentInParent<Rigidbody2D>();
        stompScript SS = transform.root.GetComponentInChildren<stompScript>();
        // Decided once in Start; a stompScript added later does not change it.
        velocityCheckVertical = SS != null;
    }
    private void FixedUpdate()
    {
        if (waitForPlayerExit) //super get out of (player's) way mode
        {
            // A parent scaled (1,1,1) has magnitude √3 ≈ 1.73, so hits resume once the player is
            // about 1.73 units away.
            if (Vector3.Distance(transform.position, playerTransform.position) >= transform.parent.localScale.magnitude)
            {
                waitForPlayerExit = false;
                canHitPlayer = true;
            }
        }
    }
    //does damage to player on collision with player
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (instakill)
        {
            if (collision.tag.Equals("Player"))
            {
                // Drops to state 0 silently and without a freeze before dying, so the saved state
                // brings the player back small.
                collision.GetComponent<powerupStateScript>().setState(0, false, false);
                collision.GetComponent<deathScript>().die();
            }
            return;
        }
        if (canHitPlayer && collision.gameObject.tag.Equals("Player"))
        {
            if (velocityCheckVertical)
            {
                // Rising, standing still or barely falling counts as a side hit; faster falls are
                // left to the stomp trigger.
                if (collision.GetComponent<Rigidbody2D>().velocity.y >= -0.0125)
                {
                    collision.gameObject.GetComponent<powerupStateScript>().damage();
                }
            }
            else
            {
                // With no stompScript, any contact hurts regardless of motion; invulnerability is
                // handled inside damage().
                collision.GetComponent<powerupStateScript>().damage();
            }
        }
    }


    public void enablePlayerExit()
    {
        waitForPlayerExit = true;
        canHitPlayer = false;
    }
}
