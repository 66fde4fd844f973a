/*
 * Runs the game from text commands on standard input. After registering the scenes, it loads build
 * index 0 and runs one frame so the menu's Start calls happen. It then reads lines until input
 * ends, a quit line arrives or Host.Quit is set. Run splits each line into words and dispatches
 * it, and each command that succeeds is followed by one more Host.Frame; hold, touch and wait also
 * run frames of their own. Objects are found through Visible, and an exception from a command is
 * printed without ending the loop.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Plays the game from standard input, one command a line (see README).</summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene(0);
        Host.Frame();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so command scripts can carry
            // comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p[0] == "quit") break;
            // The frame after each command lets what it set off run before the next line is read.
            // If a command throws, that frame is skipped and the exception is printed.
            try { Run(p); Host.Frame(); }
            catch (Exception e) { Console.WriteLine("error: " + e); }
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string[] p)
    {
        switch (p[0])
        {
            case "click":
                // The rest of the line is rejoined, so a label with spaces such as Play colony can
                // still be matched through the fallback below.
                string name = string.Join(" ", p.Skip(1));
                // By object name, else by the button's label (e.g. a save's name in the saves list).
                Button b = Visible().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(x => x != null)
                    ?? Visible().Where(g => g.name == "Label" && g.GetComponent<Text>().text == name)
                        .Select(g => g.transform.parent.gameObject.GetComponent<Button>()).FirstOrDefault(x => x != null);
                if (b == null) Console.WriteLine("no active button " + name);
                else if (!b.interactable) Console.WriteLine(name + " is not interactable");
                else Host.Click(b);
                break;
            case "type": Get<Text>(p[1]).text = string.Join(" ", p.Skip(2)); break;
            case "pick": Get<Dropdown>(p[1]).value = int.Parse(p[2]); break;
            case "slider": Get<Slider>(p[1]).value = F(p[2]); break;
            case "hold": Hold(p); break;
            case "tap": Host.Tap(new Vector3(F(p[1]), F(p[2]), 0)); break;
            case "touch":
                // Numbers come in groups of four, x y dx dy per touch, and p.Length / 4 drops any
                // leftovers. For example, "touch 10 20 1 2" has five words and makes one touch.
                Touch[] t = new Touch[p.Length / 4];
                for (int i = 0; i < t.Length; i++)
                {
                    t[i] = new Touch();
                    t[i].position = new Vector2(F(p[1 + 4 * i]), F(p[2 + 4 * i]));
                    t[i].deltaPosition = new Vector2(F(p[3 + 4 * i]), F(p[4 + 4 * i]));
                    t[i].phase = TouchPhase.Moved;
                }
                // The touches last for exactly one frame and are then cleared. The frame Main runs
                // after the command sees none.
                Host.SetTouches(t);
                Host.Frame();
                Host.SetTouches();
                break;
            case "wait": Host.RunSeconds(F(p[1])); break;
            case "show":
                Console.WriteLine("-- scene " + SceneManager.GetActiveScene().buildIndex);
                foreach (GameObject g in Visible())
                {
                    // A button's caption object is named Label, so its text is printed under the
                    // button's name.
                    string n = g.name == "Label" ? g.transform.parent.gameObject.name : g.name;
                    Text text = g.GetComponent<Text>();
                    Dropdown d = g.GetComponent<Dropdown>();
                    Slider s = g.GetComponent<Slider>();
                    if (text != null) Console.WriteLine(n + ": " + text.text);
                    // Options are joined with " | " and the selected one is marked with *. For
                    // example, value 1 on ModeDropdown prints Normal | *Sandbox.
                    if (d != null) Console.WriteLine(n + ": " + string.Join(" | ", d.options.Select((o, i) => (i == d.value ? "*" : "") + o.text)));
                    if (s != null) Console.WriteLine(n + ": " + s.value.ToString(CultureInfo.InvariantCulture));
                }
                break;
            default: Console.WriteLine("unknown command " + p[0]); break;
        }
    }

    static void Hold(string[] p)
    {
        // The duration is always the last word, whatever the form: hold key <name> <s>, hold axis
        // <name> <value> <s>, hold joystick <x> <y> <s>, or hold button <name> <s>.
        float seconds = F(p[p.Length - 1]);
        switch (p[1])
        {
            // Each form sets the input, runs frames for the duration and then releases it. Key
            // names parse case-insensitively, so space and Space both give KeyCode.Space.
            case "key": KeyCode k = Enum.Parse<KeyCode>(p[2], true); Host.SetKey(k, true); Host.RunSeconds(seconds); Host.SetKey(k, false); break;
            case "axis": Host.SetAxis(p[2], F(p[3])); Host.RunSeconds(seconds); Host.SetAxis(p[2], 0); break;
            case "joystick": Host.SetJoystick("Joystick", new Vector2(F(p[2]), F(p[3]))); Host.RunSeconds(seconds); Host.SetJoystick("Joystick", Vector2.zero); break;
            case "button": Host.SetButton(p[2], true); Host.RunSeconds(seconds); Host.SetButton(p[2], false); break;
            default: Console.WriteLine("hold key|axis|joystick|button ..."); break;
        }
    }

    /// <summary>The named active object's component T (objects under a disabled Canvas count as hidden).</summary>
    static T Get<T>(string name) where T : Component
    {
        // The first visible object with that name that carries a T wins. If there is none, it
        // throws, and Main's loop prints that as an error.
        T c = Visible().Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(x => x != null);
        if (c == null) throw new ArgumentException("no active " + typeof(T).Name + " on an object named " + name);
        return c;
    }

    static System.Collections.Generic.IEnumerable<GameObject> Visible() => Host.SceneObjects().Where(g =>
    {
        // Walks from the object up through each ancestor. An inactive object or a disabled Canvas
        // anywhere on the way hides it, much as Host.Click checks before invoking a button.
        for (Transform t = g.transform; t != null; t = t.parent)
        {
            Canvas c = t.gameObject.GetComponent<Canvas>();
            if (!t.gameObject.activeSelf || (c != null && !c.enabled)) return false;
        }
        return true;
    });
}
