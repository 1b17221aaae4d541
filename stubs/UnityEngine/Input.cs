// Stand-in for UnityEngine.Input: mouse, keys and typed text as set by the host, latched once a frame
// so that the Down/Up edges hold for exactly one frame; a Backspace key down types '\b'.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static Vector3 nextMouse;
		private static bool[] nextButtons = new bool[3];
		private static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		private static string typed = string.Empty;

		private static Vector3 mouse;
		private static bool[] buttons = new bool[3], lastButtons = new bool[3];
		private static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static string inputString { get; private set; } = string.Empty;
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !lastButtons[button]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		// no Down/Up edges for the rest of this frame
		public static void ResetInputAxes()
		{
			buttons.CopyTo(lastButtons, 0);
			lastKeys = new HashSet<KeyCode>(keys);
		}

		// host side
		public static void SetMouse(Vector3 position) { nextMouse = position; }
		public static void SetMouseButton(int button, bool down) { nextButtons[button] = down; }
		public static void SetKeys(params KeyCode[] held) { nextKeys = new HashSet<KeyCode>(held); }
		public static void Type(string text) { typed += text; }

		// called by the runtime at the start of every frame, after Time.Advance
		internal static void Latch()
		{
			mouse = nextMouse;
			buttons.CopyTo(lastButtons, 0);
			nextButtons.CopyTo(buttons, 0);
			lastKeys = keys;
			keys = new HashSet<KeyCode>(nextKeys);
			inputString = (GetKeyDown(KeyCode.Backspace) ? "\b" : string.Empty) + typed;	// as Unity types a backspace
			typed = string.Empty;
		}
	}
}
