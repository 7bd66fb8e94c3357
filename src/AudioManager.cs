/*
 * Routes UI sound effects and voices to the CriAudioManager singleton; calls that give no pitch
 * play at 1.0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// UIの効果音 (名前がそのまま効果音の名前)
	/// </summary>
	public enum SE_Type
	{
		SE_SELECT,
		SE_BOSS_AWAKE_AUDIO,
	}

	public void SE_UI_play(SE_Type type, float volume, bool loop)
	{
		// The enum member's name is passed as the sound name, so renaming a member changes which
		// sound plays.
		SEPlay(type.ToString(), volume, loop);
	}

	/// <summary>
	/// 効果音を再生する (音は CRI の再生器が鳴らす)
	/// </summary>
	public void SEPlay(string name, float volume, bool loop)
	{
		SEPlay(name, volume, 1.0f, loop);
	}

	public void SEPlay(string name, float volume, float pitch, bool loop)
	{
		SingleObject<CriAudioManager>.instance.Play(name, volume, pitch, loop);
	}

	/// <summary>
	/// ボイスを再生する
	/// </summary>
	public void VoicePlay(string name, float volume, bool loop)
	{
		SingleObject<CriAudioManager>.instance.Play(name, volume, 1.0f, loop);
	}
}
