/*
 * Holds the battle item factories and callbacks, and builds the names of item effects. Initialize
 * nulls every stored delegate, and each setter then replaces exactly one of them, so setters
 * called before Initialize are lost.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// バトル中のアイテム
	/// </summary>
	public class BattleItemManager
	{
		public enum PotionType
		{
			ExRandom,
		}

		/// <summary>アイテムの出現、装着、レベルアップ、使用のエフェクト名</summary>
		public static string GetEmitEffectName(PotionType type) { return GetEffectName("emit", type); }
		public static string GetMountEffectName(PotionType type) { return GetEffectName("mount", type); }
		public static string GetLevelUpEffectName(PotionType type) { return GetEffectName("levelup", type); }
		public static string GetUseEffectName(PotionType type) { return GetEffectName("use", type); }

		/// <summary>
		/// Names follow item_&lt;kind&gt;_&lt;lower-case potion type&gt;. For example,
		/// GetEmitEffectName(PotionType.ExRandom) gives "item_emit_exrandom", and the mount,
		/// levelup and use variants differ only in the middle part.
		/// </summary>
		static string GetEffectName(string kind, PotionType type)
		{
			return "item_" + kind + "_" + type.ToString().ToLower();
		}

		/// <summary>
		/// Factories for the item image, its shadow and its particle. Unlike the effect factories
		/// below, these take no potion type.
		/// </summary>
		Func<UISprite> createImage;
		Func<SpriteEffectController> createShadow;
		Func<BattleParticle> createParticle;
		Action pointCallback;
		/// <summary>
		/// Effect factories keyed by potion type, matching the emit, mount, levelup and use effect
		/// names built above.
		/// </summary>
		Func<PotionType, SpriteEffectController> createEmit;
		Func<PotionType, SpriteEffectController> createMount;
		Func<PotionType, SpriteEffectController> createLevelUp;
		Func<PotionType, SpriteEffectController> createUse;
		Action commit;
		Action result;

		public void Initialize()
		{
			createImage = null;
			createShadow = null;
			createParticle = null;
			createEmit = createMount = createLevelUp = createUse = null;
			pointCallback = commit = result = null;
		}

		public void SetCreateImage(Func<UISprite> f) { createImage = f; }
		public void SetCreateShadow(Func<SpriteEffectController> f) { createShadow = f; }
		public void SetCreateParticle(Func<BattleParticle> f) { createParticle = f; }
		public void SetPointCallback(Action f) { pointCallback = f; }
		public void SetCreateEmit(Func<PotionType, SpriteEffectController> f) { createEmit = f; }
		public void SetCreateMount(Func<PotionType, SpriteEffectController> f) { createMount = f; }
		public void SetCreateLevelUp(Func<PotionType, SpriteEffectController> f) { createLevelUp = f; }
		public void SetCreateUse(Func<PotionType, SpriteEffectController> f) { createUse = f; }
		public void SetCommit(Action f) { commit = f; }
		public void SetResult(Action f) { result = f; }
	}
}
