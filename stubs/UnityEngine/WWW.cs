// Stand-in for UnityEngine.WWW: reads file:// URLs from disk at once, and fetches http(s):// URLs with
// HttpClient in the background (honouring http_proxy); isDone tells when finished, error when it failed.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static HttpClient client = new HttpClient();

		private string url;
		private byte[] data;
		private string failure;
		private Task download;
		private AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				download = Download();
				return;
			}
			try
			{
				// "file://" + "/abs/path" or "file:///" + "/abs/path"
				string path = url.StartsWith("file://") ? url.Substring(7) : url;
				while (path.StartsWith("//"))
					path = path.Substring(1);
				data = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		private async Task Download()
		{
			try
			{
				data = await client.GetByteArrayAsync(url);
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public bool isDone { get { return download == null || download.IsCompleted; } }

		public string error { get { return isDone ? failure : null; } }

		internal byte[] bytes { get { return isDone ? data : null; } }

		public string text
		{
			get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}

		private string AssetName { get { return Path.GetFileNameWithoutExtension(url); } }

		/// <summary>
		/// Only PNG data gives a texture here and other data gives null, whereas Unity also decodes
		/// JPG and returns a small question-mark image for data it cannot read.
		/// </summary>
		public Texture2D texture { get { return bytes == null ? null : AssetBundle.Load(bytes, AssetName) as Texture2D; } }

		public AudioClip audioClip { get { return bytes == null ? null : AssetBundle.Load(bytes, AssetName) as AudioClip; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && bytes != null)
					bundle = new AssetBundle(bytes, AssetName);
				return bundle;
			}
		}

		public void Dispose()
		{
			data = null;
			bundle = null;
		}
	}
}
