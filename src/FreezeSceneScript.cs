/*
 * Pauses the game for a set real time. freeze sets Time.timeScale to 0 and starts a countdown that
 * Update lowers by unscaled time. unfreeze runs when the countdown expires or when called
 * directly; it zeroes the velocity of the Player-tagged bodies found in Awake and restores
 * timeScale 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreezeSceneScript : MonoBehaviour
{
    float t = -1;

    bool frozen;

    List<Rigidbody2D> playerRBs = new List<Rigidbody2D>();

    public bool freezeAnimations = true;

    void Awake()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            playerRBs.Add(player.GetComponent<Rigidbody2D>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (frozen)
        {
            t -= Time.unscaledDeltaTime;
            if (t <= 0)
            {
                unfreeze();
            }
        }
    }

    public void unfreeze()
    {
        for(int i = 0; i < playerRBs.Count; i++)
        {
            playerRBs[i].velocity = new Vector2(0, 0);
        }
        frozen = false;
        Time.timeScale = 1;
    }

    public void freeze(float duration)
    {
        t = duration;
        frozen = true;
        Time.timeScale = 0;
    }
}
