// Stand-in for the Unity engine: what is drawn, kept as plain data with no drawing (renderers,
// sprites, textures, text meshes). Texture2D keeps the image bytes it is given and decodes nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        private Color spriteColor = Color.white;

        public Color color
        {
            get { return spriteColor; }
            set { spriteColor = value; }
        }
    }

    /// <summary>
    /// Requires a Renderer: AddComponent adds a MeshRenderer when the object has none.
    /// </summary>
    [RequireComponent(typeof(Renderer))]
    public class TextMesh : Component
    {
        private string textValue = string.Empty;
        private Color textColor = Color.white;

        public string text
        {
            get { return textValue; }
            set { textValue = value; }
        }

        public Color color
        {
            get { return textColor; }
            set { textColor = value; }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Keeps a copy of the bytes; no decoding, so the size stays as it was.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            this.data = data == null ? null : (byte[])data.Clone();
            return true;
        }

        /// <summary>
        /// The bytes given to LoadImage, or an empty array.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return data == null ? new byte[0] : (byte[])data.Clone();
        }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }
}
