// Plain stand-in for Unity's objects, components and transforms: the scene graph is kept in memory,
// Awake runs when a component is added or instantiated, Start and coroutines run in EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var source = original is Component component ? component.gameObject : original as GameObject;
            var copy = source.Copy(parent);
            EngineLoop.Wake(copy);
            return original is Component ? copy.Components[source.Components.IndexOf((Component)(object)original)] as T : copy as T;
        }

        public static void Destroy(Object obj)
        {
            // Unlike Unity, which also accepts components and defers destruction to the end of the
            // frame, this stub accepts only a GameObject and detaches it at once.
            var gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null);
            gameObject.MarkDestroyed();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Destroyed;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object here gets a RectTransform, while Unity gives a new GameObject a plain
            // Transform.
            Attach(new RectTransform());
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            EngineLoop.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Attach(Activator.CreateInstance<T>());
            EngineLoop.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class => Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.Children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        internal GameObject Copy(Transform parent)
        {
            // The copy keeps the source name, whereas Unity appends "(Clone)".
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.Components.Clear();
            foreach (var component in Components) copy.Attach(component.Clone());
            copy.transform.Link(parent);
            foreach (var child in transform.Children) child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void MarkDestroyed()
        {
            Destroyed = true;
            foreach (var child in transform.Children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;

        public void StartCoroutine(IEnumerator routine) => EngineLoop.Run(this, routine);

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.Awoken = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Transform parent { get; private set; }
        public int childCount => Children.Count;
        public Transform GetChild(int index) => Children[index];

        public Vector3 position
        {
            // World position here is the sum of local positions, ignoring the parent rotation and
            // scale that Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // 保持世界坐标
        public void SetParent(Transform newParent)
        {
            var world = position;
            Link(newParent);
            position = world;
        }

        internal void Link(Transform newParent)
        {
            parent?.Children.Remove(this);
            parent = newParent;
            newParent?.Children.Add(this);
        }

        internal override Component Clone()
        {
            var copy = (Transform)base.Clone();
            copy.Children = new List<Transform>();
            copy.parent = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
