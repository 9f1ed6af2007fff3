// Stand-in for the Unity engine: objects, components and assets as the scripts in src/ use them.
// Not Unity's code; art is a blank placeholder that holds only a name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// No == operator is defined, so a destroyed object still compares non-null here, while Unity's
    /// Object compares equal to null once it is destroyed.
    /// </summary>
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied; for a component the cast gives null, while Unity
            // copies the component's GameObject and returns the copied component.
            GameObject copy = Engine.Copy(original as GameObject);
            copy.transform.Attach(parent);
            return copy as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Copy(original as GameObject);
            // The rotation is ignored here.
            copy.transform.position = position;
            return copy as T;
        }

        /// <summary>Takes effect at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy((GameObject)obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add((GameObject)target);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            // Transform is not in components, so GetComponent<Transform>() gives null here; Unity
            // returns the transform.
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>The first active scene object with this name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects().FirstOrDefault(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.Objects().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    /// <summary>Positions are kept local to the parent; there is no rotation or scale.</summary>
    public class Transform : Component
    {
        internal Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        Transform owner;

        public Vector3 position
        {
            get { return owner == null ? local : owner.position + local; }
            set { local = owner == null ? value : value - owner.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return owner; }
            set
            {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        /// <summary>Moves this object under parent (or to the scene's roots), keeping its local position.</summary>
        internal void Attach(Transform parent)
        {
            if (owner != null) owner.children.Remove(this);
            Engine.roots.Remove(gameObject);
            owner = parent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(gameObject);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            local = local + translation;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>The engine calls Start, FixedUpdate, OnTriggerEnter2D and Update by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing; Unity plays the source's clip.
        /// </summary>
        public void Play() { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>A unit square around the object's position, used as a trigger.</summary>
    public class Collider2D : Behaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName) { }
    }
}
