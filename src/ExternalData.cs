/*
 * Holds game-wide state on one MonoBehaviour: master tables searched by id or category, language
 * text, the selected characters, volumes, the next battle's mode and interrupted data, the damage
 * total and transition parameters. Lookups mostly return fallbacks instead of throwing, a blank
 * CircleData or an empty string, but GetMissionInfo has no fallback. ResourceManager and
 * ABRManager are fetched from SingleObject on every access.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム全体のデータ (マスターデータとユーザーデータ)
/// </summary>
public class ExternalData : MonoBehaviour
{
	public BattleCompute.PlayerParamInfo playerParamInfo;
	public List<CircleData> circleDataList = new List<CircleData>();
	public Dictionary<string, string> languageData = new Dictionary<string, string>();

	/// <summary>
	/// 見つからなければ id 0 のデータ
	/// </summary>
	public CircleData GetCircleData( uint id )
	{
		// The fallback is a fresh object with a null langId, and it is not added to the list.
		return circleDataList.Find( c => c.id == id ) ?? new CircleData();
	}

	/// <summary>
	/// 言語テキスト (無ければ空)
	/// </summary>
	public string GetLanguageData( string langId )
	{
		string text;
		return languageData.TryGetValue( langId, out text ) ? text : string.Empty;
	}

	public UserInfo userInfo = new UserInfo();
	public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
	public AssetBundleResource.ABRManager abrm { get { return SingleObject<AssetBundleResource.ABRManager>.instance; } }
	public bool isFinishedTutorial;
	public Language language;

	public List<StageData> stageDatas = new List<StageData>();
	public List<MissionInfo> missionInfos = new List<MissionInfo>();

	public List<StageData> GetStageDatas( GameConfig.StageCategory category )
	{
		// Returns a new list; an unknown category gives an empty one.
		return stageDatas.FindAll( s => s.category == category );
	}

	public MissionInfo GetMissionInfo( int missionId )
	{
		// Returns the first match; unlike GetCircleData, there is no fallback object on a miss.
		return missionInfos.Find( m => m.id == missionId );
	}

	/// <summary>
	/// 選択中のキャラ (まとめて選んだキャラと一体だけ選んだキャラ)
	/// </summary>
	public List<uint> selectCharaIds = new List<uint>();
	public uint selectCharaId;

	public void ClearAllSelectCharaData()
	{
		// Clears only the multi selection and leaves selectCharaId alone; ClearSelectCharaData
		// does the reverse.
		selectCharaIds.Clear();
	}

	public void ClearSelectCharaData()
	{
		selectCharaId = 0;
	}

	public float seVolume = 1.0f;
	public float getSEVolume { get { return seVolume; } }
	public float voiceVolume = 1.0f;
	public float getVoiceVolume { get { return voiceVolume; } }
	public float bgmVolume = 1.0f;
	public float getBGMVolume { get { return bgmVolume; } }

	/// <summary>
	/// これから始めるバトルの種類と、中断したバトルの再開か
	/// </summary>
	public GameConfig.BattleMode battleMode;
	/// <summary>
	/// BattleProcess.InterruptedSetUp copies interruptedData into GameManager when a battle is
	/// resumed.
	/// </summary>
	public bool isInterrupted;
	public InterruptedData interruptedData;

	/// <summary>
	/// バトルで与えたダメージの合計 (バトル開始時に消す)
	/// </summary>
	public int totalDamage;

	public void DamageReset()
	{
		totalDamage = 0;
	}

	public SubMissionAchievementInfo subMissionAchievementInfo;

	/// <summary>
	/// 遷移パラメータと、選択中のヘルプページ
	/// </summary>
	public TransitParam transitParam = new TransitParam();
	public TransitModeParamData selectHelpPage;

	public void SetSelectHelpPage(TransitModeParamData data)
	{
		selectHelpPage = data;
	}

	/// <summary>
	/// 中断したバトルの記録
	/// </summary>
	public class InterruptedData
	{
		public int waveCount;
		public int[] subMissions = new int[25];
	}

	/// <summary>
	/// サブミッションの達成状況
	/// </summary>
	public class SubMissionAchievementInfo
	{
		public readonly List<SubMissionPresetData> subMission;
		public readonly Dictionary<GameConfig.SubMissionConditionType, int> values = new Dictionary<GameConfig.SubMissionConditionType, int>();

		public SubMissionAchievementInfo(List<SubMissionPresetData> subMission)
		{
			this.subMission = subMission;
		}

		public void SetAchievementValue(GameConfig.SubMissionConditionType type, int value)
		{
			// The indexer adds or overwrites, so a type set twice keeps the last value.
			values[type] = value;
		}
	}
}
