/*
 * Spins the object about its forward axis at speed turns per second.
 */
using UnityEngine;

public class KeepRotating : MonoBehaviour
{
    public float speed = 1f;

    private void FixedUpdate()
    {
        transform.Rotate(transform.forward, Time.deltaTime * speed * 360);
    }
}
