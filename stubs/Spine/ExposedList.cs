// Stand-in for Spine's Spine.ExposedList<T>: a growable list whose backing array is exposed as Items (Count entries used).
using System;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Math.Max(4, Items.Length * 2));
            Items[Count++] = item;
        }
    }
}
