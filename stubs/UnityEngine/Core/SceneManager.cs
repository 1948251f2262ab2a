// Stand-in for UnityEngine.SceneManagement (Unity engine): SceneManager, Scene, LoadSceneMode.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        private sealed class PendingLoad
        {
            internal int index;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;
        }

        internal static readonly SortedDictionary<int, (string name, Action build)> registered = new SortedDictionary<int, (string, Action)>();
        private static readonly List<PendingLoad> pending = new List<PendingLoad>();
        internal static int activeIndex = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return SceneOf(activeIndex);
        }

        internal static Scene SceneOf(int index)
        {
            return new Scene { name = registered.TryGetValue(index, out var s) ? s.name : "" };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            foreach (KeyValuePair<int, (string name, Action build)> scene in registered)
            {
                if (scene.Value.name == sceneName) return LoadSceneAsync(scene.Key, mode);
            }
            Debug.LogError("LoadScene: no scene named " + sceneName + " is registered.");
            return null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        // The load happens at the start of the next frame, as in Unity.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (!registered.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("LoadScene: no scene " + sceneBuildIndex + " is registered.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pending.Add(new PendingLoad { index = sceneBuildIndex, mode = mode, operation = operation });
            return operation;
        }

        /// <summary>
        /// A load allowed to activate finishes in the frame that runs it, with no intermediate
        /// progress, whereas Unity's asynchronous loads can report progress over several frames
        /// first.
        /// </summary>
        internal static void RunPendingLoads()
        {
            foreach (PendingLoad load in pending.ToArray())
            {
                if (!load.operation.allowSceneActivation)
                {
                    load.operation.progress = 0.9f;
                    continue;
                }
                pending.Remove(load);
                Load(load.index, load.mode);
                load.operation.Finish();
            }
        }

        private static void Load(int index, LoadSceneMode mode)
        {
            foreach (GameObject root in Lifecycle.Roots())
            {
                if (!root.keptOnLoad && !root.isAsset) Lifecycle.DestroyNow(root);
            }
            activeIndex = index;
            registered[index].build?.Invoke();
            foreach (Delegate handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    ((UnityAction<Scene, LoadSceneMode>)handler)(SceneOf(index), mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Clear()
        {
            registered.Clear();
            pending.Clear();
            activeIndex = -1;
            sceneLoaded = null;
        }
    }
}
