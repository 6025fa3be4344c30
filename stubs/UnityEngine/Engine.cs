// Stand-in for the Unity engine: the frame that the host steps, 0.02 s of game time each.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static int frame;
        internal static List<(GameObject obj, float due)> doomed = new List<(GameObject, float)>();

        /// <summary>A fresh engine: no scene, no prefabs' copies, no keys, time at zero.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            doomed.Clear();
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.keys.Clear();
            Input.before.Clear();
            Input.mousePosition = new Vector3(0, 0, 0);
            Application.hasQuit = false;
            SceneManager.builders.Clear();
            SceneManager.activeScene = SceneManager.pending = null;
            Physics.touching.Clear();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in GameObject.Active<MonoBehaviour>())
                if (b.started && b.gameObject.activeInHierarchy)
                    b.Send(message, null);
        }

        public static void Step()
        {
            foreach (MonoBehaviour b in GameObject.Active<MonoBehaviour>())
                if (!b.awake && b.gameObject.activeInHierarchy)
                    b.Wake();
            foreach (MonoBehaviour b in GameObject.Active<MonoBehaviour>())
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Send("Start", null);
                }
            // FixedUpdate runs exactly once each frame here, whereas Unity may run it several
            // times a frame or not at all.
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            Send("LateUpdate");
            foreach (var d in doomed.Where(d => d.due <= Time.time).ToList())
            {
                doomed.Remove(d);
                d.obj.Kill();
            }
            SceneManager.LoadPending();
            foreach (AudioSource a in GameObject.all.SelectMany(g => g.components.OfType<AudioSource>()))
                a.Advance();
            Input.before = new HashSet<string>(Input.keys);
            // Game time grows by 0.02 whatever timeScale is; in Unity it grows by the scaled
            // delta.
            Time.time += Time.deltaTime;
            frame++;
        }
    }
}
