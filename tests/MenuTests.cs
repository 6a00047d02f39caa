/*
 * Tests for the title menu and the in-level pause menu: moving the selection, starting a game,
 * quitting, the options page, volume limits and settings applied at start. Keys are fed one frame
 * at a time through Engine. In every test, a repeated press of the same key has an empty frame or
 * another key between the two presses. Quitting is counted through Application.quitting in a
 * static counter, which each quit test resets before use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Resets Engine and builds a title scene with two scenes. It runs one frame so the menu is
    /// running before any key is sent.
    /// </summary>
    static TitleScene Title()
    {
        Engine.Reset();
        Engine.scenes = new[] { "Title", "Level 1" };
        TitleScene scene = new TitleScene();
        Engine.Frame();
        return scene;
    }

    /// <summary>
    /// Shared by every test in the class. Tests that check it set it to 0 first, because other
    /// tests may already have raised it.
    /// </summary>
    static int quits;

    /// <summary>
    /// Hooks Application.quitting once per test run, so every quit the code asks for adds one to
    /// quits.
    /// </summary>
    static MenuTests()
    {
        Application.quitting += () => quits++;
    }

    [Fact]
    public void TitleMenuMovesTheSelectionAndStartsAGame()
    {
        TitleScene scene = Title();
        // Already at the top item, w leaves the selection at 0 and plays no switch sound.
        Engine.Frame("w");
        Assert.Equal(0, scene.front.selectionIndex);
        Assert.False(scene.front.switchOption.isPlaying);

        Engine.Frame("s");
        Assert.Equal(1, scene.front.selectionIndex);
        Assert.True(scene.front.switchOption.isPlaying);
        // The arrows sit at ±110 on the second item's row, y -60.
        Assert.Equal(new Vector3(-110, -60, 0), scene.front.leftArrow.transform.position);
        Assert.Equal(new Vector3(110, -60, 0), scene.front.rightArrow.transform.position);

        Engine.Frame("w");
        // Starting a game shows the loading screen and hides the items. It also resets lives,
        // coins and power to "5", "0" and "0". The scene stays at index 0 until the next frame.
        Engine.Frame("return");
        Assert.True(scene.front.LoadingScreen.activeSelf);
        Assert.False(scene.front.selectables[0].activeSelf);
        Assert.Equal(new[] { "5", "0", "0" }, new[] { scene.lives.value, scene.coins.value, scene.power.value });
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        // The scene switches to index 1 on this frame, and the s press no longer moves the
        // selection.
        Engine.Frame("s");
        Assert.Equal(0, scene.front.selectionIndex);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TitleMenuQuitsWhenTheGoodbyeSoundEnds()
    {
        TitleScene scene = Title();
        quits = 0;
        // Moves down twice, from item 0 to item 2, then presses return on it.
        Engine.Frame("s");
        Engine.Frame();
        Engine.Frame("s");
        Engine.Frame("return");
        Assert.True(scene.front.byebyeSound.isPlaying);
        // The quit waits for the goodbye sound: nothing after 70 frames, but it has happened
        // within 80.
        Engine.Frames(70);
        Assert.Equal(0, quits);
        Engine.Frames(10);
        Assert.True(quits > 0);
    }

    [Fact]
    public void OptionsPageTogglesFullscreenStepsVolumesAndGoesBackAsEscapeDoes()
    {
        TitleScene scene = Title();
        OptionsMenuScript options = scene.options;
        // Item 1 on the front page opens the options page. The empty frame separates that return
        // from the next one.
        Engine.Frame("s");
        Engine.Frame("return");
        Engine.Frame();

        // The first option row toggles fullscreen. Each toggle also sets the indicator alpha: 1
        // when on, 0.5 when off.
        Engine.Frame("return");
        Assert.True(options.useFullscreen.getBool());
        Assert.True(Screen.fullScreen);
        Assert.Equal(1, options.fullScreenIndicator.color.a);
        Engine.Frame();
        Engine.Frame("return");
        Assert.False(Screen.fullScreen);
        Assert.Equal(0.5f, options.fullScreenIndicator.color.a);

        Engine.Frame("s");
        Assert.True(options.switchOption.isPlaying);
        Assert.Equal(-60, options.Arrow.transform.position.y);
        // Raising music volume from 5 to 6 sets the mixer to -26. Indicators 0 to 5 light at alpha
        // 1 and index 6 stays at 0.5.
        Engine.Frame("d");
        Assert.Equal(6, options.BGMVolume.getInt());
        Assert.True(scene.mixer.GetFloat("BGMVolume", out float music) && music == -26);
        Assert.Equal(1, options.BGMVolumeIndicators[5].color.a);
        Assert.Equal(0.5f, options.BGMVolumeIndicators[6].color.a);
        Assert.True(options.BGMBeep.isPlaying);

        Engine.Frame("s");
        // Lowering effects volume from 5 to 4 sets the mixer to -40 and dims indicator 4.
        Engine.Frame("a");
        Assert.Equal(4, options.SFXVolume.getInt());
        Assert.True(scene.mixer.GetFloat("SFXVolume", out float effects) && effects == -40);
        Assert.Equal(0.5f, options.SFXVolumeIndicators[4].color.a);

        Engine.Frame("s");
        // Row 3 is Back. It returns to the front page, where menuOpen is 0 and the options page is
        // hidden.
        Engine.Frame("return");
        Assert.Equal(0, scene.title.menuOpen);
        Assert.True(scene.front.gameObject.activeSelf);
        Assert.False(options.gameObject.activeSelf);

        Engine.Frame();
        // The front page still has the options item selected, so return reopens it, and escape
        // also leads back.
        Engine.Frame("return");
        Assert.True(options.gameObject.activeSelf);
        Engine.Frame("escape");
        Assert.True(scene.front.gameObject.activeSelf);
        Assert.False(options.gameObject.activeSelf);
    }

    [Fact]
    public void VolumesStopAtZeroAndTen()
    {
        TitleScene scene = Title();
        // Starting one step from each limit, two presses push past it. The value stops at 10 with
        // the mixer at 10, and at 0 with the mixer at -80.
        scene.options.BGMVolume.setValue(9);
        scene.options.SFXVolume.setValue(1);
        scene.options.selectionIndex = 1;
        // The options page is opened directly, without going through the front page.
        scene.options.gameObject.SetActive(true);
        Engine.Frame("d");
        Engine.Frame();
        Engine.Frame("d");
        Assert.Equal(10, scene.options.BGMVolume.getInt());
        Assert.True(scene.mixer.GetFloat("BGMVolume", out float loudest) && loudest == 10);

        scene.options.selectionIndex = 2;
        Engine.Frame("a");
        Engine.Frame();
        Engine.Frame("a");
        Assert.Equal(0, scene.options.SFXVolume.getInt());
        Assert.True(scene.mixer.GetFloat("SFXVolume", out float quietest) && quietest == -80);
        Assert.Equal(0.5f, scene.options.SFXVolumeIndicators[0].color.a);
    }

    [Fact]
    public void SavedSettingsApplyWhenTheMenuStarts()
    {
        Engine.Reset();
        // No scene list is set here. Only the menu's start-up is checked.
        TitleScene scene = new TitleScene();
        // The values are set before the first frame, so they are applied when the menu starts.
        // Volume 3 gives a mixer level of -53 and lights indicators 0 to 2.
        scene.options.useFullscreen.setValue(true);
        scene.options.BGMVolume.setValue(3);
        Engine.Frame();

        Assert.True(Screen.fullScreen);
        Assert.True(scene.mixer.GetFloat("BGMVolume", out float music) && music == -53);
        Assert.Equal(1, scene.options.BGMVolumeIndicators[2].color.a);
        Assert.Equal(0.5f, scene.options.BGMVolumeIndicators[3].color.a);
        Assert.False(scene.options.gameObject.activeSelf);
    }

    [Fact]
    public void PauseMenuPausesThePlayAroundItAndResumes()
    {
        Level level = new Level();
        PauseMenuScript pause = level.PauseMenu();
        level.Wake();
        Engine.Frame();
        AudioSource music = level.camera.GetComponent<AudioSource>();
        AudioSource jump = level.movement.jumpAudioSource;

        // Escape pauses the level. Time stops, the music stops, and the jump sound, animator and
        // movement are disabled. The menu's own open sound stays enabled and plays.
        Engine.Frame("escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.menuObjects[0].activeSelf);
        Assert.False(music.isPlaying);
        Assert.False(jump.enabled);
        Assert.False(level.animator.enabled);
        Assert.False(level.movement.enabled);
        Assert.True(pause.openMenuSound.enabled && pause.openMenuSound.isPlaying);

        Engine.Frame();
        // A second escape, after an empty frame, resumes and turns everything back on.
        Engine.Frame("escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.menuObjects[0].activeSelf);
        Assert.True(music.isPlaying);
        Assert.True(jump.enabled && level.animator.enabled && level.movement.enabled);
    }

    [Fact]
    public void PauseMenuOptionsGoBackToTheFrontPageWhichResumesOrQuits()
    {
        Level level = new Level();
        PauseMenuScript pause = level.PauseMenu();
        level.Wake();
        Engine.Frame();
        Engine.Frame("escape");
        Engine.Frame("s");
        Engine.Frame("return");
        Assert.True(pause.menuObjects[1].activeSelf);
        // Escape from the options page goes back to the front page, and the game stays paused.
        Engine.Frame("escape");
        Assert.True(pause.menuObjects[0].activeSelf);
        Assert.Equal(0, Time.timeScale);
        Engine.Frame("return");
        // The row is set directly to 3, the Back row, then confirmed. This is the other way back
        // to the front page.
        pause.menuObjects[1].GetComponent<OptionsMenuScript>().selectionIndex = 3;
        Engine.Frame();
        Engine.Frame("return");
        Assert.True(pause.menuObjects[0].activeSelf);
        Assert.Equal(0, Time.timeScale);

        Engine.Frame("w");
        // Item 0 on the front page resumes: menuOpen becomes -1, time runs again and movement is
        // back on.
        Engine.Frame("return");
        Assert.Equal(-1, pause.menuOpen);
        Assert.Equal(1, Time.timeScale);
        Assert.True(level.movement.enabled);

        // Reopens the pause menu, then goes down to item 2 to quit. As on the title menu, the quit
        // arrives between 70 and 80 frames, once the goodbye sound has played.
        Engine.Frame("escape");
        quits = 0;
        Engine.Frame("s");
        Engine.Frame();
        Engine.Frame("s");
        Engine.Frame("return");
        Assert.True(pause.menuObjects[0].GetComponent<FrontMenuScript>().byebyeSound.isPlaying);
        Engine.Frames(70);
        Assert.Equal(0, quits);
        Engine.Frames(10);
        Assert.True(quits > 0);
    }
}
