/*
 * Runs the host's typed command lines by splitting each one into a command word and its arguments
 * and sending it to a handler that acts on scene objects, simulated input or simulated network
 * reachability. Bad input ends in an exception, mostly ArgumentException, which goes back to the
 * caller. Tap uses reflection to call a public method on an object, the way a button's wired call
 * would. Show returns the object tree as indented text. After every command except wait and show,
 * frames run for SettleSeconds so the game can react before the next line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed lines of the host: tap, type, key, press, offline, online, wait, show.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Frames run this long after a command so that Update, coroutines and listeners react before
    /// the next line is read.
    /// </summary>
    public const float SettleSeconds = 0.1f;

    // The store's success handlers: a purchase completes only when the store calls them.
    static readonly string[] StoreHandlers = { "InAppSuccessEvent", "onPurchased", "UpdateCoinPurchase" };

    public static string Execute(string line)
    {
        // The line is cut into at most three pieces, and the last one keeps its spaces. For
        // example, "tap Menu/Mode SelectMode online2" gives "tap", "Menu/Mode" and "SelectMode
        // online2".
        string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return string.Empty;
        }
        switch (parts[0])
        {
            case "tap":
                Tap(Need(parts, 1), Need(parts, 2).Split(' ')[0], ArgumentOf(parts));
                break;
            case "type":
                // Empty entries are kept here so the typed text keeps its spacing. For example,
                // "type Name/Field  hi  there" sets the text to " hi  there".
                string[] field = line.Trim().Split(new[] { ' ' }, 3);
                InputField input = Object(field[1]).GetComponent<InputField>();
                input.text = field.Length > 2 ? field[2] : string.Empty;
                // A player's typing ends the edit.
                input.onEndEdit.Invoke(input.text);
                break;
            case "key":
                // The key is parsed by its KeyCode name, as in "key Escape", and an unknown name
                // throws.
                Input.HostKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), Need(parts, 1)));
                break;
            case "press":
                Press(Need(parts, 1), Need(parts, 2));
                break;
            case "offline":
                Application.HostReachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Application.HostReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "wait":
                // The invariant culture makes "0.5" parse the same in every locale. The method
                // returns here, so no extra settle time is added.
                Host.Run(float.Parse(Need(parts, 1), CultureInfo.InvariantCulture));
                return string.Empty;
            case "show":
                return Show(Object(Need(parts, 1)).transform, 0);
            default:
                return "unknown command: " + parts[0];
        }
        Host.Run(SettleSeconds);
        return string.Empty;
    }

    static string Need(string[] parts, int i)
    {
        if (parts.Length <= i)
        {
            throw new ArgumentException("missing argument");
        }
        return parts[i];
    }

    static string ArgumentOf(string[] parts)
    {
        // The third piece is split into the method name and everything after it. "SelectMode
        // online2" gives the argument "online2", and a bare method name gives null.
        string[] rest = parts.Length > 2 ? parts[2].Split(new[] { ' ' }, 2) : new string[0];
        return rest.Length > 1 ? rest[1] : null;
    }

    public static GameObject Object(string path)
    {
        GameObject go = Host.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no object " + path);
        }
        return go;
    }

    /// <summary>
    /// Calls the method on the first component of the object (or the object itself) that has it,
    /// as a button wired to that method does. The argument is a number, a word or an object path.
    /// </summary>
    public static void Tap(string path, string method, string argument)
    {
        GameObject go = Object(path);
        // For SendMessage, the first word of the argument is the method that actually runs, so the
        // store check is made on that word.
        string called = method == "SendMessage" && argument != null ? argument.Split(' ')[0] : method;
        if (StoreHandlers.Contains(called))
        {
            throw new ArgumentException("purchases complete only through the store");
        }
        // The GameObject is checked first, then its components in GetComponents order. Only the
        // first target that has a fitting method is called.
        foreach (object target in go.GetComponents<Component>().Cast<object>().Prepend(go))
        {
            MethodInfo m = TapMethod(target.GetType(), method, argument);
            if (m == null)
            {
                continue;
            }
            ParameterInfo[] ps = m.GetParameters();
            // Each parameter gets one word, and the last parameter gets all the remaining words.
            // Each piece is converted by Argument to that parameter's type.
            object[] args = argument == null ? null : argument.Split(' ', ps.Length).Select((a, i) => Argument(a, ps[i].ParameterType)).ToArray();
            try
            {
                // A coroutine method is started on the object's behaviour, as the game's callers do.
                if (m.Invoke(target, args) is System.Collections.IEnumerator routine)
                {
                    // The coroutine runs on the object's first MonoBehaviour, not necessarily on
                    // the component whose method produced it.
                    go.GetComponent<MonoBehaviour>().StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the called method is handed to Host.Report instead of
                // being rethrown. The line still completes, and the settle time still runs.
                Host.Report(e.InnerException);
            }
            return;
        }
        Button button = go.GetComponent<Button>();
        // This is reached only when no target had a public method that fit, so a real public Click
        // method would take priority.
        if (method == "Click" && button != null)
        {
            // The engine delivers no click to a hidden or disabled button.
            if (!go.activeInHierarchy || !button.interactable)
            {
                throw new ArgumentException("button " + path + " is hidden or disabled");
            }
            button.onClick.Invoke();
            return;
        }
        throw new ArgumentException("no method " + method + " on " + path);
    }

    // The public method of that name whose parameters take the argument's words, the last one
    // the rest; the one with the most parameters first.
    static MethodInfo TapMethod(Type type, string method, string argument)
    {
        IEnumerable<MethodInfo> named = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public).Where(x => x.Name == method);
        foreach (MethodInfo m in named.OrderByDescending(x => x.GetParameters().Length))
        {
            int count = m.GetParameters().Length;
            // A method fits when splitting the argument into count pieces gives exactly count
            // pieces. With "a b", a two-parameter method gets "a" and "b". A one-parameter method
            // would get "a b" but is tried later. With no argument, only a method with no
            // parameters fits.
            bool fits = argument == null ? count == 0 : count > 0 && argument.Split(' ', count).Length == count;
            if (fits)
            {
                return m;
            }
        }
        return null;
    }

    // The mouse goes down or up on a named input button in one frame.
    static void Press(string button, string state)
    {
        if (state == "down")
        {
            Input.HostMouseDown(0);
            Input.HostButtonDown(button);
        }
        else if (state == "up")
        {
            Input.HostMouseUp(0);
            Input.HostButtonUp(button);
        }
        else
        {
            throw new ArgumentException("press takes down or up");
        }
    }

    static object Argument(string text, Type type)
    {
        if (type == typeof(GameObject))
        {
            return Object(text);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Object(text).GetComponent(type);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    public static string Show(Transform t, int depth)
    {
        StringBuilder sb = new StringBuilder();
        GameObject go = t.gameObject;
        // Each object gets one line, indented two spaces per depth level, with "+" or "-" from
        // activeSelf. For example, an inactive, disabled button at depth 1 reads "  - Close
        // (disabled)". An active child of an inactive parent still shows "+".
        sb.Append(new string(' ', depth * 2)).Append(go.activeSelf ? "+ " : "- ").Append(go.name);
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            sb.Append(" \"").Append(text.text).Append('"');
        }
        InputField input = go.GetComponent<InputField>();
        if (input != null)
        {
            sb.Append(" [").Append(input.text).Append(']');
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            sb.Append(" <").Append(image.sprite.name).Append('>');
        }
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            sb.Append(" (disabled)");
        }
        sb.AppendLine();
        // Children are listed in transform order directly under their parent, each one level
        // deeper.
        foreach (Transform child in t)
        {
            sb.Append(Show(child, depth + 1));
        }
        return sb.ToString();
    }
}
