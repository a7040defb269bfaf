using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the scenes, runs the frame loop and reads typed commands, one a
/// line, from standard input or from the file given as argument. Each command is followed by one frame.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Start();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit" || line == "exit") break;
            try { Console.Write(Run(line)); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        return 0;
    }

    /// <summary>Starts the game as the engine does: the first scene is the menu.</summary>
    public static void Start()
    {
        Engine.Start(Scenes.Build, "Menu");
    }

    /// <summary>Carries out one command and returns what it shows.</summary>
    public static string Run(string line)
    {
        // Double quotes keep spaces in a word, e.g. a path through the object named "Blockade City".
        MatchCollection matches = Regex.Matches(line, "(?:\"[^\"]*\"|[^\\s\"])+");
        string[] words = new string[matches.Count];
        for (int i = 0; i < words.Length; i++) words[i] = matches[i].Value.Replace("\"", "");
        string shown = string.Empty;
        switch (words[0])
        {
            case "scene":
                Engine.LoadScene(words[1]);
                break;
            case "show":
            case "hide":
                Find(words[1]).SetActive(words[0] == "show");
                break;
            case "call":
                Call(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "print":
                shown = Print(Find(words[1]));
                break;
            case "pref":
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                break;
            case "look":
                Input.FeedDrag(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        Engine.Step();
        return shown;
    }

    public static void Wait(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end - 1e-4f) Engine.Step();
    }

    /// <summary>The object at a path of names from a scene root, active or not.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
        foreach (GameObject root in Engine.Roots)
        {
            if (root.name != parts[0]) continue;
            Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
            if (t != null) return t.gameObject;
        }
        throw new ArgumentException("no object at " + path);
    }

    /// <summary>Sends a method to the object with the argument converted to the receiver's parameter type.</summary>
    static void Call(GameObject go, string method, string arg)
    {
        if (arg == null)
        {
            go.SendMessage(method);
            return;
        }
        object value = arg;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length == 1)
                        value = Convert(arg, m.GetParameters()[0].ParameterType);
        go.SendMessage(method, value);
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(arg);
        return arg;
    }

    /// <summary>The subtree below an object: names, active flags, texts, fills, colours and buttons.</summary>
    public static string Print(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        Print(go.transform, 0, sb);
        return sb.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        if (!t.gameObject.activeSelf) sb.Append(" (inactive)");
        if (t.parent == null) sb.Append(" pos=").Append(t.position);
        Vector3 euler = t.localRotation.eulerAngles;
        if (euler.sqrMagnitude > 0.01f) sb.Append(" rot=").Append(euler);
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c is Text text) sb.Append(" text=\"").Append(text.text).Append('"');
            else if (c is Image image) sb.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).Append(" color=").Append(image.color).Append(image.sprite != null ? " sprite=" + image.sprite.name : "");
            else if (c is Button button) sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
            else if (c is Settings settings) sb.Append(Summary(settings));
            else if (c is Animator || c is Camera || (c is AudioSource audio && audio.isPlaying)) sb.Append(" [").Append(c.ToString()).Append("]");
        }
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
    }

    static string Summary(Settings settings)
    {
        StringBuilder sb = new StringBuilder(" settings:");
        foreach (FieldInfo f in typeof(Settings).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            if (f.GetValue(settings) is Array a) sb.Append(' ').Append(f.Name).Append('=').Append(a.Length);
        return sb.ToString();
    }
}
