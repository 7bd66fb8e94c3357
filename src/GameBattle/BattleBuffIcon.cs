/*
 * Buff icon on a unit. Init blanks the sprite name of every active UISprite under it, itself
 * included, so no buff image shows.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// ユニットのバフアイコン
	/// </summary>
	public class BattleBuffIcon : MonoBehaviour
	{
		public GameObject cachedGameObject { get { return gameObject; } }
		public Transform cachedTransform { get { return transform; } }

		/// <summary>バフが無い状態(アイコン無し)にする</summary>
		public void Init()
		{
			foreach (UISprite icon in GetComponentsInChildren<UISprite>()) icon.spriteName = null;
		}
	}
}
