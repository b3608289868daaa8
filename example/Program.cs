// The start: does the Unity player's part. It builds the first scene, registers the scenes the game
// loads, runs frames and reads typed commands, one a line (see README.md).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The data folder sits under the system temp path. Host.Reset and the game server both get
        // it before any scene is registered or loaded.
        string dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-example");
        Host.Reset(dataFolder);
        new GameServer.Server(C.URL_CURRENT, dataFolder).Start();
        // Scenes must be registered before LoadScene can build "Start". StartGame then needs the
        // GameManager object that the Start scene's builder creates, so these three calls keep
        // this order.
        Scenes.Register();
        Host.LoadScene(Scenes.First);
        Scenes.StartGame();

        // Console.ReadLine blocks, so a background reader thread feeds this queue while the main
        // loop keeps stepping frames. When input ends (null), CompleteAdding lets the loop finish,
        // and IsBackground keeps the reader from holding the process open.
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        Host.Run(1f);
        Console.WriteLine("> ready: send <object> <method> [arg] | gui <text> | wait <seconds> | pause | resume | screen | type <object> <text> | quit");
        while (true)
        {
            string line;
            // A zero timeout makes TryTake return at once. Queued lines are all executed before
            // IsCompleted is checked, so piped input ending with "wait 2" still runs that wait
            // before exit.
            if (lines.TryTake(out line, 0))
            {
                if (!Execute(line.Trim()))
                    return 0;
            }
            else if (lines.IsCompleted)
            {
                return 0;
            }
            else
            {
                // With no command waiting, one frame runs every 33 ms, about 30 a second.
                Host.Step();
                Thread.Sleep(33);
            }
        }
    }

    /// <summary>
    /// Returns false only for "quit", which ends Main. Empty lines are dropped without an echo. For
    /// example, "send Player Jump 3" splits once into "send" and the rest, "Player Jump 3".
    /// </summary>
    public static bool Execute(string line)
    {
        if (line.Length == 0)
            return true;
        Console.WriteLine("> " + line);
        string[] parts = line.Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            case "quit":
                return false;
            case "wait":
                float seconds;
                // A missing or unparsable number waits 1 second. Invariant culture makes "0.5"
                // parse the same under any locale.
                Host.Run(float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
                break;
            case "send":
                Send(rest);
                Host.Run(0.5f);
                break;
            case "gui":
                Host.Click(rest);
                // The click is followed by one frame, so ClickedButton can report whether a button
                // with that text took it.
                Host.Step();
                Console.WriteLine(Host.ClickedButton == rest ? "clicked " + rest : "no button " + rest);
                Host.Run(0.5f);
                break;
            case "pause":
                // Pausing steps one frame instead of running time.
                Host.Pause(true);
                Host.Step();
                break;
            case "resume":
                Host.Pause(false);
                Host.Run(0.5f);
                break;
            case "screen":
                Screen();
                break;
            case "type":
                Type(rest);
                break;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
        return true;
    }

    private static void Send(string rest)
    {
        // At most three parts, so an argument keeps its spaces: "Hud Say hello world" gives arg
        // "hello world". RequireReceiver has Unity log an error when no component has the method.
        string[] p = rest.Split(new[] { ' ' }, 3);
        if (p.Length < 2)
        {
            Console.WriteLine("usage: send <object> <method> [arg]");
            return;
        }
        GameObject target = GameObject.Find(p[0]);
        if (target == null)
        {
            Console.WriteLine("no object " + p[0]);
            return;
        }
        if (p.Length > 2)
            target.SendMessage(p[1], Argument(target, p[1], p[2]), SendMessageOptions.RequireReceiver);
        else
            target.SendMessage(p[1], SendMessageOptions.RequireReceiver);
    }

    // The typed argument in the type the receiving method takes (OnSpeedSliderChanged 1: a float).
    private static object Argument(GameObject target, string method, string text)
    {
        // Takes the first method of that name with exactly one parameter, across all of the
        // target's components, public or not. With no match the raw string is passed. Text that
        // doesn't fit the parameter type makes Convert.ChangeType throw.
        MethodInfo m = target.GetComponents<Component>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
        return m == null ? text : Convert.ChangeType(text, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
    }

    // What the phone's keyboard does: the text into the named input field.
    private static void Type(string rest)
    {
        string[] p = rest.Split(new[] { ' ' }, 2);
        GameObject target = GameObject.Find(p[0]);
        UIInput input = target == null ? null : target.GetComponent<UIInput>();
        if (input == null)
        {
            Console.WriteLine("no input " + p[0]);
            return;
        }
        // With only a name, the field is set to empty text.
        input.value = p.Length > 1 ? p[1] : string.Empty;
    }

    private static void Screen()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        // Only active objects without a parent start a tree.
        foreach (GameObject root in Host.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy))
            Print(root, root.name, true);
    }

    private static void Print(GameObject go, string path, bool isRoot)
    {
        if (isRoot)
            Console.WriteLine(path + " [" + string.Join(", ", go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)) + "]");
        UILabel label = go.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text))
            Console.WriteLine(path + ": \"" + label.text.Replace("\n", "\\n") + "\"");
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf)
                Print(child.gameObject, path + "/" + child.name, false);
    }
}
