/*
 * Screen wipe whose Update raises rate from 0 to 1 over the time given to WipeIn, then sets
 * isWipeInEnd and stops changing.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトル冒頭に画面を覆うワイプ (WipeIn の時間をかけて入る)
	/// </summary>
	public class BattleWipe : MonoBehaviour
	{
		public int startRenderQueue;
		public VirtualRoot vrRoot;
		public Transform cacheTrans { get; private set; }
		public GameObject cacheObject { get; private set; }
		public bool isWipeInEnd { get; private set; }
		/// <summary>入り具合 (0 から 1)</summary>
		public float rate { get; private set; }
		float wipeTime;

		void Awake()
		{
			cacheTrans = transform;
			cacheObject = gameObject;
		}

		public void WipeIn(float time)
		{
			wipeTime = time;
			rate = 0f;
			isWipeInEnd = false;
		}

		void Update()
		{
			if (isWipeInEnd) return;
			// Example: WipeIn(0.5) with 0.1 s frames adds 0.2 per frame and ends after five
			// frames. A time of zero or less, including before any WipeIn call, jumps straight to
			// 1.
			rate = wipeTime <= 0f ? 1f : Mathf.Clamp01(rate + Time.deltaTime / wipeTime);
			isWipeInEnd = 1f <= rate;
		}
	}
}
