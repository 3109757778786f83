// Stand-in for the engine's GameObject: components, activation and the scene-wide look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal EngineHost.SceneData Scene;
        internal bool IsAsset;

        private bool _activeSelf = true;
        private string _tag = "Untagged";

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

        public SceneManagement.Scene scene
        {
            get { return new SceneManagement.Scene(Scene); }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        /// <summary>False for a prefab asset and everything under it: assets never run.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || !_activeSelf)
                {
                    return false;
                }

                var parent = transform.parent;
                return parent == null ? !IsAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted as a tag here, and an unknown tag simply finds no match in
            // CompareTag or the tag searches. Unity throws when a tag that is not defined in the
            // project is assigned or passed to FindGameObjectsWithTag.
            set { _tag = value; }
        }

        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for others.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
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

        /// <summary>
        /// Adds the components the type requires first. A RectTransform takes the place of the
        /// plain Transform.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var type in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (type != null && !type.IsAbstract && GetComponent(type) == null)
                    {
                        AddComponent(type);
                    }
                }
            }

            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            if (component is Transform && Components.Count > 0)
            {
                var old = (Transform)Components[0];
                ((Transform)component).TakeOver(old);
                Components[0] = component;
                old.IsDestroyed = true;
                return component;
            }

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
            // Inactive objects are searched too, whereas Unity's GetComponentInParent without
            // includeInactive returns only components on active objects.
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

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var component in Components.ToArray())
            {
                received |= EngineHost.SendMessage(component, methodName, value == null ? new object[0] : new[] { value });
            }

            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so no error is logged when nothing receives the
            // message. Unity logs one for RequireReceiver, as SendMessage above does.
            foreach (var component in GetComponentsInChildren<Component>())
            {
                EngineHost.SendMessage(component, methodName, value == null ? new object[0] : new[] { value });
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.GameObjects.Where(g => g.activeInHierarchy && g._tag == tag).ToArray();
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
