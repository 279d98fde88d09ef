using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the Unity player: loads the scenes, runs the frame loop on a simulated clock and turns
/// typed commands, one a line, into what the user does on the phone.
/// </summary>
public static class Host
{
    const float FrameSeconds = 0.02f;
    // Each object's last state: null while hidden, else its text ("" without one).
    static readonly Dictionary<GameObject, string> seen = new Dictionary<GameObject, string>();

    public static void Main(string[] args)
    {
        PlayGamesPlatform.signInSucceeds = args.Contains("--signed-in");
        Start();
        for (string line; (line = Console.ReadLine()) != null;) Do(line);
    }

    public static void Start()
    {
        SceneManager.scenes["MainMenu"] = Scenes.MainMenu;
        SceneManager.scenes["Game"] = Scenes.Game;
        SceneManager.LoadScene("MainMenu");
        Frame();
    }

    public static void Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                for (var end = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture); Time.time < end;) Frame();
                break;
            case "tap":
                Input.touches.Add(new Touch { position = Scenes.ButtonPoint(int.Parse(words[1])), phase = TouchPhase.Began });
                Frame();
                break;
            case "look":
                foreach (var shown in Engine.objects.Where(o => o.activeInHierarchy))
                {
                    var text = shown.GetComponent<TextMeshProUGUI>();
                    var colour = text?.color ?? shown.GetComponent<Image>()?.color;
                    Debug.Log(shown.name + (text != null ? $": \"{text.text}\"" : "") + (colour != null ? " " + colour : ""));
                }
                break;
            default:
                var button = Engine.objects.FirstOrDefault(o => o.name == words[0] && o.activeInHierarchy)?.GetComponent<Button>();
                if (button == null || !button.interactable) Debug.Log("no " + words[0] + " button to press");
                else button.onClick();
                Frame();
                break;
        }
    }

    /// <summary>
    /// Runs one frame, then prints each object shown or hidden and each text changed; a scene just loaded is first
    /// drawn after its Start, on the next frame.
    /// </summary>
    static void Frame()
    {
        var scene = Engine.objects.FirstOrDefault();
        Engine.Step(FrameSeconds);
        if (Engine.objects.FirstOrDefault() != scene)
        {
            seen.Clear();
            return;
        }
        foreach (var gameObject in Engine.objects)
        {
            var text = gameObject.GetComponent<TextMeshProUGUI>()?.text;
            var now = gameObject.activeInHierarchy ? text ?? "" : null;
            var before = seen.GetValueOrDefault(gameObject);
            if (now == before) continue;
            seen[gameObject] = now;
            Debug.Log((now == null ? "hidden " : before == null ? "shown " : "") + gameObject.name + (now != null && text != null ? $": \"{text}\"" : ""));
        }
    }
}
