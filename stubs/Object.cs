// Stand-in for the Unity engine API: objects, game objects and components, as far as the scripts
// call them. Not the engine; written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine keeps: a name, and the static calls that make, find and
    /// destroy objects.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy; references inside it point at the copies, as in Unity. The
        /// copies are awake only once placed.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original.transform, null, copies);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>().ToList())
            {
                PointAtCopies(behaviour, copies);
                Engine.Wake(behaviour);
            }
            return copy;
        }

        static GameObject Copy(Transform source, Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copies[source.gameObject] = copy;
            copies[source] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.localPosition;
            copy.transform.localScale = source.localScale;
            copy.transform.localRotation = source.localRotation;
            foreach (Component component in source.gameObject.components.Skip(1))
            {
                copies[component] = copy.Add(component.Clone());
            }
            foreach (Transform child in source.children)
            {
                Copy(child, copy.transform, copies);
            }
            return copy;
        }

        static void PointAtCopies(MonoBehaviour behaviour, Dictionary<object, object> copies)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(behaviour);
                    if (value is IList list && !(value is Array))
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            copy.Add(item != null && copies.TryGetValue(item, out object itemCopy) ? itemCopy : item);
                        }
                        field.SetValue(behaviour, copy);
                    }
                    else if (value != null && copies.TryGetValue(value, out object valueCopy))
                    {
                        field.SetValue(behaviour, valueCopy);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the object with its children from the scene; its behaviours get OnDisable.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (!Engine.objects.Remove(obj))
            {
                return;
            }
            obj.transform.parent?.children.Remove(obj.transform);
            foreach (Transform child in obj.transform.children.ToList())
            {
                Destroy(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().Where(b => b.awake))
            {
                Engine.Send(behaviour, "OnDisable");
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    /// <summary>
    /// An object of the scene: a name, a transform and components. A new one belongs to the loaded
    /// scene.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = (T)Add(new T());
            if (component is MonoBehaviour behaviour)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    /// <summary>
    /// A part of a game object; its name is the object's name.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// A script: the engine sends it Awake, OnEnable, Start, Update and OnDisable by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.awake = clone.started = false;
            return clone;
        }
    }

    /// <summary>
    /// An asset that is no part of a scene.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
