/*
 * Creates named GameObjects, optionally parented and inactive, and adds the UI and audio
 * components that the scene builders wire into scripts. Text, Image, Button, Input and Audio all
 * go through Add and Go, and With lets a caller configure an object inline while still getting it
 * back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builder for the scenes: objects by name under a parent, with the UI parts the scripts
/// look up, and blank placeholder art.
/// </summary>
public static class SceneBuilder
{
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false, the local position, rotation and scale are kept as
            // they are instead of being adjusted to keep the world placement.
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, string sprite = null)
    {
        Image i = Add<Image>(name, parent);
        // A null sprite name leaves the image without a sprite. Any other name gets a blank sprite
        // from Host.
        i.sprite = sprite == null ? null : Host.BlankSprite(sprite);
        return i;
    }

    public static Button Button(string name, Transform parent, string label = null, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        Image img = go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        b.targetGraphic = img;
        if (label != null)
        {
            // The label child is named after the button plus "Text", so "ChatButton" gets
            // "ChatButtonText".
            Text(name + "Text", go.transform, label);
        }
        return b;
    }

    public static InputField Input(string name, Transform parent)
    {
        return Add<InputField>(name, parent);
    }

    public static AudioSource Audio(string name, Transform parent)
    {
        return Add<AudioSource>(name, parent);
    }

    public static T With<T>(this T target, Action<T> wire)
    {
        // The action runs at once, and the same target is returned so the call can sit inside an
        // assignment.
        wire(target);
        return target;
    }
}
