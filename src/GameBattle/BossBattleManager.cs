using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// ボス戦の管理 (GameManager のオブジェクトに付く)
	/// </summary>
	public class BossBattleManager : MonoBehaviour
	{
	}
}
