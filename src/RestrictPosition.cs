/*
 * Clamps the position into the box given by minX..maxX and minY..maxY every frame, leaving z as it
 * is; each min should not exceed its max.
 */
using UnityEngine;

public class RestrictPosition : MonoBehaviour
{
    public float minX, maxX, minY, maxY;

    void Update()
    {
        Vector3 clampedPosition = transform.position;
        clampedPosition.x = Mathf.Clamp(clampedPosition.x, minX, maxX);
        clampedPosition.y = Mathf.Clamp(clampedPosition.y, minY, maxY);
        transform.position = clampedPosition;
    }
}
