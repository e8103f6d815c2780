/*
 * Looks up clips by key and plays them through a music source, an effects source or at a world
 * point. The effects flag blocks every play method, while the music flag only mutes musicSource.
 * Both flags start on, are loaded from PlayerData when the sync manager reports ready, and are
 * written back only by SaveData.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's clips by key. Music and sound effects can each be switched off; the switches
/// are kept in PlayerData by SaveData.
/// </summary>
public class SoundManager : MonoBehaviour
{
	[System.Serializable]
	public class SoundClip
	{
		public string key;
		public AudioClip clip;
	}

	public List<SoundClip> clips = new List<SoundClip>();
	public AudioSource musicSource;
	public AudioSource sfxSource;

	public bool IsMusicEnabled { get; private set; }
	public bool IsSoundEffectEnabled { get; private set; }

	void Awake()
	{
		IsMusicEnabled = true;
		IsSoundEffectEnabled = true;
	}

	void OnEnable()
	{
		// Paired with the removal in OnDisable, so a disabled manager misses the sync event and
		// keeps its current flags.
		EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnSyncManagerInit);
	}

	void OnDisable()
	{
		EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnSyncManagerInit);
	}

	void OnSyncManagerInit(OnSyncManagerInitEvent e)
	{
		PlayerData data = AccountManager.Instance.SaveData;
		ToggleMusic(data.IsMusicEnabled);
		ToggleSoundEffects(data.IsSFXEnabled);
	}

	AudioClip GetClip(string key)
	{
		// The first entry with a matching key wins; an unknown key gives null.
		SoundClip soundClip = clips.Find(x => x.key == key);
		return soundClip == null ? null : soundClip.clip;
	}

	public void ToggleMusic(bool isEnabled)
	{
		IsMusicEnabled = isEnabled;
		if (musicSource != null)
		{
			musicSource.mute = !isEnabled;
		}
	}

	public void ToggleSoundEffects(bool isEnabled)
	{
		IsSoundEffectEnabled = isEnabled;
	}

	public void SaveData()
	{
		PlayerData data = AccountManager.Instance.SaveData;
		data.IsMusicEnabled = IsMusicEnabled;
		data.IsSFXEnabled = IsSoundEffectEnabled;
	}

	public void PlaySFX(string key, float volume)
	{
		PlaySingle(sfxSource, key, volume, false);
	}

	public void PlaySingleClip(string key, float volume)
	{
		AudioClip clip = GetClip(key);
		if (IsSoundEffectEnabled && clip != null && sfxSource != null)
		{
			// PlayOneShot leaves the source's assigned clip alone, so effects played this way can
			// overlap.
			sfxSource.PlayOneShot(clip, volume);
		}
	}

	public void PlaySingle(AudioSource source, string key, float volume = 1f, bool loop = false)
	{
		// The effects flag applies whatever source is passed, so music played through here is also
		// blocked when effects are off.
		if (!IsSoundEffectEnabled || source == null)
		{
			return;
		}
		source.clip = GetClip(key);
		source.volume = volume;
		source.loop = loop;
		source.Play();
	}

	public void PlaySingleAtPoint(string key, Vector3 position)
	{
		AudioClip clip = GetClip(key);
		if (IsSoundEffectEnabled && clip != null)
		{
			AudioSource.PlayClipAtPoint(clip, position);
		}
	}
}
