/*
 * Arrow polyline component with a render queue field. SetArrow stores the arrow type, start and
 * end points, line width and head size together, and exposes them through read-only properties.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// 矢印の折れ線
	/// </summary>
	public class PolyLine : MonoBehaviour
	{
		public enum ArrowType
		{
			Red,
		}

		public int renderQueue;
		public ArrowType arrowType { get; private set; }
		public Vector2 start { get; private set; }
		public Vector2 end { get; private set; }
		/// <summary>線の幅と矢じりの大きさ</summary>
		public float width { get; private set; }
		public float headSize { get; private set; }

		public Transform cacheTransform { get { return transform; } }

		public void SetArrow(ArrowType type, Vector2 start, Vector2 end, float width, float headSize)
		{
			arrowType = type;
			this.start = start;
			this.end = end;
			this.width = width;
			this.headSize = headSize;
		}
	}
}
