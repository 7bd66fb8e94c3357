/*
 * A sprite controller for effects. PlayEffect restarts the player over its selected range and sets
 * hitCount to the number of hit user-data entries inside that range. The label methods pick a
 * range that runs from one label to the next and then play it. SyncLoadEnd records the loaded
 * resource and the pool type. OnDestroy later uses them: it returns the root to the
 * EffectSpriteCreate pool unless noCache is set, then frees the resource. Most members return
 * early or do nothing when no player or root is assigned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SpriteStudioForUnity;

namespace GameBattle
{
	/// <summary>
	/// エフェクト用のスプライトコントローラー
	/// </summary>
	public class SpriteEffectController : SpriteController
	{
		/// <summary>プールに戻さない</summary>
		protected bool noCache;

		void Update()
		{
			DefaultUpdate();
		}

		public override bool isPlayLoop()
		{
			return player && player.loop;
		}

		public override void SetReverse(bool reverse)
		{
			if (player) player.reverse = reverse;
		}

		public override bool GetReverse()
		{
			return player && player.reverse;
		}

		/// <summary>キャッシュしない(プールに戻さない)</summary>
		public void SetNoCache()
		{
			noCache = true;
		}

		/// <summary>
		/// 選ばれている区間を先頭から再生する
		/// 区間のヒット数を残りヒット数にし、正面に回転するノードがあれば登録する
		/// </summary>
		public void PlayEffect()
		{
			if (!player) return;
			player.Play();
			hitCount = 0;
			if (player.animeData != null)
			{
				foreach (SSUserData u in player.animeData.userData)
				{
					// Both ends of the range are inclusive. For example, with a range of 10 to 20,
					// a hit entry at time 20 is counted. Entries whose key is not "hit" are
					// ignored.
					if (player.startTime <= u.time && u.time <= player.endTime && SpriteUserSettingManager.IsHit(u.text)) ++hitCount;
				}
			}
			AddCenterController(this);
		}

		/// <summary>再生区間をindex番目のラベルから次のラベル(または終端)までにする</summary>
		public void SetIndexLabel(int index)
		{
			if (!player || player.animeData == null || player.animeData.labels.Count == 0) return;
			List<SSLabel> labels = player.animeData.labels;
			// A large index wraps to a valid label. For example, with 3 labels, index 4 selects
			// label 1.
			index %= labels.Count;
			// The range ends at the next label's time, or at the animation length for the last
			// label. For example, labels at 0, 30 and 60 with length 90 and index 2 give the range
			// 60 to 90.
			player.SetRange(labels[index].time, index + 1 < labels.Count ? labels[index + 1].time : player.animeData.length);
		}

		/// <summary>
		/// index番目のラベルを再生し、indexを次のラベルへ進める(最後の次は先頭)
		/// </summary>
		/// <param name="loop">ラベルをループする</param>
		/// <param name="immediate">メッシュをすぐに更新する</param>
		public void PlayEffectLabelNext(ref int index, bool loop = false, bool immediate = false)
		{
			if (!player) return;
			SetIndexLabel(index);
			player.loop = loop;
			PlayEffect();
			if (immediate) root.UpdateMesh();
			int count = player.animeData != null ? player.animeData.labels.Count : 0;
			// The advance uses the caller's original index. With 3 labels, index 2 becomes 0, and
			// index 5 (which played label 2) also becomes 0. With no labels the index is reset to
			// 0.
			index = 0 < count ? (index + 1) % count : 0;
		}

		/// <summary>読込んだリソース (破棄時に解放する)</summary>
		SSController resource;
		/// <summary>破棄時にルートを帰すプール</summary>
		EffectSpriteCreate.LoadType loadType;

		/// <summary>読込み終了: 解放するリソースと、ルートを帰すプールを覚える</summary>
		public void SyncLoadEnd(SSController resource, EffectSpriteCreate.LoadType type)
		{
			this.resource = resource;
			loadType = type;
		}

		/// <summary>破棄: キャッシュするならルートをプールへ帰し、リソースを解放する</summary>
		protected override void OnDestroy()
		{
			// The root is pooled only when it exists, noCache is false and an EffectSpriteCreate
			// instance exists. Otherwise the root is not returned to the pool.
			if (root && !noCache && SingleObject<EffectSpriteCreate>.isInstance) SingleObject<EffectSpriteCreate>.instance.PoolCache(root, loadType);
			// The resource is freed after pooling, whether or not the root was pooled.
			if (resource) resource.Free();
			base.OnDestroy();
		}

		/// <summary>ルートのコントローラーを渡す</summary>
		public void SendConstroller(Action<SSController> action)
		{
			if (root) action(root);
		}
	}
}
