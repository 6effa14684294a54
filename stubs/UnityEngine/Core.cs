// Stands in for the Unity engine core: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform and the small components the scripts touch (CanvasGroup, Renderer).
// Positions and rotations are stored values; a child's world value is its parent's plus its own.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : objName; }
            set { if (this is Component c && c.go != null) c.go.name = value; else objName = value; }
        }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>
        /// Returns the bare name, whereas Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            // Destruction happens at once in this stub, so the object compares equal to null on
            // the very next line, whereas Unity defers destruction to the end of the current
            // frame.
            if (obj is GameObject g) g.DestroyTree();
            else if (obj is Transform) Debug.Log("Destroying the transform component is not allowed.");
            else if (obj is Component c) c.go.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g == null) return;
            Transform t = g.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keepOnLoad = true;
        }

        // A deep copy of the GameObject tree with shallow copies of its components; references that
        // point inside the copied tree are re-pointed to the copy. The scripts copy GameObjects only.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be copied here: passing a component throws an
            // InvalidCastException, whereas Unity clones the component's GameObject and returns
            // the matching component of the copy.
            return (T)(Object)GameObject.CloneTree((GameObject)(Object)original);
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform tr;
        bool selfActive = true;
        internal bool keepOnLoad;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool asRoot)
        {
            this.name = name;
            // Every GameObject gets a RectTransform in this stub, even outside any canvas, where
            // Unity gives a plain Transform.
            tr = new RectTransform();
            tr.go = this;
            components.Add(tr);
            if (asRoot) Engine.roots.Add(this);
        }

        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        // Awake/OnEnable (or OnDisable and coroutine stop) down the tree, for objects whose own flag is on.
        internal void Propagate(bool active)
        {
            foreach (Component c in components.ToArray())
            {
                if (activeInHierarchy != active) return;
                if (c is MonoBehaviour mb && !mb.destroyed) mb.ActiveChanged(active);
            }
            foreach (Transform child in tr.children.ToArray())
                if (child.gameObject.selfActive && !child.destroyed) child.gameObject.Propagate(active);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) mb.ActiveChanged(true);
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (activeInHierarchy) mb.ActiveChanged(false);
                Engine.behaviours.Remove(mb);
            }
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (activeInHierarchy) { selfActive = false; Propagate(false); }
            if (tr.parent != null) tr.parent.children.Remove(tr);
            else Engine.roots.Remove(this);
            MarkDestroyed();
        }

        void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) Engine.behaviours.Remove(mb);
            }
            foreach (Transform child in tr.children) child.gameObject.MarkDestroyed();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (Transform child in tr.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in tr.children) child.gameObject.Collect(list, includeInactive);
        }

        // Calls the method of that name (any visibility, no parameters) on every script of this object.
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Engine.Send(mb, methodName)) received = true;
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        // Active objects only; a name, or a path "a/b/c" (a leading '/' means a root).
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = FindIn(root.tr, parts, rootOnly);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(Transform t, string[] parts, bool rootOnly)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.name == parts[0])
            {
                Transform cur = t;
                for (int i = 1; i < parts.Length && cur != null; i++)
                {
                    cur = cur.FindDirect(parts[i]);
                    if (cur != null && !cur.gameObject.activeInHierarchy) cur = null;
                }
                if (cur != null) return cur.gameObject;
            }
            if (rootOnly) return null;
            foreach (Transform child in t.children.ToArray())
            {
                GameObject found = FindIn(child, parts, false);
                if (found != null) return found;
            }
            return null;
        }

        internal static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyNode(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Repoint(c, map);
            Engine.roots.Add(copy);
            foreach (Object o in map.Values)
                if (o is MonoBehaviour mb) Engine.behaviours.Add(mb);
            if (copy.activeInHierarchy) copy.Propagate(true);
            return copy;
        }

        static GameObject CopyNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.CopyValues(src.tr);
            g.tr.parentT = parent;
            if (parent != null) parent.children.Add(g.tr);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)c.ShallowCopy();
                cc.go = g;
                if (cc is MonoBehaviour mb) mb.ResetState();
                g.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.tr.children) CopyNode(child.gameObject, g.tr, map);
            return g;
        }

        static void Repoint(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
                        f.SetValue(c, na);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) mb.EnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        internal void ResetState() { awoken = started = enableSent = false; }

        internal void ActiveChanged(bool active)
        {
            if (active)
            {
                if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
                if (enabled && !enableSent && !destroyed && go.activeInHierarchy) { enableSent = true; Engine.Send(this, "OnEnable"); }
            }
            else
            {
                if (enableSent) { enableSent = false; Engine.Send(this, "OnDisable"); }
                Engine.StopCoroutines(this);
            }
        }

        internal void EnabledChanged()
        {
            if (!awoken || destroyed || !go.activeInHierarchy) return;
            if (enabled && !enableSent) { enableSent = true; Engine.Send(this, "OnEnable"); }
            else if (!enabled && enableSent) { enableSent = false; Engine.Send(this, "OnDisable"); }
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void CopyValues(Transform src)
        {
            localPosition = src.localPosition;
            localRotation = src.localRotation;
            localScale = src.localScale;
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (parentT == value) return;
                GameObject g = gameObject;
                bool was = g.activeInHierarchy;
                Vector3 world = position;
                Vector3 worldRot = rotation.eulerAngles;
                if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(g);
                parentT = value;
                if (parentT != null) parentT.children.Add(this); else Engine.roots.Add(g);
                position = world;
                rotation = new Quaternion { eulerAngles = worldRot };
                if (was != g.activeInHierarchy) g.Propagate(!was);
            }
        }

        public Vector3 position
        {
            // A child's world position is its parent's position plus its local one, ignoring the
            // parent's rotation and scale, which Unity applies. A parent at (1, 0, 0) with a child
            // at local (0, 0, 1) puts the child at (1, 0, 1) here, however the parent is turned.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Quaternion rotation
        {
            // World rotation adds Euler angles component by component, instead of composing
            // quaternions as Unity does.
            get { return parentT == null ? localRotation : new Quaternion { eulerAngles = parentT.rotation.eulerAngles + localRotation.eulerAngles }; }
            set { localRotation = parentT == null ? value : new Quaternion { eulerAngles = value.eulerAngles - parentT.rotation.eulerAngles }; }
        }

        public Vector3 forward
        {
            get
            {
                Vector3 e = rotation.eulerAngles;
                double pitch = e.x * Math.PI / 180, yaw = e.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
        }

        /// <summary>
        /// Only subtracts the world position, while Unity also undoes the transform's rotation and
        /// scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 position) { return position - this.position; }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        internal Transform FindDirect(string n)
        {
            foreach (Transform c in children) if (c.name == n) return c;
            return null;
        }

        // A child by name or by path "a/b"; inactive children included.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                cur = cur.FindDirect(part);
                if (cur == null) return null;
            }
            return cur;
        }

        public Transform FindChild(string n) { return Find(n); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Maps straight to localPosition, whereas in Unity the anchored position is measured from
        /// the anchors and depends on the pivot and anchor settings.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public class Renderer : Component
    {
        Material mat;
        /// <summary>
        /// Gives a blank Material named after the renderer, whereas Unity returns an instance
        /// copied from the shared material.
        /// </summary>
        public Material material { get { return mat ?? (mat = new Material { name = name }); } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
