// Part of the Unity engine stand-in: JSON for [Serializable] data, via System.Text.Json.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Public fields only (properties are ignored), names matched exactly, and keys missing from
    /// the JSON leave the field initialisers in place.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions COMPACT_OPTIONS = CreateOptions(false);
        private static readonly JsonSerializerOptions INDENTED_OPTIONS = CreateOptions(true);

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            return JsonSerializer.Deserialize(json, type, COMPACT_OPTIONS);
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? INDENTED_OPTIONS : COMPACT_OPTIONS);
        }

        private static JsonSerializerOptions CreateOptions(bool isIndented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(RemoveProperties);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = isIndented,
                AllowTrailingCommas = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
                TypeInfoResolver = resolver,
            };
        }

        private static void RemoveProperties(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }

            for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
            {
                if (typeInfo.Properties[i].AttributeProvider is PropertyInfo)
                {
                    typeInfo.Properties.RemoveAt(i);
                }
            }
        }
    }
}
