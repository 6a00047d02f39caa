using UnityEngine;

/// <summary>
/// Lava bubble that rests at lavaLevel for inTime seconds and then jumps back up to its starting
/// height.
/// </summary>
public class LavaBubbleScript : MonoBehaviour
{
    float lavaLevel = -14.5f;
    float baseHeight;
    Rigidbody2D RB;
    SpriteRenderer SR;
    public float inTime;
    float t;

    float vel;

    loadUnloadScript LUS;

    void Awake()
    {
        baseHeight = transform.position.y;
        RB = GetComponent<Rigidbody2D>();
        SR = GetComponent<SpriteRenderer>();
        // From v² = 2gh; gravity.y and (lavaLevel - baseHeight) are both negative so the product
        // is positive. With g = -9.81 and a start 4.5 above the lava, vel ≈ 9.4.
        vel = Mathf.Sqrt(2 * Physics2D.gravity.y * (lavaLevel - baseHeight));
        LUS = GameObject.FindGameObjectWithTag("enemyLoader").GetComponent<loadUnloadScript>();
    }

    // Start is called before the first frame update
    void Start()
    {
        LUS.allEnemies.Add(transform);
    }

    // Update is called once per frame
    void Update()
    {
        // The sprite flips while falling or at rest.
        SR.flipY = (RB.velocity.y < 0.01f);

         //This section of lava is lower than the platform below
         // So we just reset the position and velocity of the rigidbody every
         // few seconds
        // A bubble just launched is still at lava level until the next physics step, so only a
        // falling or resting one is held there.
        if (transform.position.y <= lavaLevel && RB.velocity.y <= 0)
        {
            t += Time.deltaTime;
            // Physics is turned off while waiting so the bubble stays at lava level.
            RB.simulated = false;
            transform.position = new Vector3(transform.position.x, lavaLevel, transform.position.z);

            if (t >= inTime)
            {
                RB.simulated = true;
                RB.velocity = new Vector2(0, vel);
                t = 0;
            }
        }
    }
}
