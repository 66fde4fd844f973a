/*
 * Builds bare GameObjects with Unity UI parts attached, so scene-building code can make a named,
 * parented object and its component in one call. Each builder goes through Go, which places a root
 * object in world space and a child in its parent's local space. Button depends on Text making the
 * label the button's first and only child, which is what lets Label find it by index 0. SetPrivate
 * writes a non-public instance field by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Small builders for the scenes' objects.</summary>
static partial class G
{
    public static GameObject Go(string name, GameObject parent = null, Vector3 pos = default)
    {
        GameObject go = new GameObject(name);
        // With no parent, pos is a world position. With a parent, SetParent(..., false) keeps the
        // local values, so pos becomes an offset in the parent's space: a Mandible at (0, 0.3,
        // 0.6) is placed relative to its ant.
        if (parent == null) go.transform.position = pos;
        else { go.transform.SetParent(parent.transform, false); go.transform.localPosition = pos; }
        return go;
    }

    public static GameObject Canvas(string name)
    {
        GameObject go = Go(name);
        go.AddComponent<Canvas>();
        return go;
    }

    /// <summary>A panel (Image); with a title, that title as a Text child named panel + "Title".</summary>
    public static GameObject Panel(string name, GameObject parent, string title = null)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        if (title != null) Text(name + "Title", go, title);
        return go;
    }

    public static Text Text(string name, GameObject parent, string text)
    {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button (Image + Button) whose child 0 is its Text "Label".</summary>
    public static Button Button(string name, GameObject parent, string label, UnityAction onClick)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        Text("Label", go, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// Works only for buttons made by Button, whose first child is its label. Under any other child
    /// order, index 0 returns some other object's Text.
    /// </summary>
    public static Text Label(Button b) { return b.transform.GetChild(0).GetComponent<Text>(); }

    public static Slider Slider(string name, GameObject parent, float min, float max, float value)
    {
        Slider s = Go(name, parent).AddComponent<Slider>();
        // Min and max are set before value, so the value is clamped to the new range rather than
        // to the default 0 to 1. In the default range, 10 would become 1.
        s.minValue = min; s.maxValue = max; s.value = value;
        return s;
    }

    public static Dropdown Dropdown(string name, GameObject parent, params string[] options)
    {
        Dropdown d = Go(name, parent).AddComponent<Dropdown>();
        d.AddOptions(new List<string>(options));
        return d;
    }

    /// <summary>Sets a private serialized field, as the scene file does.</summary>
    public static void SetPrivate(object o, string field, object value)
    {
        // GetField returns null when the runtime type has no non-public instance field of that
        // name, and then SetValue throws. A private field declared on a base class is not found
        // this way either.
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }
}
