// Stand-in for the SpriteStudio player runtime: the root of a sprite (parts, cells, player, draw settings).
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SpriteStudioForUnity
{
	/// <summary>スプライトのルート</summary>
	public class SSController : MonoBehaviour
	{
		/// <summary>セル一覧</summary>
		public List<SSCell> cellList = new List<SSCell>();
		/// <summary>ユーザーデータの受け取り</summary>
		public Action<string> OnStringEvent;
		/// <summary>表示</summary>
		public bool show = true;

		public int renderQueue { get; private set; }
		public int sortingOrder { get; private set; }

		public Transform cachedTransform { get { return transform; } }
		public GameObject cachedGameObject { get { return gameObject; } }

		/// <summary>プレイヤー (無ければ付ける)</summary>
		public SSTRPlayer cachedSSTRPlayer
		{
			get
			{
				SSTRPlayer p = GetComponent<SSTRPlayer>();
				return p ? p : gameObject.AddComponent<SSTRPlayer>();
			}
		}

		/// <summary>子孫のパーツ一覧</summary>
		public List<SSPart> partList
		{
			get
			{
				List<SSPart> list = new List<SSPart>();
				AddParts(cachedTransform, list);
				return list;
			}
		}

		static void AddParts(Transform t, List<SSPart> list)
		{
			foreach (Transform child in t)
			{
				SSPart part = child.GetComponent<SSPart>();
				if (part) list.Add(part);
				AddParts(child, list);
			}
		}

		public void SetRenderQueue(int renderQueue)
		{
			this.renderQueue = renderQueue;
		}

		public void SetSortingOrder(int order)
		{
			sortingOrder = order;
		}

		public void SetLayer(int layer)
		{
			gameObject.layer = layer;
			foreach (SSPart part in partList) part.cachedGameObject.layer = layer;
		}

		/// <summary>メッシュ更新: 正面向きのパーツを正面に戻す</summary>
		public void UpdateMesh()
		{
			foreach (SSPart part in partList)
			{
				if (part.zeroPos) part.cachedTransform.localRotation = Quaternion.Inverse(part.cachedTransform.parent.rotation);
			}
		}

		/// <summary>色と加算色 (描画しないスタンドインでは何も残らない)</summary>
		public void SetColorAndAddition(Color color, Color addition)
		{
		}

		/// <summary>再利用の初期化: 受け取りを戻し、先頭から再生</summary>
		public void RecycleInitialize()
		{
			OnStringEvent = null;
			cachedSSTRPlayer.Play();
		}

		/// <summary>読込んだリソースの解放</summary>
		public void Free()
		{
			Destroy(cachedGameObject);
		}
	}
}
