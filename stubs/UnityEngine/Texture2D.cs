// Stand-in for UnityEngine.Texture2D: a texture loaded from PNG bytes (size read from the IHDR header);
// the art is blank, so every pixel is opaque white.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		// PNG: 8-byte signature, then the IHDR chunk whose data starts with big-endian width and height
		internal static Texture2D FromPng(byte[] png, string name)
		{
			Texture2D texture = new Texture2D();
			texture.name = name;
			texture.width = BigEndian(png, 16);
			texture.height = BigEndian(png, 20);
			return texture;
		}

		private static int BigEndian(byte[] b, int i)
		{
			return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
		}

		// block from the lower-left corner, row by row
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] pixels = new Color[blockWidth * blockHeight];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Color.white;
			return pixels;
		}
	}
}
