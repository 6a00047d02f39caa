/*
 * Trigger on an enemy. When a Player enters it while falling faster than 0.01 units/s, it sends
 * "stomp" up the hierarchy and bounces the player: to 22 with Space held, which keeps the jump
 * state live, or to 15.5 otherwise. If no parent has a KoopaScript, the parent is also removed
 * from the loadUnloadScript list.
 */
using System.Collections.Generic;
using UnityEngine;

public class stompScript : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Rigidbody2D rb = collision.GetComponent<Rigidbody2D>();
        // rb.velocity is read only after the tag check passes, so the Player must have a
        // Rigidbody2D.
        if (collision.tag.Equals("Player") && rb.velocity.y < -0.01)
        {
            // SendMessageUpwards calls stomp on this object and each of its parents that has the
            // method.
            SendMessageUpwards("stomp");
            if(GetComponentInParent<KoopaScript>() == null)
            {
                GameObject.FindGameObjectWithTag("enemyLoader").GetComponent<loadUnloadScript>().allEnemies.Remove(transform.parent);
            }
            // A dead player is not bounced, but the stomp message has already been sent.
            if (!collision.GetComponent<Animator>().GetBool("isDead"))
            {
                if (Input.GetKey(KeyCode.Space))
                {
                    rb.velocity = new Vector2(rb.velocity.x, 22);
                    // Setting isJumping and clearing suckDown lets playerMovement treat the bounce
                    // as a held jump until Space is released.
                    collision.GetComponent<playerMovement>().isJumping = true;
                    collision.GetComponent<playerMovement>().suckDown = false;
                }
                else
                {
                    rb.velocity = new Vector2(rb.velocity.x, 15.5f);
                }
            }
        }
    }
}
