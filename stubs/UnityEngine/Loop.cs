// Stands in for the Unity player loop: the frame the host runs (Engine.Frame), script messages
// called by name, coroutines and yield instructions, and UnityEngine.SceneManagement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static int FrameCount { get; private set; }

        // Exceptions thrown by scripts; Unity logs them and goes on, so does this loop.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public int resumeFrame;
            public double resumeTime;
        }

        // One frame: pending scene load, time step, Start, Update, coroutines, LateUpdate, OnGUI.
        public static void Frame(float seconds)
        {
            SceneManager.ApplyPending();
            Time.Advance(seconds);
            FrameCount++;
            Input.BeginFrame();
            GUI.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }
            Each("Update");
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && FrameCount >= r.resumeFrame && Time.now + 1e-6 >= r.resumeTime) Step(r);
            Each("LateUpdate");
            Each("OnGUI");
        }

        // Sends OnApplicationPause(paused) to every script of an active object.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationPause", paused);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, message);
        }

        // Calls the most derived method of that name (any visibility); false when there is none.
        internal static bool Send(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = Lookup(target.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, target.GetType().Name + "." + name); }
            return true;
        }

        static MethodInfo Lookup(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        static void Report(Exception e, string where)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Report(e, r.owner.GetType().Name + " coroutine"); more = false; }
            if (!more || r.owner.destroyed) { routines.Remove(r); return; }
            r.resumeFrame = FrameCount + 1;
            // Every yielded value other than WaitForSeconds, including WaitForEndOfFrame and a
            // Coroutine, just resumes on the next frame, whereas Unity resumes WaitForEndOfFrame
            // late in the same frame and waits for a yielded coroutine to finish.
            r.resumeTime = r.it.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == (object)owner);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        static Action<string> builder;
        static string pending;
        static string active = "";

        public static void RegisterBuilder(Action<string> build) { builder = build; }

        // Takes effect at the next frame.
        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() { return new Scene(active); }

        internal static void ApplyPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject root in Engine.roots.ToArray())
                if (!root.keepOnLoad) Object.Destroy(root);
            active = name;
            builder?.Invoke(name);
        }
    }
}
