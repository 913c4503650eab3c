using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The host's stand-in for a tappable button: it names the handler (target's type + method) that a
    /// `press Component.Method` command invokes. A BoxCollider on the same object, when present, gates it.
    /// </summary>
    public class HostButton : MonoBehaviour
    {
        public MonoBehaviour target;
        public string method;
        public string argument;

        public string Key
        {
            get { return target == null ? "" : target.GetType().Name + "." + method; }
        }

        /// <summary>
        /// Creates a child object named after the method, holding a HostButton bound to target.method and,
        /// when collider is true, a BoxCollider that gates the press.
        /// </summary>
        public static GameObject Add(Transform parent, MonoBehaviour target, string method, bool collider = false)
        {
            GameObject go = new GameObject(method);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            HostButton button = go.AddComponent<HostButton>();
            button.target = target;
            button.method = method;
            if (collider)
            {
                go.AddComponent<BoxCollider>();
            }
            return go;
        }

        /// <summary>Whether a press may go through now, and if not, why.</summary>
        public string Refusal()
        {
            if (!gameObject.activeInHierarchy) return "not active";
            BoxCollider box = GetComponent<BoxCollider>();
            if (box != null && !box.enabled) return "collider off";
            return null;
        }

        /// <summary>Calls the handler by reflection (public or private; no argument, or one int/string).</summary>
        public void Invoke()
        {
            MethodInfo info = FindMethod(target.GetType(), method);
            if (info == null)
            {
                throw new MissingMethodException(target.GetType().Name, method);
            }
            ParameterInfo[] parameters = info.GetParameters();
            object[] args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                if (type == typeof(int))
                {
                    args[0] = int.Parse(argument ?? "0", System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (type == typeof(string))
                {
                    args[0] = argument;
                }
                else if (type == typeof(bool))
                {
                    args[0] = argument == "true" || argument == "1";
                }
            }
            info.Invoke(target, args);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo found = null;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    int count = m.GetParameters().Length;
                    if (count == 0) return m;
                    if (count == 1 && found == null) found = m;
                }
                if (found != null) return found;
            }
            return null;
        }
    }
}
