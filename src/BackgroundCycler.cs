using UnityEngine;

/// <summary>
/// Moving the background by deltaX whenever it drifts threshold away from the camera makes it loop.
/// </summary>
public class BackgroundCycler : MonoBehaviour
{
    //Every time the camera passes a treshhold, it's x value will be moved by a certain amount.

    [HideInInspector]
    public GameObject mainCamera;
    public float deltaX;
    public float threshold;

    void Awake()
    {
        mainCamera = Camera.main.gameObject;
    }

    private void FixedUpdate()
    {
        if(Mathf.Abs(transform.position.x - mainCamera.transform.position.x) >= threshold)
        {
            // Steps back toward the camera's side; deltaX is expected to stay below 2 × threshold
            // or it will move every frame.
            if (transform.position.x > mainCamera.transform.position.x)
            {
                transform.position -= new Vector3(deltaX, 0, 0);
            } else
            {
                transform.position += new Vector3(deltaX, 0, 0);
            }
        }
    }
}
