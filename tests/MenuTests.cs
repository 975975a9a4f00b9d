/*
 * Drives the menu scene (build index 0) with typed commands and checks the results. The option
 * controls set the audio mixers, fullscreen and vSync, and their values come back after a trip to
 * scene 1 and back. The cursor follows the selected button, and Play, Back and Quit change scene
 * or quit. Clicks and key presses play through the AudioManager, and an unknown sound name gives a
 * console warning.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void OptionsSetTheMixersAndAreLoadedAgain()
    {
        // Clearing the stored prefs makes the Music slider start at 1, and starting windowed means
        // turning the Fullscreen toggle on gives a change the test can see.
        PlayerPrefs.DeleteAll();
        Screen.fullScreen = false;
        Commands.Start(0);
        Assert.Equal(1, Get<Slider>("Music").value);
        bool fullScreen = Screen.fullScreen;
        int vSync = QualitySettings.vSyncCount;
        Run("slide Music 0.5", "slide Effects 0.1", "toggle Fullscreen", "toggle Vsync");
        ((AudioMixer)Scenes.Assets[0]).GetFloat("MusicVolume", out float music);
        ((AudioMixer)Scenes.Assets[1]).GetFloat("EffectsVolume", out float effects);
        // The expected levels equal 20·log10 of the slider values: 0.5 gives about -6.02 dB
        // (checked to 2 decimals) and 0.1 gives -20 dB.
        Assert.Equal(-6.02, music, 2);
        Assert.Equal(-20, effects, 3);
        Assert.NotEqual(fullScreen, Screen.fullScreen);
        Assert.NotEqual(vSync, QualitySettings.vSyncCount);
        // Loading scene 1 and coming back rebuilds the menu, so the checks below read options
        // restored from storage rather than controls that were already set.
        Run("click Play", "wait 0.1", "click Back", "wait 0.1");
        ((AudioMixer)Scenes.Assets[0]).GetFloat("MusicVolume", out music);
        Assert.Equal(-6.02, music, 2);
        Assert.True(Screen.fullScreen);
        Assert.Equal(0.5f, Get<Slider>("Music").value);
        Assert.Equal(0.1f, Get<Slider>("Effects").value);
        Assert.True(Get<Toggle>("Fullscreen").isOn);
        Assert.True(Get<Toggle>("Vsync").isOn);
        Assert.Equal(1, QualitySettings.vSyncCount);
    }

    [Fact]
    public void PlayBackAndQuitNavigateAndTheCursorFollowsTheSelection()
    {
        Commands.Start(0);
        Run("wait 0.1");
        Assert.Equal("Play", EventSystem.current.currentSelectedGameObject.name);
        // With Play selected, the cursor sits at (140, 150); selecting Quit moves it 400 px down
        // to (140, -250).
        Assert.Equal(new Vector2(140, 150), ((RectTransform)Obj("Cursor").transform).anchoredPosition);
        Run("select Quit", "wait 0.1");
        Assert.Equal(new Vector2(140, -250), ((RectTransform)Obj("Cursor").transform).anchoredPosition);
        Run("click Play", "wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Run("click Back", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run("click Quit");
        // This is checked right after the click with no wait, so Quitting has to be set during the
        // click itself.
        Assert.True(Commands.Quitting);
    }

    [Fact]
    public void ClicksAndPressesPlayTheirSoundAndAnUnknownOneIsWarned()
    {
        Commands.Start(0);
        Run("click Quit");
        Assert.True(Get<AudioSource>("AudioManager").isPlaying);
        // StartGame closes the tutorial, and the first E starts the interaction, so the later E
        // press over key 2 presses a keypad key and plays its sound within 0.02 s.
        StartGame();
        Tap("<Keyboard>/e");
        Run("move <Mouse>/position " + Keys[1], "press <Keyboard>/e", "wait 0.02");
        Assert.True(Get<AudioSource>("AudioManager").isPlaying);
        // Console output is captured to read the warning, then it goes back to an auto-flushing
        // standard output so later output is not lost.
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Audio.OnAudio("Boom");
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("Warning: Sound Boom not found", log.ToString());
    }
}
