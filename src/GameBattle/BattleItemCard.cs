/*
 * Drop card data for a card dropped by a unit. SetResource stores the card's widgets and a
 * particle factory, and SetUp must come after it because it invokes that factory. SetParam stores
 * the pickup callback.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// ユニットが落とすドロップカード
	/// </summary>
	public class BattleItemCard
	{
		/// <summary>落ちたマップ上の位置</summary>
		public Vector2 mapPosition;

		UISprite sprite;
		UIWidget shadow;
		UIWidget frame;
		Func<BattleParticle> createParticle;
		BattleParticle particle;
		/// <summary>取得時のコールバック</summary>
		Action getCallback;

		public void SetResource(UISprite sprite, UIWidget shadow, UIWidget frame, Func<BattleParticle> createParticle)
		{
			this.sprite = sprite;
			this.shadow = shadow;
			this.frame = frame;
			this.createParticle = createParticle;
		}

		/// <summary>カードのパーティクルを作る</summary>
		public void SetUp()
		{
			particle = createParticle();
		}

		public void SetParam(Action callback)
		{
			getCallback = callback;
		}
	}
}
