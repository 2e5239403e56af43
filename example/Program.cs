// Plays Unity's part for the scripts in src/: loads the scene, then takes typed taps from standard
// input and prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for Unity's player loop by driving the scripts from typed commands on standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every script of the scene, Manager first: the others read what its Start loads.
    /// </summary>
    public static readonly Type[] scene =
    {
        typeof(Manager), typeof(Reset), typeof(Shop), typeof(Rewards), typeof(PanelFader), typeof(shopActivator),
        typeof(Click_Action), typeof(Tutorial), typeof(WorkersCheck), typeof(Building), typeof(BuildingTimeManager),
        typeof(BuildingTimeManagerTavern), typeof(CountdownTimer), typeof(SocialMediaScripts), typeof(TradeScript),
        typeof(AdManager)
    };
    /// <summary>
    /// Keeps the last line printed for each key, which is the placeholder name, "#" and an aspect;
    /// Show compares against it so that only changes are printed.
    /// </summary>
    static readonly Dictionary<string, string> screen = new Dictionary<string, string>();

    static void Main()
    {
        // Invariant culture makes floats print and parse with a dot, so "wait 0.5", tap arguments
        // and lines such as "fill 0.7" read the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Load(scene);
        PrintChanges();
        string line;
        // The loop stops at the end of input or once a tap quits the game, because
        // Application.Quit clears Host.running.
        while (Host.running && (line = Console.ReadLine()) != null)
        {
            Tap(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            PrintChanges();
        }
        // If input ran out without a quit, quitting here still sends OnApplicationQuit to the
        // scripts.
        if (Host.running)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Reads one line. "wait 1.5" runs that many seconds of frames, and "focus false" sends
    /// OnApplicationFocus. Anything else is "Script.Method" followed by one word per parameter, as
    /// in "Shop.BuyItem 100 0 5 0 0 0 0".
    /// </summary>
    static void Tap(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1], out double seconds))
        {
            Host.Run(seconds);
            return;
        }
        if (words.Length == 2 && words[0] == "focus" && bool.TryParse(words[1], out bool focus))
        {
            Host.Send("OnApplicationFocus", focus);
            return;
        }
        string[] name = words[0].Split('.');
        MonoBehaviour script = Host.scripts.FirstOrDefault(s => s.GetType().Name == name[0]);
        // A name without a dot, or with more than one, finds no method; the script lookup takes
        // the first script whose class name matches.
        MethodInfo method = name.Length == 2 ? script?.GetType().GetMethod(name[1]) : null;
        ParameterInfo[] parameters = method?.GetParameters();
        object[] args = null;
        try
        {
            // The word count must equal the parameter count exactly; a method with no parameters
            // is tapped by its name alone.
            if (parameters?.Length == words.Length - 1)
            {
                args = parameters.Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray();
            }
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
        {
        }
        // An unknown script or method, a wrong count, or a word that will not convert (such as
        // "abc" for an int) all end here.
        if (args == null)
        {
            Console.WriteLine("no such tap: " + string.Join(' ', words));
            return;
        }
        // DoNotWrapExceptions lets a script's own exception come out unwrapped; nothing catches
        // it, so it ends the program.
        method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>
    /// Prints each placeholder's state that changed since the last print; the first print shows
    /// what is no longer blank.
    /// </summary>
    static void PrintChanges()
    {
        foreach (object placeholder in Host.placeholders)
        {
            GameObject blank = placeholder as GameObject ?? ((Component)placeholder).gameObject;
            string name = blank.name;
            // Each blank flag marks the state a placeholder starts in: hidden, unmoved, unscaled,
            // empty, unlocked or full. These states stay silent on the first print.
            Show(name + "#active", name + (blank.activeSelf ? " shown" : " hidden"), !blank.activeSelf);
            Show(name + "#at", name + " at " + Format(blank.transform.position), true);
            Show(name + "#scale", name + " scale " + Format(blank.transform.localScale), true);
            if (placeholder is TextMeshProUGUI text)
            {
                Show(name + "#text", name + " = " + text.text, string.IsNullOrEmpty(text.text));
            }
            if (placeholder is Button button)
            {
                Show(name + "#button", name + (button.interactable ? " unlocked" : " locked"), button.interactable);
            }
            if (placeholder is Image image)
            {
                Show(name + "#fill", name + " fill " + image.fillAmount, image.fillAmount == 1f);
            }
        }
    }

    static void Show(string key, string line, bool blank)
    {
        // A line prints when its key was seen before and the line differs, or, on first sight,
        // when it is not blank. For example, a hidden panel prints nothing at first and prints "X
        // shown" once shown.
        if (screen.TryGetValue(key, out string last) ? last != line : !blank)
        {
            Console.WriteLine(line);
        }
        screen[key] = line;
    }

    static string Format(Vector3 v)
    {
        return "(" + v.x + ", " + v.y + ", " + v.z + ")";
    }
}
