// Stand-in for the Unity engine: Resources and TextAsset. Reads the Resources folder copied beside the program:
// "*.prefab" files are JSON prefab descriptions, "*.asset" files JSON ScriptableObjects, other files text assets.
// Art that has no file (sprites, textures, materials, fonts, ...) is a blank placeholder made for any path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Clear() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            var type = systemTypeInstance ?? typeof(Object);
            var asset = LoadFile(path);
            if (asset != null)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            // A missing sprite, texture, material or other art type gives a cached blank object
            // named after the path's last part, where Unity returns null.
            if (IsArt(type)) return Placeholder(path, type);
            return null;
        }

        /// <summary>
        /// Nothing is unloaded and the operation is finished at once, unlike Unity, which frees
        /// unreferenced assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        private static bool IsArt(Type type)
            => typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && !type.IsAbstract
               && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
               && !typeof(TextAsset).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type);

        private static Object Placeholder(string path, Type type)
        {
            var key = path + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out var o) && o) return o;
            o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            s_Cache[key] = o;
            return o;
        }

        private static Object LoadFile(string path)
        {
            if (s_Cache.TryGetValue(path, out var cached) && cached) return cached;
            var full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            var file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
            if (file == null) return null;
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".prefab":
                    asset = Builder.BuildAsset(File.ReadAllText(file), name);
                    break;
                case ".asset":
                    asset = Builder.BuildScriptableObject(File.ReadAllText(file));
                    break;
                default:
                    asset = new TextAsset(File.ReadAllBytes(file));
                    break;
            }
            asset.name = name;
            s_Cache[path] = asset;
            return asset;
        }
    }
}
