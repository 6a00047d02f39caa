/*
 * Picks a random clip from possibleSongs in Awake and plays it on this object's AudioSource; an
 * empty array leaves the source untouched.
 */
using UnityEngine;

public class MusicRandomizer : MonoBehaviour
{
    public AudioClip[] possibleSongs;  
    void Awake()
    {
        if(possibleSongs.Length >= 1)
        {
            int rand = Random.Range(0, possibleSongs.Length);
            AudioSource musicSource = GetComponent<AudioSource>();
            musicSource.Stop();

            musicSource.clip = possibleSongs[rand];

            musicSource.Play();
        }
    }
}
