/*
 * Controls the in-game menus and the pause state. menuOpen is -1 for no menu, 0 for the front menu
 * and 1 for the options menu, and openMenu shows only menuObjects[menuOpen] and sets the time
 * scale to match. Escape opens or closes the front menu and steps back from options to the front
 * menu. Opening and closing also freeze or release animators, audio and player movement across the
 * scene.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuScript : MonoBehaviour
{
    public GameObject[] menuObjects;
    public AudioSource openMenuSound;
    public int menuOpen = -1;

    // Start is called before the first frame update
    void Start()
    {
        // Activating the options menu first lets its Awake run before the stored volume and
        // fullscreen settings are applied. openMenu, with menuOpen still at -1, then hides every
        // menu.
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
            switch (menuOpen){
                case -1:
                    openMenuSound.Play();
                    menuOpen = 0;
                    openMenu();
                    setPaused(true);
                break;
                case 0:
                    openMenuSound.Play();
                    menuOpen = -1;
                    openMenu();
                    setPaused(false);
                break;
                case 1:
                    // Going back from options leaves the scene paused, so setPaused is not called
                    // here.
                    menuOpen = 0;
                    openMenu();
                break;
            }
        }
    }

    public void openMenu(){
        foreach (GameObject g in menuObjects){
            g.SetActive(false);
        }
        if (menuOpen > -1){
            menuObjects[menuOpen].SetActive(true);
            // Time scale 0 stops scaled time and physics steps but not audio, which setPaused
            // handles separately.
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }

    public void closeMenu(){
        menuOpen = -1;
        openMenuSound.Play();
        openMenu();
        setPaused(false);
    }

    private void setPaused(bool state) {
        // Freezes all gameObjects in the current scene

        Scene scene = SceneManager.GetActiveScene();
        // Collects every transform under the active scene's root objects except the subtree of
        // this menu object, so menu sounds and animations keep running while paused.
        GameObject[] gameObjects = scene.GetRootGameObjects();
        List<Transform> transformTree = new List<Transform>();
        foreach (GameObject g in gameObjects){
            transformTree.AddRange(getChildrenList(g.transform));
        }
        foreach (Transform t in transformTree){
            bool isCamera = (t.GetComponent<Camera>() != null);
            bool isPlayer = (t.tag.Equals("Player"));
            if (isCamera) {
                // Pause camera audio
                foreach (AudioSource a in t.GetComponents<AudioSource>())
                {
                    // Camera audio is paused rather than disabled, so it resumes from the same
                    // position.
                    if (state)
                    {
                        a.Pause();
                    }
                    else
                    {
                        a.UnPause();
                    }
                }   
            } else {
                // Pause animations
                if (t.GetComponent<Animator>() != null) {
                    t.GetComponent<Animator>().enabled = !state;
                }

                // Pause player movement script
                if (isPlayer) {
                    // Every object tagged Player must carry a playerMovement component.
                    t.GetComponent<playerMovement>().enabled = !state;
                }

                // Pause sound
                foreach (AudioSource a in t.GetComponents<AudioSource>()){
                    if (state){
                        a.enabled = false;
                    } else {
                        a.enabled = true;
                    }
                }
            } 
        }
    }

    private List<Transform> getChildrenList(Transform tf){
        // This function gets a list of all the transforms in a gameObject and its children.

        List<Transform> tempList = new List<Transform>();
        // Returning an empty list for this object prunes it and all its children from the
        // collected tree.
        if (tf == transform){
            return tempList;
        }
        tempList.Add(tf);
        for (int i=0; i<tf.childCount; i++){
            tempList.AddRange(getChildrenList(tf.GetChild(i)));
        }
        return tempList;
    }
}
