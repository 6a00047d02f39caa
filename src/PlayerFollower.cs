/*
 * Moves the camera horizontally toward the average x of every Player-tagged object collected in
 * Start, keeping its own y and z. Each physics step closes posLerpSpeed of the gap. With 0.1 and a
 * 10-unit gap, it moves 1 unit, then 0.9, easing in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerFollower : MonoBehaviour
{
    public List<GameObject> playerList = new List<GameObject>();

    [Space(10)]
    public float minSize = 10f;
    public float maxSize = 20f;
    [Range(0, 1)]
    public float sizeLerpSpeed = 0.1f;

    [Space(6)]
    [Range(0, 1)]
    public float posLerpSpeed = 0.1f;

    [HideInInspector]
    public Camera cameraComponent;
    float currentSize;

    void Awake()
    {
        cameraComponent = GetComponent<Camera>();
        currentSize = cameraComponent.orthographicSize;
    }

    // Start is called before the first frame update
    void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject player in players)
        {
            playerList.Add(player);
        }
    }

    void FixedUpdate()
    {
        Vector3 midPos = Vector3.zero;
        foreach (GameObject player in playerList)
        {
            midPos += player.transform.position;
        }

        midPos /= playerList.Count;


        Vector3 currentPos = transform.position;

        Vector3 targetPos = new Vector3(midPos.x, currentPos.y, currentPos.z);
        transform.position = Vector3.Lerp(currentPos, targetPos, posLerpSpeed);
    }
}
