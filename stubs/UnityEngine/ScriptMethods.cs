// Part of the Unity engine stand-in: finds script methods by name and calls them safely.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

internal static class ScriptMethods
{
    private static readonly Dictionary<(Type, string, Type), MethodInfo> smCache = new();

    // Prefers a method taking the argument; logs exceptions. Returns whether the method exists.
    internal static bool InvokeMessage(object target, string methodName, object argument = null)
    {
        (Type, string, Type) key = (target.GetType(), methodName, argument?.GetType());
        if (!smCache.TryGetValue(key, out MethodInfo method))
        {
            smCache[key] = method = Find(key.Item1, methodName, key.Item3) ?? Find(key.Item1, methodName, null);
        }

        try
        {
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
        catch (Exception exception)
        {
            Debug.LogException(exception);
        }

        return method != null;
    }

    // Also to disabled scripts.
    internal static bool Broadcast(GameObject target, string methodName, object argument)
    {
        bool isReceived = false;
        foreach (Component component in target.mComponents.ToArray())
        {
            isReceived |= component is MonoBehaviour && !component.mIsDestroyed && InvokeMessage(component, methodName, argument);
        }

        return isReceived;
    }

    private static MethodInfo Find(Type type, string methodName, Type argumentType)
    {
        for (; type != typeof(object); type = type.BaseType)
        {
            MethodInfo found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(method => method.Name == methodName && !method.IsGenericMethodDefinition &&
                                          (argumentType == null ? method.GetParameters().Length == 0 :
                                           method.GetParameters() is [var parameter] && parameter.ParameterType.IsAssignableFrom(argumentType)));
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}
