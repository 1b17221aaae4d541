// Stand-in for UnityEngine.AssetBundle: a *.unity3d file here holds one asset, told by its content:
// PNG -> Texture2D, WAV or OGG -> AudioClip, anything else -> TextAsset.
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }

		internal AssetBundle(byte[] data, string name)
		{
			this.name = name;
			mainAsset = Load(data, name);
		}

		internal static Object Load(byte[] data, string name)
		{
			string magic = data.Length >= 12 ? Encoding.ASCII.GetString(data, 0, 12) : string.Empty;
			if (data.Length >= 24 && data[0] == 0x89 && magic.Substring(1, 3) == "PNG")
				return Texture2D.FromPng(data, name);
			if (magic.StartsWith("OggS") || (magic.StartsWith("RIFF") && magic.EndsWith("WAVE")))
				return AudioClip.FromBytes(data, name);
			TextAsset text = new TextAsset();
			text.name = name;
			text.bytes = data;
			return text;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				mainAsset = null;
		}
	}
}
