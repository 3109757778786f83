// Stand-in for the engine's GameObject: components, activation and the scene-wide look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            EngineHost.Register(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || !_activeSelf)
                {
                    return false;
                }

                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }

            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (activeInHierarchy != wasActive)
            {
                EngineHost.ActiveChanged(this, !wasActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            Components.Add(component);
            if (activeInHierarchy)
            {
                EngineHost.Activate(component);
            }

            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(c => c != null && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return Components.Where(c => c != null).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var current = transform; current != null; current = current.parent)
            {
                var component = current.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Finds an active object by name, or by a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            foreach (var gameObject in EngineHost.GameObjects)
            {
                if (gameObject.name == path[path.Length - 1] && gameObject.activeInHierarchy && MatchesPath(gameObject.transform, path))
                {
                    return gameObject;
                }
            }

            return null;
        }

        internal override void DestroyNow()
        {
            if (IsDestroyed)
            {
                return;
            }

            EngineHost.DestroyGameObject(this);
        }

        private static bool MatchesPath(Transform transform, string[] path)
        {
            for (var i = path.Length - 1; i >= 0; i--)
            {
                if (path[i].Length == 0 && i == 0)
                {
                    return transform == null;
                }

                if (transform == null || transform.name != path[i])
                {
                    return false;
                }

                transform = transform.parent;
            }

            return true;
        }

        private static void CollectInChildren<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }

            found.AddRange(gameObject.GetComponents<T>());
            foreach (var child in gameObject.transform.Children.ToArray())
            {
                CollectInChildren(child.gameObject, includeInactive, found);
            }
        }
    }
}
