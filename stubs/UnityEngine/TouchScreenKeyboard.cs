// Stand-in for UnityEngine.TouchScreenKeyboard: the on-screen keyboard of touch devices, never shown here;
// the game sets the autorotate flags and reads done/active of EZGUI's UIManager.iKeyboard.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;

		public bool done;
		public bool active;
	}
}
