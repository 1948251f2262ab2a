// Stand-in for the Unity engine's player loop: StandIn.Engine, the host's controls.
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

        public static float FrameTime { get; set; } = 1f / 30f;

        public static event Action OnReset;

        public static string LoadedSceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static string LastOpenedUrl
        {
            get { return Application.lastOpenedUrl; }
        }

        public static void Post(Action action)
        {
            lock (posted)
            {
                posted.Add(action);
            }
        }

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
                // Frame-phase coroutines resume here, before FixedUpdate and Update run; Unity
                // resumes coroutines that yield null or WaitForSeconds after Update.
                Scheduler.RunCoroutines(Scheduler.Phase.Frame);
                RunFixedSteps();
                Lifecycle.Run("Update");
                Lifecycle.Run("LateUpdate");
                Lifecycle.RunDestroys();
                Scheduler.RunCoroutines(Scheduler.Phase.EndOfFrame);
                Lifecycle.RunDestroys();
                Time.timeValue += FrameTime;
                Time.unscaledTimeValue += FrameTime;
            }
            finally
            {
                inFrame = false;
            }
        }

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
