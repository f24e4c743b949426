// Part of the Unity engine stand-in: finds script methods by name (cached per type) and calls them safely.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ScriptMethods
    {
        private const BindingFlags DECLARED_INSTANCE_METHODS =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Stands for "called without an argument" in the cache key.
        /// </summary>
        private static readonly Type NO_ARGUMENT = typeof(void);

        /// <summary>
        /// Stands for "called with a null argument" in the cache key.
        /// </summary>
        private static readonly Type NULL_ARGUMENT = typeof(DBNull);

        private static readonly Dictionary<(Type, string, Type), MethodInfo> smCache =
            new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>
        /// Calls a parameterless method by name if the object's type has one. Exceptions are
        /// logged, not thrown. Returns whether the method exists.
        /// </summary>
        internal static bool InvokeMessage(object target, string methodName)
        {
            MethodInfo method = Find(target.GetType(), methodName, NO_ARGUMENT);
            if (method == null)
            {
                return false;
            }

            InvokeGuarded(method, target, null);
            return true;
        }

        /// <summary>
        /// Calls a one-argument method whose parameter accepts the value, or else a parameterless
        /// one of the same name.
        /// </summary>
        internal static bool InvokeMessage(object target, string methodName, object argument)
        {
            Type argumentType = argument == null ? NULL_ARGUMENT : argument.GetType();
            MethodInfo method = Find(target.GetType(), methodName, argumentType);
            if (method != null)
            {
                InvokeGuarded(method, target, new[] { argument });
                return true;
            }

            return InvokeMessage(target, methodName);
        }

        internal static bool HasMessage(Type type, string methodName)
        {
            return Find(type, methodName, NO_ARGUMENT) != null;
        }

        internal static void SendMessage(GameObject target, string methodName, object value, bool hasValue,
                                         SendMessageOptions options)
        {
            if (target.mIsDestroyed || !target.activeInHierarchy)
            {
                return;
            }

            bool isReceived = false;
            foreach (Component component in target.mComponents.ToArray())
            {
                if (!(component is MonoBehaviour behaviour) || behaviour.mIsDestroyed)
                {
                    continue;
                }

                bool isCalled = hasValue
                    ? InvokeMessage(behaviour, methodName, value)
                    : InvokeMessage(behaviour, methodName);
                isReceived |= isCalled;
            }

            if (!isReceived && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static MethodInfo Find(Type type, string methodName, Type argumentType)
        {
            (Type, string, Type) key = (type, methodName, argumentType);
            if (smCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }

            MethodInfo found = null;
            for (Type current = type; current != null && current != typeof(object) && found == null;
                 current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(DECLARED_INSTANCE_METHODS))
                {
                    if (method.Name == methodName && !method.IsGenericMethodDefinition &&
                        Accepts(method.GetParameters(), argumentType))
                    {
                        found = method;
                        break;
                    }
                }
            }

            smCache[key] = found;
            return found;
        }

        private static bool Accepts(ParameterInfo[] parameters, Type argumentType)
        {
            if (argumentType == NO_ARGUMENT)
            {
                return parameters.Length == 0;
            }

            if (parameters.Length != 1)
            {
                return false;
            }

            Type parameterType = parameters[0].ParameterType;
            if (argumentType == NULL_ARGUMENT)
            {
                return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
            }

            return parameterType.IsAssignableFrom(argumentType);
        }

        /// <summary>
        /// A game callback that throws is reported like Unity's console does, and the caller goes
        /// on.
        /// </summary>
        private static void InvokeGuarded(MethodInfo method, object target, object[] arguments)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }
}
