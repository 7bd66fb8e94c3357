/*
 * Connection line component holding start and end widths, a render queue, and a start position set
 * through SetStartPosition.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// 連結の線
	/// </summary>
	public class ConnectLine : MonoBehaviour
	{
		/// <summary>始点と終点の線の幅</summary>
		public float startWidth = 1f;
		public float endWidth = 1f;
		public int renderQueue;
		public Vector2 startPosition { get; private set; }

		public Transform cacheTransform { get { return transform; } }

		public void SetStartPosition(Vector2 start)
		{
			startPosition = start;
		}
	}
}
