// Stand-in for Unity's renderers and Sprite: state holders (colour, sprite, sorting, line points, trail) that runs and tests can read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }

        // Unity ignores (and logs) an index out of range.
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < points.Length) points[index] = position;
        }

        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        [NonSerialized] List<Vector3> points = new List<Vector3>();
        [NonSerialized] List<float> stamps = new List<float>();

        public int positionCount { get { return points.Count; } }

        public void Clear()
        {
            points.Clear();
            stamps.Clear();
        }

        // Engine, once a frame: the trail gains the current position while shown and drops points older than time.
        internal void Sample()
        {
            while (stamps.Count > 0 && Time.time - stamps[0] > time)
            {
                stamps.RemoveAt(0);
                points.RemoveAt(0);
            }
            if (!enabled || !gameObject.activeInHierarchy) return;
            points.Add(transform.position);
            stamps.Add(Time.time);
        }
    }
}
