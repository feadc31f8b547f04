// A plain stand-in for the Unity engine's player loop, scene loading, time, input, platform and log.
// Engine is not part of Unity's API: it is the host's handle on the loop, the stand-in for the
// engine's build settings and its frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame of game time
        public const float frame = 0.02f;
        // False once Application.Quit is called
        public static bool running;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Action> buildList;
        internal static int scene;
        internal static int? sceneToLoad;
        internal static float time;

        // Registers the build list, a builder for each build index in order, and opens scene 0
        public static void Start(List<Action> builders)
        {
            objects.ToList().ForEach(Object.Destroy);
            invokes.Clear();
            Input.held.Clear();
            Time.timeScale = 1f;
            time = 0f;
            sceneToLoad = null;
            running = true;
            buildList = builders;
            Load(0);
        }

        internal static void Load(int index)
        {
            objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            scene = index;
            buildList[index]();
            Activate();
        }

        // Awake, then Start, for the scripts on active objects that have not had them yet
        static void Activate()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Call("Awake");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled && !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
        }

        static MonoBehaviour[] Scripts()
        {
            return Object.FindObjectsOfType<MonoBehaviour>();
        }

        public static void Frame()
        {
            Activate();
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour script in Scripts().Where(s => s.enabled))
                {
                    script.Call("FixedUpdate");
                }
                foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                {
                    body.Step(frame);
                }
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled))
            {
                script.Call("Update");
            }
            time += Time.deltaTime;
            foreach (var invoke in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(invoke);
                invoke.target.Call(invoke.method);
            }
            Input.pressed.Clear();
            if (sceneToLoad != null)
            {
                int index = sceneToLoad.Value;
                sceneToLoad = null;
                Load(index);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return Engine.frame * timeScale; }
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer,
        WebGLPlayer
    }

    public static class Application
    {
        // A desktop player unless the host sets another
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static void Quit()
        {
            Engine.running = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        A,
        D,
        LeftArrow,
        RightArrow,
        Escape
    }

    public static class Input
    {
        // The keys that the host holds down, and those it pressed in this frame
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.scene };
        }
    }
}
