/*
 * Defines per-mode battle behaviour as nested GameManager classes that reach the running
 * GameManager through the static _instance. The base class holds the shared steps: restoring
 * interrupted data, building units for the selected characters and starting the wave, placing
 * floor gimmicks, and enabling touch once loading ends. Subclasses change only the start effect
 * and, for PvE and League, the think time and the opponent's life gauge.
 */
using GameBattle;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class GameManager : MonoBehaviour {
#region Battle Process ==================================================================================

	/// <summary>
	/// バトルの種類ごとの処理の基底。
	/// </summary>
	public abstract class BattleProcess
	{
		/// <summary>1 ターンの思考時間 (0 なら制限なし)</summary>
		public float thinkTime;
		/// <summary>持っている回復アイテムの数</summary>
		public int potionCount { get; private set; }

		/// <summary>
		/// Each access reads _instance again, so a process always works on the current GameManager.
		/// </summary>
		protected GameManager gm { get { return _instance; } }

		/// <summary>フロアの始まりのエフェクト</summary>
		public virtual SpriteEffectController CreateStartEffect () { return gm.CreateStartEffect(); }

		public virtual void Initialize ()
		{
			// Resets both values so the same process object can start a new battle; PvE calls this
			// first and then sets its own think time.
			thinkTime = 0f;
			potionCount = 0;
		}

		/// <summary>中断したバトルの記録を戻す</summary>
		public void InterruptedSetUp ()
		{
			gm.interruptedData = gm.ed.interruptedData;
		}

		/// <summary>デッキのキャラのユニットを作り、ウェーブを始める</summary>
		public IEnumerator StartUp ()
		{
			List<CharacterUnit> deck = gm.ed.selectCharaIds.ConvertAll(id => gm.usc.CreateUnit(id));
			// Waits one frame after the units are created before the wave starts.
			yield return null;
			gm.waveMng.StartWave(deck);
		}

		/// <summary>今のフロアのギミックをマップに置く</summary>
		public void SetMapGimmick ()
		{
			gm.gimmicks.AddRange(gm.mapManager.floor.gimmicks);
		}

		/// <summary>読込が終わったら、出撃したユニットをタッチで選べるようにし、フロアの始まりを再生する</summary>
		public void LoadEnd ()
		{
			gm.touchMng.SetAllDeck(gm.GetAliveAllUnits());
			gm.PlayWaveStartEffect();
		}

		/// <summary>相手の指示マーカーを受け取った</summary>
		public void ReceiveMarker ()
		{
			gm.markerMng.GetMarker().isSet = true;
		}

		/// <summary>相手のスタンプを受け取ったら、スタンプのメニューを出す</summary>
		public void ReceiveStamp ()
		{
			gm.multiStampMenu.SetActive(true);
		}

		public void UsePotion () { --potionCount; }
		public void GetPotion () { ++potionCount; }
	}

	/// <summary>通常のバトル</summary>
	public class BattleProcessSolo : BattleProcess
	{
	}

	/// <summary>協力プレイ</summary>
	public class BattleProcessMulti : BattleProcess
	{
	}

	/// <summary>バベルの塔</summary>
	public class BattleProcessTower : BattleProcess
	{
		public override SpriteEffectController CreateStartEffect () { return gm.CreateTowerStart(); }
	}

	/// <summary>対戦 (相手の体力ゲージを出し、1 ターンの思考時間がある)</summary>
	public class BattleProcessPvE : BattleProcess
	{
		public const float cThinkTime = 10f;

		public override SpriteEffectController CreateStartEffect () { return gm.CreateBattleStartEffect(); }

		public override void Initialize ()
		{
			base.Initialize();
			// Set after base.Initialize, which would otherwise put it back to 0.
			thinkTime = cThinkTime;
			gm.container.vsLifeGauge.cachedGameObject.SetActive(true);
		}
	}

	/// <summary>リーグの対戦</summary>
	public class BattleProcessLeague : BattleProcessPvE
	{
	}
#endregion
}
