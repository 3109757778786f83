// Stand-in for the engine's Object.Instantiate: clones a game object with its components and
// children. Serialized fields are copied (references into the cloned hierarchy point at the clones,
// lists and arrays are copied), then Awake and OnEnable run on the clones, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, t =>
            {
                t.position = position;
                t.rotation = rotation;
            });
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate<Object>(original, position, rotation);
        }

        /// <summary>A copy of an asset (a material, a texture …): its fields copied.</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy._instanceId = _nextInstanceId++;
            return copy;
        }

        private static Object Clone(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            var component = original as Component;
            var source = component != null ? component.gameObject : original as GameObject;
            if (source == null)
            {
                // MemberwiseClone copies the fields shallowly, so arrays, lists and other
                // reference fields are shared with the original, whereas Unity copies an asset's
                // serialized fields by value.
                var asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            EngineHost.BuildObjects(() =>
            {
                clone = CloneHierarchy(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
                    }
                }

                clone.name = source.name + "(Clone)";
                if (parent != null)
                {
                    clone.transform.SetParent(parent, worldPositionStays);
                }

                if (place != null)
                {
                    place(clone.transform);
                }

                clone.SetActive(source.activeSelf);
            });

            return component != null ? map[component] : clone;
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.SetActive(false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            foreach (var component in source.Components.ToList())
            {
                var copy = component is Transform && component.GetType() == typeof(Transform)
                    ? clone.transform
                    : clone.AddComponent(component.GetType());
                map[component] = copy;
            }

            foreach (var child in source.transform.Children.ToList())
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
                childClone.SetActive(child.gameObject.activeSelf);
            }

            return clone;
        }

        /// <summary>
        /// Copies what the engine would serialize: every field of the engine's own components, and
        /// the public or [SerializeField] fields of scripts. Events and delegates are not copied.
        /// </summary>
        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            var transform = source as Transform;
            if (transform != null)
            {
                ((Transform)target).CopyPose(transform);
            }

            var behaviour = source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }

            for (var type = source.GetType(); type != typeof(Transform) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                var engineType = type.Assembly == typeof(Object).Assembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType) || field.IsNotSerialized)
                    {
                        continue;
                    }

                    if (!engineType && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }

                    // A UnityEvent field keeps whatever the new component was constructed with,
                    // whereas Unity copies the event's persistent listeners to the clone.
                    if (field.FieldType.Name.StartsWith("UnityEvent"))
                    {
                        continue;
                    }

                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        /// <summary>
        /// What scene data gives a script: its serialized arrays and lists are empty rather than
        /// null, its strings empty, and its serializable class fields hold an instance, filled the
        /// same way (to the engine's depth limit of 7).
        /// </summary>
        internal static void FillSerializedDefaults(Component component)
        {
            FillSerializedDefaults(component, component.GetType(), 0);
        }

        private static void FillSerializedDefaults(object target, Type targetType, int depth)
        {
            for (var type = targetType; type != null && type.Assembly != typeof(Object).Assembly && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }

                    var fieldType = field.FieldType;
                    var value = field.GetValue(target);
                    var serializableClass = fieldType.IsClass && !fieldType.IsAbstract && fieldType.IsSerializable && fieldType != typeof(string)
                        && !fieldType.IsArray && !fieldType.IsGenericType && !typeof(Object).IsAssignableFrom(fieldType)
                        && !typeof(Delegate).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null;
                    if (value == null)
                    {
                        if (fieldType == typeof(string))
                        {
                            value = string.Empty;
                        }
                        else if (fieldType.IsArray)
                        {
                            value = Array.CreateInstance(fieldType.GetElementType(), 0);
                        }
                        else if ((fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)) || (serializableClass && depth < 7))
                        {
                            value = Activator.CreateInstance(fieldType);
                        }

                        field.SetValue(target, value);
                    }

                    if (value != null && serializableClass && depth < 7)
                    {
                        FillSerializedDefaults(value, fieldType, depth + 1);
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }

            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }

                return copy;
            }

            var list = value as IList;
            if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }

                return copy;
            }

            // Any other reference, such as an instance of a [Serializable] class or a Dictionary,
            // is returned as is, so the original and the clone share it. Unity copies serializable
            // class instances by value and does not serialize dictionaries at all.
            return value;
        }
    }
}
