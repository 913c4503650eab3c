// Stand-in for Unity's MonoBehaviour: coroutines (started, stopped, and stopped when the object goes inactive).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || owner == null || !owner.activeInHierarchy || owner.IsAsset)
            {
                Console.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            routines.Add(c);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines.ToArray())
                if (c.root == routine) c.Stop();
        }

        public void StopAllCoroutines()
        {
            if (routines.Count == 0) return;
            foreach (Coroutine c in routines.ToArray()) c.Stop();
        }
    }
}
