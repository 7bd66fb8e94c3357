using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// マップ上のオブジェクトのスプライトの生成
	/// </summary>
	public class MapObjSpriteCreate : MonoBehaviour
	{
	}
}
