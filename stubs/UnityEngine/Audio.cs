// Stand-in for Unity's AudioSource, AudioClip and AudioListener (Unity does not run here): plays are recorded and logged as "[audio] <clip>".
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip()
		{
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		private bool playing;

		public bool isPlaying
		{
			// This stays true until Stop is called or the source is disabled; in Unity it turns
			// false once a non-looping clip has ended.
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
			EngineLoop.WriteLog("[audio] " + clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !enabledState)
			{
				return;
			}
			EngineLoop.WriteLog("[audio] " + clip.name);
		}

		public void Stop()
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
	}
}
