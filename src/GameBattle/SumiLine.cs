/*
 * A line object that counts its shown time in scaled seconds. Once lifeTime has passed, it hides
 * itself and pushes itself onto a static pool shared by every line. Get pops and revives one line
 * with its timer reset, or returns null when the pool has no live line.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBattle
{
	/// <summary>
	/// 墨の線: 表示時間が過ぎると非表示になり、プールに戻る
	/// </summary>
	public class SumiLine : MonoBehaviour
	{
		static readonly Stack<SumiLine> pool = new Stack<SumiLine>();

		/// <summary>表示時間(秒)</summary>
		public float lifeTime = 1f;
		public int renderQueue;
		float time;

		public Transform cacheTransform { get { return transform; } }

		/// <summary>プールから取り出す (無ければnull)</summary>
		public static SumiLine Get()
		{
			while (pool.Count > 0)
			{
				SumiLine line = pool.Pop();
				// Lines destroyed while pooled are dropped rather than returned.
				if (!line) continue;
				line.time = 0f;
				line.gameObject.SetActive(true);
				return line;
			}
			return null;
		}

		void Update()
		{
			// Scaled time does not advance while Time.timeScale is 0, so a hit stop also pauses
			// the countdown.
			time += Time.deltaTime;
			if (time < lifeTime) return;
			gameObject.SetActive(false);
			pool.Push(this);
		}
	}
}
