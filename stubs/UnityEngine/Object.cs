// Stand-in for Unity's UnityEngine.Object: identity, destroyed-equals-null, Instantiate (deep hierarchy clone), Destroy, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return instanceId; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            if (da || db) return da && db;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !Dead(o); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, true, position, rotation);
        }

        // Destruction happens at the end of the frame (Engine), children included.
        public static void Destroy(Object obj)
        {
            if (Dead(obj)) return;
            Engine.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in FindAll(typeof(T), includeInactive)) found.Add((T)o);
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in FindAll(typeof(T), false)) return (T)o;
            return null;
        }

        static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in Engine.AllGameObjects)
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                foreach (Component c in g.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        static Object Clone(Object original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component[]> pairs = new List<Component[]>();
            GameObject root = CloneTree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (Component[] pair in pairs) CopyFields(pair[0], pair[1], map, 0);
            Transform rt = root.transform;
            if (parent != null) rt.AttachRaw(parent);
            if (placed)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            else if (worldStays || (parent == null && source.transform.parent != null))
            {
                rt.position = source.transform.position;
                rt.rotation = source.transform.rotation;
            }
            Engine.RefreshTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
                copy.AttachRaw(n);
                map[c] = n;
                pairs.Add(new[] { c, n });
            }
            foreach (Transform child in st.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.AttachRaw(ct);
            }
            return copy;
        }

        static readonly Assembly StubAssembly = typeof(Object).Assembly;

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        // Serialized fields: public or [SerializeField], not static/const/readonly/[NonSerialized].
        // Stand-in types (this assembly) copy their private state too, as Unity does for its own components.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == StubAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object v = f.GetValue(src);
                    if (v == null)
                    {
                        if (typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(dst, null);
                        continue;
                    }
                    if (Serializable(v.GetType())) f.SetValue(dst, CopyValue(v, map, depth));
                    else if (stub && f.GetValue(dst) == null) f.SetValue(dst, v);
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsValueType || t == typeof(string) || v is Delegate) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (!Serializable(t) || depth > 10) return v;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
