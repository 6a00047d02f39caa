/*
 * Keeps the coin total in an optionValue asset and shows it in a TMP text. Each coin collected is
 * added to the total, and each full hundred is turned into an extra life through the LifeCounter
 * on the same object.
 */
using UnityEngine;

public class CoinCounter : MonoBehaviour
{
    public GameObject coinCounter;
    public optionValue coinsOptionValue;
    private LifeCounter LC;
    public int coins = 3;

    private void Start()
    {
        LC = GetComponent<LifeCounter>();
        // getInt parses the stored string, so the asset must hold a valid integer before this
        // scene starts.
        coins = coinsOptionValue.getInt();
        updateCounter();
    }

    public void getCoin()
    {
        coins++;
        // A loop rather than an if, so any total of 100 or more drops below 100 and grants one
        // life per hundred removed.
        while (coins >= 100)
        {
            coins -= 100;
            LC.getLife();
        }
        updateCounter();
    }

    private void updateCounter()
    {
        coinsOptionValue.setValue(coins);
        coinCounter.GetComponent<TMPro.TMP_Text>().text = coins.ToString();
    }
    
}
