/*
 * Unit HP bar. Init sets every active UISlider under it, itself included, to 1 so the bar reads
 * full.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// ユニットの体力バー
	/// </summary>
	public class HpBar : MonoBehaviour
	{
		public GameObject cachedGameObject { get { return gameObject; } }
		public Transform cachedTransform { get { return transform; } }

		/// <summary>ゲージを満タンにする</summary>
		public void Init()
		{
			foreach (UISlider slider in GetComponentsInChildren<UISlider>()) slider.value = 1f;
		}
	}
}
