// Stand-in for UnityEngine.Material: keeps the texture the game assigns (nothing is rendered).
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}
}
