// Stand-in for UnityEngine.RuntimePlatform: what Application.platform reports (LinuxPlayer here), and the
// platforms the game tests for.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}
}
