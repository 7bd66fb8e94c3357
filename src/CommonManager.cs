/*
 * Keeps screen-state flags shared by all scenes. ConnectOpen sets the connecting flag and a
 * callback that Update runs every frame until ConnectClose. The wipe methods start a coroutine
 * that waits the given seconds, then sets isWipeIn and calls back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 全シーン共通の表示: 通信中表示、シーンのフェード、ワイプ、リーグマッチング
/// </summary>
public class CommonManager : MonoBehaviour
{
	public enum eLayer
	{
		SystemText = 8,
	}

	/** ストーリー再生の親 */
	public Transform storyPlayerEvent;
	/** シーンのフェード時間 */
	public float sceneFadeTime = 0.5f;

	/** 通信中表示 */
	public bool isConnect { get; private set; }
	/** 通信中表示に出す文 (読込の段階など) */
	public string connectText;
	private Action connectCallback;
	/** ワイプで画面が隠れている */
	public bool isWipeIn { get; private set; }
	/** リーグマッチング表示 */
	public bool isLeagueMatching;

	void Update()
	{
		// 通信中は進捗コールバックを毎フレーム呼ぶ
		if (isConnect && connectCallback != null) connectCallback();
	}

	public void ConnectOpen(Action callback = null)
	{
		isConnect = true;
		connectCallback = callback;
	}

	public void ConnectClose()
	{
		isConnect = false;
		connectCallback = null;
	}

	public void CloseLeagueMatching()
	{
		isLeagueMatching = false;
	}

	public void SceneFadeOut(Action callback)
	{
		TransitionWipeOut(callback, sceneFadeTime);
	}

	public void TransitionWipeIn(Action callback, float time)
	{
		StartCoroutine(Wipe(true, callback, time));
	}

	public void TransitionWipeOut(Action callback, float time)
	{
		StartCoroutine(Wipe(false, callback, time));
	}

	/// <summary>
	/// time 秒かけてワイプし、終わったらコールバック
	/// </summary>
	IEnumerator Wipe(bool isIn, Action callback, float time)
	{
		// Adds each frame's deltaTime. With a time of 0 or less the loop never yields, so isWipeIn
		// and the callback are done before StartCoroutine returns.
		for (float t = 0f; t < time; t += Time.deltaTime) yield return null;
		isWipeIn = isIn;
		if (callback != null) callback();
	}
}
