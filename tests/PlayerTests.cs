/*
 * Drives the player front end, both through Player.Main reading commands from a redirected console
 * and through Run, and checks the time scale, volume and saved preferences each control sets.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void TypedCommandsWalkTheMenusAndQuitEndsThePlayer()
    {
        Console.SetIn(new StringReader("press Credits\nshow\npress Back\npress Login\nshow\npress Close\npress Quit\nshow\n"));
        Player.Main(new string[0]);

        Assert.Contains("Scene Credits", Log);
        Assert.Contains("LoginMenu", Log.Substring(Log.LastIndexOf("Scene MainMenu")));
        Assert.False(Obj("LoginMenu").activeSelf);
        Assert.Equal(new Color(0.2f, 0.6f, 1f), Find<ButtonClick>().button.colors.normalColor);
        Assert.Contains("Quit!", Log);
        Assert.True(Engine.quit);
        // Only the show after Login prints the main menu, so a count of one means the show after
        // Quit never ran.
        Assert.Equal(1, Log.Split("Scene MainMenu").Length - 1);
    }

    [Fact]
    public void TheSpeedButtonsAndEscapeSetTheTimeScale()
    {
        Load("World_One");
        Run("press FastForward1");
        Assert.Equal(3f, Time.timeScale);
        Run("press FastForward2");
        Assert.Equal(4f, Time.timeScale);
        Run("press FastForward3");
        // The third speed button returns play to normal speed rather than speeding it further.
        Assert.Equal(1f, Time.timeScale);
        Run("press Pause");
        Assert.Equal(0f, Time.timeScale);
        Run("press Play");
        Assert.Equal(1f, Time.timeScale);

        Run("key escape");
        Assert.Equal((0f, true), (Time.timeScale, Obj("PauseMenuUI").activeSelf));
        Run("press Resume");
        Assert.Equal((1f, false), (Time.timeScale, Obj("PauseMenuUI").activeSelf));
    }

    [Fact]
    public void TheSlidersSetTheVolumeAndTheMenuVolumeIsKeptForTheNextRun()
    {
        Load("MainMenu");
        Run("slide Volume 0.3");
        Assert.Equal(0.3f, AudioListener.volume);
        Load("MainMenu");
        // A fresh load of the menu reads the volume back, so it outlives the scene.
        Assert.Equal(0.3f, Find<UnityEngine.UI.Slider>().value);

        Load("World_One");
        Run("key escape", "press Audio", "slide Volume 0.5", "key escape");
        // The pause-menu volume is saved under MasterVolume by the time the menu is closed with
        // escape.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MasterVolume"));
        Load("World_One");
        Run("key escape", "press Audio");
        Assert.Equal(0.5f, Find<UnityEngine.UI.Slider>().value);
    }
}
