// The start: registers the scenes, loads the first one and plays host events read from standard input.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The unread remainder of the current input line. Next consumes tokens from its front, and the
    /// send and type commands take whatever is left as one raw argument.
    /// </summary>
    static string rest;

    /// <summary>
    /// Returns the next token and advances rest, or returns null once only whitespace remains. For
    /// rest = "\"My Diary\" x", the token is My Diary and rest becomes " x". For "wait 1.5", the
    /// token is wait and rest becomes "1.5". An unclosed quote runs to the end of the line.
    /// </summary>
    static string Next()
    {
        rest = rest.TrimStart();
        if (rest.Length == 0) return null;
        int end = rest[0] == '"' ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
        if (end < 0) end = rest.Length;
        string token = rest.Substring(rest[0] == '"' ? 1 : 0, end - (rest[0] == '"' ? 1 : 0));
        // Skips the delimiter itself, which is either the space or the closing quote.
        rest = end < rest.Length ? rest.Substring(end + 1) : string.Empty;
        return token;
    }

    /// <summary>
    /// The host's lookup is tried first, and GameObject.Find is used only when it yields null.
    /// </summary>
    static GameObject Obj(string path) { return EngineHost.Find(path) ?? GameObject.Find(path); }
    /// <summary>
    /// Parses with the invariant culture, so "1.5" reads the same under any locale. A missing or
    /// malformed number throws, and Main reports that as a failed command.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Main()
    {
        // Scenes must be registered before Load can resolve a scene name.
        Scenes.RegisterAll();
        EngineHost.Load("Intro");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            rest = line;
            string command = Next();
            // Quit is handled before Run so that the loop ends without running another frame.
            if (command == "quit") { EngineHost.Quit(); break; }
            // Any exception from a command is printed with a "host:" prefix, and the loop goes on
            // to the next line.
            try { Run(command); }
            catch (Exception e) { Console.WriteLine("host: " + command + ": " + e.Message); }
            // Exactly one frame advances per input line, whether the command succeeded, failed or
            // was unknown.
            EngineHost.Frame();
        }
    }

    static void Run(string command)
    {
        switch (command)
        {
            case "wait": EngineHost.Play(Num(Next())); break;
            case "load": EngineHost.Load(Next()); break;
            case "send":
                // The target and method are single tokens, but the argument is the unparsed rest
                // of the line. So "send Canvas SlotsBought 3" sends method SlotsBought with
                // argument "3" to Canvas.
                string target = Next(), method = Next(), argument = rest;
                // A click invokes the Button's onClick listeners directly instead of sending a
                // message.
                if (method == "click") Obj(target).GetComponent<Button>().onClick.Invoke();
                else EngineHost.SendMessage(target, method, argument);
                break;
            // The whole remainder, spaces included, becomes the field's text.
            case "type": Obj(Next()).GetComponent<InputField>().text = rest; break;
            case "move":
                Transform moved = Obj(Next()).transform;
                // Arguments are evaluated left to right, so the first number is x and the second
                // is y. The z value is kept.
                moved.position = new Vector3(Num(Next()), Num(Next()), moved.position.z);
                break;
            case "pause": EngineHost.Pause(true); break;
            case "resume": EngineHost.Pause(false); break;
            case "back": EngineHost.PressBack(); break;
            case "show": Show(Next()); break;
            case "gizmos":
                EngineHost.DrawGizmos();
                foreach (var icon in Gizmos.drawnIcons) Console.WriteLine("gizmo " + icon.name + " at " + icon.center);
                break;
            // A blank line yields a null command, which is ignored.
            case null: break;
            default: Console.WriteLine("host: unknown command " + command); break;
        }
    }

    /// <summary>
    /// Prints one line for the object. Each component's details are appended only when that
    /// component is present, and a missing sprite or texture prints as none.
    /// </summary>
    static void Show(string path)
    {
        GameObject g = Obj(path);
        if (g == null) { Console.WriteLine("show " + path + ": not found"); return; }
        string s = "show " + path + ": active=" + g.activeSelf + " at=" + g.transform.localPosition;
        if (g.GetComponent<Text>() is Text t) s += " text=\"" + t.text + "\"";
        if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) s += " text=\"" + tmp.text + "\"";
        if (g.GetComponent<InputField>() is InputField f) s += " input=\"" + f.text + "\"";
        if (g.GetComponent<Image>() is Image i) s += " sprite=" + (i.sprite ? i.sprite.name : "none") + " color=" + i.color;
        if (g.GetComponent<RawImage>() is RawImage r) s += " texture=" + (r.texture ? r.texture.name : "none");
        if (g.GetComponent<Animator>() is Animator a) s += " state=" + a.state;
        Console.WriteLine(s);
    }
}
