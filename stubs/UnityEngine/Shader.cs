// Stand-in for UnityEngine.Shader: only held in fields (GameStart/Admin TransparentShader, TextShader).
namespace UnityEngine
{
	public class Shader : Object
	{
	}
}
