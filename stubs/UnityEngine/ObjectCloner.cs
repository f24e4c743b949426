// Part of the Unity engine stand-in: Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// References into the hierarchy are pointed at the copies; arrays, lists and [Serializable] classes are
// copied too. C# events start empty.
internal static class ObjectCloner
{
    private static readonly Func<object, object> MEMBERWISE_CLONE =
        typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).CreateDelegate<Func<object, object>>();

    internal static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        GameObject sourceRoot = original as GameObject ?? (original as Component).mGameObject;
        List<GameObject> sources = LifeCycle.Subtree(sourceRoot, false);
        Object[] all = sources.Concat<Object>(sources.SelectMany(gameObject => gameObject.mComponents)).ToArray();
        // Engine and plain objects alike.
        Dictionary<object, object> map = all.ToDictionary(source => (object)source, MEMBERWISE_CLONE, ReferenceEqualityComparer.Instance);
        foreach (Object source in all)
        {
            object copy = map[source];
            // Every field is carried over, private and non-serialized ones too, whereas Unity's
            // Instantiate copies only serialized fields and leaves the rest as the constructor
            // sets them.
            RemapFields(copy, map);
            if (copy is Component component)
            {
                component.OnCloned();
                EngineLoop.smComponents.Add(component);
            }
            else
            {
                EngineLoop.smGameObjects.Add((GameObject)copy);
            }
        }

        GameObject copyRoot = (GameObject)map[sourceRoot];
        copyRoot.name = sourceRoot.name + "(Clone)";
        copyRoot.mIsAsset = false;
        copyRoot.mTransform.mParent = null;
        copyRoot.mTransform.Reparent(parent);
        LifeCycle.OnLiveChanged(copyRoot, false);
        return (T)map[original];
    }

    private static void RemapFields(object target, Dictionary<object, object> map)
    {
        for (Type type = target.GetType(); type != typeof(object); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                object value = field.GetValue(target);
                object copied = typeof(Delegate).IsAssignableFrom(field.FieldType) ? null : CopyValue(value, map);
                if (!ReferenceEquals(value, copied))
                {
                    field.SetValue(target, copied);
                }
            }
        }
    }

    private static object CopyValue(object value, Dictionary<object, object> map)
    {
        Type type = value?.GetType();
        if (value == null || value is string || value is Delegate || type.IsPrimitive || type.IsEnum)
        {
            return value;
        }

        if (map.TryGetValue(value, out object copy) || value is Object)
        {
            return copy ?? value;
        }

        if (value is Array array)
        {
            Array arrayCopy = (Array)(map[value] = array.Clone());
            for (int i = 0; i < arrayCopy.Length && !type.GetElementType().IsValueType; i++)
            {
                arrayCopy.SetValue(CopyValue(arrayCopy.GetValue(i), map), i);
            }

            return arrayCopy;
        }

        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList listCopy = (IList)(map[value] = Activator.CreateInstance(type, ((IList)value).Count));
            foreach (object element in (IList)value)
            {
                listCopy.Add(CopyValue(element, map));
            }

            return listCopy;
        }

        // [Serializable] classes of the game or the engine, not the runtime's.
        if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly ||
            (type.Namespace ?? string.Empty).StartsWith("System", StringComparison.Ordinal))
        {
            return value;
        }

        object plainCopy = map[value] = MEMBERWISE_CLONE(value);
        RemapFields(plainCopy, map);
        return plainCopy;
    }
}
