// Stand-in for the audio toolkit's AudioController: keeps category volumes, the music and the playing ids; plays nothing.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	static readonly Dictionary<string, float> s_CategoryVolume = new Dictionary<string, float>();
	static readonly Dictionary<string, float> s_Playing = new Dictionary<string, float>();
	static string s_Music;
	static bool s_Paused;

	public static void SetCategoryVolume(string category, float volume) { s_CategoryVolume[category] = volume; }

	public static void PlayMusic(string audioID, float volume)
	{
		if (s_Music != null) s_Playing.Remove(s_Music);
		s_Music = audioID;
		s_Playing[audioID] = volume;
	}

	public static void Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume) { s_Playing[audioID] = volume; }

	/// <summary>
	/// Ignores fadeOut and drops the id at once, where the toolkit fades the sound out first.
	/// </summary>
	public static void Stop(string audioID, float fadeOut)
	{
		s_Playing.Remove(audioID);
		if (s_Music == audioID) s_Music = null;
	}

	public static void PauseAll() { s_Paused = true; }

	public static void UnpauseAll() { s_Paused = false; }
}
