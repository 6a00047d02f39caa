using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the title scene. It builds scene 0 as the editor's scene
/// holds it, then runs one frame for each line of standard input, the line naming the keys held
/// (Unity's key names, split by commas), and prints what the menu shows.
/// </summary>
public static class Program
{
    static string[] frontItems = { "start", "options", "quit" };
    static string[] optionItems = { "fullscreen", "music", "effects", "back" };

    public static void Main()
    {
        Engine.Reset();
        Engine.scenes = new[] { "Title", "Level 1" };
        string ended = null;
        Application.quitting += () => ended = "the game quit";
        SceneManager.sceneLoaded += scene => ended = "scene " + scene.buildIndex + " (" + scene.name + ") was asked for";

        GameObject menu = new GameObject("Title Menu");
        menu.SetActive(false);
        TitleMenuScript title = menu.AddComponent<TitleMenuScript>();

        GameObject front = Child("Front Page", menu, 0);
        TitleFrontMenuScript frontMenu = front.AddComponent<TitleFrontMenuScript>();
        Sound(front, 0.1f);
        frontMenu.leftArrow = Child("Left Arrow", front, 0, 20);
        frontMenu.rightArrow = Child("Right Arrow", front, 0, 20);
        frontMenu.selectables = frontItems.Select((item, i) => Child(item, front, -60 * i, 200)).ToArray();
        frontMenu.startGameSound = Sound(front, 1);
        frontMenu.byebyeSound = Sound(front, 1.5f);
        frontMenu.LevelLoader = Child("Level Loader", menu, 0);
        frontMenu.LevelLoader.AddComponent<levelLoader>();
        frontMenu.MainCanvas = menu;
        frontMenu.LoadingScreen = Child("Loading Screen", menu, 0);
        frontMenu.LoadingScreen.SetActive(false);
        optionValue lives = Option(optionValue.optionType.intiger, "3");
        optionValue coins = Option(optionValue.optionType.intiger, "42");
        optionValue power = Option(optionValue.optionType.intiger, "2");
        frontMenu.livesOptionValue = lives;
        frontMenu.CoinsOptionValue = coins;
        frontMenu.PUSOptionValue = power;

        GameObject options = Child("Options Page", menu, 0);
        options.SetActive(false);
        OptionsMenuScript optionsMenu = options.AddComponent<OptionsMenuScript>();
        Sound(options, 0.1f);
        optionsMenu.Arrow = Child("Arrow", options, 0, 20);
        optionsMenu.selectables = optionItems.Select((item, i) => Child(item, options, -60 * i, 200)).ToArray();
        optionsMenu.useFullscreen = Option(optionValue.optionType.boolean, "False");
        optionsMenu.fullScreenIndicator = Child("Fullscreen Indicator", options, 0).AddComponent<Image>();
        AudioMixer mixer = new AudioMixer();
        optionsMenu.audioMixer = mixer;
        optionsMenu.BGMVolume = Option(optionValue.optionType.intiger, "5");
        optionsMenu.BGMBeep = Sound(options, 0.1f);
        optionsMenu.BGMVolumeIndicators = Enumerable.Range(0, 10).Select(i => Child("Music " + i, options, -60).AddComponent<Image>()).ToArray();
        optionsMenu.SFXVolume = Option(optionValue.optionType.intiger, "5");
        optionsMenu.SFXBeep = Sound(options, 0.1f);
        optionsMenu.SFXVolumeIndicators = Enumerable.Range(0, 10).Select(i => Child("Effects " + i, options, -120).AddComponent<Image>()).ToArray();

        title.menuObjects = new[] { front, options };
        menu.SetActive(true);

        string line;
        while (ended == null && (line = Console.ReadLine()) != null)
        {
            Engine.Frame(line.Split(',').Select(k => k.Trim()).Where(k => k != "").ToArray());
            if (ended == null)
            {
                string page = frontMenu.LoadingScreen.activeSelf ? "loading" : title.menuOpen == 0 ? "front page, " + frontItems[frontMenu.selectionIndex] : "options, " + optionItems[optionsMenu.selectionIndex];
                mixer.GetFloat("BGMVolume", out float music);
                mixer.GetFloat("SFXVolume", out float effects);
                Console.WriteLine(page + " | lives " + lives.value + ", coins " + coins.value + ", power state " + power.value
                    + " | fullscreen " + optionsMenu.useFullscreen.value + " (screen " + (Screen.fullScreen ? "fullscreen" : "windowed") + ")"
                    + " | music " + optionsMenu.BGMVolume.value + " (" + music + " dB), effects " + optionsMenu.SFXVolume.value + " (" + effects + " dB)");
            }
        }
        for (int i = 0; ended == null && i < 250; i++)
        {
            Engine.Frame();
        }
        Console.WriteLine(ended ?? "input ended; five seconds passed with nothing more");
    }

    static GameObject Child(string name, GameObject parent, float y, float width = 0)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent.transform;
        g.transform.position = new Vector3(0, y, 0);
        ((RectTransform)g.transform).rect = new Rect(0, 0, width, 50);
        return g;
    }

    static AudioSource Sound(GameObject g, float seconds)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        source.clip = new AudioClip { length = seconds };
        return source;
    }

    static optionValue Option(optionValue.optionType type, string value)
    {
        return new optionValue { OptionType = type, value = value };
    }
}
