/*
 * Shakes a root Transform for a set time and converts screen positions into that root's space.
 * SetRoot must come before SetScreenShake, UpdateShake and FollowConvertToPoint, since they all
 * read the root.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// 画面 (ズームと揺れ) の管理
	/// </summary>
	public class ScreenManager
	{
		Transform root;
		Vector3 rootPosition;
		bool isShake;

		/// <summary>揺れの強さ、周期、終わる時刻</summary>
		public Vector2 shakeStrength { get; private set; }
		public Vector2 shakeCycle { get; private set; }
		public float shakeEndTime { get; private set; }

		public void Initialize()
		{
			shakeStrength = Vector2.zero;
			shakeCycle = Vector2.zero;
			shakeEndTime = 0f;
			isShake = false;
		}

		public void SetRoot(Transform root)
		{
			this.root = root;
		}

		public void SetScreenShake(Vector2 strength, Vector2 cycle, float time)
		{
			shakeStrength = strength;
			shakeCycle = cycle;
			shakeEndTime = Time.time + time;
			// The rest position is captured only when no shake is running. A shake started during
			// another shake therefore still ends back at the original spot rather than an offset
			// one.
			if (!isShake) rootPosition = root.localPosition;
			isShake = true;
		}

		/// <summary>
		/// 揺れの終わる時刻までルートを揺らし、終わったら元の位置に戻す (毎フレーム)
		/// </summary>
		public void UpdateShake()
		{
			if (!isShake) return;
			if (shakeEndTime <= Time.time) {
				root.localPosition = rootPosition;
				isShake = false;
				return;
			}
			float t = shakeEndTime - Time.time;
			root.localPosition = rootPosition + new Vector3(Shake(shakeStrength.x, shakeCycle.x, t), Shake(shakeStrength.y, shakeCycle.y, t), 0f);
		}

		static float Shake(float strength, float cycle, float t)
		{
			// Uses the sine of the remaining time t. For example, strength 10, cycle 0.2 and t
			// 0.05 give 10 * sin(pi / 2) = 10. A cycle of zero or less keeps that axis still.
			return 0f < cycle ? strength * Mathf.Sin(2f * Mathf.PI * t / cycle) : 0f;
		}

		/// <summary>
		/// 画面上の位置 (ピクセル) を、追従・ズームしたルートの中の位置に直す
		/// </summary>
		public void FollowConvertToPoint(ref Vector3 pos)
		{
			Vector3 p = root.localPosition;
			Vector3 s = root.localScale;
			// Example: pos.x 300 with root x 100 and scale 2 gives (300 - 100) / 2 = 100. The z
			// value is kept.
			pos = new Vector3((pos.x - p.x) / s.x, (pos.y - p.y) / s.y, pos.z);
		}
	}
}
