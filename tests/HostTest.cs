using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a clean machine: no saved settings, no input held, time running, and what
/// the program prints kept for the test to read.
/// </summary>
public abstract class HostTest
{
    protected readonly StringWriter output = new StringWriter();

    protected HostTest()
    {
        Console.SetOut(output);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.DeleteAll();
        Input.axes.Clear();
        Time.timeScale = 1;
        Application.quit = false;
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Do(command);
    }

    protected static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    protected static bool Shown(string name)
    {
        return Host.Shown(Host.Find(name));
    }

    protected static string Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Runs frames until the condition holds, within the given number of seconds of play.
    /// </summary>
    protected static void Until(Func<bool> condition, float seconds)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < seconds * 50, "not reached within " + seconds + " s");
            Host.Frame();
        }
    }
}
