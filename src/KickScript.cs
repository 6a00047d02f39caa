/*
 * Sends kick up the hierarchy while a player overlaps this trigger and the parent body is almost
 * still (|vx| ≤ 0.01) or moving away from the player.
 */
using UnityEngine;

public class KickScript : MonoBehaviour
{
    Rigidbody2D ParentRB;
    void Awake()
    {
        ParentRB = GetComponentInParent<Rigidbody2D>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag.Equals("Player"))
        {
            if (Mathf.Abs(ParentRB.velocity.x) <= 0.01f ||
                Mathf.Sign(transform.position.x - collision.transform.position.x) == Mathf.Sign(ParentRB.velocity.x))
            {
                SendMessageUpwards("kick");
            } 
        }
    }
}
