using System.IO;
using System.Text.Json;

/// <summary>
/// Saves and loads data as JSON, public fields included.
/// </summary>
public static class SerializeUtil {
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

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
