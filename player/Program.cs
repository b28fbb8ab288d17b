/*
 * Reads commands from standard input one line at a time and drives the game with them. Each line
 * is split into a verb and up to two arguments. The verb becomes frame steps, key or mouse input,
 * a UI action on a named active object, or a text dump of the scene. Setup fills the scene table
 * once. Main then loads the first scene, steps a frame and loops until Engine.quit is set or input
 * ends. Most verbs step at least one frame after changing input, so the game sees the change
 * before the next command.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scenes, steps frames and turns typed commands into input.
/// </summary>
public static class Player
{
    static bool ready;

    public static void Setup()
    {
        // Later calls return at once, so Scenes.Make runs only once per process.
        if (ready) return;
        ready = true;
        Scenes.Make();
    }

    public static void Main(string[] args)
    {
        Setup();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
        // One step before any command is read, so the first scene is already running.
        Engine.Step();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    public static string Run(string line)
    {
        // A count of 3 keeps the rest of the line in a[2], so "type Name hello world" gives a[2] =
        // "hello world". That last piece can keep leading spaces, which is why the type verb trims
        // it.
        string[] a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        try
        {
            switch (a[0].ToLowerInvariant())
            {
                // A missing or non-numeric argument throws here and is reported by the catch
                // below.
                case "frames": Frames(int.Parse(a[1])); return "";
                case "key": Hold(a[1], 1); return "";
                case "hold": Hold(a[1], int.Parse(a[2])); return "";
                // Moving the pointer steps no frame.
                case "mouse": Input.mousePosition = new Vector3(F(a[1]), F(a[2]), 0f); return "";
                case "click":
                    Input.mousePosition = new Vector3(F(a[1]), F(a[2]), 0f);
                    // The button is down for exactly one step and up again afterwards, so a click
                    // spans a single frame.
                    Input.mouseButton0 = true;
                    Engine.Step();
                    Input.mouseButton0 = false;
                    return "";
                case "scroll": Input.scroll = F(a[1]); Engine.Step(); return "";
                // onClick runs directly; where the pointer is does not matter.
                case "press": return Use<Button>(a, b => b.onClick.Invoke());
                case "toggle": return Use<Toggle>(a, Switch);
                case "slide": return Use<Slider>(a, s => s.value = F(a[2]));
                // With no text given, the field is cleared.
                case "type": return Use<InputField>(a, f => f.text = a.Length > 2 ? a[2].Trim() : "");
                case "show": return Show();
                case "quit": Application.Quit(); return "";
            }
            return "Unknown command: " + a[0] + "\n";
        }
        catch (Exception e)
        {
            // Any exception, including one thrown by game code during a step, becomes a one-line
            // message and the loop goes on.
            return "Error in '" + line.Trim() + "': " + e.Message + "\n";
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// At most two decimals, with trailing zeros dropped: 2f gives "2" and 3.14159f gives "3.14".
    /// </summary>
    static string N(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

    static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.quit; i++) Engine.Step();
    }

    // Down for n frames, then up for one, so GetKeyDown fires on the first and GetKeyUp after.
    static void Hold(string key, int n)
    {
        key = key.ToLowerInvariant();
        // Keys are lowercased, so "Space" and "space" hold the same key.
        Input.keys.Add(key);
        Frames(n);
        Input.keys.Remove(key);
        Engine.Step();
    }

    static string Use<T>(string[] a, Action<T> act) where T : Component
    {
        // Takes the first object in Engine.objects order that is active, matches the name
        // case-insensitively and has a T. An inactive object or one without T does not hide a
        // later match.
        T c = Engine.objects.Where(o => o != null && o.activeInHierarchy && string.Equals(o.name, a[1], StringComparison.OrdinalIgnoreCase))
            .Select(o => o.GetComponent<T>()).FirstOrDefault(x => x != null);
        if (c == null) return "No active " + typeof(T).Name + " named " + a[1] + "\n";
        act(c);
        Engine.Step();
        return "";
    }

    // As a ToggleGroup: the others under the same parent go off first. A disabled toggle takes no click.
    static void Switch(Toggle t)
    {
        if (!t.enabled) return;
        // The matches are copied to a list first, so Engine.objects is not enumerated while toggle
        // listeners run.
        foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == t.transform.parent).ToList())
        {
            Toggle other = o.GetComponent<Toggle>();
            if (other != null && other != t) other.isOn = false;
        }
        t.isOn = true;
    }

    static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("Scene " + SceneManager.GetActiveScene().name + ", timeScale " + N(Time.timeScale));
        foreach (GameObject o in Engine.objects.ToList())
        {
            if (o == null || !o.activeInHierarchy) continue;
            Vector3 p = o.transform.position;
            s.Append(o.name + " (" + N(p.x) + ", " + N(p.y) + ", " + N(p.z) + ")");
            // The first of Text, TextMeshProUGUI and InputField that exists wins. An empty Text
            // still wins, because ?? only skips null.
            string shown = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMeshProUGUI>()?.text ?? o.GetComponent<InputField>()?.text;
            if (!string.IsNullOrEmpty(shown)) s.Append(" \"" + shown.Replace("\n", "\\n") + "\"");
            Renderer r = o.GetComponent<Renderer>();
            Image image = o.GetComponent<Image>();
            Button button = o.GetComponent<Button>();
            // Only one colour is printed. The renderer's material comes first, then an Image (with
            // its fill when below 1), then a button's normal colour when it is not fully
            // transparent.
            if (r != null && r.material != null) s.Append(" " + C(r.material.color));
            else if (image != null) s.Append(" " + C(image.color) + (image.fillAmount < 1f ? " fill " + N(image.fillAmount) : ""));
            else if (button != null && button.colors.normalColor.a > 0f) s.Append(" " + C(button.colors.normalColor));
            Toggle toggle = o.GetComponent<Toggle>();
            if (toggle != null) s.Append(toggle.isOn ? " [on]" : " [off]");
            // A missing component gives null, which is not equal to false, so only a disabled
            // component that exists adds " disabled".
            if (toggle?.enabled == false || image?.enabled == false || o.GetComponent<Canvas>()?.enabled == false) s.Append(" disabled");
            if (o.GetComponent<Slider>() is Slider slider) s.Append(" value " + N(slider.value));
            s.AppendLine();
        }
        return s.ToString();
    }

    /// <summary>
    /// Pure red prints as "RGBA(1, 0, 0, 1)".
    /// </summary>
    static string C(Color c) => "RGBA(" + N(c.r) + ", " + N(c.g) + ", " + N(c.b) + ", " + N(c.a) + ")";
}
