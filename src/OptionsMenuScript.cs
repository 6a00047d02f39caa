/*
 * Runs the options menu shared by the title screen and the pause screen. W and S move an arrow
 * over four rows. Return toggles fullscreen on row 0, A and D step the background music and sound
 * effect levels between 0 and 10 on rows 1 and 2, and Return on row 3 goes back to the parent's
 * front menu. The levels and the fullscreen flag are held in optionValue objects. Each update
 * method reads its value, pushes it to the AudioMixer or Screen and redraws the indicators, so
 * calling it again reapplies the stored setting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class OptionsMenuScript : MonoBehaviour
{
    public GameObject Arrow;

    [Space(6)]
    public int selectionIndex=0;
    public GameObject[] selectables;

    [Space(6)]
    public AudioSource switchOption;

    [Space(6)]
    public optionValue useFullscreen;
    public Image fullScreenIndicator;

    [Space(3)]
    public AudioMixer audioMixer;

    [Space(3)]
    public optionValue BGMVolume;
    public AudioSource BGMBeep;
    public Image[] BGMVolumeIndicators;

    [Space(3)]
    public optionValue SFXVolume;
    public AudioSource SFXBeep;
    public Image[] SFXVolumeIndicators;


    /// <summary>
    /// Applies the stored settings when the menu object is first activated, so the indicators and
    /// mixer match before any input.
    /// </summary>
    void Awake()
    {
        switchOption = GetComponent<AudioSource>();
        updateArrow();
        updateBGMV();
        updateSFXV();
        updateFS();
    }

    // Update is called once per frame
    void Update()
    {
        int previousIndex = selectionIndex;
        if (Input.GetKeyDown("w")){
            selectionIndex -= 1;
            selectionIndex = Mathf.Clamp(selectionIndex, 0, selectables.Length-1);
            updateArrow();
        } else if (Input.GetKeyDown("s")){
            selectionIndex = Mathf.Min(selectionIndex + 1, selectables.Length-1);
            selectionIndex = Mathf.Clamp(selectionIndex, 0, selectables.Length-1);
            updateArrow();
        }
        if (previousIndex != selectionIndex){
            switchOption.Play();
        }
        switch (selectionIndex){
            case 0:
                if (Input.GetKeyDown(KeyCode.Return)){
                    // Toggles the flag and applies it at once through Screen.fullScreen; updateFS
                    // applies the same flag with an explicit window mode instead.
                    bool val = useFullscreen.getBool();
                    val = !val;
                    useFullscreen.setValue(val);
                    if (val){
                        fullScreenIndicator.color = new Color(1,1,1);
                        Screen.fullScreen = true;
                    } else {
                        fullScreenIndicator.color = new Color(1,1,1,0.5f);
                        Screen.fullScreen = false;
                    }
                }
            break;
            case 1:
                if (Input.GetKeyDown("a")){
                    // Levels are clamped to 0 to 10 before being stored, so pressing A at level 0
                    // keeps it at 0 but still plays the beep.
                    BGMVolume.setValue(Mathf.Max(0, BGMVolume.getInt()-1));
                    updateBGMV();
                    BGMBeep.Play();
                } else if (Input.GetKeyDown("d")){
                    BGMVolume.setValue(Mathf.Min(10, BGMVolume.getInt()+1));
                    updateBGMV();
                    BGMBeep.Play();
                }
            break;
            case 2:
                if (Input.GetKeyDown("a")){
                    SFXVolume.setValue(Mathf.Max(0, SFXVolume.getInt()-1));
                    updateSFXV();
                    SFXBeep.Play();
                } else if (Input.GetKeyDown("d")){
                    SFXVolume.setValue(Mathf.Min(10, SFXVolume.getInt()+1));
                    updateSFXV();
                    SFXBeep.Play();
                }
            break;
            case 3:
                if (Input.GetKeyDown(KeyCode.Return)){
                    selectionIndex = 3;
                    // The back action uses whichever menu controller is on the parent:
                    // TitleMenuScript if present, otherwise PauseMenuScript. Index 0 is the front
                    // menu in both.
                    TitleMenuScript titleMenu = transform.parent.GetComponent<TitleMenuScript>();
                    if (titleMenu == null){
                        PauseMenuScript pauseMenu = transform.parent.GetComponent<PauseMenuScript>();
                        pauseMenu.menuOpen = 0;
                        pauseMenu.openMenu();
                    } else {
                        titleMenu.menuOpen = 0;
                        titleMenu.openMenu();
                    }
                }
            break;
        }
    }

    private void updateArrow(){
        Vector3 arrowPosition = Arrow.transform.position;
        // Only the arrow's height follows the selected row; its x and z stay where they were
        // placed.
        arrowPosition.y = selectables[selectionIndex].transform.position.y;
        Arrow.transform.position = arrowPosition;
    }

    public void updateBGMV(){
        int val = BGMVolume.getInt();
        // Level 0 to 10 maps linearly onto -80 to 10 for the mixer's BGMVolume parameter, so level
        // 5 gives -80 + 5*90/10 = -35.
        audioMixer.SetFloat("BGMVolume", map(val, 0, 10, -80, 10));
        for (int i=0; i<BGMVolumeIndicators.Length; i++){
            // The first val indicators are drawn opaque and the rest at half alpha, so level 3
            // lights indices 0, 1 and 2.
            if (val > i){
                BGMVolumeIndicators[i].color = new Color(1,1,1);
            } else {
                BGMVolumeIndicators[i].color = new Color(1,1,1,0.5f);
            }
        }
    }

    public void updateSFXV(){
        int val = SFXVolume.getInt();
        // This uses the same mapping with a top of 20, so level 5 gives -80 + 5*100/10 = -30.
        audioMixer.SetFloat("SFXVolume", map(val, 0, 10, -80, 20));
        for (int i=0; i<SFXVolumeIndicators.Length; i++){
            if (val > i){
                SFXVolumeIndicators[i].color = new Color(1,1,1);
            } else {
                SFXVolumeIndicators[i].color = new Color(1,1,1,0.5f);
            }
        }
    }

    public void updateFS(){
        if (useFullscreen.getBool()){
            fullScreenIndicator.color = new Color(1,1,1);
            // Keeps the display's current resolution and changes only the window mode.
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.ExclusiveFullScreen);
        } else {
            fullScreenIndicator.color = new Color(1,1,1,0.5f);
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.Windowed);
        }
    }

    private float map(float s, float a1, float a2, float b1, float b2){
        // Linearly remaps s from the range a1..a2 onto b1..b2, which needs a1 to differ from a2.
        return b1 + (s-a1)*(b2-b1)/(a2-a1);
    }
}
