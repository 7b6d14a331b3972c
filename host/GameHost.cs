/*
 * Drives the game from text commands. Start resets the engine, marks the network reachable, makes
 * the server clock follow the engine's time, registers SceneBuilder.Build as scene 0, loads that
 * scene and steps the engine once. Execute splits each line into words and dispatches on the first
 * word. The press and type commands act only on buttons and inputs that SceneBuilder recorded by
 * name and that are active on the screen. Show walks the enabled canvases recursively and prints
 * only the branches that hold text, a slider or a pressable button, using CanPress to decide which
 * buttons appear in brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the game on scene 0 and carries out the player's commands.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Execute returns this for an unknown command or a missing argument, and Program.Main prints
    /// it once at the start.
    /// </summary>
    public const string Help = "commands: press BUTTON [NUMBER] | type INPUT TEXT | wait SECONDS | network off|on | show | quit";

    // A fresh start of the app on this device.
    public static void Start()
    {
        Engine.Reset();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // The server's clock runs on with the game's frames.
        DateTime now = DateTime.UtcNow;
        DateTime last = ServerStandIn.SavedClock();
        // The clock resumes from the later of the device's time and the saved clock, so it never
        // moves backwards: if the saved clock is ten minutes ahead of now, the server clock starts
        // ten minutes ahead.
        DateTime start = now > last ? now : last;
        // The lambda captures start once; each read adds Engine.Now seconds to it.
        ServerStandIn.Clock = () => start.AddSeconds(Engine.Now);
        // Registration must come before LoadLevel(0), which loads the scene by that number.
        Engine.RegisterScene(0, SceneBuilder.Build);
        Application.LoadLevel(0);
        Engine.Step();
    }

    /// <summary>Carries out one command; returns what went wrong, or null.</summary>
    public static string Execute(string line)
    {
        // RemoveEmptyEntries makes repeated spaces harmless: "press   Play" still gives the words
        // press and Play.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "press":
                // The third word, if there is one, goes to Press as the number.
                return arg == null ? Help : Press(arg, words.Length > 2 ? words[2] : null);
            case "type":
                // Only inputs that SceneBuilder recorded and that are active in the hierarchy can
                // be typed into; with no name the message reads "no input  on the screen".
                if (arg == null || !SceneBuilder.Inputs.ContainsKey(arg) || !SceneBuilder.Inputs[arg].gameObject.activeInHierarchy)
                    return "no input " + arg + " on the screen";
                // Everything after the input's name is rejoined with single spaces, so "type
                // LeagueNameInput My   Team" stores "My Team"; with no text the input becomes
                // empty.
                SceneBuilder.Inputs[arg].text = string.Join(" ", words.Skip(2));
                return null;
            case "wait":
                float seconds;
                // The invariant culture makes "1.5" mean one and a half seconds whatever the
                // device's locale.
                if (arg == null || !float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    return Help;
                Engine.Advance(seconds);
                return null;
            case "network":
                // Any argument other than "off", including none, turns the network on.
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                return null;
            case "show":
                foreach (string name in new[] { "UICanvas", "GameplayCanvas" })
                {
                    GameObject canvas = GameObject.Find(name);
                    // A canvas that exists but is disabled, such as GameplayCanvas outside a
                    // challenge, is skipped.
                    if (canvas != null && canvas.GetComponent<Canvas>().enabled)
                        Show(canvas, 0);
                }
                return null;
            case "quit":
                Engine.QuitRequested = true;
                return null;
            default:
                return Help;
        }
    }

    /// <summary>Presses a button as a tap would: only while it is on the screen and interactable.</summary>
    public static string Press(string name, string number = null)
    {
        Button button;
        if (!SceneBuilder.Buttons.TryGetValue(name, out button) || !CanPress(button))
            return "no button " + name + " to press";
        // Buttons built with a number handler have an input under the same name. The number must
        // parse as an int before it is written there, because the click handler parses that text
        // with int.Parse; "press City 2" writes "2" into CityInput and then clicks.
        if (SceneBuilder.Inputs.ContainsKey(name))
        {
            int value;
            if (!int.TryParse(number, out value))
                return name + " needs a number";
            SceneBuilder.Inputs[name].text = number;
        }
        Engine.Guard(button.onClick.Invoke, name);
        return null;
    }

    public static bool CanPress(Button button)
    {
        // A button is pressable only if it exists, is active in the hierarchy and is interactable.
        if (button == null || !button.gameObject.activeInHierarchy || !button.interactable)
            return false;
        // The nearest Canvas on the button or its ancestors decides; a button with no canvas above
        // it counts as pressable.
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.gameObject.GetComponent<Canvas>();
            if (canvas != null)
                return canvas.enabled;
        }
        return true;
    }

    // Prints the active panels with their texts, the sliders' values and the buttons that can be pressed.
    static void Show(GameObject go, int depth)
    {
        // Checking activeSelf is enough, because recursion never descends below an inactive
        // parent.
        if (!go.activeSelf || !HasContent(go))
            return;
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        Slider slider = go.GetComponent<Slider>();
        // Text that is not empty comes first, then a slider's value with one decimal (12 prints as
        // "12.0"), then a pressable button in brackets; otherwise the bare name heads its
        // children.
        string line = text != null && text.text != "" ? go.name + ": " + text.text
            : slider != null ? go.name + ": " + slider.value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)
            : button != null && CanPress(button) ? "[" + go.name + "]" : go.name;
        Engine.Print(new string(' ', depth * 2) + line);
        for (int i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject, depth + 1);
    }

    /// <summary>
    /// True if the object or any active descendant has non-empty text, a pressable button or a
    /// slider; a disabled button with no text under it therefore hides its whole subtree from Show.
    /// </summary>
    static bool HasContent(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        if ((text != null && text.text != "") || (button != null && CanPress(button)) || go.GetComponent<Slider>() != null)
            return true;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf && HasContent(child))
                return true;
        }
        return false;
    }
}
