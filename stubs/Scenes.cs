// Stand-in for the Unity engine API: scene management (UnityEngine.SceneManagement) and events
// (UnityEngine.Events) as the scripts call them.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene of the build order.
    /// </summary>
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// Loads scenes; a load takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// A call with no arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A call with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of calls, invoked together.
    /// </summary>
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }

    /// <summary>
    /// A list of calls with one argument, invoked together.
    /// </summary>
    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call)
        {
            calls += call;
        }

        public void Invoke(T0 arg0)
        {
            calls?.Invoke(arg0);
        }
    }
}
