// The start program: boots the game, then plays the commands of a file (or standard input) and prints what the
// player would see.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the save path and command file from the arguments and boots Host with that save. It then
/// reads one command per line from the file or standard input until the input ends. Each line is
/// echoed, run through Run, then followed by any scene change and any script errors, so the output
/// reads as a transcript. Run maps each command word onto a Host call, a lookup or a printout, and
/// steps Host after each input command. PlayerPrefs are saved once the input runs out.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string save = "save.prefs", file = null;
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i]; else file = args[i];
        Boot.Start(Path.GetFullPath(save));
        TextReader input = file != null ? new StreamReader(file) : Console.In;
        string scene = "";
        for (string line; (line = input.ReadLine()) != null;)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with "#" are skipped before any output.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            if (Host.ActiveScene != scene) Console.WriteLine("[scene " + (scene = Host.ActiveScene) + "]");
            Console.WriteLine("> " + line.Trim());
            // A failing command prints its message and the loop goes on; the inner exception is
            // preferred, so an error from a method called by reflection shows its own message.
            try { Run(w); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
            // After a command changes the scene, the new scene is announced and gets one step.
            if (Host.ActiveScene != scene) { Console.WriteLine("[scene " + (scene = Host.ActiveScene) + "]"); Host.Step(); }
            foreach (Exception e in Host.Errors)
            {
                // Reports the first stack frame whose method comes from the game scripts'
                // assembly, the one that holds Click; when none is found, the type and method
                // print empty.
                var m = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(x => x?.DeclaringType?.Assembly == typeof(Click).Assembly);
                Console.WriteLine("script error: " + e.Message + " in " + m?.DeclaringType + "." + m?.Name);
            }
            Host.Errors.Clear();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same on any system locale.
    /// </summary>
    static float F(string v) { return float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g == null) throw new Exception("no active object " + name);
        return g;
    }

    static void Run(string[] w)
    {
        // For "touch" and one-word commands, arg is the second word or empty; for other commands
        // it is everything after the command rejoined with single spaces, so "press Scroll View"
        // looks up "Scroll View".
        string arg = w[0] == "touch" || w.Length < 2 ? (w.Length > 1 ? w[1] : "") : string.Join(" ", w.Skip(1));
        switch (w[0])
        {
            case "load": Host.LoadScene(arg); break;
            case "wait": Host.Run(F(arg)); break;
            case "tap":
                if (!Host.Tap(Find(arg))) throw new Exception(arg + " takes no tap");
                Host.Step();
                break;
            case "press":
                Button b = Find(arg).GetComponent<Button>();
                if (b == null) throw new Exception(arg + " is not a button");
                if (!Host.Press(b)) throw new Exception(arg + " is not interactable");
                Host.Step();
                break;
            case "touch":
                // "touch Began 100 200 3" gives phase Began at (100, 200) with pressure 3;
                // pressure defaults to 1, and a line with fewer than four words throws, which Main
                // prints.
                Touch t = new Touch { phase = Enum.Parse<TouchPhase>(arg, true), position = new Vector2(F(w[2]), F(w[3])),
                    pressure = w.Length > 4 ? F(w[4]) : 1, maximumPossiblePressure = 6.6666f };
                Host.SetTouches(t);
                Host.Step();
                // An ending touch stays set for one step and is cleared afterwards, so scripts see
                // the Ended or Canceled phase exactly once.
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) Host.SetTouches();
                break;
            case "key":
                KeyCode k = Enum.Parse<KeyCode>(arg, true);
                // Down and up fall on separate steps, so the key is seen as held for one step.
                Host.PressKey(k); Host.Step(); Host.ReleaseKey(k); Host.Step();
                break;
            case "pause": Host.Broadcast("OnApplicationPause", true); Host.Step(); break;
            case "resume": Host.Broadcast("OnApplicationPause", false); Host.Step(); break;
            case "text":
                GameObject g = Find(arg);
                var texts = g.GetComponentsInChildren<Text>().Select(x => x.name + "=" + x.text)
                    .Concat(g.GetComponentsInChildren<TextMesh>().Select(x => x.name + "=" + x.text));
                Console.WriteLine("  " + string.Join(" | ", texts));
                break;
            case "pref":
                string v = PlayerPrefs.GetString(arg);
                // An empty string falls back to the float when it is non-zero, otherwise to the
                // int, so a missing key prints 0.
                if (v == "") v = PlayerPrefs.GetFloat(arg) != 0 ? PlayerPrefs.GetFloat(arg).ToString() : PlayerPrefs.GetInt(arg).ToString();
                Console.WriteLine("  " + arg + " = " + v);
                break;
            case "scene": Console.WriteLine("  " + Host.ActiveScene); break;
            case "sounds":
                Console.WriteLine("  " + string.Join(", ", Host.AudioLog));
                // The log is cleared after printing, so each "sounds" shows only what played since
                // the last one.
                Host.AudioLog.Clear();
                break;
            default: throw new Exception("unknown command " + w[0]);
        }
    }
}
