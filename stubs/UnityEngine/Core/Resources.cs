// Stand-in for the Unity engine (UnityEngine): Resources.Load from the game's Assets/Resources folder.
// A view (.prefab, text format in ViewLoader.cs) becomes a GameObject template that is not in the scene; a .mat file a
// Material and a .renderTexture file a RenderTexture (blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_Extensions = { ".prefab", ".txt", ".json", ".xml", ".bytes", ".csv", ".png", ".jpg", ".jpeg", ".tga", ".wav", ".mp3", ".ogg", ".mat", ".renderTexture" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Locate(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".tga";
            string key = file + (image && systemTypeInstance == typeof(Sprite) ? "#sprite" : "");
            if (!s_Cache.TryGetValue(key, out Object asset) || Object.IsNull(asset))
            {
                asset = Create(file, ext, image && systemTypeInstance == typeof(Sprite));
                asset.name = Path.GetFileNameWithoutExtension(file);
                s_Cache[key] = asset;
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Frees nothing and hands back an operation that is already done, while Unity unloads
        /// unused assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        internal static void ClearCache() { s_Cache.Clear(); }

        static string Locate(string path)
        {
            string baseName = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string ext in s_Extensions) if (File.Exists(baseName + ext)) return baseName + ext;
            return null;
        }

        static Object Create(string file, string ext, bool sprite)
        {
            switch (ext)
            {
                case ".prefab": return ViewLoader.Parse(File.ReadAllText(file), file);
                // Audio files give an empty clip and their data is never read, while Unity would
                // decode the sound.
                case ".wav": case ".mp3": case ".ogg": return new AudioClip();
                case ".mat": return new Material();
                case ".rendertexture": return new RenderTexture();
                case ".png": case ".jpg": case ".jpeg": case ".tga":
                    var tex = new Texture2D(1, 1);
                    tex.LoadImage(File.ReadAllBytes(file));
                    tex.name = Path.GetFileNameWithoutExtension(file);
                    return sprite ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
                default: return new TextAsset(File.ReadAllBytes(file));
            }
        }
    }
}
