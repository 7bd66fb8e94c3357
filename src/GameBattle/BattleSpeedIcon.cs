/*
 * Turn-order gauge icon that exposes only its Transform.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// 行動順ゲージのアイコン
	/// </summary>
	public class BattleSpeedIcon : MonoBehaviour
	{
		public Transform cachedTransform { get { return transform; } }
	}
}
