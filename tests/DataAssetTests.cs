/*
 * Checks small data holders. These are the sub-mission preset asset, loaded from Resources and
 * saved back as copies; the assistant list chosen by the user's region; card trimming looked up by
 * id; story lists cloned from a scene object; and story default parameter tracks. Each test starts
 * after StandIn.Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataAssetTests
{
	public DataAssetTests()
	{
		UnityEngine.StandIn.Reset();
	}

	static SubMissionPresetData Preset( int id )
	{
		// PresetData gives a default preset; only its id is changed here.
		var preset = SubMissionPresetData.PresetData();
		preset.id = id;
		return preset;
	}

	[Fact]
	public void SubMissionPresetsAreLoadedAsClonesAndSavedAsClones()
	{
		var asset = ScriptableObject.CreateInstance<SubMissionPresetAsset>();
		asset.data.Add( Preset( 4 ) );
		Resources.Register( "Data/SubMissionPreset/SubMissionPreset", asset );

		// Changes to the loaded list made before SetSaveList reach the asset, and later ones do
		// not. The value 60 set on the second preset afterwards is not seen, and the asset's first
		// preset is a different object from the loaded one.
		var loaded = SubMissionPresetAsset.LoadSaveData();
		loaded[ 0 ].value = 50;
		loaded.Add( Preset( 5 ) );
		asset.SetSaveList( loaded );
		loaded[ 1 ].value = 60;

		Assert.Equal( new[] { 4, 5 }, asset.data.Select( p => p.id ) );
		Assert.Equal( new[] { 50, 0 }, asset.data.Select( p => p.value ) );
		Assert.NotSame( loaded[ 0 ], asset.data[ 0 ] );
	}

	[Fact]
	public void MissingSubMissionPresetAssetGivesTheDefaultPreset()
	{
		// With nothing registered at the resource path, the load yields a single preset with id 1
		// and limited -1.
		var preset = SubMissionPresetAsset.LoadSaveData().Single();

		Assert.Equal( 1, preset.id );
		Assert.Equal( -1, preset.limited );
	}

	[Fact]
	public void AssistantDataFollowsTheUserRegion()
	{
		var data = new AssistantCharacterData();
		data.assistantCharacterDatas_jp.Add( new AssistantCharacter() );

		// before login there is no ExternalData yet: Japanese
		Assert.Same( data.assistantCharacterDatas_jp, data.assistantCharacterDatas );
		SingleObject<ExternalData>.instance.userInfo.region_code = ( int )GuiaAppSettings.REGION.JPN;
		Assert.Same( data.assistantCharacterDatas_jp, data.assistantCharacterDatas );
		// Any region other than JPN reads the English list.
		SingleObject<ExternalData>.instance.userInfo.region_code = ( int )GuiaAppSettings.REGION.JPN + 1;
		Assert.Same( data.assistantCharacterDatas_en, data.assistantCharacterDatas );
	}

	[Fact]
	public void TrimmingIsLookedUpByCardIdWithTheDefaultForOthers()
	{
		var list = new CardTrimmingList();
		var first = new DataCardTrimmingList( new Unit { id = 7 } );
		list.trimmingDatas.Add( first );
		list.trimmingDatas.Add( new DataCardTrimmingList( new Unit { id = 7 } ) );

		// With two entries for card 7, Get returns the first. Card 8 has none and gets
		// defaultData, whose gasha position is (150, -32, 0) and whose home scale is 1.3.
		Assert.Same( first, list.Get( 7 ) );
		Assert.Same( list.defaultData, list.Get( 8 ) );
		Assert.Equal( new Vector3( 150f, -32f, 0f ), list.Get( 8 ).gasha.GetPosition() );
		Assert.Equal( new Vector3( 1.3f, 1.3f, 1f ), list.Get( 8 ).home.GetScalef() );
	}

	[Fact]
	public void StoryListClonesOutliveTheLoadedList()
	{
		var list = new GameObject( "Storys", typeof( StoryList ) ).GetComponent<StoryList>();
		var story = new GameObject( "story", typeof( StoryDataList ) ).GetComponent<StoryDataList>();
		story.id = 12;
		story.transform.parent = list.transform;
		list.storyDataList.Add( story );

		var clones = list.Clone();
		Object.DestroyImmediate( list.gameObject );

		// Unity's bool test on a destroyed object gives false, so true here means the clone is a
		// separate object that survived DestroyImmediate of the list.
		Assert.True( clones[ 0 ] );
		Assert.Equal( 12, clones[ 0 ].id );
	}

	[Fact]
	public void StoryDefaultsKeepTheFirstParamsOfAType()
	{
		var defaults = new StoryDefaultDataList();
		var track = new StoryDefaultParam( 0, 30, 1f, 0.5f );
		// A second set for the same key leaves the first list in place.
		defaults[ "alpha" ] = new List<StoryDefaultParam> { track };
		defaults[ "alpha" ] = new List<StoryDefaultParam>();

		Assert.Same( track, defaults[ "alpha" ].Single() );
		// A key that was never set reads null.
		Assert.Null( defaults[ "scale" ] );
		Assert.Equal( new[] { 0, 30 }, track.time );
		Assert.Equal( new[] { 1f, 0.5f }, track.param );
		// outTangent holds one zero for each keyframe.
		Assert.Equal( new[] { 0f, 0f }, track.outTangent );
		// Clear empties the track down to length 0.
		track.Clear();
		Assert.Equal( 0, track.Length );
	}
}
