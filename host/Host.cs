/*
 * The start: plays the Unity player's part. It builds the scenes, runs the frame loop at 30 frames
 * a second, takes commands one a line and prints the screen as text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Host
{
    /// <summary>Frames at 30 a second of real time; tests run them at once.</summary>
    public bool realtime = true;
    /// <summary>
    /// The moment the next frame is due in real time; each frame moves it on by Time.deltaTime, so
    /// sleeps keep an even pace instead of drifting by the time the frames themselves take.
    /// </summary>
    DateTime next = DateTime.Now;

    /// <summary>
    /// The order matters: persistentDataPath is set and created before anything reads PlayerPrefs,
    /// whose file lives there, and Scenes.Register must run before LoadScene(0), which builds
    /// MainScene.
    /// </summary>
    public Host(string data)
    {
        Application.persistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.quitting = false;
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    public static int Main(string[] args)
    {
        string data = "data";
        TextReader input = Console.In;
        // "--data dir" picks the data folder; any other argument is a file of commands read
        // instead of standard input.
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--data") data = args[++i];
            else input = new StreamReader(args[i]);
        var host = new Host(data);
        // Stops at the end of input, or once Run returns false after quit or after the app starts
        // quitting.
        for (string line; (line = input.ReadLine()) != null && host.Run(line, Console.Out);) { }
        return 0;
    }

    /// <summary>Runs commands and gives what they print.</summary>
    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var c in commands)
            if (!Run(c, output)) break;
        return output.ToString();
    }

    /// <summary>Runs one command; false once the app has ended.</summary>
    public bool Run(string line, TextWriter output)
    {
        // The count of 3 keeps everything after the second word in one piece: "type search hello
        // world" gives the command, the object path and "hello world" as the text.
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : "";
        try
        {
        switch (words[0])
        {
            case "frames": Frames(int.Parse(arg)); break;
            // Seconds become frames at 30 a second: "wait 1.5" runs 45 frames.
            case "wait": Frames((int)Math.Round(Number(arg) * 30)); break;
            // The listeners run at once, then one frame lets scripts react in Update.
            case "click": Find(arg).GetComponent<Button>().onClick.Invoke(); Frames(1); break;
            case "type":
                Find(arg).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                TouchScreenKeyboard.typed = true;
                Frames(1);
                break;
            case "drag":
                var bar = Find(arg);
                // Throws for a bar that Scenes never registered with Drag; the catch below prints
                // the message.
                var handlers = Scenes.drags[bar];
                // Same order as a real drag: begin handler, new value, a frame while held, then
                // the end handler and a frame after release.
                handlers.begin();
                float value = Number(words[2]);
                if (bar.GetComponent<Slider>() != null) bar.GetComponent<Slider>().value = value;
                else bar.GetComponent<Scrollbar>().value = value;
                Frames(1);
                handlers.end();
                Frames(1);
                break;
            case "hold":
            case "swipe":
                // At least two frames, so every gesture has a Began and an Ended touch: "swipe
                // 0.5" gives 15 frames (Began, 13 Moved, Ended) with x rising 20 per frame; hold
                // keeps x at 0 and sends Stationary.
                int frames = Math.Max(2, (int)Math.Round(Number(arg) * 30));
                for (int i = 0; i < frames; i++)
                {
                    var phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : words[0] == "swipe" ? TouchPhase.Moved : TouchPhase.Stationary;
                    // Cleared each frame so scripts see exactly one touch.
                    Input.touches.Clear();
                    Input.touches.Add(new Touch { phase = phase, position = new Vector2(words[0] == "swipe" ? i * 20 : 0, 0) });
                    Frames(1);
                }
                // Leaves no touch behind for later frames.
                Input.touches.Clear();
                break;
            case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(arg)); Frames(1); break;
            case "mic":
                Microphone.plugged.Clear();
                // "mic on" plugs in one device and anything else leaves none; DetectHeadset sees
                // this through Microphone.devices.
                if (arg == "on") Microphone.plugged.Add("Headset microphone");
                break;
            case "net":
                // Anything but "on" makes the network unreachable.
                Application.internetReachability = arg == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "screen": output.Write(Screen()); break;
            case "quit": return false;
            default: output.WriteLine("unknown command: " + words[0]); break;
        }
        }
        catch (Exception e) { output.WriteLine(line + ": " + e.Message); }
        return !Application.quitting;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public void Frames(int n)
    {
        for (int i = 0; i < n && !Application.quitting; i++)
        {
            if (realtime)
            {
                // When frames run late, the schedule restarts from now rather than running extra
                // frames to catch up.
                next = next.AddSeconds(Time.deltaTime);
                var wait = next - DateTime.Now;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
                else next = DateTime.Now;
            }
            Engine.Frame();
        }
    }

    /// <summary>An active object: a name as GameObject.Find takes it, then /index or /childname.</summary>
    public static GameObject Find(string path)
    {
        // "selectlist/2" is the third child of selectlist and "filemanager/back" is its child
        // named back; a missing child throws before the check below.
        var parts = path.Split('/');
        var go = GameObject.Find(parts[0]);
        foreach (var part in parts.Skip(1))
            go = (int.TryParse(part, out int i) ? go.transform.GetChild(i) : go.transform.Find(part)).gameObject;
        if (go == null || !go.activeInHierarchy) throw new ArgumentException("no active object " + path);
        return go;
    }

    /// <summary>The scene's name, then each active object indented by its depth, with what it shows.</summary>
    public static string Screen()
    {
        var text = new StringBuilder(SceneManager.GetActiveScene().name + "\n");
        // Starts from every object with no parent; Print then shows only those children that are
        // active themselves.
        foreach (var root in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(o => o.transform.parent == null))
            Print(root, 0, text);
        return text.ToString();
    }

    static void Print(GameObject go, int depth, StringBuilder text)
    {
        text.Append(new string(' ', depth * 2)).Append(go.name);
        var t = go.GetComponent<Text>();
        if (t != null) text.Append(" \"").Append(t.text).Append('"');
        var image = go.GetComponent<Image>();
        // An image shows its sprite's name, empty when it has none, and its colour converted to
        // Color32.
        if (image != null) text.Append(" [").Append(image.sprite?.name).Append(' ').Append((Color32)image.color).Append(']');
        var raw = go.GetComponent<RawImage>();
        if (raw != null) text.Append(" <").Append(raw.texture?.name).Append('>');
        var slider = go.GetComponent<Slider>();
        if (slider != null) text.Append(" =").Append(slider.value.ToString(CultureInfo.InvariantCulture));
        var bar = go.GetComponent<Scrollbar>();
        if (bar != null) text.Append(" =").Append(bar.value.ToString(CultureInfo.InvariantCulture));
        text.Append('\n');
        // Counts every active child but prints only the first 20: with 25 active children, 20 are
        // listed, followed by "... 5 more".
        int shown = 0;
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf && ++shown <= 20) Print(child.gameObject, depth + 1, text);
        if (shown > 20) text.Append(new string(' ', depth * 2 + 2)).Append("... ").Append(shown - 20).Append(" more\n");
    }
}
