// Part of the Unity engine stand-in: Instantiate's deep copy of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject and component of the hierarchy is copied with MemberwiseClone. Then every
    /// field of the copies is walked: references to objects inside the copied hierarchy are
    /// pointed at their copies, arrays and lists get fresh copies (with their elements remapped),
    /// [Serializable] plain classes are copied the same way, and delegates inside them (UnityEvent
    /// listeners) that are aimed at copied objects are re-aimed. Fields that are themselves of a
    /// delegate type (C# events) are cleared. References to anything outside the hierarchy stay
    /// shared.
    /// </summary>
    internal static class ObjectCloner
    {
        private const BindingFlags INSTANCE_FIELDS =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Func<object, object> MEMBERWISE_CLONE =
            (Func<object, object>)typeof(object)
                .GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)
                .CreateDelegate(typeof(Func<object, object>));

        private static readonly Dictionary<Type, FieldInfo[]> smFieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Instantiate<T>(T original, Transform parent, bool hasParent, bool hasPose, Vector3 position,
                                         Quaternion rotation) where T : Object
        {
            if (original is null || original.mIsDestroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            GameObject sourceRoot = original as GameObject ?? (original as Component)?.mGameObject;
            if (sourceRoot is null)
            {
                return (T)CloneLooseObject(original);
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> copies = CopyHierarchy(sourceRoot, map);
            GameObject copyRoot = copies[0];
            copyRoot.name = sourceRoot.name + "(Clone)";
            copyRoot.mIsAsset = false;

            // The copy starts as a root; it joins the new parent below without running the life
            // cycle, which runs once at the end.
            Transform copyTransform = copyRoot.mTransform;
            copyTransform.mParent = null;
            if (hasParent && !(parent is null))
            {
                copyTransform.Reparent(parent, false);
            }

            if (hasPose)
            {
                copyTransform.position = position;
                copyTransform.rotation = rotation;
            }

            if (copyRoot.IsLive && !EngineLoop.IsLoadingScene)
            {
                LifeCycle.Activate(copyRoot);
            }

            return (T)map[original];
        }

        private static List<GameObject> CopyHierarchy(GameObject sourceRoot, Dictionary<object, object> map)
        {
            List<GameObject> sources = new List<GameObject>();
            LifeCycle.CollectSubtree(sourceRoot, false, sources);

            List<GameObject> copies = new List<GameObject>();
            List<Component> componentCopies = new List<Component>();
            foreach (GameObject source in sources)
            {
                GameObject copy = (GameObject)MEMBERWISE_CLONE(source);
                copy.AssignNewInstanceId();
                map[source] = copy;
                copies.Add(copy);
                foreach (Component component in source.mComponents)
                {
                    Component componentCopy = (Component)MEMBERWISE_CLONE(component);
                    componentCopy.AssignNewInstanceId();
                    map[component] = componentCopy;
                    componentCopies.Add(componentCopy);
                }
            }

            Dictionary<object, object> plainCopies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject copy in copies)
            {
                RemapFields(copy, map, plainCopies);
                EngineLoop.RegisterGameObject(copy);
            }

            foreach (Component componentCopy in componentCopies)
            {
                RemapFields(componentCopy, map, plainCopies);
                componentCopy.OnCloned();
                EngineLoop.RegisterComponent(componentCopy);
            }

            return copies;
        }

        /// <summary>
        /// ScriptableObjects, materials and other objects outside the scene: a field-by-field copy.
        /// </summary>
        private static Object CloneLooseObject(Object original)
        {
            Object copy = (Object)MEMBERWISE_CLONE(original);
            copy.AssignNewInstanceId();
            copy.name = original.name + "(Clone)";
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            RemapFields(copy, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            return copy;
        }

        private static void RemapFields(object target, Dictionary<object, object> map, Dictionary<object, object> plainCopies)
        {
            foreach (FieldInfo field in GetFields(target.GetType()))
            {
                object value = field.GetValue(target);
                if (value is Delegate && typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    // Like Unity, which never serializes them: events and delegate fields start
                    // empty on the copy.
                    field.SetValue(target, null);
                    continue;
                }

                object copied = CopyValue(value, map, plainCopies);
                if (!ReferenceEquals(value, copied))
                {
                    field.SetValue(target, copied);
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, Dictionary<object, object> plainCopies)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }

            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out object mapped) ? mapped : value;
            }

            if (value is Delegate callback)
            {
                return RetargetDelegate(callback, map);
            }

            if (plainCopies.TryGetValue(value, out object alreadyCopied))
            {
                return alreadyCopied;
            }

            Type type = value.GetType();
            if (value is Array array)
            {
                Array arrayCopy = (Array)array.Clone();
                plainCopies[value] = arrayCopy;
                if (!type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < arrayCopy.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(arrayCopy.GetValue(i), map, plainCopies), i);
                    }
                }

                return arrayCopy;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList listCopy = (IList)Activator.CreateInstance(type, list.Count);
                plainCopies[value] = listCopy;
                foreach (object element in list)
                {
                    listCopy.Add(CopyValue(element, map, plainCopies));
                }

                return listCopy;
            }

            if (!type.IsValueType && IsGameSerializable(type))
            {
                object plainCopy = MEMBERWISE_CLONE(value);
                plainCopies[value] = plainCopy;
                RemapFields(plainCopy, map, plainCopies);
                return plainCopy;
            }

            return value;
        }

        /// <summary>
        /// [Serializable] classes of the game or of the engine (UnityEvent), not the runtime's
        /// own serializable collections.
        /// </summary>
        private static bool IsGameSerializable(Type type)
        {
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly)
            {
                return false;
            }

            string typeNamespace = type.Namespace ?? string.Empty;
            return !typeNamespace.StartsWith("System", StringComparison.Ordinal);
        }

        private static Delegate RetargetDelegate(Delegate callback, Dictionary<object, object> map)
        {
            Delegate[] parts = callback.GetInvocationList();
            bool isChanged = false;
            for (int i = 0; i < parts.Length; i++)
            {
                object target = parts[i].Target;
                if (target is Object && map.TryGetValue(target, out object mapped))
                {
                    parts[i] = Delegate.CreateDelegate(parts[i].GetType(), mapped, parts[i].Method);
                    isChanged = true;
                }
            }

            return isChanged ? Delegate.Combine(parts) : callback;
        }

        private static FieldInfo[] GetFields(Type type)
        {
            if (smFieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }

            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(INSTANCE_FIELDS))
                {
                    if (!field.IsLiteral)
                    {
                        fields.Add(field);
                    }
                }
            }

            FieldInfo[] result = fields.ToArray();
            smFieldCache[type] = result;
            return result;
        }
    }
}
