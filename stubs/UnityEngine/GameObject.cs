// Stand-in for Unity's GameObject: components, active state (with OnEnable/OnDisable propagation), tag, layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool keepOnLoad;
        internal bool assetRoot;
        internal bool pendingBuild;
        readonly Transform tf;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tf = new Transform();
            AttachRaw(tf);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any tag string is accepted here, and CompareTag only compares strings; Unity throws when
        /// a tag the project does not define is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy { get { return !destroyed && ActiveChain; } }

        internal bool ActiveChain { get { return activeFlag && (tf.parentTransform == null || tf.parentTransform.gameObject.ActiveChain); } }

        // Prefab assets: the flagged root and everything under it.
        internal bool IsAsset { get { return assetRoot || (tf.parentTransform != null && tf.parentTransform.gameObject.IsAsset); } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.RefreshTree(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        internal void AttachRaw(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.RegisterComponent(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tf;
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachRaw(c);
            if (c is Behaviour) Engine.UpdateState((Behaviour)c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), includeInactive, list, false);
            return list.ToArray();
        }

        static bool Collect<T>(GameObject g, Type type, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) return false;
            foreach (Component c in g.components)
            {
                if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                list.Add((T)(object)c);
                if (firstOnly) return true;
            }
            foreach (Transform child in g.tf.children)
                if (Collect(child.gameObject, type, includeInactive, list, firstOnly)) return true;
            return false;
        }
    }
}
