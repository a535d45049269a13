using UnityEngine;

/// <summary>
/// Helpers for the AudioSources that objects own (navigators, monsters). Sounds play at the FX
/// volume of the options; a missing source or clip plays nothing.
/// </summary>
public static class AudioSourceUtil
{
	/// <summary>
	/// Leaves a source that is already set; otherwise adds one to owner.
	/// </summary>
	public static void AddComponentAudioSource(ref AudioSource audioSource, GameObject owner, bool isLoop)
	{
		if (audioSource == null)
		{
			audioSource = owner.AddComponent<AudioSource>();
		}

		audioSource.playOnAwake = false;
		audioSource.loop = isLoop;
	}

	/// <summary>
	/// Plays clip on the source, replacing what it played.
	/// </summary>
	public static void PlayFx(ref AudioSource audioSource, ref AudioClip audioClip, bool isLoop)
	{
		if (audioSource == null || audioClip == null)
		{
			return;
		}

		audioSource.clip = audioClip;
		audioSource.loop = isLoop;
		audioSource.volume = GetFxVolume();
		audioSource.Play();
	}

	/// <summary>
	/// Plays clip over what the source already plays. A looping request plays it as the source's
	/// own clip instead, since a one-shot cannot loop.
	/// </summary>
	public static void PlayFxOneShot(ref AudioSource audioSource, ref AudioClip audioClip, bool isLoop)
	{
		if (isLoop)
		{
			PlayFx(ref audioSource, ref audioClip, true);
			return;
		}

		if (audioSource == null || audioClip == null)
		{
			return;
		}

		audioSource.PlayOneShot(audioClip, GetFxVolume());
	}

	private static float GetFxVolume()
	{
		if (AudioManager.Instance == null)
		{
			return 1f;
		}

		return AudioManager.Instance.GetVolume(AudioManager.E_SoundType.FX);
	}
}
