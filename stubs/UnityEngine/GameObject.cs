// Stand-in for the Unity engine (UnityEngine): GameObject, the node of the object tree that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true, m_dontDestroy, m_asset;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_asset = EngineLoop.s_buildingAsset;
            m_transform = (Transform)AddComponentRaw(typeof(Transform));
            if (!m_asset) EngineLoop.s_objects.Add(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_active;
        public bool activeInHierarchy => !m_destroyed && !m_asset && m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            EngineLoop.Refresh(this);
        }
        /// <summary>
        /// CompareTag, like the tag setter and the tag searches below, takes any string and just
        /// compares it, while Unity reports an error for a tag that is not defined in the project's
        /// tag list.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        internal Component AddComponentRaw(Type t)
        {
            Component.s_pending = this;
            var c = (Component)Activator.CreateInstance(t, true);
            Component.s_pending = null;
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.s_behaviours.Add(mb);
            return c;
        }
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return m_transform;
            Component c = AddComponentRaw(t);
            if (c is MonoBehaviour mb) EngineLoop.UpdateState(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) { foreach (Component c in m_components) if (t.IsInstanceOfType(c) && !c.m_destroyed) return c; return null; }
        public T GetComponent<T>() { foreach (Component c in m_components) if (c is T r && !c.m_destroyed) return r; return default; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in m_components) if (c is T r && !c.m_destroyed) l.Add(r); return l.ToArray(); }

        internal void Collect<T>(List<T> l, bool inactive, bool children)
        {
            if (!inactive && !activeInHierarchy) return;
            l.AddRange(GetComponents<T>());
            if (children) foreach (Transform c in m_transform.m_children) c.gameObject.Collect(l, inactive, true);
            else if (m_transform.m_parent != null) m_transform.m_parent.gameObject.Collect(l, inactive, false);
        }
        public T GetComponentInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, true); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, true); return l.ToArray(); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // A name with '/' is a path from a root object; otherwise any active object of that name.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string p = name.TrimStart('/'); int i = p.IndexOf('/');
                string first = i < 0 ? p : p.Substring(0, i);
                foreach (GameObject g in EngineLoop.s_objects.ToArray())
                {
                    if (g.m_transform.m_parent != null || g.name != first || !g.activeInHierarchy) continue;
                    Transform t = i < 0 ? g.m_transform : g.m_transform.Find(p.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject g in EngineLoop.s_objects) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject g in EngineLoop.s_objects) if (g.tag == tag && g.activeInHierarchy) return g; return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.s_objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            // Plane and Quad fall through to a BoxCollider here, where Unity gives both a
            // MeshCollider.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) go.AddComponent<CapsuleCollider>();
            else go.AddComponent<BoxCollider>();
            return go;
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_pending;
        internal GameObject m_gameObject;
        protected Component() { m_gameObject = s_pending; }
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public override string name { get => m_gameObject?.name; set { if (m_gameObject != null) m_gameObject.name = value; } }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public bool CompareTag(string t) => m_gameObject.tag == t;
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; if (this is MonoBehaviour mb) EngineLoop.UpdateState(mb); }
        }
        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }
}
