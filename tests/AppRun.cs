using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

// Runs the host (example/) in a process of its own, so each run starts from a fresh app state: its
// own persistent data folder, pointed at one stub content server shared by the whole test run.
// Run again on the same AppRun for a "next start" on the same data.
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

    // Starts the host in the scene, feeds the commands and "quit", returns what it printed.
    public string Run(string scene, params string[] commands)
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
        // "scene" or "scene code": a player scene started with the code of its movie.
        foreach (string arg in scene.Split(' ')) psi.ArgumentList.Add(arg);
        psi.Environment["VR_DATA_PATH"] = DataDir;
        psi.Environment["VR_MEDIA_HOST"] = Server.ContentUrl;
        foreach (KeyValuePair<string, string> e in Env) psi.Environment[e.Key] = e.Value;
        using (Process p = Process.Start(psi))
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
}
