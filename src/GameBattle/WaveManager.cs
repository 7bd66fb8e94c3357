/*
 * Tracks the finished wave count and starts a wave by calling three delegates that the game
 * supplies through its setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameBattle
{
	/// <summary>
	/// ウェーブ (フロアごとの出撃) の管理
	/// </summary>
	public class WaveManager
	{
		Action mountWaveUnit;
		Action<CharacterUnit> mountUnit;
		Action mountIn;

		/// <summary>終えたウェーブの数</summary>
		public int count { get; private set; }

		public void Initialize()
		{
			count = 0;
		}

		public void SetMountWaveUnitCall(Action f) { mountWaveUnit = f; }
		public void SetMountUnitCall(Action<CharacterUnit> f) { mountUnit = f; }
		public void SetMountInCall(Action f) { mountIn = f; }

		public void SetCount(int count)
		{
			this.count = count;
		}

		/// <summary>
		/// 味方を出撃させ、ウェーブの敵を出し、味方を入場させる
		/// </summary>
		public void StartWave(List<CharacterUnit> deck)
		{
			// The order is fixed: every deck unit is mounted first, then the wave's units, then
			// the entry step. mountWaveUnit and mountIn must be set before StartWave, and
			// mountUnit too when the deck is not empty, or a NullReferenceException follows.
			foreach (CharacterUnit unit in deck) {
				mountUnit(unit);
			}
			mountWaveUnit();
			mountIn();
		}
	}
}
