// Part of the plain Unity stand-in: assets (text, textures with real pixels, sprites, meshes, materials) and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text ?? ""; }
        public string text => _text;
        public override string ToString() => _text;
    }

    public class Texture : Object
    {
        public int width { get; protected set; } = 8;
        public int height { get; protected set; } = 8;
    }

    public class Texture2D : Texture
    {
        Color[] _pixels;
        public Texture2D() : this(8, 8) { Fill(Color.white); }
        public Texture2D(int width, int height)
        {
            this.width = Math.Max(1, width);
            this.height = Math.Max(1, height);
            _pixels = new Color[this.width * this.height];
        }
        void Fill(Color c) { for (int i = 0; i < _pixels.Length; i++) _pixels[i] = c; }
        public Color[] GetPixels() => (Color[])_pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != _pixels.Length) throw new ArgumentException("SetPixels: the array must hold width * height colours.");
            Array.Copy(colors, _pixels, _pixels.Length);
        }
        /// <summary>
        /// Unity's Apply uploads pixel changes to the graphics card, but here SetPixels takes
        /// effect at once, so Apply does nothing.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored and Release frees nothing, whereas Unity uses depth for
        /// the depth buffer and frees graphics memory on Release.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D();
        /// <summary>
        /// The rect and pivot are ignored, whereas Unity uses them to cut the sprite from the
        /// texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source._textures) _textures[kv.Key] = kv.Value;
        }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string property, Texture texture) => _textures[property] = texture;
        public Texture GetTexture(string property) => _textures.TryGetValue(property, out var t) ? t : null;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> Loaded = new Dictionary<(string, Type), Object>();

        internal static void Reset() { Assets.Clear(); Loaded.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (Assets.TryGetValue(path, out var a) && a != null && type.IsInstanceOfType(a)) return a;
            if (Loaded.TryGetValue((path, type), out var l) && l != null) return l;
            Object made = null;
            if (type == typeof(Object) || type == typeof(TextAsset))
                made = ReadText(path);
            if (made == null && IsArt(type)) made = (Object)Activator.CreateInstance(type);   // unregistered art: a blank placeholder
            if (made != null) { made.name = Path.GetFileName(path); Loaded[(path, type)] = made; }
            return made;
        }

        static bool IsArt(Type t) =>
            typeof(Texture).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null
            || t == typeof(Sprite) || t == typeof(Mesh) || t == typeof(Material);

        static TextAsset ReadText(string path)
        {
            // Only .txt and .json files are read, whereas Unity's TextAsset also takes .bytes,
            // .csv, .xml and other text formats.
            foreach (var ext in new[] { ".txt", ".json" })
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file));
            }
            return null;
        }
    }
}
