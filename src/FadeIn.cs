/*
 * Fades the attached Image from opaque black to transparent over fadeTime seconds, starting 0.1 s
 * after the level loads, then destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
    [Min(0.00001f)]
    public float fadeTime = 1f;
    private Image img;
    private float t;

    void Awake()
    {
        img = GetComponent<Image>();
        t = fadeTime;
    }

    void FixedUpdate()
    {
        if (Time.timeSinceLevelLoad>=0.1f){
            t -= Time.deltaTime;
        }
        img.color = new Color(0f, 0f, 0f, t/fadeTime);
        if (t <= 0){
            Destroy(gameObject);
        }
    }
}
