// Stand-in for UnityEngine.AudioSource: plays nothing, but keeps clip, volume and loop, and is playing from
// Play until Stop/Pause, or until the clip's length has passed in game time when it does not loop.
namespace UnityEngine
{
	public class AudioSource : Component
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		private bool playing;
		private float startTime;
		private float pausedAt;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
		}

		// starts over, or resumes after Pause
		public void Play()
		{
			startTime = Time.time - pausedAt;
			pausedAt = 0f;
			playing = true;
		}

		public void Pause()
		{
			pausedAt = isPlaying ? Time.time - startTime : 0f;
			playing = false;
		}

		public void Stop()
		{
			pausedAt = 0f;
			playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}
}
