using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// Runs the host (example/) in a process of its own, so each run starts from a fresh app state: its
// own persistent data folder, pointed at one stub content server shared by the whole test run.
// Run again on the same AppRun for a "next start" on the same data. Below: the helpers the tests share.
public sealed class AppRun
{
    static MediaServer.Server server;

    public static MediaServer.Server Server
    {
        get
        {
            if (server == null)
            {
                server = MediaServer.Server.Start();
                AppDomain.CurrentDomain.ProcessExit += (o, e) => server.Dispose();
            }
            return server;
        }
    }

    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "vr-run-" + Guid.NewGuid().ToString("N"));
    // Extra settings for the host, e.g. VR_LOCAL_VIDEOS.
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
    // What the host wrote to stderr in the last run (script logs).
    public string Log = "";

    public AppRun()
    {
        Directory.CreateDirectory(DataDir);
    }

    // Starts the host in the scene ("scene code": a player scene started with the code of its movie).
    public Process Start(string scene)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardInputEncoding = new UTF8Encoding(false),
            StandardOutputEncoding = Encoding.UTF8,
            UseShellExecute = false,
        };
        psi.ArgumentList.Add(typeof(Scenes).Assembly.Location);
        foreach (string arg in scene.Split(' ')) psi.ArgumentList.Add(arg);
        psi.Environment["VR_DATA_PATH"] = DataDir;
        psi.Environment["VR_MEDIA_HOST"] = Server.ContentUrl;
        foreach (KeyValuePair<string, string> e in Env) psi.Environment[e.Key] = e.Value;
        return Process.Start(psi);
    }

    // Starts the host in the scene, feeds the commands and "quit", returns what it printed.
    public string Run(string scene, params string[] commands)
    {
        using (Process p = Start(scene))
        {
            Task<string> output = p.StandardOutput.ReadToEndAsync();
            Task<string> errors = p.StandardError.ReadToEndAsync();
            foreach (string command in commands) p.StandardInput.WriteLine(command);
            p.StandardInput.WriteLine("quit");
            p.StandardInput.Close();
            if (!p.WaitForExit(60000))
            {
                p.Kill(true);
                throw new TimeoutException("host still running after 60 s:\n" + output.Result);
            }
            Log = errors.Result;
            return output.Result;
        }
    }

    // The Java side's log of this data folder (RecordLog lines and requests).
    public string JavaLog()
    {
        string path = Path.Combine(DataDir, "java.log");
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    // Empty video files in a folder that the Java side lists as the phone's local videos.
    public string LocalVideos(params string[] files)
    {
        string dir = Path.Combine(DataDir, "videos");
        Directory.CreateDirectory(dir);
        foreach (string f in files) File.WriteAllText(Path.Combine(dir, f), "");
        Env["VR_LOCAL_VIDEOS"] = dir;
        return dir;
    }

    // What the host printed for each command: [0] the start, [i] the i-th command.
    public static string[] Steps(string output)
    {
        Assert.DoesNotContain("error", output);
        return Regex.Split(output, "\r?\n> ");
    }

    // What the n-th run of the command printed.
    public static string After(string output, string command, int nth = 1)
    {
        string[] parts = output.Split("> " + command + "\n");
        Assert.True(parts.Length > nth, "no " + command + " #" + nth + " in\n" + output);
        return parts[nth].Split("\n> ")[0];
    }

    public static string[] Titles(string shown)
    {
        return Regex.Matches(shown, "Title \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
    }

    // A fresh persistent data folder for scripts run in the test's own process.
    public static string UseTempData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "vr-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        UnityEngine.Application.persistentDataPath = dir;
        return dir;
    }
}
