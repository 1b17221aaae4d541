// Stand-in for UnityEngine.Resources: Load(path) reads Assets/Resources/<path>.<any extension> as a TextAsset.
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			if (!Directory.Exists(dir))
				return null;
			string[] found = Directory.GetFiles(dir, Path.GetFileName(file) + ".*");
			if (found.Length == 0)
				return null;
			TextAsset asset = new TextAsset();
			asset.name = Path.GetFileName(file);
			asset.bytes = File.ReadAllBytes(found[0]);
			return asset;
		}

		public static Object Load(string path, System.Type type)
		{
			// The type is ignored and a TextAsset always comes back, unlike Unity.
			return Load(path);
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
