/*
 * Static tutorial progress. DefaultSetting puts the current step back to zero.
 */
namespace GameBattle
{
	/// <summary>
	/// チュートリアルのバトルの進み具合
	/// </summary>
	public static class BattleTutorialContents
	{
		/// <summary>今の手順</summary>
		public static int step { get; private set; }

		public static void DefaultSetting()
		{
			step = 0;
		}
	}
}
