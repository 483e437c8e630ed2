/*
 * Plays or stops the first active AudioSource whose object has the given name; if there is none,
 * nothing happens.
 */
using System.Linq;
using UnityEngine;

public static class SoundController
{
	public static void Play(string name)
	{
		Find(name)?.Play();
	}

	public static void Stop(string name)
	{
		Find(name)?.Stop();
	}

	private static AudioSource Find(string name)
	{
		return Object.FindObjectsOfType<AudioSource>().FirstOrDefault(source => source.gameObject.name == name);
	}
}
