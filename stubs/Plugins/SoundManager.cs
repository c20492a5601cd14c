// Stands in for the sound manager plugin (global SoundManager with clip groups, per-scene music "connections"
// and ducking, SoundDuckingSetting, SoundManager.SongCallBack). There is no audio device here: it keeps the
// volumes, hands out AudioSources (with no clip, as audio is missing art) and records what was played.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;

public enum SoundDuckingSetting
{
	DoNotDuck
}

public static class SoundManager
{
	public delegate void SongCallBack();

	public static float VolumeSFX { get; private set; } = 1f;
	public static float VolumeMusic { get; private set; } = 1f;
	// The music connection playing (null when stopped) and the names of the effects played, in order.
	public static string Connection { get; private set; }
	public static readonly List<string> Played = new List<string>();

	// One source per group or clip name, as the device's voices.
	static readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

	static SoundManager()
	{
		Host.Resetting += delegate {
			VolumeSFX = VolumeMusic = 1f;
			Connection = null;
			Played.Clear();
			sources.Clear();
		};
	}

	static AudioSource Source(string name)
	{
		AudioSource source;
		if (!sources.TryGetValue(name, out source)) {
			source = new AudioSource();
			sources[name] = source;
		}
		return source;
	}

	// A source for a clip of the group.
	public static AudioSource LoadFromGroup(string groupName)
	{
		return Source(groupName);
	}

	public static AudioSource PlaySFX(AudioSource source, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
	{
		return Play(source, looping, volume);
	}

	public static AudioSource PlaySFX(GameObject gO, AudioSource source, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
	{
		return Play(source, looping, volume);
	}

	public static AudioSource PlaySFX(GameObject gO, string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
	{
		return Play(Source(clipName), looping, volume);
	}

	public static AudioSource PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
	{
		return Play(Source(clipName), looping, volume);
	}

	public static AudioSource PlaySFXLoop(GameObject gO, string clipName, bool tillDestroy, float volume, float pitch, float maxDuration, SongCallBack runOnEndFunction)
	{
		return Play(Source(clipName), true, volume);
	}

	// float.MaxValue is the callers' "no volume of its own": the effect plays at the SFX volume.
	static AudioSource Play(AudioSource source, bool loop, float volume)
	{
		source.loop = loop;
		source.volume = volume == float.MaxValue ? VolumeSFX : volume * VolumeSFX;
		source.Play();
		foreach (KeyValuePair<string, AudioSource> voice in sources)
			if (voice.Value == source) Played.Add(voice.Key);
		return source;
	}

	public static void PlayConnection(string levelName, bool bypassSameConnection)
	{
		Connection = levelName;
	}

	public static void StopMusic()
	{
		Connection = null;
	}

	public static void StopSFX()
	{
		foreach (AudioSource source in sources.Values) source.Stop();
	}

	public static void SetVolumeSFX(float volume)
	{
		VolumeSFX = volume;
		foreach (AudioSource source in sources.Values) source.volume = volume;
	}

	public static void SetVolumeMusic(float volume)
	{
		VolumeMusic = volume;
	}
}
