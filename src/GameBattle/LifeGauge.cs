/*
 * Party life gauge holding life values and a displayed life that is never set below minLife.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// 味方全体の体力ゲージ
	/// </summary>
	public class LifeGauge : MonoBehaviour
	{
		public EntangledInt life;
		public EntangledInt maxLife;
		/// <summary>表示中の体力と、表示の下限 (チュートリアルでは1で止める)</summary>
		public int viewLife;
		public int minLife;

		public void SetLife(EntangledInt life, EntangledInt maxLife, int viewLife)
		{
			this.life = life;
			this.maxLife = maxLife;
			// SetMinLife does not re-clamp, so it must come before SetLife. With minLife 1, a
			// viewLife of 0 is shown as 1.
			this.viewLife = Mathf.Max(viewLife, minLife);
		}

		public void SetMinLife(int min)
		{
			minLife = min;
		}
	}
}
