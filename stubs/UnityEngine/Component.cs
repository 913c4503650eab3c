// Stand-in for Unity's Component: attached to a GameObject; forwards lookups and tag to it.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.transform; } }
        public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        /// <summary>
        /// Any string is simply compared here; Unity rejects a tag that is not defined in the
        /// project's tag list.
        /// </summary>
        public bool CompareTag(string t) { return owner.tag == t; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }
}
