// Stand-in for the Unity engine's assets and Resources. Text assets and prefab files are read from
// Resources/ beside the program; art, sounds and fonts are blank placeholders that carry only their
// name. A folder's art is listed by the files in it, or by a text file "<folder>.names" with one
// name a line (a sprite sheet or a sound bank).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; } = 1;
        public virtual int height { get; protected set; } = 1;
    }

    public class Texture2D : Texture
    {
        byte[] raw;
        public Texture2D(int width, int height) { this.width = width; this.height = height; raw = new byte[width * height * 3]; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Does nothing here, unlike Unity, where Apply uploads the texture's pixel changes to the
        /// GPU.
        /// </summary>
        public void Apply() { }
        /// <summary>
        /// Copies nothing here, so the raw data stays as it was, unlike Unity, which reads the
        /// screen's pixels into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public byte[] GetRawTextureData() => raw;
        public void LoadRawTextureData(byte[] data) { raw = data; }
        // A blank image: the smallest valid PNG header and nothing drawn.
        public byte[] EncodeToPNG() => new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };

        internal static Sprite Blank(string name) => new Sprite { name = name, texture = new Texture2D(1, 1) { name = name }, rect = new Rect(0, 0, 100, 100) };
    }

    public class AudioClip : Object { }
    public class Font : Object { }
    public class Material : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void ClearCache() => prefabs.Clear();

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            var name = Path.GetFileName(path);
            var file = FindFile(path);
            // Resources.Load for a sprite, texture, sound, font or material returns a blank object
            // of that name even when no file exists at the path, unlike Unity, which returns null
            // for a missing asset.
            if (Blank(type, name) is Object art) return art;
            if (file == null) return null;
            if (file.EndsWith(".prefab"))
            {
                if (!prefabs.TryGetValue(path, out var go)) prefabs[path] = go = PrefabReader.Read(File.ReadAllLines(file), name);
                return type == typeof(Object) || type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllText(file)) { name = name } : null;
        }

        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Font)) return new Font { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            IEnumerable<string> names = Directory.Exists(dir)
                ? Directory.GetFiles(dir).Select(Path.GetFileNameWithoutExtension).Distinct()
                : File.Exists(dir + ".names") ? File.ReadAllLines(dir + ".names").Select(l => l.Trim()).Where(l => l.Length > 0) : Enumerable.Empty<string>();
            return names.Select(n => Directory.Exists(dir) ? Load<T>(path + "/" + n) : Blank(typeof(T), n) as T).Where(a => a != null).ToArray();
        }

        public static T GetBuiltinResource<T>(string path) where T : Object => (T)Blank(typeof(T), Path.GetFileNameWithoutExtension(path));
    }
}
