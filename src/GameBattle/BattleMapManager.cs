/*
 * Loads a mission's map from an asset bundle and answers questions about the current floor and
 * enemy units. Setup and SetDeck must run first, since the queries read the ExternalData,
 * GameManager and enemy list they store. StartMap is a coroutine that picks the floor index, loads
 * the map and then calls onLoad. StartLoadMap later clears the GameManager's gimmicks and marks
 * loading finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundleResource;

namespace GameBattle
{
	/// <summary>
	/// マップ (ミッションのフロア) の読込と、フロアの敵の管理
	/// </summary>
	public class BattleMapManager
	{
		GameManager gm;
		ExternalData ed;
		ResourceManager rm;
		ABRManager abrm;
		MapObjSpriteCreate mosc;
		List<CharacterUnit> myUnits;
		List<CharacterUnit> emUnits;

		public BattleMapData map { get; private set; }
		public int mapIndex { get; private set; }
		public bool isFinishedLoadMap { get; private set; }
		/// <summary>
		/// Reads map.floors at mapIndex, so it is only valid after StartMap has loaded a map whose
		/// floor list reaches that index.
		/// </summary>
		public BattleMapData.Floor floor { get { return map.floors[mapIndex]; } }

		public void Setup(GameManager gm, ExternalData ed, ResourceManager rm, ABRManager abrm, MapObjSpriteCreate mosc)
		{
			this.gm = gm;
			this.ed = ed;
			this.rm = rm;
			this.abrm = abrm;
			this.mosc = mosc;
		}

		public void SetDeck(List<CharacterUnit> my, List<CharacterUnit> em)
		{
			myUnits = my;
			emUnits = em;
		}

		/// <summary>
		/// コラボのミッションでラベルの頭に付ける文字 (言語データ、無ければ空)
		/// </summary>
		public string GetPrefixCollaboLabel()
		{
			return ed.GetLanguageData("CollaboPrefix_" + ed.userInfo.missionId);
		}

		public bool IsBonusMap()
		{
			return floor.isBonus;
		}

		/// <summary>表示されているボスの数</summary>
		public int GetActiveBossCount()
		{
			// The u check uses Unity's object test, so destroyed units are skipped. A boss counts
			// only while its own GameObject is active.
			return emUnits.FindAll(u => u && u.isBoss && u.gameObject.activeSelf).Count;
		}

		/// <summary>
		/// ミッションのマップを読み、読めたら onLoad を呼ぶ (フロアの準備は onLoad が終える)
		/// 終えたウェーブの数のフロアから始める (中断から戻ったバトルはそのフロアから)
		/// </summary>
		public IEnumerator StartMap(int missionId, Action onLoad)
		{
			isFinishedLoadMap = false;
			mapIndex = gm.waveMng.count;
			yield return abrm.LoadAssetBundleCoroutine(BattleMapData.GetBundlePath(missionId), BattleMapData.GetBundleName(missionId), false, false, true,
				asset => map = asset as BattleMapData);
			onLoad();
		}

		/// <summary>
		/// 読んだマップのフロアを始める (前のフロアのギミックを外す。今のフロアのギミックはモードの処理が置く)
		/// </summary>
		public void StartLoadMap()
		{
			gm.gimmicks.Clear();
			isFinishedLoadMap = true;
		}
	}
}
