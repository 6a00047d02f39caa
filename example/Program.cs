using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part for the title scene. It builds scene 0, then runs one frame
/// for each line of standard input, the line naming the keys held (Unity's key names, split by
/// commas), and prints what the menu shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        Engine.scenes = new[] { "Title", "Level 1" };
        string ended = null;
        Application.quitting += () => ended = "the game quit";
        SceneManager.sceneLoaded += scene => ended = "scene " + scene.buildIndex + " (" + scene.name + ") was asked for";
        TitleScene scene = new TitleScene();

        string line;
        while (ended == null && (line = Console.ReadLine()) != null)
        {
            Engine.Frame(line.Split(',').Select(k => k.Trim()).Where(k => k != "").ToArray());
            if (ended == null)
            {
                string page = scene.front.LoadingScreen.activeSelf ? "loading" : scene.title.menuOpen == 0
                    ? "front page, " + TitleScene.frontItems[scene.front.selectionIndex]
                    : "options, " + TitleScene.optionItems[scene.options.selectionIndex];
                scene.mixer.GetFloat("BGMVolume", out float music);
                scene.mixer.GetFloat("SFXVolume", out float effects);
                Console.WriteLine(page + " | lives " + scene.lives.value + ", coins " + scene.coins.value + ", power state " + scene.power.value
                    + " | fullscreen " + scene.options.useFullscreen.value + " (screen " + (Screen.fullScreen ? "fullscreen" : "windowed") + ")"
                    + " | music " + scene.options.BGMVolume.value + " (" + music + " dB), effects " + scene.options.SFXVolume.value + " (" + effects + " dB)");
            }
        }
        for (int i = 0; ended == null && i < 250; i++)
        {
            Engine.Frame();
        }
        Console.WriteLine(ended ?? "input ended; five seconds passed with nothing more");
    }
}
