/*
 * Holds the factories and callbacks that battle action playback uses: cut-ins, chain and follow
 * effects, movie viewers and labels, plus blind, combo and gimmick hooks. Each one is installed by
 * its own setter, and a setter just replaces the stored delegate, so the last one set wins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameBattle
{
	/// <summary>
	/// 攻撃・スキルの演出 (カットイン、連携、ムービー) の管理
	/// </summary>
	public class ActionManager
	{
		Func<SpriteEffectController> createNoIconCutIn;
		Func<SpriteEffectController> createCutIn;
		Func<SpriteEffectController> createRareCutIn;
		Func<SpriteEffectController> createSecretNormalCutIn;
		Func<SpriteEffectController> createSecretCutIn;
		Func<CriMovieViewer> createCRIMovie;
		Func<SpriteEffectController> createChain;
		Func<SpriteEffectController> createChainEnemy;
		Func<SpriteEffectController> createFollow;
		/// <summary>
		/// Unlike the other effect factories, the chain cut-in factory takes a bool argument.
		/// </summary>
		Func<bool, SpriteEffectController> createChainCutIn;
		Func<CutInLabel> createCutInLabel;
		Action beginBlind;
		Action endBlind;
		Action<int> comboCallback;
		Action<Gimmick.Status> createGimmick;
		MarkerManager.Marker marker;
		List<Gimmick.Status> gimmicks;

		/// <summary>前のバトルのマーカーとギミックを離す</summary>
		public void Initialize()
		{
			// Clears only the marker and the gimmick list; every factory and callback set earlier
			// stays in place across battles.
			marker = null;
			gimmicks = null;
		}

		public void SetNoIconCutInEffectCreate(Func<SpriteEffectController> f) { createNoIconCutIn = f; }
		public void SetCutInEffectCreate(Func<SpriteEffectController> f) { createCutIn = f; }
		public void SetRareCutInEffectCreate(Func<SpriteEffectController> f) { createRareCutIn = f; }
		public void SetSecretNormalCutInEffectCreate(Func<SpriteEffectController> f) { createSecretNormalCutIn = f; }
		public void SetSecretCutInEffectCreate(Func<SpriteEffectController> f) { createSecretCutIn = f; }
		public void SetCRIMovieCreate(Func<CriMovieViewer> f) { createCRIMovie = f; }
		public void SetChainEffectCreate(Func<SpriteEffectController> f) { createChain = f; }
		public void SetChainEnemyEffectCreate(Func<SpriteEffectController> f) { createChainEnemy = f; }
		public void SetFollowEffectCreate(Func<SpriteEffectController> f) { createFollow = f; }
		public void SetChainCutInEffectCreate(Func<bool, SpriteEffectController> f) { createChainCutIn = f; }
		public void SetCutInLabelCreate(Func<CutInLabel> f) { createCutInLabel = f; }
		public void SetBlindControl(Action begin, Action end) { beginBlind = begin; endBlind = end; }
		public void SetComboCallback(Action<int> f) { comboCallback = f; }
		public void SetMarker(MarkerManager.Marker m) { marker = m; }
		/// <summary>
		/// Keeps the given list itself rather than a copy, so later changes by its owner are seen
		/// here.
		/// </summary>
		public void SetGimmickList(List<Gimmick.Status> g) { gimmicks = g; }
		public void SetGimmickCreate(Action<Gimmick.Status> f) { createGimmick = f; }
	}
}
