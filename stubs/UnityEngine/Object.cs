// Stand-in for the Unity engine (UnityEngine): the base of every engine object (destroy, instantiate by cloning, find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{

    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        string m_name = "";
        public virtual string name { get => m_name; set => m_name = value; }
        public override int GetHashCode() => m_id;
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && m_destroyed);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) { foreach (Object o in EngineLoop.FindAll(type)) return o; return null; }

        public static Object Instantiate(Object original) => Clone(original, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        // Unity clones the whole tree of a GameObject (or of a component's GameObject); other objects (assets) are copied shallowly.
        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.m_id = ++s_nextId; copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, c.GetType(), map);
            Transform t = root.transform, st = src.transform;
            if (parent != null) t.SetParentRaw(parent, false);
            else if (st.m_parent != null) { t.m_localPosition = st.position; t.m_localRotation = st.rotation; t.m_localScale = st.lossyScale; }
            EngineLoop.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, m_active = src.m_active };
            Transform s = src.transform, d = go.transform;
            d.m_localPosition = s.m_localPosition; d.m_localRotation = s.m_localRotation; d.m_localScale = s.m_localScale;
            map[src] = go; map[s] = d;
            foreach (Component c in src.m_components.ToArray())
                if (!(c is Transform)) map[c] = go.AddComponentRaw(c.GetType());
            foreach (Transform ch in s.m_children.ToArray()) CloneTree(ch.gameObject, map).transform.SetParentRaw(d, false);
            return go;
        }

        const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_stubs = typeof(Object).Assembly;

        // Copies what Unity would serialize (public or [SerializeField] fields); stand-in types of this assembly copy all their fields.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == s_stubs;
                foreach (FieldInfo f in t.GetFields(AllFields))
                {
                    if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    if (t == typeof(MonoBehaviour) || (t == typeof(Behaviour) && f.Name != "m_enabled")) continue;
                    if (CopyValue(f.GetValue(from), stub, map, out object v)) f.SetValue(to, v);
                }
            }
        }

        static bool CopyValue(object v, bool stub, Dictionary<object, object> map, out object r)
        {
            r = v;
            // A null field value stays null here, whereas Unity's serializer gives a serialized
            // field of a [Serializable] class, array or List type a non-null value (a new instance
            // or an empty collection) in the copy.
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) r = m; return true; }
            if (v is Delegate) return false;
            // A plain object reached twice through one copy is copied once here, so the copied
            // fields still share one instance, whereas Unity's default serializer writes such
            // values inline per field, so each field of the clone gets its own copy.
            if (map.TryGetValue(v, out object done)) { r = done; return true; }
            Type t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length); map[v] = na;
                for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), stub, map, out object e)) na.SetValue(e, i);
                r = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t); map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, stub, map, out object ce) ? ce : null);
                r = nl; return true;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if ((t.Attributes & TypeAttributes.Serializable) != 0 || t.Assembly == s_stubs)
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n; CopyFields(v, n, t, map); r = n; return true;
            }
            return stub;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
