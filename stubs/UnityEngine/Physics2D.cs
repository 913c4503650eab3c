// Stand-in for Unity's Physics2D and LayerMask: body steps, trigger-enter detection between overlapping colliders, OverlapCircle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null };

        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { LayerMask m; m.mask = i; return m; }

        // Unity reads layer names from project settings; here a name not yet known takes the next free user layer (8 up).
        public static int NameToLayer(string layerName)
        {
            int free = -1;
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == layerName) return i;
                if (free < 0 && i >= 8 && names[i] == null) free = i;
            }
            if (string.IsNullOrEmpty(layerName) || free < 0) return -1;
            names[free] = layerName;
            return free;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<long> touching = new HashSet<long>();

        internal static void ResetState()
        {
            gravity = new Vector2(0f, -9.81f);
            touching.Clear();
        }

        static bool Active(Collider2D c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.IsAsset && !c.gameObject.pendingBuild;
        }

        static List<Collider2D> LiveColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Component c in Engine.components)
            {
                Collider2D col = c as Collider2D;
                if (col != null && Active(col)) list.Add(col);
            }
            return list;
        }

        // One step: move bodies, then send OnTriggerEnter2D for pairs that began to overlap (one side with a simulated body).
        internal static void Step(float dt)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                Rigidbody2D rb = c as Rigidbody2D;
                if (rb != null && rb.Simulating) rb.Step(dt);
            }
            List<Collider2D> cols = LiveColliders();
            Rigidbody2D[] bodies = new Rigidbody2D[cols.Count];
            Shape2D[] shapes = new Shape2D[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                Rigidbody2D rb = cols[i].attachedRigidbody;
                bodies[i] = rb != null && rb.Simulating ? rb : null;
                shapes[i] = cols[i].Shape;
            }
            HashSet<long> now = new HashSet<long>();
            List<Collider2D[]> entered = new List<Collider2D[]>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    // No isTrigger check is made, so every pair that starts to overlap with a
                    // simulated body gets OnTriggerEnter2D, where Unity sends OnCollisionEnter2D
                    // to pairs with no trigger; bodies are never pushed apart, and no stay or exit
                    // messages are sent.
                    if (!shapes[i].Overlaps(shapes[j])) continue;
                    long key = PairKey(cols[i], cols[j]);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(new[] { cols[i], cols[j] });
                }
            touching = now;
            foreach (Collider2D[] pair in entered)
            {
                if (!Active(pair[0]) || !Active(pair[1])) continue;
                Notify(pair[0], pair[1]);
                if (Active(pair[0]) && Active(pair[1])) Notify(pair[1], pair[0]);
            }
        }

        static long PairKey(Collider2D a, Collider2D b)
        {
            int x = Math.Min(a.instanceId, b.instanceId), y = Math.Max(a.instanceId, b.instanceId);
            return ((long)x << 32) | (uint)y;
        }

        // The collider's own object hears it, and so does the object of its rigidbody when that sits on a parent.
        static void Notify(Collider2D self, Collider2D other)
        {
            GameObject g = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            Engine.SendToObject(g, "OnTriggerEnter2D", other);
            if (rb != null && rb.gameObject != g && !rb.destroyed && rb.gameObject.activeInHierarchy)
                Engine.SendToObject(rb.gameObject, "OnTriggerEnter2D", other);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in LiveColliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Shape.Overlaps(new Shape2D(point, Vector2.zero, radius))) return c;
            return null;
        }
    }
}
