/*
 * Handles the player's death. die() stops the camera music, plays a death or game-over sound,
 * drops the power state on a normal death, freezes x, disables colliders and pops the player up.
 * FixedUpdate waits for that sound to end: after a normal death it restarts the music, takes a
 * life and reloads the current scene; on game over it loads scene 0. Falling to minY or below also
 * calls die(). shouldRespawn covers the time from death to reload and blocks a second death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class deathScript : MonoBehaviour
{
    public float minY;
    private Rigidbody2D RB;
    private bool shouldRespawn;
    public AudioSource deathSound;
    public AudioSource gameoverSound;

    private Collider2D[] colliders;
    private LifeCounter lifeCounter;
    private float deathX;
    private powerupStateScript powerupStateScript;
    private Animator animator;
    private bool gameover;

    private void Awake()
    {
        RB = GetComponent<Rigidbody2D>();
        colliders = GetComponents<Collider2D>();
        animator = GetComponent<Animator>();
        lifeCounter = GetComponent<LifeCounter>();
        powerupStateScript = GetComponent<powerupStateScript>();
    }

    void FixedUpdate()
    {
        if (gameover)
        {
            if(shouldRespawn && !gameoverSound.isPlaying)
            {
                // Loads build index 0 rather than the current level, and lifeCounter.die() is not
                // called on this path.
                SceneManager.LoadScene(0);
            }
        }
        else if (shouldRespawn && !deathSound.isPlaying) //has died and death sound not playing
        {
            Camera.main.GetComponent<AudioSource>().Play();
            // The life is taken only after the sound ends and is saved to the option asset, which
            // the reloaded scene reads back.
            lifeCounter.die();
            animator.SetBool("isDead", false);
            foreach (Collider2D col in colliders)
            {
                col.enabled = true;
            }
            shouldRespawn = false;
            // Reloading by name restarts the current level; only values kept in optionValue assets
            // carry over.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        //When dead, keep x position.
        if (shouldRespawn)
        {
            // During the death fall only y changes: x stays at deathX and horizontal speed is
            // zeroed every step.
            transform.position = new Vector3(deathX, transform.position.y, transform.position.z);
            RB.velocity = new Vector2(0f, RB.velocity.y);
        }

        //if reach below certain Y value, die.
        if (transform.position.y <= minY && !shouldRespawn)
        {
            // The !shouldRespawn test keeps a falling corpse from calling die() again.
            die();
        }
    }

    //called when damaged in the smallest state or when below a certain Y value.
    public void die()
    {
        Debug.Log(name + " died");
        //prevent multiple deaths per lives
        if (!shouldRespawn)
        {
            Camera.main.GetComponent<AudioSource>().Stop();
            // With 2 or more lives the normal path runs and takes a life later; with 1 or fewer
            // the game-over path runs instead.
            if (lifeCounter.lives > 1)
            {
                deathSound.Play();
                // State 0 is saved with no sound but with the freeze flag, so the player returns
                // small.
                powerupStateScript.setState(0, false, true);
            }
            else
            {
                gameoverSound.Play();
                gameover = true;
            }
            shouldRespawn = true; //allow for restart
            deathX = transform.position.x;//freeze X
            animator.SetBool("isDead", true);
            foreach (Collider2D col in colliders)
            {
                // With colliders off the body falls through everything after the popup; the minY
                // check stays skipped while shouldRespawn is set.
                col.enabled = false;
            }
            RB.velocity = new Vector2(0f, 20f);//popup
        }

    }
}
