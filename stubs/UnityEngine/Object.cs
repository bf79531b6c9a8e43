// Stand-in for the Unity engine: objects, components, coroutines and the frame loop that calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;

        public virtual string name
        {
            get { return ownName; }
            set { ownName = value; }
        }

        /// <summary>
        /// Only null gives false in this stub; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        /// <summary>
        /// Clones a GameObject: the clone is active, named after the original with "(Clone)", and
        /// holds a copy of each of its components.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original works here, since the cast throws otherwise, the clone is
            // always active and no children are copied; Unity clones any Object, copies the
            // hierarchy and keeps the original's active state.
            GameObject source = (GameObject)(Object)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
                clone.Add(component.CopyFor(clone));
            return (T)(Object)clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            return (T)Add(component);
        }

        internal Component Add(Component component)
        {
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            if (coroutine.Step())
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        internal override Component CopyFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyFor(owner);
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        int readyFrame;
        float readyTime;

        internal bool Ready
        {
            // An inactive GameObject only pauses its coroutines in this stub; in Unity,
            // deactivating the GameObject stops them.
            get { return owner.gameObject.active && Engine.frame >= readyFrame && Engine.clock >= readyTime; }
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        internal bool Step()
        {
            if (!routine.MoveNext())
                return false;
            readyFrame = Engine.frame + 1;
            readyTime = routine.Current is WaitForSeconds wait ? Engine.clock + wait.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditModeAttribute : Attribute
    {
    }

    /// <summary>
    /// The host's side of the engine: it runs frames, loads the scene again and feeds presses.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static float clock;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs one frame: Awake, Start, Update, the coroutines that are due, then OnGUI.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            clock += deltaTime;
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;

            // Awake waits for the next frame in this stub; Unity calls it as soon as a component
            // is added to an active object or that object is instantiated.
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
                Call(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.Ready && !coroutine.Step())
                    coroutines.Remove(coroutine);
            }
            GUI.drawnText = null;
            // The GUI starts every frame unscaled, as in the engine.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
                Call(behaviour, "OnGUI");

            Input.buttonDown = false;
            Input.touchCount = 0;
        }

        /// <summary>
        /// Clears the scene so it can be built again: objects and coroutines go, statics stay.
        /// </summary>
        public static void Reload()
        {
            components.Clear();
            coroutines.Clear();
            Time.timeSinceLevelLoad = 0;
        }

        /// <summary>
        /// Puts a press at a screen point into the next frame.
        /// </summary>
        public static void Press(Vector2 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.buttonDown = true;
            Input.touchCount = 1;
        }

        static List<MonoBehaviour> Live()
        {
            return components.OfType<MonoBehaviour>().Where(b => b.gameObject.active).ToList();
        }

        static object Call(MonoBehaviour behaviour, string name)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(behaviour, null);
        }
    }
}
