using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

/// <summary>
/// Saves and loads data as JSON: every field, private ones included as for a [Serializable]
/// class, but no event subscribers.
/// </summary>
public static class SerializeUtil {
    static readonly JsonSerializerOptions options = new JsonSerializerOptions {
        IncludeFields = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { addPrivateFields } }
    };

    static void addPrivateFields(JsonTypeInfo info) {
        if (info.Kind != JsonTypeInfoKind.Object) return;
        foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) {
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
            JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
            p.Get = f.GetValue;
            p.Set = f.SetValue;
            info.Properties.Add(p);
        }
    }

    public static void Save<T>(string path, T data) {
        File.WriteAllText(path, JsonSerializer.Serialize(data, options));
    }

    /// <summary>
    /// Throws when the file is missing or holds no readable T.
    /// </summary>
    public static T Load<T>(string path) {
        T data = JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
        if (data == null) throw new InvalidDataException(path);
        return data;
    }
}
