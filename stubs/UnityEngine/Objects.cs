// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform, ScriptableObject and the assets the scripts
// hold). Not the engine: a plain hierarchy of objects with active flags, and the script messages
// Awake, Start, Update and OnDestroy sent as the engine sends them. PlayerLoop drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>The active scripts of a type, in the order they were added.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return PlayerLoop.behaviours.Where(b => type.IsInstanceOfType(b) && b.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>Destroys a game object with its children; their scripts get OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
            {
                PlayerLoop.StopCoroutines(b);
                PlayerLoop.behaviours.Remove(b);
                if (b.awoken)
                {
                    PlayerLoop.Send(b, "OnDestroy");
                }
            }
            go.transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the components named by RequireComponent first; Awake runs at once on an active object.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.behaviours.Add(behaviour);
                if (activeInHierarchy)
                {
                    PlayerLoop.Awake(behaviour);
                }
            }
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        internal Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// Deactivating stops the coroutines and updates of every script beneath; activating sends
        /// Awake to the scripts that now become active for the first time.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive && !activeInHierarchy)
            {
                foreach (MonoBehaviour b in Behaviours(this))
                {
                    PlayerLoop.StopCoroutines(b);
                }
            }
            else if (!wasActive && activeInHierarchy)
            {
                foreach (MonoBehaviour b in Behaviours(this).ToList())
                {
                    if (b.gameObject.activeInHierarchy)
                    {
                        PlayerLoop.Awake(b);
                    }
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
        {
            return go.components.OfType<MonoBehaviour>().Concat(go.transform.children.SelectMany(c => Behaviours(c.gameObject)));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield, then on the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        /// <summary>The object's own position plus its parents'.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : localPosition + parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>A picture; the placeholder art has a name and nothing to draw.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays nothing: what a speaker would play is written as one log line.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void PlayOneShot(AudioClip sound)
        {
            Debug.Log("[sound] " + sound.name);
        }

        public void Play()
        {
            Debug.Log("[music] on: " + clip.name);
        }

        public void Stop()
        {
            Debug.Log("[music] off");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
