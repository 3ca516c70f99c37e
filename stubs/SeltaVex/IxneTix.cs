// Stand-in for SeltaVex's sound player IxneTix: sound is not rebuilt, so a sound played by name is only logged, as the engine stand-in's audio sources do.
using UnityEngine;

namespace SeltaVex
{
	public static class IxneTix
	{
		/// <summary>Plays the named sound effect once: logged as "sound: name".</summary>
		public static void Play(string soundName)
		{
			Debug.Log("sound: " + soundName);
		}
	}
}
