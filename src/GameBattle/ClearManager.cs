/*
 * Stores the stage-clear callbacks for touch input, exit and loop start, plus the clear effect
 * factory. Initialize nulls all four, and each setter replaces one.
 */
using System;

namespace GameBattle
{
	/// <summary>
	/// クリア時の演出と退出の管理
	/// </summary>
	public class ClearManager
	{
		Action touchInput;
		Action exit;
		Action loopStart;
		Func<SpriteEffectController> createClearEffect;

		public void Initialize()
		{
			touchInput = exit = loopStart = null;
			createClearEffect = null;
		}

		public void SetTouchInputCallBack(Action f) { touchInput = f; }
		public void SetExitCallBack(Action f) { exit = f; }
		public void SetLoopStartCallBack(Action f) { loopStart = f; }
		public void SetClearEffectCallBack(Func<SpriteEffectController> f) { createClearEffect = f; }
	}
}
