/*
 * Battle unit component holding buff state, spawn floor, map position, drop rarity and boss flags,
 * plus helpers that place positions and effects relative to the unit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameBattle
{
	public class CharacterUnit : MonoBehaviour, SpriteUserSettingManager.ICallObject
	{
		public BattleCompute.BuffStatus buff = new BattleCompute.BuffStatus();
		/// <summary>出現したフロア、マップ上の位置、ドロップするカードのレア度</summary>
		public int wIndex;
		public Vector2 mapPosition;
		public int dropCardRarity;
		/// <summary>ボスか、ボスの部位か</summary>
		public bool isBoss;
		public bool isBossParts;
		/// <summary>足元から頭までの高さ</summary>
		public float headHeight;
		SpriteEffectController aheadConnectEffect;

		Transform _cacheTrans;
		public Transform cacheTrans { get { if (!_cacheTrans) _cacheTrans = transform; return _cacheTrans; } }

		/// <summary>頭の位置 (ワールド座標)</summary>
		public Vector3 HeadPosition { get { return cacheTrans.TransformPoint(Vector3.up * headHeight); } }

		/// <summary>左右反転した世界では位置の左右を入れ替える</summary>
		public Vector3 InvertMapPosition(Vector3 pos)
		{
			// Example: in the mirrored world, (120, 40, 0) becomes (-120, 40, 0). The y and z
			// values are never changed.
			if (GameUtility.mirrorWorld) pos.x = -pos.x;
			return pos;
		}

		/// <summary>回復エフェクトをユニットの位置に合わせる</summary>
		public void AttachHealEffectFakeTrans(SpriteEffectController ef)
		{
			// The effect keeps its own parent and only takes the unit's world position, with
			// identity local rotation and unit local scale.
			ef.cachedTransform.SetTransFakeIdentity(cacheTrans);
		}

		/// <summary>共鳴の先頭エフェクトを持つ</summary>
		public void SetAHeadConnectEffect(SpriteEffectController ef)
		{
			aheadConnectEffect = ef;
		}
	}
}
