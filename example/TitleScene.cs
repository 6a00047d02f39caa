/*
 * Builds the title scene in code: a root menu holding a front page and a hidden options page, with
 * selectable rows, sounds and option values wired into their scripts. The root stays inactive
 * until every field is filled, and SetActive(true) then runs Awake on the finished tree's active
 * objects. Static helpers make UI children, audio sources whose clips have a given length, and
 * option values from strings.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the title, built in code as the editor's scene holds it: a title menu whose pages are
/// the front page and the options page.
/// </summary>
public class TitleScene
{
    /// <summary>
    /// Program reads the current row from these by the pages' selectionIndex, and the selectables
    /// are built one per entry, so the order and count of each array must stay in step with its
    /// page.
    /// </summary>
    public static string[] frontItems = { "start", "options", "quit" };
    public static string[] optionItems = { "fullscreen", "music", "effects", "back" };

    public TitleMenuScript title;
    public TitleFrontMenuScript front;
    public OptionsMenuScript options;
    /// <summary>
    /// The mixer starts empty: GetFloat reports false and a value of 0 until something calls
    /// SetFloat.
    /// </summary>
    public AudioMixer mixer = new AudioMixer();
    /// <summary>
    /// Field initialisers run before the constructor body, so these values already exist when they
    /// are handed to the front page below.
    /// </summary>
    public optionValue lives = Option(optionValue.optionType.intiger, "3");
    public optionValue coins = Option(optionValue.optionType.intiger, "42");
    public optionValue power = Option(optionValue.optionType.intiger, "2");

    public TitleScene()
    {
        GameObject menu = new GameObject("Title Menu");
        // Adding scripts to an inactive object does not wake them, so no Awake sees a half-wired
        // page.
        menu.SetActive(false);
        title = menu.AddComponent<TitleMenuScript>();

        GameObject page = Child("Front Page", menu, 0);
        front = page.AddComponent<TitleFrontMenuScript>();
        Sound(page, 0.1f);
        front.leftArrow = Child("Left Arrow", page, 0, 20);
        front.rightArrow = Child("Right Arrow", page, 0, 20);
        // Row i sits at y = -60 * i and is 200 wide, so quit, the third row, lands at -120.
        front.selectables = frontItems.Select((item, i) => Child(item, page, -60 * i, 200)).ToArray();
        front.startGameSound = Sound(page, 1);
        front.byebyeSound = Sound(page, 1.5f);
        front.LevelLoader = Child("Level Loader", menu, 0);
        front.LevelLoader.AddComponent<levelLoader>();
        front.MainCanvas = menu;
        front.LoadingScreen = Child("Loading Screen", menu, 0);
        // Program reports the page as loading once this object is active.
        front.LoadingScreen.SetActive(false);
        front.livesOptionValue = lives;
        front.CoinsOptionValue = coins;
        front.PUSOptionValue = power;

        options = Options(menu, mixer);
        title.menuObjects = new[] { page, options.gameObject };
        menu.SetActive(true);
    }

    /// <summary>
    /// The options page under a menu, hidden, with fullscreen off and both volumes at five.
    /// </summary>
    public static OptionsMenuScript Options(GameObject menu, AudioMixer mixer)
    {
        GameObject page = Child("Options Page", menu, 0);
        // Inactive under the root, so waking the root at the end skips this page and its script's
        // Awake waits until the page is shown.
        page.SetActive(false);
        OptionsMenuScript options = page.AddComponent<OptionsMenuScript>();
        Sound(page, 0.1f);
        options.Arrow = Child("Arrow", page, 0, 20);
        options.selectables = optionItems.Select((item, i) => Child(item, page, -60 * i, 200)).ToArray();
        options.useFullscreen = Option(optionValue.optionType.boolean, "False");
        options.fullScreenIndicator = Child("Fullscreen Indicator", page, 0).AddComponent<Image>();
        options.audioMixer = mixer;
        options.BGMVolume = Option(optionValue.optionType.intiger, "5");
        options.BGMBeep = Sound(page, 0.1f);
        options.BGMVolumeIndicators = Enumerable.Range(0, 10).Select(i => Child("Music " + i, page, -60).AddComponent<Image>()).ToArray();
        options.SFXVolume = Option(optionValue.optionType.intiger, "5");
        options.SFXBeep = Sound(page, 0.1f);
        options.SFXVolumeIndicators = Enumerable.Range(0, 10).Select(i => Child("Effects " + i, page, -120).AddComponent<Image>()).ToArray();
        return options;
    }

    public static GameObject Child(string name, GameObject parent, float y, float width = 0)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent.transform;
        g.transform.position = new Vector3(0, y, 0);
        ((RectTransform)g.transform).rect = new Rect(0, 0, width, 50);
        return g;
    }

    public static AudioSource Sound(GameObject g, float seconds)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        // The stub source counts as playing until this many seconds of unscaled time have passed.
        source.clip = new AudioClip { length = seconds };
        return source;
    }

    public static optionValue Option(optionValue.optionType type, string value)
    {
        return new optionValue { OptionType = type, value = value };
    }
}
