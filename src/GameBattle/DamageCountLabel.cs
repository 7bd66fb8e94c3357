/*
 * Damage number component with a starting render queue and direct access to its GameObject and
 * Transform.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// ダメージ数の表示
	/// </summary>
	public class DamageCountLabel : MonoBehaviour
	{
		/// <summary>描画の開始レンダーキュー</summary>
		public int startRenderQueue;

		public GameObject cachedGameObject { get { return gameObject; } }
		public Transform cachedTransform { get { return transform; } }
	}
}
