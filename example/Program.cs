// The host: does the Unity player's part for the scripts (scenes, frames) and stands in for the
// headset. Starts the stub servers unless VR_MEDIA_HOST is set, loads the scene given (default
// "Main"), then reads commands from stdin, one a line, and prints what each did.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float Step = 0.1f;
    static string scene = "";
    static int errors, urls;

    public static int Main(string[] args)
    {
        MediaServer.Server server = null;
        // Before any script class is touched: SystemConfig reads the host when it initializes.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VR_MEDIA_HOST")))
        {
            server = MediaServer.Server.Start();
            Environment.SetEnvironmentVariable("VR_MEDIA_HOST", server.ContentUrl);
            Console.WriteLine("content server " + server.ContentUrl);
        }
        try
        {
            if (args.Length > 1) SetMovie(args[1]);
            Run(args.Length > 0 ? args[0] : "Main");
        }
        finally
        {
            if (server != null) server.Dispose();
        }
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static void Run(string first)
    {
        SceneManager.RegisterBuilder(Scenes.Build);
        SceneManager.LoadScene(first);
        Frames(20);
        if (Report()) return;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                Console.WriteLine("bye");
                return;
            }
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Frames(3);
            if (Report()) return;
        }
    }

    // A player scene started directly plays the movie of this code: the item the content server's
    // lookup by code gives (read as the history loader reads it), else the local file of that name
    // as the local tab holds it.
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void SetMovie(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("codes", code);
        JsonData items = JsonMapper.ToObject(new WWW(SystemConfig.PlayHistoryURL, form).text)["body"]["categorysItems"];
        if (items.Count > 0)
        {
            CurrentMovie.getInstance().CurrentMv = JsonUtils.jsonToMovieVo(items[0], "");
            return;
        }
        JsonData files = JsonMapper.ToObject(CommuInterface.getLocalData(0));
        for (int i = 0; i < files.Count; i++)
        {
            MovieVo mv = JsonUtils.jsonToLocalMovieVo(files[i], SystemConfig.BDBFCode);
            if (mv.code != code) continue;
            GlobalMediaInfo.getInstance().CurrentTabId = SystemConfig.BDBFCode;
            GlobalMediaInfo.getInstance().GetTabInfo(SystemConfig.BDBFCode).data.Add(mv);
            CurrentMovie.getInstance().CurrentMv = mv;
            return;
        }
        Console.WriteLine("error: no movie " + code);
    }

    static void Do(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "look":
                Show.Find(arg).SendMessage("OnTarget");
                Console.WriteLine("looking at " + arg);
                break;
            case "away":
                Show.Find(arg).SendMessage("OutTarget");
                Console.WriteLine("looked away from " + arg);
                break;
            case "gaze":
                Gaze(arg);
                break;
            case "wait":
                // In step with a real clock: some scripts time themselves with a Stopwatch.
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Step); i > 0; i--)
                {
                    Engine.Frame(Step);
                    System.Threading.Thread.Sleep(100);
                }
                Console.WriteLine("waited " + arg + " s");
                break;
            case "show":
                Show.Print(arg);
                break;
            case "net":
                Application.internetReachability = arg == "none" ? NetworkReachability.NotReachable
                    : arg == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork
                    : arg == "wifi" ? NetworkReachability.ReachableViaLocalAreaNetwork
                    : throw new ArgumentException("net none|carrier|wifi");
                Console.WriteLine("network " + Application.internetReachability);
                break;
            case "hit":
                Transform bar = Show.Find(arg).transform;
                float x = float.Parse(w[2], CultureInfo.InvariantCulture);
                Physics.SetGazeHit(bar, bar.position + new Vector3(x, 0, 0));
                Console.WriteLine("gaze point on " + arg + " at x " + w[2]);
                break;
            case "click":
                GUI.QueueClick(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                Console.WriteLine("touch at " + w[1] + " " + w[2]);
                break;
            case "call":
                // A scene event (a button's click list): shows the object and calls the method on its scripts.
                GameObject target = Show.Find(arg);
                target.SetActive(true);
                // Or a static method of a script on it, as other code calls it (LockAngle.absUnlockScreen).
                MethodInfo st = null;
                foreach (MonoBehaviour c in target.GetComponentsInChildren<MonoBehaviour>(true))
                    if (c.gameObject == target && st == null) st = c.GetType().GetMethod(w[2], BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                if (st != null) st.Invoke(null, null);
                else target.SendMessage(w[2]);
                Console.WriteLine("called " + w[2] + " on " + arg);
                break;
            case "turn":
                Turn(float.Parse(arg, CultureInfo.InvariantCulture), w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : 0);
                break;
            case "pose":
                // The rest of the line: "VRCameraMain 1" has a space.
                string path = line.Substring(4).Trim();
                Transform t = Show.Find(path).transform;
                Console.WriteLine(path + " at " + t.position + " turned " + t.rotation.eulerAngles + " scale " + t.localScale);
                break;
            case "scene":
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                break;
            case "pause":
                // The app going to the background and back (OnApplicationPause).
                Engine.Pause(arg == "on" ? true : arg == "off" ? false : throw new ArgumentException("pause on|off"));
                Console.WriteLine(arg == "on" ? "app paused" : "app resumed");
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                Console.WriteLine("key " + arg + " pressed");
                break;
            default:
                throw new ArgumentException("unknown command " + w[0] + " (look, away, gaze, wait, show, net, hit, click, call, turn, pose, scene, pause, key, quit)");
        }
    }

    // The head turns to yaw (left/right) and pitch (up/down) degrees: the headset's sensor turns the
    // tracked head camera; a head whose tracking is off stays as it is.
    static void Turn(float yaw, float pitch)
    {
        foreach (GameObject root in Show.Roots())
            foreach (GvrHead head in root.GetComponentsInChildren<GvrHead>(false))
            {
                if (!head.trackRotation)
                {
                    Console.WriteLine("head not tracked: the view stays");
                    return;
                }
                head.transform.localRotation = new Quaternion { eulerAngles = new Vector3(pitch, yaw, 0) };
                Console.WriteLine("head turned to yaw " + yaw + " pitch " + pitch);
                return;
            }
        Console.WriteLine("no tracked head in this scene");
    }

    // Looks at the object until its dwell has filled the reticle and fired (at most 3 s), then away.
    static void Gaze(string path)
    {
        GameObject go = Show.Find(path);
        go.SendMessage("OnTarget");
        int frames = 0;
        bool fired = false;
        while (frames < 30 && go && Armed(go))
        {
            Engine.Frame(Step);
            frames++;
            fired = !go || !Armed(go);
        }
        if (go) go.SendMessage("OutTarget");
        string time = (frames * Step).ToString("0.0", CultureInfo.InvariantCulture);
        Console.WriteLine(fired ? "gazed at " + path + ": selected after " + time + " s"
            : frames == 0 ? "gazed at " + path + ": nothing to select" : "gazed at " + path + ": not selected in " + time + " s");
    }

    // A SelectedUtil of the object whose dwell is running.
    static bool Armed(GameObject go)
    {
        FieldInfo f = typeof(SelectedUtil).GetField("selected", BindingFlags.Instance | BindingFlags.NonPublic);
        SelectedUtil s = go.GetComponent<SelectedUtil>();
        return s != null && (bool)f.GetValue(s);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame(Step);
    }

    // What happened besides the command: scene changes, script errors, opened URLs, quitting.
    static bool Report()
    {
        for (; errors < Engine.Exceptions.Count; errors++)
        {
            Exception e = Engine.Exceptions[errors];
            Console.WriteLine("script error: " + e.GetType().Name + ": " + e.Message);
        }
        for (; urls < Application.OpenedURLs.Count; urls++)
            Console.WriteLine("opened URL " + Application.OpenedURLs[urls]);
        string now = SceneManager.GetActiveScene().name;
        if (now != scene)
        {
            scene = now;
            Console.WriteLine("scene " + scene);
        }
        if (Application.QuitRequested) Console.WriteLine("app quit");
        return Application.QuitRequested;
    }
}
