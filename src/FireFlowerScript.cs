/*
 * Pickup for Player-tagged objects. On first touch it raises a player in state 0 or 1 to power
 * state 2, leaves state 2 unchanged, and destroys itself.
 */
using UnityEngine;

public class FireFlowerScript : MonoBehaviour
{

    private bool collected;
    

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collected)
        {
            if (collision.gameObject.tag.Equals("Player"))
            {
                powerupStateScript pss = collision.gameObject.GetComponent<powerupStateScript>();
                if (pss.powerUpState <= 1)
                {
                    pss.setState(2, true, true);
                }
                // Set before Destroy, because destruction takes effect at the end of the frame and
                // further collisions could still arrive.
                collected = true;
                Destroy(gameObject);
            }
        }
    }
}
