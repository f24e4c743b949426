// Part of the Unity engine stand-in: JSON for [Serializable] data, via System.Text.Json.
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine;

// Public fields only, names matched exactly; keys missing from the JSON leave the field initialisers in place.
public static class JsonUtility
{
    private static readonly JsonSerializerOptions OPTIONS = new()
    {
        IncludeFields = true,
        AllowTrailingCommas = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { RemoveProperties } },
    };

    public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, OPTIONS);

    private static void RemoveProperties(JsonTypeInfo typeInfo)
    {
        if (typeInfo.Kind == JsonTypeInfoKind.Object)
        {
            foreach (JsonPropertyInfo property in typeInfo.Properties.Where(property => property.AttributeProvider is PropertyInfo).ToList())
            {
                typeInfo.Properties.Remove(property);
            }
        }
    }
}
