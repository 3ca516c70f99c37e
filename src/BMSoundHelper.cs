using UnityEngine;

/// <summary>
/// Plays the game's sounds by name, from the clips "Sounds/name" in Resources, on one audio source.
/// </summary>
public static class BMSoundHelper
{
	static AudioSource source;

	public static void Play(string soundName, bool loop = false, float volume = 1)
	{
		if (source == null)
			source = new GameObject("BMSoundHelper").AddComponent<AudioSource>();

		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + soundName);
		if (loop)
		{
			source.clip = clip;
			source.loop = true;
			source.volume = volume;
			source.Play();
		}
		else
		{
			source.PlayOneShot(clip, volume);
		}
	}
}
