/*
 * Particle component that keeps a render queue and the particle texture set through SetTexture,
 * plus direct access to its GameObject and Transform.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトルのパーティクル
	/// </summary>
	public class BattleParticle : MonoBehaviour
	{
		public int renderQueue;
		/// <summary>粒のテクスチャ</summary>
		public Texture texture { get; private set; }

		public GameObject cachedGameObject { get { return gameObject; } }
		public Transform cachedTransform { get { return transform; } }

		public void SetTexture(Texture texture)
		{
			this.texture = texture;
		}
	}
}
