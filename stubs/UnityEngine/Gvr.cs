// Stands in for Google VR (GvrViewer, GvrHead, GvrPointerInputModule): flags the scripts set and read.
using UnityEngine;
using UnityEngine.EventSystems;

public class GvrViewer : MonoBehaviour
{
    static GvrViewer instance;

    // The viewer of the scene, made on first use when the scene has none.
    public static GvrViewer Instance
    {
        get
        {
            if (instance == null)
            {
                foreach (MonoBehaviour mb in Engine.behaviours)
                    if (mb is GvrViewer v && !v.destroyed) { instance = v; break; }
            }
            if (instance == null) instance = new GameObject("GvrViewerMain").AddComponent<GvrViewer>();
            return instance;
        }
    }

    public bool VRModeEnabled { get; set; } = true;
}

public class GvrHead : MonoBehaviour
{
    public bool trackRotation { get; set; } = true;
}

public class GvrPointerInputModule : BaseInputModule { }
