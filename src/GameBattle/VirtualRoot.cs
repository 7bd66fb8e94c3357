/*
 * Holds half the virtual screen size, computed from SystemConfig when the component is
 * constructed.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// 仮想画面のルート (端末の画面比によらず仮想画面の大きさで配置する)
	/// </summary>
	public class VirtualRoot : MonoBehaviour
	{
		public Vector2 virtualHalfScreen = new Vector2(SystemConfig.virtualScreenWidth * 0.5f, SystemConfig.virtualScreenHeight * 0.5f);
	}
}
