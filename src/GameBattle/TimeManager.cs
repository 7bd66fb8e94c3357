/*
 * Combines the slow, finish and stop states into a single time scale, which GameManager.LateUpdate
 * copies into Time.timeScale each frame. Stop has the highest priority, then finish, then slow.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトルの時間の速さ (スロー、決着、ヒットストップ) の管理
	/// </summary>
	public class TimeManager
	{
		public const float cSlowScale = 0.5f;
		public const float cFinishScale = 0.2f;

		public bool isSlow { get; private set; }
		public bool isFinish { get; private set; }
		float stopEndTime;

		public void Initialize()
		{
			isSlow = false;
			isFinish = false;
			stopEndTime = 0f;
		}

		public void SetTime_Slow(bool on) { isSlow = on; }
		public void SetTime_Finish(bool on) { isFinish = on; }

		/// <summary>time 秒だけ止める (止まっている間も進む時間で計る)</summary>
		public void SetTime_Stop(float time)
		{
			// Unscaled time is used so the stop can end even while timeScale is 0. A new call
			// replaces any running stop rather than extending it.
			stopEndTime = Time.unscaledTime + time;
		}

		public float timeScale
		{
			get {
				// For example, SetTime_Stop(0.1) at unscaled time 10.0 returns 0 until 10.1, then
				// falls back to finish, slow or 1.
				if (Time.unscaledTime < stopEndTime) return 0f;
				if (isFinish) return cFinishScale;
				return isSlow ? cSlowScale : 1f;
			}
		}
	}
}
