// Stand-in for the Unity engine, which does not run here: its objects and components, as far as src/ calls them.
using System;

namespace UnityEngine
{
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }

        public override string ToString()
        {
            // Only the name is returned, unlike Unity, which appends the type in parentheses.
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly System.Collections.Generic.List<Component> components = new System.Collections.Generic.List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Player.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform level = transform; level != null; level = level.parent)
            {
                T found = level.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches, unlike Unity, which also accepts a hierarchy path with
            // slashes.
            return Player.objects.Find(found => found.name == name);
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Player.Resume(routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);

        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }
}
