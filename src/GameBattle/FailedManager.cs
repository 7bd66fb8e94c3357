/*
 * Stores the failure and give-up callbacks and the failure effect factory. Initialize nulls all
 * three, and each setter replaces one.
 */
using System;

namespace GameBattle
{
	/// <summary>
	/// 失敗時 (コンティニューかギブアップ) の管理
	/// </summary>
	public class FailedManager
	{
		Action failed;
		Action giveUp;
		Func<SpriteEffectController> createFailedEffect;

		public void Initialize()
		{
			failed = giveUp = null;
			createFailedEffect = null;
		}

		public void SetFailedCallBack(Action f) { failed = f; }
		public void SetGiveUpCallBack(Action f) { giveUp = f; }
		public void SetFailedEffectCallBack(Func<SpriteEffectController> f) { createFailedEffect = f; }
	}
}
