/*
 * Collects a coin once, when the player or a kicked shell enters its trigger. It hides the sprite,
 * credits the object tagged Player through its CoinCounter, plays sound and particles, and
 * destroys itself after 3 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoinScript : MonoBehaviour
{
    bool collected;
    AudioSource sound;
    ParticleSystem PS;
    GameObject Player;

    void Awake()
    {
        sound = GetComponent<AudioSource>();
        PS = GetComponent<ParticleSystem>();
        Player = GameObject.FindGameObjectWithTag("Player");
        PS.Stop();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collected && (collision.tag.Equals("Player") || collision.tag.Equals("kickedShell")))
        {
            collected = true;
            GetComponent<SpriteRenderer>().enabled = false;
            gameObject.layer = 12;
            Destroy(gameObject, 3);
            Player.GetComponent<CoinCounter>().getCoin();
            sound.Play();
            PS.Play();
        }   
    }
}
