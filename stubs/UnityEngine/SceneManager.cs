// Stand-in for Unity's SceneManager and AsyncOperation: scenes are builder callbacks the host registers by build index.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly int sceneIndex;
        internal int ticks;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }

        internal AsyncOperation(int sceneIndex) { this.sceneIndex = sceneIndex; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        public static void Register(int index, Action build) { builders[index] = build; }

        // Immediate: everything not kept by DontDestroyOnLoad (and not a prefab) goes, then the builder runs.
        public static void LoadScene(int index)
        {
            Action build;
            if (!builders.TryGetValue(index, out build))
            {
                Console.WriteLine("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // Unity does not switch scenes inside LoadScene; it finishes the switch in the next
            // frame. This stub unloads the old scene and builds the new one before the call
            // returns.
            Engine.UnloadScene();
            Engine.Build(build);
        }

        public static AsyncOperation LoadSceneAsync(int index)
        {
            if (!builders.ContainsKey(index))
            {
                Console.WriteLine("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation(index);
            loading.Add(op);
            return op;
        }

        // Called once per frame: progress rises 0.3 a frame to 0.9 and holds there until activation is allowed.
        internal static void Tick()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    op.ticks++;
                    op.progress = op.ticks >= 3 ? 0.9f : op.ticks * 0.3f;
                }
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    LoadScene(op.sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        internal static void ResetState() { loading.Clear(); }
    }
}
