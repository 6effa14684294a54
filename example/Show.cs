// Paths and printing for the host: resolves "a/b/c" from a root (active or not; "name#2" is the
// second sibling of that name) and prints what the user sees under an object, one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method reads the live scene hierarchy at call time and keeps no state of its own.
/// </summary>
public static class Show
{
    public static List<GameObject> Roots()
    {
        // Reads the private static roots list of Engine by reflection and returns a new list of
        // its elements, so callers can change the result without touching Engine's list.
        FieldInfo f = typeof(Engine).GetField("roots", BindingFlags.NonPublic | BindingFlags.Static);
        return new List<GameObject>((List<GameObject>)f.GetValue(null));
    }

    static List<GameObject> Children(GameObject go)
    {
        List<GameObject> list = new List<GameObject>();
        // Keeps transform order and includes inactive children, so sibling numbering matches
        // Labels.
        for (int i = 0; i < go.transform.childCount; i++) list.Add(go.transform.GetChild(i).gameObject);
        return list;
    }

    public static GameObject Find(string path)
    {
        List<GameObject> candidates = Roots();
        GameObject cur = null;
        // Leading and trailing slashes are trimmed; each segment narrows the search to the
        // children of the object matched so far.
        foreach (string part in path.Trim('/').Split('/'))
        {
            cur = Pick(candidates, part);
            // Any segment without a match fails the whole path, so the result is never a partial
            // match.
            if (cur == null) throw new ArgumentException("no object at " + path);
            candidates = Children(cur);
        }
        return cur;
    }

    static GameObject Pick(List<GameObject> list, string part)
    {
        // Only a '#' after the first character can start a count, so a name that begins with '#'
        // stays whole.
        int n = 1, hash = part.LastIndexOf('#');
        // TryParse leaves n at 0 on failure, so the else branch restores 1; "a#b" keeps its full
        // name, while "Item#2" becomes Item with n = 2.
        if (hash > 0 && int.TryParse(part.Substring(hash + 1), out n)) part = part.Substring(0, hash);
        else n = 1;
        foreach (GameObject go in list)
            if (go.name == part && --n == 0) return go;
        return null;
    }

    public static void Print(string path)
    {
        // With no path, every root that is active itself is printed under its own label.
        if (string.IsNullOrEmpty(path))
        {
            foreach (KeyValuePair<string, GameObject> e in Labels(Roots()))
                if (e.Value.activeSelf) Print(e.Value, e.Key, 0);
            return;
        }
        // Find throws for an unknown path before anything is printed.
        GameObject go = Find(path);
        Print(go, path, 0);
    }

    static void Print(GameObject go, string label, int depth)
    {
        // Indents two spaces per level of depth.
        StringBuilder sb = new StringBuilder(new string(' ', 2 * depth)).Append(label);
        if (!go.activeInHierarchy) sb.Append(" (hidden)");
        // Some scripts hide an object by scaling it to zero.
        bool flat = go.transform.localScale.x == 0;
        if (flat) sb.Append(" (scaled to 0)");
        Describe(go, sb);
        Console.WriteLine(sb.ToString());
        // The object's own line is still printed, but nothing under a hidden or flattened object
        // is.
        if (!go.activeInHierarchy || flat) return;
        // Labels numbers all children, inactive ones included, before filtering, so a printed "#2"
        // is what Find needs.
        foreach (KeyValuePair<string, GameObject> e in Labels(Children(go)))
            if (e.Value.activeSelf) Print(e.Value, e.Key, depth + 1);
    }

    // Siblings sharing a name get "#1", "#2"... as Find takes them.
    static List<KeyValuePair<string, GameObject>> Labels(List<GameObject> list)
    {
        // The first pass counts each name and the second numbers in order: [A, B, A] gives A#1, B,
        // A#2.
        Dictionary<string, int> total = new Dictionary<string, int>(), seen = new Dictionary<string, int>();
        foreach (GameObject go in list) total[go.name] = total.TryGetValue(go.name, out int c) ? c + 1 : 1;
        List<KeyValuePair<string, GameObject>> labels = new List<KeyValuePair<string, GameObject>>();
        foreach (GameObject go in list)
        {
            seen[go.name] = seen.TryGetValue(go.name, out int k) ? k + 1 : 1;
            labels.Add(new KeyValuePair<string, GameObject>(total[go.name] > 1 ? go.name + "#" + seen[go.name] : go.name, go));
        }
        return labels;
    }

    static void Describe(GameObject go, StringBuilder sb)
    {
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        if (tmp != null) sb.Append(" \"").Append(tmp.text).Append('"').Append(Colour(tmp.color));
        Text text = go.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) sb.Append(" \"").Append(label.text).Append('"').Append(Colour(label.color));
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            if (image.overrideSprite != null) sb.Append(" [").Append(Short(image.overrideSprite.name)).Append(']');
            // Fill is shown only when below full, with two decimals.
            if (image.fillAmount < 1) sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            sb.Append(Colour(image.color));
        }
        RawImage raw = go.GetComponent<RawImage>();
        // A texture named "loading" counts as a picture not yet arrived.
        if (raw != null && raw.texture != null) sb.Append(raw.texture.name == "loading" ? " (picture loading)" : " (picture)");
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group != null && group.alpha < 1) sb.Append(" alpha ").Append(group.alpha.ToString("0.0", CultureInfo.InvariantCulture));
        GvrViewer viewer = go.GetComponent<GvrViewer>();
        if (viewer != null) sb.Append(viewer.VRModeEnabled ? " VR mode" : " single screen");
        GvrPointerInputModule gazeInput = go.GetComponent<GvrPointerInputModule>();
        if (gazeInput != null) sb.Append(gazeInput.enabled ? " gaze input" : " touch input");
        MediaPlayerCtrl player = go.GetComponent<MediaPlayerCtrl>();
        if (player != null)
            sb.Append(" player ").Append(player.GetCurrentState()).Append(' ').Append(player.CurrentUrl)
              .Append(string.Format(CultureInfo.InvariantCulture, " {0:0.0}s/{1:0.0}s", player.GetSeekPosition() / 1000.0, player.GetDuration() / 1000.0));
        Spin(go, sb);
    }

    // A rotation tween on the object (DOTween's stand-in animates nothing: its record is what turns).
    static void Spin(GameObject go, StringBuilder sb)
    {
        // Reads the private static list of live tweens by reflection.
        FieldInfo f = typeof(DG.Tweening.Tween).GetField("live", BindingFlags.NonPublic | BindingFlags.Static);
        // Only playing tweens on this transform with a Vector3 end value are shown, by its z
        // angle; a negative loop count means endless.
        foreach (DG.Tweening.Tween t in (List<DG.Tweening.Tween>)f.GetValue(null))
            if (t.Target == (object)go.transform && t.IsPlaying && t.EndValue is Vector3 v)
                sb.Append(string.Format(CultureInfo.InvariantCulture, " turning {0}° in {1} s", v.z, t.Duration))
                  .Append(t.Loops < 0 ? ", endless" : "");
    }

    // A picture loaded from a URL or file is named by it: its file name is enough.
    static string Short(string name)
    {
        // Only path-like names are cut to their last segment: "/data/pics/a.png" gives "a.png",
        // while "a/b.png" stays as it is.
        return name.Contains("/") && (name.Contains("://") || name.StartsWith("/")) ? name.Substring(name.LastIndexOf('/') + 1) : name;
    }

    static string Colour(Color c)
    {
        // Opaque white adds nothing to the line.
        if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "";
        string rgb = string.Format("{0:X2}{1:X2}{2:X2}", (int)Math.Round(c.r * 255), (int)Math.Round(c.g * 255), (int)Math.Round(c.b * 255));
        // Alpha is appended only when not 1: (1, 0, 0, 0.5) gives " #FF000080", as Math.Round
        // takes 127.5 to 128.
        return c.a == 1 ? " #" + rgb : " #" + rgb + string.Format("{0:X2}", (int)Math.Round(c.a * 255));
    }
}
