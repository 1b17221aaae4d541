// Stand-in for UnityEngine.TextAsset: a text or binary file's content (Resources.Load, asset bundles).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }

		// UTF-8, byte order mark left out
		public string text
		{
			get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}
	}
}
