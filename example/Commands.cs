/*
 * Parses one text command per call and replays it as user input against the scene objects. Run
 * splits the line into words and picks a command by the first word. It finds the target either as
 * an active object by name (Active) or as a list entry by its label text (Entry). Event-style
 * commands go through Event, which passes the action to Engine.Invoke and then runs one
 * Engine.Frame, so their effects are in place before the next command. Input commands only set
 * Input state and run no frame. Problems go to standard error, while show writes to the given
 * output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A user's input, one command a line, handed to the scripts the way the engine hands it in.
/// Events (call, click, type, point) are followed by one frame; key, hold, mouse and axis set the
/// input of the next frames; frames runs frames; show prints what an object shows.
/// </summary>
public static class Commands
{
    public static void Run(string line, TextWriter output)
    {
        // Words come from Split, so a quoted argument such as "List Entry" stays one word. A line
        // that is empty after trimming, or whose first word begins with #, is skipped.
        List<string> words = Split(line);
        if (words.Count == 0 || words[0].StartsWith("#")) return;
        // Missing words read as null instead of throwing. For example, "call Menu Open" gives
        // Word(3) == null, which Call treats as a call with no argument.
        string Word(int n) => n < words.Count ? words[n] : null;
        switch (words[0])
        {
            case "call":
                Event(Active(Word(1)), target => Call(target, Word(2), Word(3)));
                break;
            case "click":
                Event(Entry(Word(1)), target => Call(target, Word(2), Word(3)));
                break;
            case "type":
                // Everything after the object name is rejoined with single spaces, so "type Field
                // hello world" sets "hello world". Runs of spaces inside quotes survive because
                // Split kept them in one word.
                string text = string.Join(" ", words.Skip(2));
                Event(Active(Word(1)), target => target.GetComponent<InputField>().text = text);
                break;
            case "point":
                // An active object with that name is tried first, and the text is taken as a list
                // entry label only when no such object exists.
                Event(Active(Word(1)) ?? Entry(Word(1)), target => Point(target, Word(2)));
                break;
            case "key":
                KeyCode key = Key(Word(1));
                // A name that neither the KeyCode enum nor Input.KeyFromName knows yields
                // KeyCode.None, and it is pressed as a named button instead.
                if (key == KeyCode.None) Input.PressButton(Word(1)); else Input.PressKey(key);
                break;
            case "hold":
                // The second word is the number of frames the key stays down.
                Input.PressKey(Key(Word(1)), int.Parse(Word(2)));
                break;
            case "mouse":
                Input.SetMousePosition(Number(Word(1)), Number(Word(2)));
                break;
            case "axis":
                Input.SetAxis(Word(1), Number(Word(2)));
                break;
            case "frames":
                // Runs up to the given count of frames and stops early once a frame requests quit.
                // Zero or a negative count runs none.
                for (int i = int.Parse(Word(1)); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
                break;
            case "show":
                GameObject shown = Active(Word(1));
                if (shown != null) Show(shown, output);
                break;
            default:
                Console.Error.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            // A quote toggles quoting and starts a word even if nothing follows, so "" yields an
            // empty word. The quote characters themselves are dropped, and an unclosed quote keeps
            // the rest of the line in one word.
            if (c == '"') { quoted = !quoted; word ??= new StringBuilder(); }
            else if (c == ' ' && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
            else (word ??= new StringBuilder()).Append(c);
        }
        if (word != null) words.Add(word.ToString());
        return words;
    }

    /// <summary>
    /// Parses with the invariant culture, so 0.5 reads the same under any locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Enum names match case-insensitively, so "space" and "Space" both work. Other names go to
    /// Input.KeyFromName.
    /// </summary>
    static KeyCode Key(string name) => Enum.TryParse(name, true, out KeyCode key) ? key : Input.KeyFromName(name);

    static GameObject Active(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null) Console.Error.WriteLine("No active object named " + name);
        return found;
    }

    /// <summary>The active list entry whose label reads the given text.</summary>
    static GameObject Entry(string label)
    {
        // Matches the list entry layout built in Scenes: the entry's first child (Button) must
        // have a second child (Label) whose Text equals the label. Prefabs under the inactive
        // holder fail activeInHierarchy, and only the first match in Engine.AllObjects order is
        // used.
        GameObject found = Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.transform.childCount > 0
            && g.transform.GetChild(0).childCount > 1 && g.transform.GetChild(0).GetChild(1).GetComponent<Text>()?.text == label);
        if (found == null) Console.Error.WriteLine("No active entry labelled " + label);
        return found;
    }

    static void Event(GameObject target, Action<GameObject> action)
    {
        if (target == null) return;
        // The action runs through the engine, then one frame follows, so the handler's work is
        // done before the next command.
        Engine.Invoke(() => action(target));
        Engine.Frame();
    }

    /// <summary>A click: the first component of the object with that public method.</summary>
    static void Call(GameObject target, string method, string arg)
    {
        // Components are tried in GetComponents order. The first one with a public, non-generic
        // instance method of that name is used. The method must take no parameters when no
        // argument is given, or exactly one parameter when an argument is given. Only that method
        // is invoked.
        foreach (Component component in target.GetComponents<Component>())
        {
            MethodInfo m = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && !x.ContainsGenericParameters && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            object[] args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            m.Invoke(component, args);
            return;
        }
        Console.Error.WriteLine($"{target.name} has no public method {method}");
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(arg);
        if (type == typeof(bool)) return bool.Parse(arg);
        // A GameObject argument is looked up among active objects first, then by exact name among
        // all objects, which also reaches inactive ones. Any other parameter type receives the raw
        // string.
        if (type == typeof(GameObject))
            return GameObject.Find(arg) ?? Engine.AllObjects().FirstOrDefault(g => g.name == arg) ?? throw new ArgumentException("No object named " + arg);
        return arg;
    }

    static void Point(GameObject target, string kind)
    {
        // A fresh PointerEventData is passed on with no position or button set. Every component
        // implementing the handler for the kind receives it. A kind other than enter, exit, down
        // or up reaches none.
        PointerEventData data = new PointerEventData();
        foreach (Component c in target.GetComponents<Component>())
        {
            if (kind == "enter" && c is IPointerEnterHandler enter) enter.OnPointerEnter(data);
            if (kind == "exit" && c is IPointerExitHandler exit) exit.OnPointerExit(data);
            if (kind == "down" && c is IPointerDownHandler down) down.OnPointerDown(data);
            if (kind == "up" && c is IPointerUpHandler up) up.OnPointerUp(data);
        }
    }

    /// <summary>The object's place and scale, then its active objects as a tree, with what each shows.</summary>
    public static void Show(GameObject shown, TextWriter output)
    {
        Vector3 scale = shown.transform.localScale;
        // The scale is printed only when it differs from exactly (1,1,1), for example the 0.001
        // scale of the sample world space.
        output.WriteLine($"{shown.name} at {shown.transform.position}" + (scale == Vector3.one ? "" : $" scale {scale}"));
        void Write(GameObject g, string indent)
        {
            StringBuilder line = new StringBuilder(indent + g.name);
            string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text;
            // Lines after the first in a multi-line text get the row's indent plus two spaces, so
            // they stay under their object.
            if (text != null) line.Append(": " + text.Replace("\n", "\n" + indent + "  "));
            InputField field = g.GetComponent<InputField>();
            if (field != null) line.Append(" [" + field.text + "]");
            Selectable selectable = g.GetComponent<Selectable>();
            if (selectable != null && !selectable.interactable) line.Append(" (not usable)");
            Camera camera = g.GetComponent<Camera>();
            if (camera != null) line.Append(" background " + camera.backgroundColor);
            output.WriteLine(line);
            // Only children active in themselves are printed, each one level deeper with its own
            // subtree. The starting object is printed whatever its state.
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) Write(child.gameObject, indent + "  ");
        }
        Write(shown, "  ");
    }
}
