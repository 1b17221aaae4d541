// Stand-in for UnityEngine.Texture: an image asset; only its size is kept (nothing is rendered).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}
}
