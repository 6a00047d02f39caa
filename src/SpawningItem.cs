/*
 * Lifts a freshly spawned item straight up at 1 unit per second until its sprite's bottom edge
 * rises above targetY, holding x at startingX and keeping any Rigidbody2D kinematic and still. It
 * stays on layer 12 while rising. When it clears, it restores its saved layer, gives the body a
 * 0.1 upward speed, calls setDirection on a OneUpScript or SuperMushroomScript if present, and
 * removes this component.
 */
using UnityEngine;

public class SpawningItem : MonoBehaviour
{
    public float startingX;
    public float targetY;

    float speed = 1f;

    Rigidbody2D RB;
    bool hasRB;
    SpriteRenderer SR;
    int setLayer;

    void Awake()
    {
        setLayer = gameObject.layer;
        gameObject.layer = 12;
    }

    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();

        hasRB = RB != null;

        if (hasRB)
            RB.isKinematic = true;

        SR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(startingX, transform.position.y + (Time.deltaTime * speed), transform.position.z);
        if (hasRB) RB.velocity = Vector2.zero;

        if (SR.bounds.min.y > targetY)
        {
            if (hasRB)
            {
                RB.isKinematic = false;
                Vector2 vel = RB.velocity;
                vel.y = 0.1f;
                RB.velocity = vel;
            }

            OneUpScript OUS = GetComponent<OneUpScript>();
            if (OUS != null)
            {
                OUS.setDirection();
            }

            SuperMushroomScript SMS = GetComponent<SuperMushroomScript>();
            if (SMS != null)
            {
                SMS.setDirection();
            }

            gameObject.layer = setLayer;
            Destroy(this);
        }
    }
}
