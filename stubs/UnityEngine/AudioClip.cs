// Stand-in for UnityEngine.AudioClip: a sound asset; only its length in seconds is kept (nothing is played).
using System;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float length;

		public bool isReadyToPlay { get { return true; } }

		internal static AudioClip FromBytes(byte[] data, string name)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = Encoding.ASCII.GetString(data, 0, 4) == "RIFF" ? WavLength(data) : OggLength(data);
			return clip;
		}

		// WAV: the "data" chunk's size over the byte rate given in the "fmt " chunk
		private static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int pos = 12; pos + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				if (id == "fmt " && pos + 20 <= b.Length)
					byteRate = BitConverter.ToInt32(b, pos + 16);
				if (id == "data")
					return byteRate > 0 ? (float)size / byteRate : 0f;
				pos += 8 + size + (size & 1);
			}
			return 0f;
		}

		// OGG Vorbis: the last page's granule position (samples) over the identification header's rate;
		// failing that, a rough estimate from the size at 128 kbit/s
		private static float OggLength(byte[] b)
		{
			int header = Find(b, "\u0001vorbis", false);
			int lastPage = Find(b, "OggS", true);
			if (header >= 0 && lastPage >= 0 && header + 16 <= b.Length && lastPage + 14 <= b.Length)
			{
				int rate = BitConverter.ToInt32(b, header + 12);
				long samples = BitConverter.ToInt64(b, lastPage + 6);
				if (rate > 0 && samples > 0)
					return (float)samples / rate;
			}
			return b.Length / 16000f;
		}

		private static int Find(byte[] b, string s, bool last)
		{
			for (int n = 0; n <= b.Length - s.Length; n++)
			{
				int i = last ? b.Length - s.Length - n : n;
				int j = 0;
				while (j < s.Length && b[i + j] == s[j])
					j++;
				if (j == s.Length)
					return i;
			}
			return -1;
		}
	}
}
