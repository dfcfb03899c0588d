// Stand-in for the Unity engine's objects, components and transforms: a plain replacement that
// lets the scripts in src/ run. The stand-in scene holds every object and component that the
// scripts look up: Transform.Find creates any missing object on its path, and GetComponent adds
// a missing component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Copies a GameObject: its name, children and component types.</summary>
        public static T Instantiate<T>(T original, Transform parent = null, bool worldPositionStays = true) where T : Object
        {
            // Unity names a clone with "(Clone)" and copies its field values. Here the copy keeps
            // the original name and gets fresh components. A component argument makes original
            // null, so Copy throws.
            return Copy(original as GameObject, parent) as T;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.transform.SetParent(parent);
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    copy.AddComponent(component.GetType());
                }
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame, where OnDestroy is called.</summary>
        public static void Destroy(Object obj)
        {
            // Unity also removes a single component passed in; this stub ignores any argument that
            // is not a GameObject.
            if (obj is GameObject gameObject)
            {
                EngineLoop.pendingDestroy.Add(gameObject);
            }
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        static Object Live(Object o) => o is null || o.destroyed ? null : o;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; this stub always adds a
            // RectTransform.
            transform = AddComponent<RectTransform>();
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>The root object of that name, then the path below it; null without the root.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            // Unity's GameObject.Find returns only active objects and gives null for a missing
            // one. This one also finds inactive roots, and below the root it creates any missing
            // object.
            GameObject root = EngineLoop.objects.Find(o => o.transform.parent is null && o.name == parts[0]);
            return root is null || parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake runs at once; Start runs before the component's first Update.</summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.behaviours.Add(behaviour);
                // Unity holds Awake back until an inactive object is activated; here it runs at
                // once.
                behaviour.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : AddComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : AddComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.StartCoroutine(this, routine);
        }

        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            Transform p = parentTransform;
            SetParent(null);
            SetParent(p);
        }

        /// <summary>The child at that path ("A/B"), creating any missing object on the way.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = current.children.Find(c => c.gameObject.name == part);
                if (next is null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(current);
                }
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
