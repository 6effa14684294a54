// Stands in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and for the app's Java
// side behind it. Calls go by the simple class name (after the last '.'): UnityPlayer, UmengReport,
// GoogleUnityActivityHelper, CommuInterface. Requests it cannot carry out here are recorded, one line
// per call, in <persistentDataPath>/java.log; RecordLog lines are written there as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { JavaSide.CallStatic(className, methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)JavaSide.CallStatic(className, methodName, args); }

        public T GetStatic<T>(string fieldName) { return (T)JavaSide.GetStatic(className, fieldName); }

        // No Java reference is held here, so there is nothing to release.
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    internal static class JavaSide
    {
        static string Simple(string className) { return className.Substring(className.LastIndexOf('.') + 1); }

        internal static object GetStatic(string className, string fieldName)
        {
            if (Simple(className) == "UnityPlayer" && fieldName == "currentActivity") return new AndroidJavaObject("android.app.Activity");
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        internal static object CallStatic(string className, string method, object[] args)
        {
            switch (Simple(className) + "." + method)
            {
                case "UmengReport.onResume":
                case "UmengReport.onPause":
                case "UmengReport.report_onPause":
                case "GoogleUnityActivityHelper.startSettingActivity":
                case "CommuInterface.openVIP":       // the purchase page: never paid here
                case "CommuInterface.startAcceler":
                case "CommuInterface.stopAcceler":
                    Record(method);
                    return null;
                case "CommuInterface.RecordLog":
                    Record((string)args[0]);
                    return null;
                case "CommuInterface.openAD":
                case "CommuInterface.preLoad":
                case "CommuInterface.reportScreenSwitch":
                    Record(method + " " + string.Join(" ", Array.ConvertAll(args, Text)));
                    return null;
                case "CommuInterface.supportGyro": return Flag("VR_GYRO");
                case "CommuInterface.deviceLandscapeRight": return Flag("VR_LANDSCAPE_RIGHT");
                case "CommuInterface.isInVRMode": return true;
                case "CommuInterface.getChannelNumber":
                    string channel = Environment.GetEnvironmentVariable("VR_CHANNEL");
                    return string.IsNullOrEmpty(channel) ? "dev" : channel;
                case "CommuInterface.getLocalData": return LocalData(Convert.ToInt32(args[0]));
                case "CommuInterface.getQRCodeInfo": return QRCodeInfo();
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + method);
        }

        static string Text(object a) { return a is bool b ? (b ? "true" : "false") : Convert.ToString(a); }

        static bool Flag(string env)
        {
            string v = Environment.GetEnvironmentVariable(env);
            return string.IsNullOrEmpty(v) || !(v == "0" || v.Equals("false", StringComparison.OrdinalIgnoreCase));
        }

        static void Record(string line)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "java.log"), line + "\n");
        }

        // The mp4/rmvb/avi files of the folder VR_LOCAL_VIDEOS as [{"name","path","size"}], sorted by
        // name; every vtype gets the whole folder ("[]" when unset or missing).
        static string LocalData(int vtype)
        {
            string dir = Environment.GetEnvironmentVariable("VR_LOCAL_VIDEOS");
            var files = new List<string>();
            if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    if (f.EndsWith(".mp4") || f.EndsWith(".rmvb") || f.EndsWith(".avi")) files.Add(f);
            files.Sort(StringComparer.Ordinal);
            var list = files.ConvertAll(f => new { name = Path.GetFileName(f), path = Path.GetFullPath(f), size = new FileInfo(f).Length });
            return JsonSerializer.Serialize(list, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        // The QR code info the phone received, once: the file is removed after reading.
        static string QRCodeInfo()
        {
            string path = Path.Combine(Application.persistentDataPath, "qrcode.json");
            if (!File.Exists(path)) return "";
            string info = File.ReadAllText(path);
            File.Delete(path);
            return info;
        }
    }
}
