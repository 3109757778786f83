// Stand-in for the engine's UnityEngine.Object: names, destruction at the end of the frame, objects
// kept across scene loads, and the engine's rule that a destroyed object compares equal to null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        private static int _nextInstanceId = 1;

        /// <summary>
        /// Ids here are positive and count up from 1 for every object. Unity gives objects created
        /// at runtime negative instance ids, so only the ids' uniqueness matches Unity.
        /// </summary>
        private int _instanceId = _nextInstanceId++;
        private string _name = string.Empty;

        internal bool IsDestroyed;
        internal bool IsMarkedForDestroy;

        /// <summary>A component's name is its game object's.</summary>
        public string name
        {
            get
            {
                ThrowIfDestroyed();
                var component = this as Component;
                return component != null && component.gameObject != null ? component.gameObject.name : _name;
            }
            set
            {
                ThrowIfDestroyed();
                var component = this as Component;
                if (component != null && component.gameObject != null)
                {
                    component.gameObject.name = value;
                }
                else
                {
                    _name = value ?? string.Empty;
                }
            }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return IsDestroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            var otherObject = other as Object;
            if (other != null && ReferenceEquals(otherObject, null))
            {
                return false;
            }

            return this == otherObject;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a.IsDestroyed;
            var bNull = ReferenceEquals(b, null) || b.IsDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        /// <summary>
        /// Takes effect at the end of the current frame (after LateUpdate), or after the given delay.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null)
            {
                return;
            }

            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }

            obj.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target == null)
            {
                return;
            }

            var component = target as Component;
            var gameObject = component != null ? component.gameObject : target as GameObject;
            if (gameObject != null)
            {
                // Any object here, even a child, moves its whole root hierarchy. Unity's
                // DontDestroyOnLoad works only on root objects or components on them, and warns
                // otherwise.
                EngineHost.MoveToDontDestroyOnLoad(gameObject.transform.root.gameObject);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// Finds loaded objects of the type that are active (components: on active objects).
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var gameObject in EngineHost.GameObjects)
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }

                if (type.IsInstanceOfType(gameObject))
                {
                    found.Add(gameObject);
                }

                found.AddRange(gameObject.Components.Where(c => c != null && type.IsInstanceOfType(c)).Cast<Object>());
            }

            return found.ToArray();
        }

        internal virtual void DestroyNow()
        {
            IsDestroyed = true;
        }

        private void ThrowIfDestroyed()
        {
            if (IsDestroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
