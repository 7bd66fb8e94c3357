/*
 * Enumerates system debug functions; DebugAPIPageManager sends each name together with its integer
 * value.
 */
namespace PlayerParamInfo
{
	/// <summary>
	/// デバッグAPIの定義
	/// </summary>
	public class DebugAPIDefinePlayerParamInfo
	{
		/// <summary>
		/// システムメニューの機能 (値がメニューID)
		/// </summary>
		public enum TutoOnlyFunction
		{
			/// <summary>
			/// Values follow declaration order from 0, so inserting a member shifts every later
			/// value sent.
			/// </summary>
			DelPlayerDelPlayer,
			AddBoxInfo,
			ResetTutorial,
			LoginBonusCount,
			ResetDescriptionData,
			ResetBeginnerAchievementData,
			ResetStartAchievementRankData,
			ResetRuleViewData,
			eventStoryDemoClear,
			ResetNewsData,
			ResetPurchaseAPIDebugMODEOn,
			ResetPurchaseAPIDebugMOSEOff,
			ResetBeginnerSignScrollStageId,
			ResetGDPRLastAgreement,
			ResetSawAchievement,
		}
	}
}
