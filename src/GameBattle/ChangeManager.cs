/*
 * Stores the unit-change entry effect factory and the end-of-mount callback. Initialize clears
 * both before new ones are set.
 */
using System;

namespace GameBattle
{
	/// <summary>
	/// ユニットの交代の管理
	/// </summary>
	public class ChangeManager
	{
		Func<SpriteEffectController> createInEffect;
		Action endMount;

		public void Initialize()
		{
			createInEffect = null;
			endMount = null;
		}

		public void SetInEffectCreateCall(Func<SpriteEffectController> f) { createInEffect = f; }
		public void SetEndMountCall(Action f) { endMount = f; }
	}
}
