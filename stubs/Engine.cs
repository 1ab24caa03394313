// Stand-in for the Unity engine: what the engine does that Unity has no public API for (the scene
// list, loading, one frame with its input, the quit flag). The host and tests call it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Holds the loaded scene's objects and runs their messages frame by frame.
    /// </summary>
    public static class Engine
    {
        static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> waking;
        static int sceneToLoad = -1;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Scene activeScene;

        /// <summary>
        /// Set by Application.Quit; the host stops when it is set.
        /// </summary>
        public static bool quitting { get; internal set; }

        /// <summary>
        /// Every object of the loaded scene, prefabs left out.
        /// </summary>
        public static IEnumerable<GameObject> sceneObjects => objects;

        /// <summary>
        /// Adds a scene to the build order; build makes its objects.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>
        /// Replaces every object of the old scene by those that the scene's build makes.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
            {
                Object.Destroy(root);
            }
            activeScene = new Scene { name = scenes[buildIndex].name, buildIndex = buildIndex };
            Build(scenes[buildIndex].build);
        }

        internal static void RequestLoad(string name)
        {
            sceneToLoad = scenes.FindIndex(s => s.name == name);
        }

        internal static void RequestLoad(int buildIndex)
        {
            sceneToLoad = buildIndex;
        }

        /// <summary>
        /// Runs build as a scene file loads: the objects it makes get Awake and OnEnable only after
        /// it returns, with their fields already set.
        /// </summary>
        public static void Build(Action build)
        {
            waking = new List<MonoBehaviour>();
            build();
            List<MonoBehaviour> built = waking;
            waking = null;
            built.ForEach(Wake);
        }

        /// <summary>
        /// Takes a built hierarchy out of the scene to serve as a prefab.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            objects.Remove(root);
            root.transform.children.ForEach(c => MakePrefab(c.gameObject));
            return root;
        }

        /// <summary>
        /// One frame: Start for what has not started, then Update, with these keys down; a scene
        /// that was asked for loads at its end. Returns whether one did.
        /// </summary>
        public static bool Frame(float deltaTime, params KeyCode[] keys)
        {
            Time.deltaTime = deltaTime;
            keysDown.UnionWith(keys);
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, "Update");
            }
            keysDown.Clear();
            int buildIndex = sceneToLoad;
            sceneToLoad = -1;
            if (buildIndex >= 0)
            {
                LoadScene(buildIndex);
            }
            return buildIndex >= 0;
        }

        /// <summary>
        /// The scene's behaviours as they stand now; one that is destroyed on the way is skipped.
        /// </summary>
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList().Where(b => objects.Contains(b.gameObject));
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (waking != null)
            {
                waking.Add(behaviour);
            }
            else if (objects.Contains(behaviour.gameObject))
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
                Send(behaviour, "OnEnable");
            }
        }

        /// <summary>
        /// Calls the message by name, found on the class or a base class, private ones included.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
