// Stand-in for the CRI ADX2 sound player (CRIWARE): plays nothing, keeps the cues it was asked to play.
using UnityEngine;
using System.Collections.Generic;

public class CriAudioManager : MonoBehaviour
{
	public readonly List<string> playedCues = new List<string>();

	public void Play(string cueName, float volume, float pitch, bool loop)
	{
		playedCues.Add(cueName);
	}
}
