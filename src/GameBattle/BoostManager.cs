/*
 * Receives the friend's boss boost for a battle. BoostCheck stores it even when it is null, so an
 * absent boost clears the old one. Only when a boost is present does it play a one-shot effect
 * from the factory set by SetCreateEffect.
 */
using System;

namespace GameBattle
{
	/// <summary>
	/// フレンドのボスブーストの管理
	/// </summary>
	public class BoostManager
	{
		Func<SpriteEffectController> createEffect;

		/// <summary>このバトルにかかっているブースト (無ければ null)</summary>
		public BattleCompute.BossBoost boost { get; private set; }

		public void Initialize()
		{
			boost = null;
		}

		public void SetCreateEffect(Func<SpriteEffectController> f) { createEffect = f; }

		/// <summary>
		/// ブーストがあれば受け取り、ブーストゲットのエフェクトを出す
		/// </summary>
		public void BoostCheck(BattleCompute.BossBoost friendBossBoost)
		{
			boost = friendBossBoost;
			if (boost == null) return;
			SpriteEffectController ef = createEffect();
			// Unity's object check skips playing when the factory returns nothing or a destroyed
			// effect.
			if (ef) {
				ef.SetPlayEndDestroy(true);
				ef.PlayEffect();
			}
		}
	}
}
