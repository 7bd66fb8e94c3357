/*
 * Tutorial battle component holding an on/off flag and its Transform.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// チュートリアルのバトルの管理
	/// </summary>
	public class BattleTutorialManager : MonoBehaviour
	{
		public bool isTutorial;
		public Transform cachedTransform { get { return transform; } }
	}
}
