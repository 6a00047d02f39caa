/*
 * Ends a level when the player first touches the goal box. OnTriggerEnter2D hides the pause menu
 * object, unfreezes the scene, stops the camera's music, launches every Enemy upward, grants a
 * random reward and sets collected. From then on, FixedUpdate spins and raises the first child and
 * loads scene loadSceneIndex once the box's audio stops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndBoxScript : MonoBehaviour
{
    public int loadSceneIndex;

    AudioSource AS;

    bool collected;
    float timeSinceCollected;

    GameObject Cycler;

    FreezeSceneScript Freezer;

    GameObject PMO;

    private void Awake()
    {
        PMO = GameObject.Find("PauseMenuObject");

        Freezer = GameObject.FindGameObjectWithTag("Freezer").GetComponent<FreezeSceneScript>();
        AS = GetComponent<AudioSource>();
        Cycler = transform.GetChild(0).gameObject;
    }

    private void FixedUpdate()
    {
        if (collected)
        {
            timeSinceCollected += Time.deltaTime;
            // This is checked every physics step after the goal sound starts, so the scene loads
            // on the first step after the clip ends.
            if (!AS.isPlaying) SceneManager.LoadScene(loadSceneIndex);

            //Animate Spinner
            Vector3 newScale = Cycler.transform.localScale;
            // A cosine x scale swings the child between 1 and -1, with a period of about 1.26 s
            // (2π/5), which makes it look like it is spinning.
            newScale.x = Mathf.Cos(timeSinceCollected * 5);
            Cycler.transform.localScale = newScale;

            Cycler.transform.position += Vector3.up * 8.5f * Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player's first touch ends the level; enemies, shells and later touches pass.
        if (collected || !collision.tag.Equals("Player")) return;
        PMO.SetActive(false);

        // Unfreezing sets Time.timeScale back to 1, so FixedUpdate keeps running and the spinner
        // advances even if a freeze was active.
        Freezer.unfreeze();
        gameObject.layer = 12;
        AS.Play();
        collected = true;
        collision.gameObject.GetComponent<playerMovement>().controlable = false;
        collision.gameObject.GetComponent<playerMovement>().isCrouching = false;
        collision.gameObject.GetComponent<RestrictPosition>().maxX += 3f;

        Camera.main.GetComponent<AudioSource>().Stop();
        GameObject[] enemiesFound = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemiesFound)
        {
            enemy.layer = 12;
            PipePlantScript PPS = enemy.GetComponent<PipePlantScript>();
            if (PPS != null) PPS.enabled = false;

            Rigidbody2D enemyRB = enemy.GetComponent<Rigidbody2D>();
            // Every Enemy-tagged object must carry a Rigidbody2D. Here it is simulated again,
            // given gravity 1 and shot upward at 12.5.
            enemyRB.simulated = true;
            enemyRB.gravityScale = 1;
            enemyRB.velocity = new Vector2(0, 12.5f);

            GetComponent<SpriteRenderer>().sortingOrder = 2;
        }

        // The roll is between 0 and 10. Up to 1.75 (17.5%) gives a life, up to 3.5 (another 17.5%)
        // sets state 2, and the other 65% raises the state to 1 only if it is below 1, so a higher
        // state is kept.
        float ran = Random.Range(0f, 10f);
        if (ran <= 1.75f)
        {
            Debug.LogWarning("Got 1-UP");
            collision.GetComponent<LifeCounter>().getLife();
            Cycler.GetComponent<Animator>().SetBool("gotLife", true);
        }
        else if (ran <= 3.5f)
        {
            Debug.LogWarning("Got Fire Flower");
            collision.GetComponent<powerupStateScript>().setState(2);
            Cycler.GetComponent<Animator>().SetBool("gotFlower", true);
        }
        else
        {
            Debug.LogWarning("Got Mushroom");

            powerupStateScript PSS = collision.GetComponent<powerupStateScript>();
            if (PSS.powerUpState < 1)
            {
                PSS.setState(1);
            }
            Cycler.GetComponent<Animator>().SetBool("gotMushroom", true);
        }
    }
}
