using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activates registered enemies within loadDistance of the camera horizontally and deactivates
/// those beyond unloadDistance; between the two, state is left as is, which prevents flicker at the
/// edge.
/// </summary>
public class loadUnloadScript : MonoBehaviour
{
    [HideInInspector]
    public List<Transform> allEnemies = new List<Transform>();
    private Transform cameraTransform;
    public float loadDistance;
    public float unloadDistance;

    private void Start()
    {
        cameraTransform = Camera.main.transform;
    }

    private void FixedUpdate()
    {
        // Enemies remove themselves from this list before being destroyed; an entry left after
        // destruction would throw here.
        foreach(Transform Enemy in allEnemies)
        {
            float dist = Mathf.Abs(Enemy.position.x - cameraTransform.position.x);
            //if enemy is close enough to camera, activate the enemy.
            if (dist <= loadDistance)
            {
                Enemy.gameObject.SetActive(true);
            }
            //else, if the distance is more than the unload distance, deactivate.
            else if (dist >= unloadDistance)
            {
                Enemy.gameObject.SetActive(false);
            }
        }
    }
}
