/*
 * The start: does the Unity player's part. It makes the scenes (Scenes.cs), loads scene 0, runs
 * frames of 1/60 s and reads the player's commands from standard input, one a line.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 60;
    private static bool quit;

    public static void Main(string[] args)
    {
        Scenes.Setup(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SwimRace"));
        Application.quitting += () => quit = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
        Console.WriteLine("Type help for the commands.");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line.Trim());
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click":
                Click(argument);
                break;
            case "key":
                if (Enum.TryParse(argument, true, out KeyCode key))
                {
                    Input.PressKey(key);
                    Engine.Frame(FrameTime);
                }
                else
                {
                    Console.WriteLine("Unknown key " + argument);
                }
                break;
            case "wait":
                Wait(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "screen":
                Console.Write(ScreenText());
                break;
            case "":
                break;
            default:
                Console.WriteLine("Commands: click NAME, key KEY (Escape, LeftArrow, RightArrow, LeftShift), wait SECONDS, screen, help");
                break;
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !quit; i--)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>Selects the active object NAME through the event system with a mouse-up, then runs the frames in which HomeManager acts on it and shows the result; in the race, also calls the GameManager method its button is wired to.</summary>
    public static void Click(string name)
    {
        GameObject button = GameObject.Find(name);
        if (!button)
        {
            Console.WriteLine("No active object named " + name);
            return;
        }
        EventSystem.current.SetSelectedGameObject(button);
        Input.SetMouseButton(0, true, Vector3.zero);
        Input.SetMouseButton(0, false, Vector3.zero);
        GameManager race = UnityEngine.Object.FindObjectOfType<GameManager>();
        MethodInfo method = race ? typeof(GameManager).GetMethod(name == "Home" ? "GoHome" : name) : null;
        if (method != null && method.GetParameters().Length == 0)
        {
            EventSystem.current.OnClick(() => method.Invoke(race, null));
        }
        Wait(3 * FrameTime);
    }

    /// <summary>What a player sees: the active panels, every active text, the clock, stamina, banner and toast.</summary>
    public static string ScreenText()
    {
        StringBuilder text = new StringBuilder();
        foreach (Transform panel in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (panel.name.EndsWith("Panel"))
            {
                text.AppendLine("[" + panel.name + "]");
            }
        }
        foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (label.text != "")
            {
                text.AppendLine("  " + label.transform.parent?.name + "/" + label.name + ": " + label.text.Replace("\n", " "));
            }
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            if (image.name == "Clock" || image.name == "Stamina")
            {
                text.AppendLine("  " + image.name + " fill: " + image.fillAmount.ToString("0.00"));
            }
        }
        text.AppendLine("  Banner: " + (BannerView.Showing ? "shown" : "hidden"));
        return text.ToString();
    }
}
