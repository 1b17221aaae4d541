// Stand-in for UnityEngine.DeviceOrientation: a mobile device's physical orientation.
namespace UnityEngine
{
	public enum DeviceOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}
}
