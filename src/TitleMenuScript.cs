/*
 * Shows one title-screen menu at a time: menuOpen indexes menuObjects, with 0 the front menu and 1
 * the options menu, and Escape always returns to 0. Start first activates the options menu and
 * applies its stored settings.
 */
using UnityEngine;

public class TitleMenuScript : MonoBehaviour
{
    public int menuOpen = 0;
    public GameObject[] menuObjects;

    // Start is called before the first frame update
    void Start()
    {
        menuObjects[1].SetActive(true);
        menuObjects[1].GetComponent<OptionsMenuScript>().updateBGMV();
        menuObjects[1].GetComponent<OptionsMenuScript>().updateSFXV();
        menuObjects[1].GetComponent<OptionsMenuScript>().updateFS();
        openMenu();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)){
            menuOpen = 0;
            openMenu();
        }
    }

    public void openMenu(){
        foreach (GameObject g in menuObjects){
            g.SetActive(false);
        }
        if (menuOpen > -1){
            menuObjects[menuOpen].SetActive(true);
        }
    }
}
