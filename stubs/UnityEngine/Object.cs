/*
 * Stand-in for Unity's object model: Object (a destroyed object compares equal to null),
 * GameObject with its components and scene, Component, Behaviour and Transform (parent/child,
 * world and local position and rotation).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    public class Object
    {
        internal bool m_destroyed;

        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // Destruction happens at the end of the current (or next) frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (obj != null) EngineLoop.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Given a child, this moves its whole root to the kept scene; Unity accepts only root
            // objects and warns for others.
            if (go != null) go.transform.root.gameObject.scene = SceneManager.DontDestroyScene;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            GameObject.All.Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.Components.OfType<T>()).ToArray();

        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || a.m_destroyed;
            var bNull = b is null || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            scene = SceneManager.GetActiveScene();
            All.Add(this);
            Components.Add(new Transform { gameObject = this });
        }

        public Transform transform => (Transform)Components[0];
        public Scene scene { get; internal set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // Awake is sent even on an inactive object; Unity holds it back until the object
                // is first activated.
                behaviour.Message("Awake");
                if (behaviour.isActiveAndEnabled) behaviour.Message("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            // Only this object's own enabled behaviours are told, even under an inactive parent;
            // Unity goes by activeInHierarchy and also notifies affected children.
            foreach (var behaviour in Components.OfType<MonoBehaviour>().Where(b => b.enabled))
                behaviour.Message(value ? "OnEnable" : "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.activeInHierarchy && this is MonoBehaviour behaviour)
                    behaviour.Message(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public sealed class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent => _parent;
        public Transform root => _parent == null ? this : _parent.root;
        internal IEnumerable<Transform> Children => _children;

        /// <summary>
        /// Local position and rotation are kept, so the world pose changes; Unity's SetParent keeps
        /// the world pose by default.
        /// </summary>
        public void SetParent(Transform parent)
        {
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (parent != null) gameObject.scene = parent.gameObject.scene;
        }

        /// <summary>
        /// This matches direct children by name only; Unity's Find also takes slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string n) => _children.FirstOrDefault(child => child.gameObject.name == n);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
    }
}
