using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// カットインの文字
	/// </summary>
	public class CutInLabel : MonoBehaviour
	{
	}
}
