// Stand-in for the engine's Component, Transform (hierarchy), Behaviour and MonoBehaviour.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal bool Awoken;
        internal bool Started;
        internal bool EnableCalled;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        internal void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        internal override void DestroyNow()
        {
            if (IsDestroyed)
            {
                return;
            }

            if (this is Transform)
            {
                _gameObject.DestroyNow();
                return;
            }

            EngineHost.DestroyComponent(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();

        private Transform _parent;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (_parent == newParent)
            {
                return;
            }

            var wasActive = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent.Children.Remove(this);
            }

            _parent = newParent;
            if (newParent != null)
            {
                newParent.Children.Add(this);
            }

            if (gameObject.activeInHierarchy != wasActive)
            {
                EngineHost.ActiveChanged(gameObject, !wasActive);
            }
        }

        internal void DetachFromParent()
        {
            if (_parent != null)
            {
                _parent.Children.Remove(this);
                _parent = null;
            }
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    EngineHost.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
