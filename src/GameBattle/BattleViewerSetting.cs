using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトルの表示の設定 (GameManager のオブジェクトに付く)
	/// </summary>
	public class BattleViewerSetting : MonoBehaviour
	{
	}
}
