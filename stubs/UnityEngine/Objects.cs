// Stand-in for the Unity engine: objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        private string objectName;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool IsDestroyed() {
            return destroyed;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object) a == null || a.IsDestroyed();
            bool bNull = (object) b == null || b.IsDestroyed();
            if (aNull || bNull) {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object o) {
            return this == o as Object;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            active = value;
        }

        public T AddComponent<T>() where T : Component {
            T c = Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() where T : class {
            foreach (Component c in components) {
                T found = c as T;
                if (found != null) {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool IsDestroyed() {
            return gameObject.destroyed;
        }

        public T GetComponent<T>() where T : class {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position {
            // Only the parents' offsets are added here; Unity also applies the parents' rotation
            // and scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount {
            get { return children.Count; }
        }

        /// <summary>
        /// The local position is kept here, so the world position moves with the new parent, unlike
        /// Unity's one-argument SetParent, which keeps the world position.
        /// </summary>
        public void SetParent(Transform p) {
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null) {
                p.children.Add(this);
            }
        }

        // A direct child by name, or null.
        public Transform FindChild(string childName) {
            foreach (Transform child in children) {
                if (child.name == childName) {
                    return child;
                }
            }
            return null;
        }

        public Transform GetChild(int index) {
            return children[index];
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.StartCoroutine(this, routine);
        }

        public static void print(object message) {
            Engine.Say("" + message);
        }
    }
}
