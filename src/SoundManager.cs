/*
 * Keeps the sound and music switches as saved integers, where 1 means on and a missing key reads
 * as on, and plays the music and level-end clips through the singleton instance. Setting MusicOn
 * saves the flag and, once the instance exists, starts or stops the music at once; Start applies
 * the saved flag. Level-end effects play only while sound is on.
 */
using Pelnelin;
using UnityEngine;

/// <summary>
/// Sound and music settings, saved and on by default, and the music and level-end sounds.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "SoundManager")]
public class SoundManager : UnitySingleton<SoundManager>
{
	public AudioSource musicSource;
	public AudioSource sfxSource;
	public AudioClip levelCompleteClip;
	public AudioClip levelFailedClip;

	public static bool SoundOn
	{
		get { return DalDataManager.GetInt("sound_on", 1) == 1; }
		set { DalDataManager.SetInt("sound_on", value ? 1 : 0); }
	}

	public static bool MusicOn
	{
		get { return DalDataManager.GetInt("music_on", 1) == 1; }
		set
		{
			DalDataManager.SetInt("music_on", value ? 1 : 0);
			if (InstanceExists)
			{
				Instance.UpdateMusic();
			}
		}
	}

	void Start()
	{
		UpdateMusic();
	}

	void UpdateMusic()
	{
		if (!MusicOn)
		{
			musicSource.Stop();
		}
		else if (!musicSource.isPlaying)
		{
			musicSource.Play();
		}
	}

	public static void PlayLevelComplete()
	{
		PlaySfx(Instance.levelCompleteClip);
	}

	public static void PlayLevelFailed()
	{
		PlaySfx(Instance.levelFailedClip);
	}

	static void PlaySfx(AudioClip clip)
	{
		if (SoundOn)
		{
			// Both effects share one source, so a new effect replaces the clip and cuts off one
			// still playing.
			Instance.sfxSource.clip = clip;
			Instance.sfxSource.Play();
		}
	}
}
