/*
 * Runs the title screen's front menu. W and S move a clamped selection, and the arrows frame the
 * selected entry. Return on an entry either starts the game, opens the options menu through the
 * parent's TitleMenuScript, or plays a goodbye sound and quits once it ends. Starting the game
 * resets lives, coins and the PUS value and shows the loading screen. On the next Update it loads
 * scene index 1 asynchronously through levelLoader, after which all menu input is ignored.
 */
using UnityEngine;

public class TitleFrontMenuScript : MonoBehaviour
{
    public GameObject leftArrow, rightArrow;

    [Space(6)]
    public int selectionIndex=0;
    public GameObject[] selectables;

    [Space(6)]
    public AudioSource startGameSound;
    public AudioSource switchOption;
    public AudioSource byebyeSound;
    private bool shouldQuit = false;

    [Space(10)]
    public GameObject LevelLoader;
    public GameObject MainCanvas;
    public GameObject LoadingScreen;
    /// <summary>
    /// shouldLoad defers the load call to the Update after the loading screen is shown. loading
    /// then stays true for the rest of this object's life.
    /// </summary>
    private bool shouldLoad = false;
    private bool loading = false;

    [Space(10)]
    public optionValue livesOptionValue;
    public optionValue CoinsOptionValue;
    public optionValue PUSOptionValue;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any Inspector-assigned switchOption with this object's AudioSource.
        switchOption = GetComponent<AudioSource>();
        updateArrows();
    }

    // Update is called once per frame
    void Update()
    {
        if(shouldLoad)
        {
            // Clearing shouldLoad before the call makes LoadLevel start only once.
            shouldLoad = false;
            loading = true;
            LevelLoader.GetComponent<levelLoader>().LoadLevel(1);
        }
        if(!loading)
        {
            if (shouldQuit)
            {
                if (!byebyeSound.isPlaying)
                {
                    Application.Quit();
                }
            }
            int previousIndex = selectionIndex;
            if (Input.GetKeyDown("w"))
            {
                selectionIndex -= 1;
                selectionIndex = Mathf.Clamp(selectionIndex, 0, selectables.Length - 1);
                updateArrows();
            }
            else if (Input.GetKeyDown("s"))
            {
                selectionIndex = Mathf.Min(selectionIndex + 1, selectables.Length - 1);
                selectionIndex = Mathf.Clamp(selectionIndex, 0, selectables.Length - 1);
                updateArrows();
            }
            if (previousIndex != selectionIndex)
            {
                switchOption.Play();
            }
            if (Input.GetKeyDown(KeyCode.Return))
            {
                switch (selectionIndex)
                {
                    case 0:
                        LoadingScreen.SetActive(true);
                        // Hides every child of this object so the menu disappears behind the
                        // loading screen.
                        for (int i = 0; i < transform.childCount; i++)
                        {
                            transform.GetChild(i).gameObject.SetActive(false);
                        }

                        // Reset game state at the start
                        livesOptionValue.setValue(5);
                        CoinsOptionValue.setValue(0);
                        PUSOptionValue.setValue(0);
                        shouldLoad = true;
                        break;
                    case 1:
                        TitleMenuScript titleMenu = transform.parent.GetComponent<TitleMenuScript>();
                        // menuOpen 1 selects the options menu in TitleMenuScript.menuObjects.
                        titleMenu.menuOpen = 1;
                        titleMenu.openMenu();
                        break;
                    case 2:
                        {
                            byebyeSound.Play();
                            shouldQuit = true;
                            break;
                        }
                }
            }
        }
    }

    private void updateArrows()
    {
        Vector3 oldPos = selectables[selectionIndex].transform.position;
        float width = selectables[selectionIndex].GetComponent<RectTransform>().rect.width;
        // Placement matches the pause menu: each arrow sits 0.45 of the entry's width out from its
        // centre, plus its own width.
        Vector3 newLeft = new Vector3(oldPos.x - width * 0.45f - leftArrow.GetComponent<RectTransform>().rect.width, oldPos.y, oldPos.z);
        Vector3 newRight = new Vector3(oldPos.x + width * 0.45f + rightArrow.GetComponent<RectTransform>().rect.width, oldPos.y, oldPos.z);
        leftArrow.transform.position = newLeft;
        rightArrow.transform.position = newRight;
    }
}
