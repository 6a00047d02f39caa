/*
 * Drives the pause screen's front menu. W and S move a clamped selection over three entries, and
 * the arrows are placed beside the selected entry. Return on an entry either resumes, opens the
 * options menu through the parent's PauseMenuScript, or plays a goodbye sound and quits once it
 * ends. Selection does not wrap, so W on the first entry changes nothing and plays no sound.
 */
using UnityEngine;

public class FrontMenuScript : MonoBehaviour
{
    public GameObject leftArrow, rightArrow;

    [Space(6)]
    public int selectionIndex=0;
    public GameObject[] selectables;

    [Space(6)]
    public AudioSource switchOption;
    public AudioSource byebyeSound;
    private bool shouldQuit = false;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any AudioSource assigned in the Inspector with the one on this object.
        switchOption = GetComponent<AudioSource>();
        updateArrows();
    }

    // Update is called once per frame
    void Update()
    {
        // Quitting waits in Update until byebyeSound has finished, so the sound is heard first.
        if (shouldQuit){
            if (!byebyeSound.isPlaying){
                Application.Quit();
            }
        }
        int previousIndex = selectionIndex;
        if (Input.GetKeyDown("w")){
            selectionIndex -= 1;
            selectionIndex = Mathf.Clamp(selectionIndex, 0, selectables.Length-1);
            updateArrows();
        } else if (Input.GetKeyDown("s")){
            selectionIndex = Mathf.Min(selectionIndex + 1, selectables.Length-1);
            selectionIndex = Mathf.Clamp(selectionIndex, 0, selectables.Length-1);
            updateArrows();
        }
        if (previousIndex != selectionIndex){
            switchOption.Play();
        }
        if (Input.GetKeyDown(KeyCode.Return)){
            switch (selectionIndex){
                case 0:
                    Time.timeScale = 1;
                    selectionIndex = 0;
                    // closeMenu sets the menu state to -1, hides every menu and unpauses the
                    // scene.
                    transform.parent.gameObject.GetComponent<PauseMenuScript>().closeMenu();
                break;
                case 1:
                    PauseMenuScript pauseMenu = transform.parent.GetComponent<PauseMenuScript>();
                    pauseMenu.menuOpen = 1;
                    pauseMenu.openMenu();
                break;
                case 2:{
                    byebyeSound.Play();
                    shouldQuit = true;
                break;}
            }
        }
    }

    private void updateArrows(){
        // Each arrow sits 0.45 of the entry's width from its centre, pushed out by its own width.
        // For example, an entry at x 100 with width 200 and a 20-wide left arrow puts the left
        // arrow at x -10.
        Vector3 oldPos = selectables[selectionIndex].transform.position;
        float width = selectables[selectionIndex].GetComponent<RectTransform>().rect.width;
        Vector3 newLeft = new Vector3(oldPos.x-width*0.45f-leftArrow.GetComponent<RectTransform>().rect.width, oldPos.y, oldPos.z);
        Vector3 newRight = new Vector3(oldPos.x+width*0.45f+rightArrow.GetComponent<RectTransform>().rect.width, oldPos.y, oldPos.z);
        leftArrow.transform.position = newLeft;
        rightArrow.transform.position = newRight;
    }
}
