using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed lines of the host: tap, type, key, wait, show.
/// </summary>
public static class Commands
{
    public const float SettleSeconds = 0.1f;

    public static string Execute(string line)
    {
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
                string[] field = line.Trim().Split(new[] { ' ' }, 3);
                Object(field[1]).GetComponent<InputField>().text = field.Length > 2 ? field[2] : string.Empty;
                break;
            case "key":
                Input.HostKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), Need(parts, 1)));
                break;
            case "wait":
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
        foreach (object target in go.GetComponents<Component>().Cast<object>().Prepend(go))
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault(x => x.Name == method && (argument == null ? x.GetParameters().Length == 0 : x.GetParameters().Length > 0 && argument.Split(' ', x.GetParameters().Length).Length == x.GetParameters().Length));
            if (m == null)
            {
                continue;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = argument == null ? null : argument.Split(' ', ps.Length).Select((a, i) => Argument(a, ps[i].ParameterType)).ToArray();
            try
            {
                // A coroutine method is started on the object's behaviour, as the game's callers do.
                if (m.Invoke(target, args) is System.Collections.IEnumerator routine)
                {
                    go.GetComponent<MonoBehaviour>().StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Host.Report(e.InnerException);
            }
            return;
        }
        if (method == "Click" && go.GetComponent<Button>() != null)
        {
            go.GetComponent<Button>().onClick.Invoke();
            return;
        }
        throw new ArgumentException("no method " + method + " on " + path);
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
        foreach (Transform child in t)
        {
            sb.Append(Show(child, depth + 1));
        }
        return sb.ToString();
    }
}
