/*
 * Checks rules the job tests rest on: saved progress never drops, stopped time holds every wait,
 * and bad commands to Host.Main are reported while it goes on.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class RuleTests : HostTest
{
    [Fact]
    public void FinishingAnEarlierLevelNeverLowersProgress()
    {
        PlayerPrefs.SetInt("LevelComplete", 5);
        Host.Load("Level1");
        // Both the overlay's and the player's next-level buttons leave progress 5 as it is.
        Run("click LoadScene LoadNEXTscene");
        Assert.Equal(5, PlayerPrefs.GetInt("LevelComplete"));
        Run("click Player LoadNextLevel");
        Assert.Equal(5, PlayerPrefs.GetInt("LevelComplete"));
    }

    [Fact]
    public void FrozenTimePausesTheWaitsAndTheTimer()
    {
        Host.Load("Level1");
        MovePlayer player = Get<MovePlayer>("Player");
        // With time stopped by Finish, 2000 frames keep the hint up, start no timer and play no
        // sound.
        Run("click Player LookInFinishh", "enter Finish", "frames 2000");
        Assert.True(Shown("LookInFinish"));
        Assert.False(player.TimerPlay);
        Assert.Equal("scene Level1\n", output.ToString());
    }

    [Fact]
    public void TheProgramReportsBadCommandsAndGoesOn()
    {
        Console.SetIn(new StringReader("dance\nframes many\nscene Nowhere\nclick Menu Nothing\nclick Nobody OpenPanelLevel\nscene 1\nquit\nshow\n"));
        Host.Main();
        Assert.Equal("scene Menu\nunknown command: dance\nerror: The input string 'many' was not in a correct format.\nno scene Nowhere\n"
            + "can't click Menu Nothing\nerror: no object Nobody\nscene Level1\n", output.ToString());
    }
}
