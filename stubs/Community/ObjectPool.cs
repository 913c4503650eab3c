// Stand-in for the community ObjectPool (ObjectPoolExtensions): Spawn reuses an inactive instance of the prefab made
// by an earlier Spawn, or instantiates one; Recycle deactivates such an instance for reuse and destroys anything else.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(this GameObject prefab)
    {
        return Spawn(prefab, null);
    }

    // Placed as the prefab is placed in its own parent: same local position and rotation, under the given parent.
    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        GameObject obj = Take(prefab, parent);
        obj.transform.localPosition = prefab.transform.localPosition;
        obj.transform.localRotation = prefab.transform.localRotation;
        obj.SetActive(true);
        return obj;
    }

    // Placed at a world position and rotation, under the given parent.
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject obj = Take(prefab, parent);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        if (obj == null) return;
        GameObject prefab;
        if (!prefabOf.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        obj.SetActive(false);
        List<GameObject> list = Pool(prefab);
        if (!list.Contains(obj)) list.Add(obj);
    }

    public static void Recycle<T>(this T component) where T : Component
    {
        if (component == null) return;
        Recycle(component.gameObject);
    }

    // An inactive pooled instance, re-parented, or a new instance under the parent; either with the prefab's scale.
    static GameObject Take(GameObject prefab, Transform parent)
    {
        List<GameObject> list = Pool(prefab);
        list.RemoveAll(o => o == null);
        foreach (GameObject o in list)
        {
            if (o.activeSelf) continue;
            list.Remove(o);
            o.transform.parent = parent;
            o.transform.localScale = prefab.transform.localScale;
            return o;
        }
        foreach (GameObject gone in new List<GameObject>(prefabOf.Keys))
            if (gone == null) prefabOf.Remove(gone);
        GameObject obj = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
        obj.transform.localScale = prefab.transform.localScale;
        prefabOf[obj] = prefab;
        return obj;
    }

    static List<GameObject> Pool(GameObject prefab)
    {
        List<GameObject> list;
        if (!pooled.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            pooled[prefab] = list;
        }
        return list;
    }
}
