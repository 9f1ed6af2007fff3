// Stand-in for the Unity engine: the scene, the frame loop and scene loading that the engine does
// for the scripts in src/. Not Unity's code; the host (example/) registers a builder per scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builder that makes each scene, by the number given to SceneManager.LoadScene.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>Seconds of game time, one frame being 0.02 s times Time.timeScale.</summary>
        public static float time;
        static int frame;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static int? pendingScene;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(GameObject target, float at)> destroys = new List<(GameObject, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the engine, for a fresh start.</summary>
        public static void Reset()
        {
            roots.Clear();
            kept.Clear();
            started.Clear();
            coroutines.Clear();
            destroys.Clear();
            touching.Clear();
            pendingScene = null;
            time = 0f;
            Time.timeScale = 1f;
            Input.mouseHeld = false;
        }

        /// <summary>Takes an object out of the scene: the frame loop, Find, tags and scene changes don't see it.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
            return gameObject;
        }

        /// <summary>The scene objects active in the hierarchy, in tree order.</summary>
        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToArray().SelectMany(Active);
        }

        static IEnumerable<GameObject> Active(GameObject gameObject)
        {
            if (!gameObject.active) yield break;
            yield return gameObject;
            foreach (Transform child in gameObject.transform.children.ToArray())
                foreach (GameObject o in Active(child.gameObject)) yield return o;
        }

        static bool InScene(GameObject gameObject)
        {
            Transform t = gameObject.transform;
            while (t.parent != null) t = t.parent;
            return roots.Contains(t.gameObject);
        }

        /// <summary>
        /// Drops every scene object but the kept ones, builds the scene with this number and starts
        /// its behaviours, so that the scene is ready before its first frame.
        /// </summary>
        public static void Load(int scene)
        {
            pendingScene = null;
            roots.RemoveAll(o => !kept.Contains(o));
            scenes[scene]();
            StartNew();
            Destroys();
        }

        /// <summary>One frame of 0.02 s.</summary>
        public static void Step()
        {
            frame++;
            StartNew();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times
                // per frame to keep a fixed step.
                foreach (MonoBehaviour b in Started()) Call(b, "FixedUpdate");
                Triggers();
            }
            time += 0.02f * Time.timeScale;
            foreach (MonoBehaviour b in Started()) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner.gameObject.activeInHierarchy || !InScene(c.owner.gameObject)) coroutines.Remove(c);
                else if (c.frame != frame && time >= c.until) Resume(c);
            }
            Destroys();
            if (pendingScene != null) Load(pendingScene.Value);
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in Behaviours().ToArray())
                if (started.Add(b)) Call(b, "Start");
        }

        static void Destroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.at > time) continue;
                destroys.Remove(d);
                kept.Remove(d.target);
                if (d.target.transform.parent != null) d.target.transform.parent.children.Remove(d.target.transform);
                roots.Remove(d.target);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled);
        }

        static MonoBehaviour[] Started()
        {
            return Behaviours().Where(started.Contains).ToArray();
        }

        static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>OnTriggerEnter2D on both sides when two colliders' unit squares begin to overlap.</summary>
        static void Triggers()
        {
            // Any two enabled colliders whose positions are less than 1 apart on both axes
            // trigger, with no Rigidbody2D needed and no exit event; Unity uses the collider
            // shapes, needs a Rigidbody2D on one side and also sends OnTriggerExit2D.
            Collider2D[] colliders = Objects().Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if (Math.Abs(d.x) >= 1f || Math.Abs(d.y) >= 1f) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            touching = now;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().Where(started.Contains).ToArray())
                Call(m, "OnTriggerEnter2D", other);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.until = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : time;
        }

        internal static void Destroy(GameObject target, float delay)
        {
            destroys.Add((target, time + delay));
        }

        /// <summary>Copies an object with its children and components; references inside it point at the copies.</summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            // Every instance field is copied, private and unserialized ones too, whereas Unity's
            // Instantiate copies only serialized fields.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                        else if (value is UnityEventBase e) value = e.Clone();
                        f.SetValue(pair.Value, value);
                    }
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.local = original.transform.local;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                var component = (Component)Activator.CreateInstance(c.GetType());
                component.gameObject = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }
    }
}
