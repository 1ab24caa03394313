// Stand-in for the Unity engine API: logging, time, input, the camera, physics queries, gizmos,
// animation, sprites and the attributes that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Writes log lines to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The current frame's step, set by the engine.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The keys the scripts read.
    /// </summary>
    public enum KeyCode
    {
        Space,
        R,
        T,
        M,
        F2,
        Mouse0,
    }

    /// <summary>
    /// Keys and mouse buttons that went down in the current frame.
    /// </summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }
    }

    /// <summary>
    /// Quit ends the host.
    /// </summary>
    public static class Application
    {
        public static void Quit()
        {
            Engine.quitting = true;
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize;
        public float aspect;
        public float nearClipPlane;

        public static Camera main => FindObjectOfType<Camera>();

        /// <summary>
        /// Viewport (0, 0) is the bottom-left edge of the view, (1, 1) the top-right; z is the
        /// distance in front of the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(
                centre.x + (position.x * 2 - 1) * orthographicSize * aspect,
                centre.y + (position.y * 2 - 1) * orthographicSize,
                centre.z + position.z);
        }
    }

    /// <summary>
    /// The result of a physics query; false when nothing was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    /// <summary>
    /// There are no colliders in this stand-in, so a cast hits nothing.
    /// </summary>
    public static class Physics2D
    {
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction)
        {
            return new RaycastHit2D();
        }
    }

    /// <summary>
    /// Editor drawing; it draws nothing here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>
    /// Plays clips; each clip has a state with its speed.
    /// </summary>
    public class Animation : Component
    {
        Dictionary<string, AnimationState> states;

        public bool isPlaying { get; private set; }

        public AnimationState this[string clip]
        {
            get
            {
                states ??= new Dictionary<string, AnimationState>();
                if (!states.TryGetValue(clip, out AnimationState state))
                {
                    states[clip] = state = new AnimationState();
                }
                return state;
            }
        }

        public bool Play()
        {
            return isPlaying = true;
        }
    }

    /// <summary>
    /// A clip's playing state.
    /// </summary>
    public class AnimationState
    {
        public float speed = 1;
    }

    /// <summary>
    /// Shows a sprite; art is a blank placeholder here.
    /// </summary>
    public class SpriteRenderer : Component
    {
    }

    /// <summary>
    /// A blank sprite asset.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A GUI event.
    /// </summary>
    public class Event
    {
    }

    /// <summary>
    /// Marks a private field that a scene file sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Editor menu entry for an asset type.
    /// </summary>
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    /// <summary>
    /// Lets a script run in the editor too.
    /// </summary>
    public class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// Names a component that the script needs beside it.
    /// </summary>
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
