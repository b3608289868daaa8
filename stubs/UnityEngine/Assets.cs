// Stand-in for Unity's asset types: textures (blank placeholders for missing art), text assets, materials, shaders.
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// The format and mipmap arguments are ignored here.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        private static Texture2D _white;

        public static Texture2D whiteTexture
        {
            get
            {
                if (_white == null)
                {
                    _white = new Texture2D(4, 4);
                    _white.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray());
                }
                return _white;
            }
        }

        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }

        public void SetPixels(Color[] colors) { colors.CopyTo(_pixels, 0); }

        public void Apply() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>A shader by name; nothing is drawn headless, so it is only its name.</summary>
    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader it cannot find; this stub returns a new Shader for any
        /// name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class AnimationClip : Object
    {
        public float frameRate = 60f;
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(byte[] bytes) { _bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(_bytes); } }

        public byte[] bytes { get { return _bytes; } }
    }
}
