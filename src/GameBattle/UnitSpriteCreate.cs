/*
 * Creates a CharacterUnit on a new GameObject named "unit_" plus the chara id. The object is
 * deactivated so it stays hidden until mounting activates it.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// ユニットの生成
	/// </summary>
	public class UnitSpriteCreate : MonoBehaviour
	{
		/// <summary>キャラIDのユニットを作る (出撃するまで非表示)</summary>
		public CharacterUnit CreateUnit(uint charaId)
		{
			CharacterUnit unit = new GameObject("unit_" + charaId, typeof(CharacterUnit)).GetComponent<CharacterUnit>();
			unit.gameObject.SetActive(false);
			return unit;
		}
	}
}
