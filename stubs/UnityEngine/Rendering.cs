// Stand-in for UnityEngine's Renderer, Material, Texture2D and TextAsset (the engine and its
// renderer are not available here): colours and textures are kept, nothing is drawn. A PNG is
// decoded with StbImageSharp; GetPixel counts y from the bottom row, as the engine does.
using StbImageSharp;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Material
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color")
            {
                color = value;
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private byte[] mPixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            mPixels = new byte[width * height * 4];
        }

        internal static Texture2D FromPng(string name, byte[] png)
        {
            ImageResult image = ImageResult.FromMemory(png, ColorComponents.RedGreenBlueAlpha);
            return new Texture2D(image.Width, image.Height) { name = name, mPixels = image.Data };
        }

        public Color GetPixel(int x, int y)
        {
            int i = ((height - 1 - y) * width + x) * 4;
            return new Color(mPixels[i] / 255f, mPixels[i + 1] / 255f, mPixels[i + 2] / 255f, mPixels[i + 3] / 255f);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }
}
