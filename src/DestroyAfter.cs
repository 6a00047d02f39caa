using UnityEngine;

/// <summary>
/// Removes its object once destroyAfter seconds of scaled time have passed.
/// </summary>
public class DestroyAfter : MonoBehaviour
{
    public float destroyAfter = 1f;
    private float t;
    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;

        if (t > destroyAfter)
        {
            Destroy(gameObject);
        }
    }
}
