// Stand-in for the SpriteStudio player runtime: a part (bone) of a sprite; it holds its transform.
using UnityEngine;

namespace SpriteStudioForUnity
{
	/// <summary>パーツ</summary>
	public class SSPart : MonoBehaviour
	{
		/// <summary>セル番号 (負ならセル無し)</summary>
		public float cellId = -1f;
		/// <summary>正面に向けて描くパーツ</summary>
		public bool zeroPos;

		public Transform cachedTransform { get { return transform; } }
		public GameObject cachedGameObject { get { return gameObject; } }

		/// <summary>親パーツ</summary>
		public SSPart parent
		{
			get { return transform.parent ? transform.parent.GetComponent<SSPart>() : null; }
		}
	}
}
