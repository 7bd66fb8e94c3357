/// <summary>
/// 遷移モード (シーンのページの組み合わせ)
/// </summary>
public enum TransitMode
{
	/// <summary>
	/// This value is 0, so a TransitParam whose to is still its default 0 maps back to Transit_NONE
	/// when cast in CheckStartTransitMode.
	/// </summary>
	Transit_NONE,

	SystemText_None,
	SystemText_Top,
	SystemText_Header,
	SystemText_Footer,

	OnDemand_Top,
	OnDemand_Common,

	Debug_StoryDemoMissionSelect,
	Debug_StoryDemoStorySelect,
	Debug_StoryDemoStageSelect,
	Debug_ModMissionIndividual,
	Debug_APITop,
	Debug_FriendAPI,
	Debug_PlayerAPI,
	Debug_CharaAPI,
	Debug_MissionAPI,
	Debug_PvPAPI,
	Debug_NinkaiAPI,
	Debug_SystemAPI,
	Debug_GashaAPI,
}
