// Stands in for the Unity engine: UnityEngine.Resources. Assets are what the host registers
// (prefabs, placeholder textures, sprites, clips) and the text files in the folder "Resources" beside
// the built Game.dll (copied from src/Resources), read as TextAssets: "<path>.json", ".csv" or ".txt".
// Registering a GameObject makes its hierarchy a prefab: dormant, no messages, not in any scene.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".json", ".csv", ".txt" };

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
            var go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
            if (go != null) Engine.MakeAsset(go);
        }

        // The asset at path as a T (a component of a prefab for a component type); null when missing.
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (assets.TryGetValue(path, out asset) && asset)
            {
                if (asset is T) return (T)asset;
                var go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            }
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            var text = LoadText(path);
            if (text == null) return null;
            assets[path] = text;
            return (T)(Object)text;
        }

        static TextAsset LoadText(string path)
        {
            var folders = new[] { AppContext.BaseDirectory, Path.GetDirectoryName(typeof(Resources).Assembly.Location) };
            foreach (var folder in folders)
            {
                if (string.IsNullOrEmpty(folder)) continue;
                foreach (var extension in extensions)
                {
                    var file = Path.Combine(folder, "Resources", path + extension);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }
}
