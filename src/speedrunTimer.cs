using UnityEngine;
using TMPro;

public class speedrunTimer : MonoBehaviour
{
    TMP_Text text;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TMP_Text>();
    }

    /// <summary>
    /// Shows the time since the level loaded as minutes : seconds : hundredths; 75.37 s shows as "1
    /// : 15 : 37".
    /// </summary>
    void FixedUpdate()
    {
        float secondsCount = Time.timeSinceLevelLoad;
        int minuteCount = 0;
        while (secondsCount >= 60)
        {
            minuteCount ++;
            secondsCount -= 60;
        }

        int secondsCountInt = 0;
        while (secondsCount >= 1 )
        {
            secondsCountInt ++;
            secondsCount -= 1;
        }

        // Rounding keeps a time stored a little under its hundredth, such as 0.29 s, at its own
        // value.
        int hundredths = Mathf.Min(Mathf.RoundToInt(secondsCount * 100), 99);
        // The numbers are not zero-padded, so 5 seconds shows as "5" and not "05".
        text.text = minuteCount.ToString() + " : " + secondsCountInt.ToString() + " : " + hundredths.ToString();
    }
}
