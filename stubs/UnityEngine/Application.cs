// Stand-in for UnityEngine.Application (old Unity 3 names: loadedLevelName, LoadLevelAsync, isLoadingLevel).
// Levels load at the end of the frame (Engine); Quit sends OnApplicationQuit to every script and ends the run
// unless one of them calls CancelQuit; OpenURL only prints the address.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool runInBackground;

		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static bool isEditor { get { return false; } }

		public static string loadedLevelName { get; internal set; }

		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Engine.pendingLevel = levelName;
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			Engine.Quit();
		}

		public static void CancelQuit()
		{
			Engine.quitCancelled = true;
		}
	}
}
