// Stand-in for Unity's AudioSource, AudioClip and AudioListener (Unity does not run here): plays are recorded and logged as "[audio] <clip>".
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip()
		{
		}

		public float length
		{
			get { return 0f; }
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		private bool playing;

		// The last clip this source played (Play or PlayOneShot).
		internal AudioClip lastPlayed;

		public bool isPlaying
		{
			get { return playing && enabledState; }
		}

		public void Play()
		{
			if (!enabledState)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (clip == null)
			{
				return;
			}
			playing = true;
			lastPlayed = clip;
			EngineLoop.WriteLog("[audio] " + clip.name);
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !enabledState)
			{
				return;
			}
			lastPlayed = clip;
			EngineLoop.WriteLog("[audio] " + clip.name);
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}

		internal override void OnEngineEnable()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		internal override void OnEngineDisable()
		{
			playing = false;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
