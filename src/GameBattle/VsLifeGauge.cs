/*
 * A life gauge component that stores two effect factories, one for memory entering and one for
 * leaving. SetCreateMemoryEmitEffect sets both together.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// 対戦の体力ゲージ (メムの出入りのエフェクトを出す)
	/// </summary>
	public class VsLifeGauge : MonoBehaviour
	{
		Func<SpriteEffectController> createMemoryIn;
		Func<SpriteEffectController> createMemoryOut;

		public GameObject cachedGameObject { get { return gameObject; } }

		public void SetCreateMemoryEmitEffect(Func<SpriteEffectController> inEffect, Func<SpriteEffectController> outEffect)
		{
			createMemoryIn = inEffect;
			createMemoryOut = outEffect;
		}
	}
}
