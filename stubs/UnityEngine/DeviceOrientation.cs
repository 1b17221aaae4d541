// Stand-in for UnityEngine.DeviceOrientation: a mobile device's physical orientation (the game keeps LandscapeLeft).
namespace UnityEngine
{
	public enum DeviceOrientation
	{
		LandscapeLeft = 3
	}
}
