/*
 * Every test plays the game the way the start does: the start's scenes, frames through the engine
 * stand-in, clicks by button name. The engine and some scripts keep static state for the whole
 * run, so tests run one at a time, each with its own PlayerPrefs folder.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A first run: new PlayerPrefs, the home scene loaded and one frame run.</summary>
    public static void Home()
    {
        Open(0);
    }

    /// <summary>Opens the race straight away with the given laps (as the home scene's 100/200/300 would set them).</summary>
    public static GameManager Race(int laps)
    {
        GameManager.raceLaps = laps;
        Open(1);
        return GameManager.gameManager;
    }

    private static void Open(int scene)
    {
        Scenes.Setup(Path.Combine(Path.GetTempPath(), "swimrace-tests", Guid.NewGuid().ToString("N")));
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        Engine.Frame(Program.FrameTime);
    }

    public static void Click(string name)
    {
        Program.Click(name);
    }

    public static void Wait(float seconds)
    {
        Program.Wait(seconds);
    }

    /// <summary>Runs the action and returns what it printed to standard output and error.</summary>
    public static string Output(Action action)
    {
        TextWriter outWriter = Console.Out, errorWriter = Console.Error;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        Console.SetError(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(outWriter);
            Console.SetError(errorWriter);
        }
        return captured.ToString();
    }

    /// <summary>Reads a private field of a script, as the inspector shows it.</summary>
    public static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return (T)field.GetValue(target);
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
