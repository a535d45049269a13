using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the game's 2D sounds on AudioSources of its own object (kept across scenes): one BGM
/// source, one source for one-shot effects and one looping source per effect-BGM layer (heartbeat,
/// breathing, monster appear). Clips come from Resources "Sound/BGM/<name>" and "Sound/FX/<name>".
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Effect names; each is the clip file name under Sound/FX.
	/// </summary>
	public enum E_FxSound
	{
		NONE,
		TAP,
		BAG,
		MAP,
		SAVE,
		CLEAR_QUEST,
		ITEM_GET,
		GAME_OVER,
		HEARTBEAT,
		HEAVY_BREATHING,
		HIDE_WOOD,
		MONSTER_APPEAR1,
		MONSTER_APPEAR2,
	}

	/// <summary>
	/// Which option volume a sound follows.
	/// </summary>
	public enum E_SoundType
	{
		FX,
		BGM,
	}

	private const string bgmPath = "Sound/BGM/";
	private const string fxPath = "Sound/FX/";
	private const string fxVolumeKey = "FxVolume";
	private const string bgmVolumeKey = "BgmVolume";
	private const string monsterFadeOutCoroutine = "MonsterAppearSoundFadeOutCoroutine";

	/// <summary>
	/// One looping effect layer and the volume it follows.
	/// </summary>
	private class EffectBgm
	{
		public E_FxSound eFxSound;
		public E_SoundType eSoundType;
		public AudioSource audioSource;
	}

	private AudioSource bgmAudioSource;
	private AudioSource fxAudioSource;
	private List<EffectBgm> effectBgmList = new List<EffectBgm>();

	private float fxVolume = 1f;
	private float bgmVolume = 1f;

	static AudioManager instance_;
	public static AudioManager Instance
	{
		get { return instance_; }
	}

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<AudioManager>();
	}

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Reads the saved volumes and makes the BGM and effect sources.
	/// </summary>
	public void Init()
	{
		Load(gameObject);

		fxVolume = PlayerPrefs.GetFloat(fxVolumeKey, 1f);
		bgmVolume = PlayerPrefs.GetFloat(bgmVolumeKey, 1f);

		bgmAudioSource = gameObject.AddComponent<AudioSource>();
		bgmAudioSource.playOnAwake = false;
		bgmAudioSource.loop = true;
		bgmAudioSource.volume = bgmVolume;

		fxAudioSource = gameObject.AddComponent<AudioSource>();
		fxAudioSource.playOnAwake = false;
		fxAudioSource.volume = fxVolume;
	}

	// ========================
	// Volume
	// ========================

	/// <summary>
	/// Sets an option volume (0..1), keeps it in PlayerPrefs and applies it to the playing sources.
	/// </summary>
	public void SetVolume(E_SoundType eSoundType, float value)
	{
		value = Mathf.Clamp01(value);

		if (eSoundType == E_SoundType.BGM)
		{
			bgmVolume = value;
			bgmAudioSource.volume = bgmVolume;
			PlayerPrefs.SetFloat(bgmVolumeKey, bgmVolume);
		}
		else
		{
			fxVolume = value;
			fxAudioSource.volume = fxVolume;
			PlayerPrefs.SetFloat(fxVolumeKey, fxVolume);
		}
		PlayerPrefs.Save();

		for (int i = 0; i < effectBgmList.Count; i++)
		{
			if (effectBgmList[i].eSoundType == eSoundType)
			{
				effectBgmList[i].audioSource.volume = value;
			}
		}
	}

	public float GetVolume(E_SoundType eSoundType)
	{
		if (eSoundType == E_SoundType.BGM)
		{
			return bgmVolume;
		}

		return fxVolume;
	}

	/// <summary>
	/// A clip under Resources; a missing one is warned of and gives null.
	/// </summary>
	private AudioClip LoadClip(string path)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
		{
			Utility.LogWarning("Not Found Sound : " + path);
		}
		return clip;
	}

	// ========================
	// BGM
	// ========================

	public void Play2dBGM(string bgmName)
	{
		Play2dBGM(LoadClip(bgmPath + bgmName));
	}

	/// <summary>
	/// Loops clip as the BGM. The same clip already playing goes on without a restart.
	/// </summary>
	public void Play2dBGM(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}

		if (bgmAudioSource.isPlaying && bgmAudioSource.clip.name == clip.name)
		{
			return;
		}

		bgmAudioSource.clip = clip;
		bgmAudioSource.Play();
	}

	public void StopBGM()
	{
		bgmAudioSource.Stop();
	}

	/// <summary>
	/// Silences the BGM without stopping it (a monster appear sound replaces it for a while).
	/// </summary>
	public void BgmMuteOn(bool isMute)
	{
		bgmAudioSource.mute = isMute;
	}

	// ========================
	// Effect (one shot)
	// ========================

	public void Play2dEffect(E_FxSound eFxSound)
	{
		if (eFxSound == E_FxSound.NONE)
		{
			return;
		}

		Play2dEffect(eFxSound.ToString());
	}

	public void Play2dEffect(string effectName)
	{
		Play2dEffect(LoadClip(fxPath + effectName));
	}

	public void Play2dEffect(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}

		fxAudioSource.PlayOneShot(clip, 1f);
	}

	public void StopEffect()
	{
		fxAudioSource.Stop();
	}

	// ========================
	// Effect BGM (looping layers)
	// ========================

	/// <summary>
	/// Loops the effect on a source of its own, at the volume of eSoundType. A layer that is
	/// already there is only played again if it was stopped.
	/// </summary>
	public void AddEffectBgmAndPlay(E_FxSound eFxSound, E_SoundType eSoundType = E_SoundType.FX)
	{
		if (eFxSound == E_FxSound.NONE)
		{
			return;
		}

		EffectBgm effectBgm = FindEffectBgm(eFxSound);
		if (effectBgm != null)
		{
			effectBgm.audioSource.volume = GetVolume(effectBgm.eSoundType);
			if (effectBgm.audioSource.isPlaying == false)
			{
				effectBgm.audioSource.Play();
			}
			return;
		}

		AudioClip clip = LoadClip(fxPath + eFxSound.ToString());
		if (clip == null)
		{
			return;
		}

		effectBgm = new EffectBgm();
		effectBgm.eFxSound = eFxSound;
		effectBgm.eSoundType = eSoundType;
		effectBgm.audioSource = gameObject.AddComponent<AudioSource>();
		effectBgm.audioSource.playOnAwake = false;
		effectBgm.audioSource.clip = clip;
		effectBgm.audioSource.loop = true;
		effectBgm.audioSource.volume = GetVolume(eSoundType);
		effectBgm.audioSource.Play();

		effectBgmList.Add(effectBgm);
	}

	public void RemoveEffectBgmAndStop(E_FxSound eFxSound)
	{
		EffectBgm effectBgm = FindEffectBgm(eFxSound);
		if (effectBgm == null)
		{
			return;
		}

		RemoveEffectBgm(effectBgm);
	}

	/// <summary>
	/// Stops and drops every layer; the BGM a monster appear sound muted is heard again.
	/// </summary>
	public void RemoveAllEffectBgm()
	{
		StopCoroutine(monsterFadeOutCoroutine);

		while (effectBgmList.Count > 0)
		{
			RemoveEffectBgm(effectBgmList[0]);
		}

		BgmMuteOn(false);
	}

	/// <summary>
	/// Pauses every layer and keeps them (a cutscene); PlayAllEffectBgm starts them again.
	/// </summary>
	public void StopAllEffectBgm()
	{
		for (int i = 0; i < effectBgmList.Count; i++)
		{
			effectBgmList[i].audioSource.Stop();
		}
	}

	public void PlayAllEffectBgm()
	{
		for (int i = 0; i < effectBgmList.Count; i++)
		{
			if (effectBgmList[i].audioSource.isPlaying == false)
			{
				effectBgmList[i].audioSource.Play();
			}
		}
	}

	/// <summary>
	/// Fades the monster appear layers out over fadeTime seconds, removes them and brings the
	/// muted BGM back.
	/// </summary>
	public void SetMonsterAppearSoundFadeOut(float fadeTime)
	{
		StopCoroutine(monsterFadeOutCoroutine);
		StartCoroutine(monsterFadeOutCoroutine, fadeTime);
	}

	/// <summary>
	/// Cancels a running fade out; the appear layers go on at full volume.
	/// </summary>
	public void StopMonsterAppearSoundFadeOut()
	{
		StopCoroutine(monsterFadeOutCoroutine);

		List<EffectBgm> monsterSoundList = GetMonsterAppearSoundList();
		for (int i = 0; i < monsterSoundList.Count; i++)
		{
			monsterSoundList[i].audioSource.volume = GetVolume(monsterSoundList[i].eSoundType);
		}
	}

	private IEnumerator MonsterAppearSoundFadeOutCoroutine(float fadeTime)
	{
		List<EffectBgm> monsterSoundList = GetMonsterAppearSoundList();
		float time = 0f;

		while (time < fadeTime && monsterSoundList.Count > 0)
		{
			yield return null;
			time += Time.deltaTime;

			float rate = 1f - Mathf.Clamp01(time / fadeTime);
			for (int i = 0; i < monsterSoundList.Count; i++)
			{
				monsterSoundList[i].audioSource.volume = GetVolume(monsterSoundList[i].eSoundType) * rate;
			}
		}

		for (int i = 0; i < monsterSoundList.Count; i++)
		{
			RemoveEffectBgm(monsterSoundList[i]);
		}

		BgmMuteOn(false);
	}

	private List<EffectBgm> GetMonsterAppearSoundList()
	{
		List<EffectBgm> monsterSoundList = new List<EffectBgm>();

		for (int i = 0; i < effectBgmList.Count; i++)
		{
			if (effectBgmList[i].eFxSound == E_FxSound.MONSTER_APPEAR1 || effectBgmList[i].eFxSound == E_FxSound.MONSTER_APPEAR2)
			{
				monsterSoundList.Add(effectBgmList[i]);
			}
		}

		return monsterSoundList;
	}

	private EffectBgm FindEffectBgm(E_FxSound eFxSound)
	{
		for (int i = 0; i < effectBgmList.Count; i++)
		{
			if (effectBgmList[i].eFxSound == eFxSound)
			{
				return effectBgmList[i];
			}
		}

		return null;
	}

	private void RemoveEffectBgm(EffectBgm effectBgm)
	{
		effectBgm.audioSource.Stop();
		Destroy(effectBgm.audioSource);
		effectBgmList.Remove(effectBgm);
	}
}
