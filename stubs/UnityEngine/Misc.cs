// Stand-in for the Unity engine: input that the host holds, time, random numbers, the log,
// quitting and scene loading through builders that the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { UpArrow }

    public static class Input
    {
        /// <summary>For the host: the keys and buttons held now ("up", "r", "space", "escape", "fire1").</summary>
        public static HashSet<string> keys = new HashSet<string>();
        internal static HashSet<string> before = new HashSet<string>();
        public static Vector3 mousePosition;

        public static bool GetKey(string name) => keys.Contains(name);

        public static bool GetKey(KeyCode key) => GetKey(key.ToString().Replace("Arrow", "").ToLower());

        public static bool GetKeyDown(string name) => GetKey(name) && !before.Contains(name);

        public static bool GetButtonDown(string buttonName) => GetKeyDown(buttonName.ToLower());
    }

    public static class Time
    {
        public static float time, timeScale = 1;
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float value => (float)random.NextDouble();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>For the host: whether Quit was called.</summary>
        public static bool hasQuit;

        public static void Quit() => hasQuit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>For the host: what builds each scene, by name.</summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string activeScene, pending;

        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>At the frame's end: everything not kept is destroyed and the scene asked for is built.</summary>
        public static void LoadPending()
        {
            if (pending == null)
                return;
            foreach (GameObject g in GameObject.all.ToArray())
                if (g.transform.parent == null && !g.kept)
                    g.Kill();
            activeScene = pending;
            pending = null;
            builders[activeScene]();
        }
    }
}
