// Stand-in for the Unity engine: the scene's objects and components, and the frame loop that sends
// their messages (Awake, Start, Update, OnMouseEnter, OnMouseExit) and runs Invoke's timers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the original's components with their field values into a new scene object at that
        /// place, then wakes the copy at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.components.Clear();
            foreach (Component component in original.components)
                clone.components.Add(component.CopyTo(clone));
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Send(clone, "Awake");
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
                Engine.scene.Remove(gameObject);
        }

        /// <summary>No scene is ever unloaded here, so there is nothing to keep.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        internal static Component Create(Type type, GameObject owner)
        {
            // The engine fills a component's fields from the scene, so one without a parameterless
            // constructor (CardId) starts with its fields empty.
            Component component = type.GetConstructor(Type.EmptyTypes) != null
                ? (Component)Activator.CreateInstance(type)
                : (Component)RuntimeHelpers.GetUninitializedObject(type);
            component.gameObject = owner;
            return component;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Component.Create(typeof(T), this);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }

        public static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);

        public static GameObject FindWithTag(string tag) => Engine.scene.Find(g => g.activeSelf && g.tag == tag);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Moves in the object's own space.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Turns about the object's own axis.</summary>
        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
    }

    /// <summary>
    /// The host's side: the scene, its clock and the frame loop. The host builds the scene, calls
    /// Load once, and Frame for every frame.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static float time;
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static Collider hovered;

        /// <summary>Empties the scene and sets the clock and the input back, for a new scene.</summary>
        public static void Reset()
        {
            scene.Clear();
            invokes.Clear();
            time = 0;
            hovered = null;
            Input.mousePosition = Vector3.zero;
            Input.buttonDown = false;
            Application.hasQuit = false;
            Application.openedURL = null;
        }

        /// <summary>Wakes every object of the scene, once its fields are set.</summary>
        public static void Load()
        {
            foreach (GameObject gameObject in scene.ToArray())
                Send(gameObject, "Awake");
        }

        /// <summary>
        /// One frame, that many seconds after the last: the mouse messages, Start for scripts that
        /// have not started, Update, then the Invoke calls that are due. A press lasts one frame.
        /// </summary>
        public static void Frame(float seconds)
        {
            time += seconds;
            SendMouseEvents();
            foreach (MonoBehaviour behaviour in Active())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in Active())
                if (scene.Contains(behaviour.gameObject) && behaviour.gameObject.activeSelf)
                    Call(behaviour, "Update");
            List<(MonoBehaviour target, string method, float due)> due = invokes.FindAll(i => i.due <= time);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (var call in due)
                if (invokes.Remove(call) && scene.Contains(call.target.gameObject))
                    Call(call.target, call.method);
            Input.buttonDown = false;
        }

        /// <summary>OnMouseExit and OnMouseEnter, when the collider under the mouse has changed.</summary>
        public static void SendMouseEvents()
        {
            Camera camera = Camera.main;
            Collider now = camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider : null;
            if (now == hovered)
                return;
            if (hovered != null && scene.Contains(hovered.gameObject))
                Send(hovered.gameObject, "OnMouseExit");
            hovered = now;
            if (now != null)
                Send(now.gameObject, "OnMouseEnter");
        }

        static List<MonoBehaviour> Active()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in scene)
                if (gameObject.activeSelf)
                    foreach (Component component in gameObject.components)
                        if (component is MonoBehaviour behaviour)
                            behaviours.Add(behaviour);
            return behaviours;
        }

        internal static void Send(GameObject gameObject, string message)
        {
            foreach (Component component in gameObject.components.ToArray())
                if (component is MonoBehaviour behaviour)
                    Call(behaviour, message);
        }

        /// <summary>Calls the named method, private ones too; what it throws is logged and the frame goes on.</summary>
        static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                info?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{e.InnerException.GetType().Name} in {behaviour.GetType().Name}.{method}: {e.InnerException.Message}");
            }
        }
    }
}
