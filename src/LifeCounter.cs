/*
 * Holds the life total in an optionValue asset, so the value survives the scene reloads done by
 * deathScript. It also mirrors the total into a TMP text and plays a sound for each life gained.
 */
using UnityEngine;

public class LifeCounter : MonoBehaviour
{
    public GameObject lifeCounter;
    public AudioSource getLifeSound;
    public int lives = 3;
    public optionValue livesOptionValue;

    private void Start()
    {
        lives = livesOptionValue.getInt();
        updateCounter();
    }

    public void getLife()
    {
        lives++;
        getLifeSound.Play();
        updateCounter();
    }

    private void updateCounter()
    {
        livesOptionValue.setValue(lives);
        lifeCounter.GetComponent<TMPro.TMP_Text>().text = lives.ToString();
    }

    public void die()
    {
        // deathScript calls this before reloading the scene; Start then reads the saved value
        // back.
        lives -= 1;
        updateCounter();
    }
}
