// Stand-in for UnityEngine.Screen: a fixed 960 x 640 window.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static bool fullScreen;
		public static bool showCursor = true;
	}
}
