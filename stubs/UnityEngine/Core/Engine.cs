// Stand-in for the Unity engine's player loop: StandIn.Engine, the host's controls (run frames, scenes, prefabs, resources, reset).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Engine
    {
        private static readonly List<Action> posted = new List<Action>();
        private static bool inFrame;

        // Length of one frame in seconds (Time.deltaTime at a time scale of 1).
        public static float FrameTime { get; set; } = 1f / 30f;

        // Raised by Reset, after the engine's own state is cleared; other stand-ins clear theirs.
        public static event Action OnReset;

        public static string LoadedSceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static int LoadedSceneIndex
        {
            get { return SceneManager.activeIndex; }
        }

        // Application.persistentDataPath (by default a folder under the temporary folder).
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentPath = value; }
        }

        // The last URL given to Application.OpenURL.
        public static string LastOpenedUrl
        {
            get { return Application.lastOpenedUrl; }
        }

        // SystemInfo.deviceUniqueIdentifier (kept across Reset).
        public static string DeviceUniqueIdentifier
        {
            get { return SystemInfo.deviceId; }
            set { SystemInfo.deviceId = value; }
        }

        // True once Application.Quit was called.
        public static bool QuitRequested
        {
            get { return Application.quitRequested; }
        }

        // Queues an action for the start of the next frame (before Starts and Updates).
        public static void Post(Action action)
        {
            lock (posted)
            {
                posted.Add(action);
            }
        }

        // Runs one frame: scene loads, posted actions, Start, Invokes and coroutines, FixedUpdate, Update,
        // LateUpdate, destroys, end-of-frame coroutines; then time moves on by FrameTime.
        public static void Step()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called from inside a frame.");
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.frameDelta = FrameTime;
                SceneManager.RunPendingLoads();
                Action[] actions;
                lock (posted)
                {
                    actions = posted.ToArray();
                    posted.Clear();
                }
                foreach (Action action in actions)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                Lifecycle.RunStarts();
                Scheduler.RunInvokes();
                Scheduler.RunCoroutines(Scheduler.Phase.Frame);
                RunFixedSteps();
                Lifecycle.Run("Update");
                Lifecycle.Run("LateUpdate");
                Lifecycle.RunDestroys();
                Scheduler.RunCoroutines(Scheduler.Phase.EndOfFrame);
                Lifecycle.RunDestroys();
                Time.timeValue += FrameTime * Time.timeScale;
                Time.unscaledTimeValue += FrameTime;
            }
            finally
            {
                inFrame = false;
            }
        }

        // FixedUpdate as many times as fixed steps fit in the time reached.
        private static void RunFixedSteps()
        {
            while (Time.fixedTimeValue <= Time.timeValue)
            {
                Time.inFixedStep = true;
                try
                {
                    Lifecycle.Run("FixedUpdate");
                    Scheduler.RunCoroutines(Scheduler.Phase.Fixed);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
                Time.fixedTimeValue += Math.Max(Time.fixedDeltaTime, 0.0001f);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        public static void Run(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-6));
        }

        // Steps until the condition holds or maxSeconds of game time have passed; gives the condition.
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            double end = Time.unscaledTimeValue + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTimeValue >= end) return false;
                Step();
            }
            return true;
        }

        // Sends OnApplicationFocus and OnApplicationPause, as a phone does when the app goes to the background and back.
        public static void Pause(bool paused)
        {
            Lifecycle.SendToAll("OnApplicationFocus", !paused);
            Lifecycle.SendToAll("OnApplicationPause", paused);
        }

        // Destroys every object (prefabs too) and clears time (FrameTime back to 1/30 s), scenes, resources, posted
        // actions, coroutines and Invokes; then raises OnReset. PersistentDataPath and DeviceUniqueIdentifier stay.
        public static void Reset()
        {
            Lifecycle.Clear();
            Scheduler.Clear();
            lock (posted)
            {
                posted.Clear();
            }
            SceneManager.Clear();
            Resources.assets.Clear();
            Time.Clear();
            FrameTime = 1f / 30f;
            Time.frameDelta = FrameTime;
            Screen.Clear();
            QualitySettings.Clear();
            Application.Clear();
            OnReset?.Invoke();
        }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            SceneManager.registered[buildIndex] = (name, build);
        }

        // A GameObject that is an asset: no lifecycle messages for it, its children or components until instantiated.
        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name, false);
            prefab.isAsset = true;
            Lifecycle.Register(prefab);
            return prefab;
        }

        public static void RegisterResource(string path, UnityEngine.Object asset)
        {
            Resources.assets[path] = asset;
        }
    }
}
