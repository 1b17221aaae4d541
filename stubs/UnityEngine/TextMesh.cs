// Stand-in for UnityEngine.TextMesh: a 3D text component; keeps its text (printed by the host's dump).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
