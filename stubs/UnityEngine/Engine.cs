// Stand-in for the Unity engine: objects, components, the transform hierarchy and a frame loop,
// only as far as the project's code calls them. It is not the engine and draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// There are no scene loads here, so every object already outlives them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// The first component of type T on any live GameObject, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.s_live.Select(go => go.GetComponent<T>()).FirstOrDefault(found => found != null);
        }
    }

    /// <summary>
    /// A part attached to one GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Place in the hierarchy: a parent and children kept in sibling order.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        /// <summary>
        /// worldPositionStays changes nothing here: nothing has a world position.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (_parent != null)
                _parent._children.Remove(this);
            _parent = parent;
            if (_parent != null)
                _parent._children.Add(this);
        }

        public void SetAsLastSibling()
        {
            SetParent(_parent, true);
        }

        /// <summary>
        /// Gives this transform's place in the hierarchy to the one that replaces it.
        /// </summary>
        internal void HandOver(Transform replacement)
        {
            replacement._parent = _parent;
            if (_parent != null)
                _parent._children[_parent._children.IndexOf(this)] = replacement;
            foreach (var child in _children)
                child._parent = replacement;
            replacement._children.AddRange(_children);
        }
    }

    /// <summary>
    /// The transform of a UI element.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// A named object that holds components. Every GameObject made stays live.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_live = new List<GameObject>();
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            s_live.Add(this);
        }

        public string name { get; }

        public Transform transform { get; private set; }

        /// <summary>
        /// Host's part: what SetActive last set.
        /// </summary>
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// As in the engine, a UI graphic needs a RectTransform, which takes the Transform's place.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) && !(transform is RectTransform))
            {
                var rectTransform = Attach(new RectTransform());
                transform.HandOver(rectTransform);
                _components.Remove(transform);
                transform = rectTransform;
            }

            return Attach(new T());
        }

        public T GetComponent<T>() where T : class
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Host's part: the first live GameObject of that name, as a tester reaches a named button
        /// or panel; null when there is none.
        /// </summary>
        public static GameObject Find(string name)
        {
            return s_live.FirstOrDefault(go => go.name == name);
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
                MonoBehaviour.s_behaviours.Add(behaviour);
            return component;
        }
    }

    /// <summary>
    /// Suspends a coroutine for a number of seconds of game time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>
    /// A component with a script's Start and Update, run by the frame loop, and coroutines.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();

        /// <summary>
        /// Each waiting coroutine with the game time at which it resumes. The time is kept here,
        /// not in the WaitForSeconds, which several coroutines may share.
        /// </summary>
        private static readonly List<KeyValuePair<IEnumerator, float>> s_waiting = new List<KeyValuePair<IEnumerator, float>>();
        private static float s_time;
        private bool _started;

        /// <summary>
        /// Runs the routine up to its first yield at once, as the engine does.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        /// <summary>
        /// Host's part: runs one frame of the given seconds on the calling thread. Start once for
        /// each new behaviour, then Update on each one whose GameObject is active; game time then
        /// advances, and the coroutines whose wait has passed resume.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            var active = s_behaviours.Where(behaviour => behaviour.gameObject.activeSelf).ToList();
            foreach (var behaviour in active.Where(behaviour => !behaviour._started))
            {
                behaviour._started = true;
                behaviour.Call("Start");
            }

            foreach (var behaviour in active)
                behaviour.Call("Update");

            s_time += seconds;
            var due = s_waiting.Where(waiting => waiting.Value <= s_time).ToList();
            foreach (var waiting in due)
            {
                s_waiting.Remove(waiting);
                Resume(waiting.Key);
            }
        }

        /// <summary>
        /// Anything other than a WaitForSeconds, null included, waits for the next frame.
        /// </summary>
        private static void Resume(IEnumerator routine)
        {
            if (!routine.MoveNext())
                return;

            var wait = routine.Current as WaitForSeconds;
            s_waiting.Add(new KeyValuePair<IEnumerator, float>(routine, s_time + (wait != null ? wait._seconds : 0f)));
        }

        /// <summary>
        /// Finds the script's method by name, private ones too, as the engine does.
        /// </summary>
        private void Call(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, null);
        }
    }
}
