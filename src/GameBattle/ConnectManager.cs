/*
 * Holds factories for resonance effects, cut-ins, labels, connection lines and plate lines, plus
 * callbacks for the UI effect and a unit's lead effect. Initialize nulls all seven delegates, and
 * each setter replaces exactly one.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// 共鳴 (味方どうしの連携) の演出の管理
	/// </summary>
	public class ConnectManager
	{
		Func<SpriteEffectController> createConnectEffect;
		Func<SpriteEffectController> createConnectCutIn;
		Func<UILabel> createLabel;
		/// <summary>
		/// Both line factories take the Vector2 start point for the ConnectLine they return.
		/// </summary>
		Func<Vector2, ConnectLine> createConnectLine;
		Func<Vector2, ConnectLine> createConnectPlateLine;
		Func<SpriteEffectController> callConnectUIEffect;
		/// <summary>
		/// Takes the unit that the lead effect belongs to. CharacterUnit.SetAHeadConnectEffect can
		/// hold the returned effect.
		/// </summary>
		Func<CharacterUnit, SpriteEffectController> callConnectAHeadEffect;

		public void Initialize()
		{
			createConnectEffect = createConnectCutIn = callConnectUIEffect = null;
			createLabel = null;
			createConnectLine = createConnectPlateLine = null;
			callConnectAHeadEffect = null;
		}

		public void SetCreateConnectEffect(Func<SpriteEffectController> f) { createConnectEffect = f; }
		public void SetCreateConnectCutIn(Func<SpriteEffectController> f) { createConnectCutIn = f; }
		public void SetCreateLabel(Func<UILabel> f) { createLabel = f; }
		public void SetCreateConnectLine(Func<Vector2, ConnectLine> f) { createConnectLine = f; }
		public void SetCreateConnectPlateLine(Func<Vector2, ConnectLine> f) { createConnectPlateLine = f; }
		public void SetCallConnectUIEffect(Func<SpriteEffectController> f) { callConnectUIEffect = f; }
		public void SetCallConnectAHeadEffect(Func<CharacterUnit, SpriteEffectController> f) { callConnectAHeadEffect = f; }
	}
}
