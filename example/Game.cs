using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part: registers the four scenes, loads the first, and turns each typed command into
/// frames, taps, keys and app switches. Every command returns what the player then sees: the log
/// lines it raised and the screen.
/// </summary>
public static class Game
{
    static readonly StringBuilder logs = new StringBuilder ();
    static int loadFrame = -1;

    public static string DefaultDataPath =>
        Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "com.zalrefen.lancejoust");

    public static bool Quit => EngineHost.QuitRequested;

    /// <summary>
    /// Starts the game as the app identifier with its stored data (PlayerPrefs.txt) in dataPath;
    /// an empty or missing folder is a first start. The working folder is the promo server's, whose
    /// lists name their thumbnails relative to it.
    /// </summary>
    public static string Boot (string dataPath, string identifier = "com.zalrefen.lancejoust")
    {
        EngineHost.Reset (Path.GetFullPath (dataPath));
        Directory.SetCurrentDirectory (Parts.ServerFolder);
        EngineHost.Identifier = identifier;
        Application.logMessageReceived += (text, stack, type) =>
            logs.Append ("log: ").AppendLine (type == LogType.Log ? text : type + ": " + text);
        Register ("PrivacyPolicy", PrivacyPolicyScene.Build);
        Register ("GamePlay", GamePlayScene.Build);
        Register ("Sample", SampleScene.Build);
        Register ("SkyDemo", SkyDemoScene.Build);
        SceneManager.LoadScene (0);
        EngineHost.Frame ();
        return Screen ();
    }

    static void Register (string name, Action build)
    {
        EngineHost.RegisterScene (name, () => {
            loadFrame = Time.frameCount;
            build ();
        });
    }

    /// <summary>
    /// A scene loaded at the end of the last frame shows once its Start has run, a frame later.
    /// </summary>
    static string Screen ()
    {
        if (loadFrame == Time.frameCount && !Quit)
            EngineHost.Frame ();
        return View.Show (logs);
    }

    public static string Execute (string line)
    {
        string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        try
        {
            switch (words[0])
            {
            case "wait":
                EngineHost.Run (float.Parse (words[1], CultureInfo.InvariantCulture));
                break;
            case "press":
                Press (words[1], words[2], words.Skip (3).ToArray ());
                break;
            case "scene":
                SceneManager.LoadScene (words[1]);
                EngineHost.Frame ();
                break;
            case "key":
                EngineHost.PressKey (Enum.Parse<KeyCode> (words[1], true));
                EngineHost.Frame ();
                break;
            case "background":
                EngineHost.SetBackground (true);
                break;
            case "foreground":
                EngineHost.SetBackground (false);
                EngineHost.Frame ();
                break;
            case "log":
                return string.Concat (EngineHost.GuiLabels.Select (label => "overlay: " + label + "\n"));
            case "quit":
                Application.Quit ();
                return "";
            default:
                return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is MissingMethodException)
        {
            logs.AppendLine ("error: " + (e is IndexOutOfRangeException ? "missing argument" : e.Message));
        }
        return Screen ();
    }

    /// <summary>
    /// A tap on a button: calls the named public method of a component on the named object, then
    /// runs a frame. The last words fill a trailing text parameter.
    /// </summary>
    static void Press (string objectName, string method, string[] args)
    {
        GameObject target = Find (objectName) ?? throw new ArgumentException ("no object " + objectName);
        foreach (Component component in target.GetComponents<Component> ())
            foreach (MethodInfo m in component.GetType ().GetMethods ())
            {
                ParameterInfo[] ps = m.GetParameters ();
                string[] given = args;
                if (ps.Length > 0 && ps[^1].ParameterType == typeof (string) && args.Length > ps.Length)
                    given = args.Take (ps.Length - 1).Append (string.Join (" ", args.Skip (ps.Length - 1))).ToArray ();
                if (m.Name != method && m.Name != "set_" + method || ps.Length != given.Length)
                    continue;
                object[] values = ps.Select ((p, i) => Value (given[i], p.ParameterType)).ToArray ();
                try
                {
                    m.Invoke (component, values);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException (e.InnerException);
                }
                EngineHost.Frame ();
                return;
            }
        throw new MissingMethodException ("no method " + method + " with " + args.Length + " argument(s) on " + objectName);
    }

    static object Value (string word, Type type)
    {
        if (type == typeof (string))
            return word;
        if (type == typeof (GameObject))
            return Find (word) ?? throw new ArgumentException ("no object " + word);
        if (typeof (Component).IsAssignableFrom (type))
            return Find (word)?.GetComponents<Component> ().FirstOrDefault (type.IsInstanceOfType) ?? throw new ArgumentException ("no " + type.Name + " on " + word);
        if (type.IsEnum)
            return Enum.Parse (type, word, true);
        return Convert.ChangeType (word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The live object of that name, active ones first, the newest of them.
    /// </summary>
    public static GameObject Find (string name)
    {
        return EngineHost.Objects.Where (g => g.name == name).OrderBy (g => g.activeInHierarchy).LastOrDefault ();
    }
}
