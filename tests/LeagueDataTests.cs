/*
 * Tests for league data: LeagueParamData with its Limit warnings and gimmick fields,
 * LeagueItemInfo's item lists, bit masks and clones, and the ROM assets LeagueTestRomAsset reads
 * through Resources. Helpers build a warning, a Gimmick.Variable whose waves come from folder and
 * effect pairs, an item Info with an emit count, and a GameObject carrying one component
 * registered under a Resources path. Each test starts from a reset StandIn, so registrations from
 * one test do not reach another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameBattle;
using UnityEngine;
using Xunit;

public class LeagueDataTests
{
	public LeagueDataTests()
	{
		UnityEngine.StandIn.Reset();
	}

	static LeagueParamData.Limit.Warning Warning( int turn, float clock )
	{
		return new LeagueParamData.Limit.Warning { turn = turn, clock = clock };
	}

	static Gimmick.Variable Field( params int[] folderAndEffect )
	{
		// Arguments are read in pairs, folder then effect: Field(1, 2, 3, 4) gives two waves, (1,
		// 2) and (3, 4).
		var v = new Gimmick.Variable();
		for ( int i = 0; i < folderAndEffect.Length; i += 2 ) {
			var w = new Gimmick.Variable.Wave();
			w.map.folderId = folderAndEffect[ i ];
			w.map.effectId = folderAndEffect[ i + 1 ];
			v.waves.Add( w );
		}
		return v;
	}

	static BattleItemLeagueData.Info Info( int emitCount )
	{
		return new BattleItemLeagueData.Info { emitCount = emitCount };
	}

	static T Register<T>( string path ) where T : Component
	{
		var go = new GameObject( path, typeof( T ) );
		Resources.Register( path, go );
		return go.GetComponent<T>();
	}

	[Fact]
	public void LeagueBattleReadsLoadedParamDataThroughItsLimitAndGimmicks()
	{
		var asset = Register<LeagueParamDataAsset>( "LeagueData/LeagueParamData" );
		asset.leagueParamData.limit.warningList = new[] { Warning( 20, 3.1f ), Warning( 15, 0.11f ), Warning( 0, 0.17f ) };
		asset.leagueParamData.itemFields.Add( Field( 1, 2, 3, 4 ) );

		// The asset is wrapped in LeagueParamDataBin and the data cloned before reading, so the
		// getters run on a copy, while LoadLeagueParamData hands back the registered instance
		// itself.
		var param = new LeagueParamDataBin( asset ).leagueParamData.Clone();

		Assert.Equal( 4, param.limit.GetWarningClock() );
		Assert.Equal( 20, param.limit.GetWarningTurn() );
		// Each wave gives folderId * 10000 + effectId: (1, 2) is 10002 and (3, 4) is 30004, in
		// wave order.
		Assert.Equal( new[] { 10002, 30004 }, param.GetGimmickIds() );
		Assert.Same( asset.leagueParamData, LeagueTestRomAsset.LoadLeagueParamData() );
	}

	[Fact]
	public void LimitTimerAndTurnsCountFromTheLastWarning()
	{
		var limit = new LeagueParamData.Limit();
		limit.warningList = new[] { Warning( 20, 0.1f ), Warning( 15, 0.11f ), Warning( 0, 0.17f ) };

		// turn 18 is remaining value -18: every entry matches and the first one's clock is kept
		Assert.Equal( 0.1f, limit.GetTimer( 18 ) );
		// A negative turn gives -1, the same value an empty list gives for no timer.
		Assert.Equal( -1f, limit.GetTimer( -3 ) );
		// Turn 0 is not yet past the limit and turn 1 is. GetLastTurn counts from the last
		// warning's turn 0, so 0 - 3 gives -3.
		Assert.False( limit.isTurnLimit( 0 ) );
		Assert.True( limit.isTurnLimit( 1 ) );
		Assert.Equal( -3, limit.GetLastTurn( 3 ) );
	}

	[Fact]
	public void EmptyWarningListHasNoTimerNorLimit()
	{
		var limit = new LeagueParamData.Limit();

		// With no warnings every getter gives its empty value: -1 for the timer, false for the
		// limit, and 0 for the clock, turn and last turn.
		Assert.Equal( -1f, limit.GetTimer( 3 ) );
		Assert.False( limit.isTurnLimit( 100 ) );
		Assert.Equal( 0, limit.GetWarningClock() );
		Assert.Equal( 0, limit.GetWarningTurn() );
		Assert.Equal( 0, limit.GetLastTurn( 3 ) );
	}

	[Fact]
	public void ItemListAddsExItemsCappedByTheEmitCountWithoutTouchingTheSettings()
	{
		var info = new LeagueItemInfo { exMask = 1 };
		info.itemDatas.Add( Info( 3 ) );
		info.itemDatas.Add( Info( 4 ) );
		info.exItems = new[] { Info( 5 ), Info( 1 ) };

		// Argument 2 caps each ex item's emit count, so 5 becomes 2 and 1 stays 1; both are
		// appended after the two settings, making four entries.
		var list = info.GetItemList( 2 );

		Assert.Equal( 4, list.size );
		Assert.Equal( new[] { 3, 4, 2, 1 }, Enumerable.Range( 0, list.size ).Select( i => list[ i ].emitCount ) );
		// Ex entries in the list are typed ExRandom, and every entry holds a new Info, so neither
		// the caps nor the type reach exItems or itemDatas.
		Assert.Equal( BattleItemManager.PotionType.ExRandom, list[ 2 ].info.potionType );
		Assert.NotSame( info.exItems[ 0 ], list[ 2 ].info );
		Assert.NotSame( info.itemDatas[ 0 ], list[ 0 ].info );
	}

	[Fact]
	public void ItemListLeavesExItemsOutWhenNoExTypeOrNoEmission()
	{
		var info = new LeagueItemInfo();
		info.itemDatas.Add( Info( 3 ) );

		// With no exMask bit the ex items are left out, and with emission 0 they are left out as
		// well.
		Assert.Equal( 1, info.GetItemList( 2 ).size );
		info.exMask = 1;
		Assert.Equal( 1, info.GetItemList( 0 ).size );
	}

	[Fact]
	public void MasksGiveGimmickAndExTypesWithTheirProbabilities()
	{
		var info = new LeagueItemInfo {
			exGimmickMask = 0b101,
			exMask = 0b100 | 1 << 10,
			exProbs = new[] { 30, 70 },
			exGimmickProbs = new[] { 5, 6, 7 },
		};

		// exGimmickMask 0b101 sets bits 0 and 2, giving gimmick types 0 and 2. exGimmickProbs is
		// read by type: type 2 gives 7 rather than the second entry 6, and type 3 gives 0.
		Assert.Equal( new[] { ( Gimmick.Type )0, ( Gimmick.Type )2 }, info.GetGimmickTypeList() );
		Assert.Equal( 7, info.GetProbability( ( Gimmick.Type )2 ) );
		Assert.Equal( 0, info.GetProbability( ( Gimmick.Type )3 ) );
		// bit 10 lies past the ex types and is ignored
		Assert.Equal( new[] { BattleItemLeagueData.RandomExType.SpeedUp }, info.GetExTypes() );
		// Probabilities come from exProbs and not from the mask: Protect, whose bit is clear,
		// reads 70, while SpeedUp, whose bit is set, reads 0.
		Assert.Equal( 70, info.GetProbability( BattleItemLeagueData.RandomExType.Protect ) );
		Assert.Equal( 0, info.GetProbability( BattleItemLeagueData.RandomExType.SpeedUp ) );
	}

	[Fact]
	public void ClonesShareNothingWithTheOriginal()
	{
		var info = new LeagueItemInfo { exProbs = new[] { 1 } };
		info.itemDatas.Add( Info( 3 ) );
		info.exItems = new[] { Info( 5 ) };
		var param = new LeagueParamData();
		param.limit.warningList = new[] { Warning( 20, 0.1f ) };
		param.itemFields.Add( Field( 1, 2 ) );

		// Clone is a property on LeagueItemInfo but a method on LeagueParamData. Both are expected
		// to copy deeply, so the writes to the clones below leave every original value in place.
		var infoClone = info.Clone;
		infoClone.itemDatas[ 0 ].emitCount = 9;
		infoClone.exItems[ 0 ].emitCount = 9;
		infoClone.exProbs[ 0 ] = 9;
		var paramClone = param.Clone();
		paramClone.limit.warningList[ 0 ].turn = 9;
		paramClone.itemFields[ 0 ].waves[ 0 ].map.effectId = 9;
		paramClone.startPointList[ 0 ] = 9;

		Assert.Equal( 3, info.itemDatas[ 0 ].emitCount );
		Assert.Equal( 5, info.exItems[ 0 ].emitCount );
		Assert.Equal( 1, info.exProbs[ 0 ] );
		Assert.Equal( 20, param.limit.warningList[ 0 ].turn );
		Assert.Equal( 2, param.itemFields[ 0 ].waves[ 0 ].map.effectId );
		// startPointList is never set here; its first entry starts at 10000 and keeps that value
		// after the clone's entry becomes 9.
		Assert.Equal( 10000, param.startPointList[ 0 ] );
	}

	[Fact]
	public void IdsAreReadFromAssetFileNames()
	{
		// The id is the number at the end of the asset file name. GetResourcesPath(7) reads back
		// as 7, while a bare file name is rejected with ArgumentOutOfRangeException.
		Assert.Equal( 12u, LeagueLeagueAsset.GetLeagueLeaguesId( "Assets/SourceResources/LeagueData/LeagueLeague12.prefab" ) );
		Assert.Equal( 7u, LeagueRankingAsset.GetLeagueRankingsId( LeagueRankingAsset.GetResourcesPath( 7 ) ) );
		Assert.Throws<ArgumentOutOfRangeException>( () => LeagueRankingAsset.GetLeagueRankingsId( "LeagueRanking_7.bytes" ) );
	}

	[Fact]
	public void RomDataIsLoadedThroughResourcesAsCopies()
	{
		// The registered paths are the ones LeagueTestRomAsset reads; LeagueRanking_4 matches the
		// id passed to LoadRankingDatas.
		var leagues = Register<LeagueLeagueAsset>( "LeagueData/LeagueLeague" );
		leagues.leagueLeagues.Add( new LeagueLeagueData { leagueId = 3 } );
		var rankings = Register<LeagueRankingAsset>( "LeagueRankingData/LeagueRanking_4" );
		var ranking = new LeagueRankingData();
		ranking.rewards.Add( new LeagueReward { itemId = 8 } );
		rankings.leagueRankings.Add( ranking );
		Register<LeagueTitleAsset>( "LeagueData/LeagueTitle" ).leagueTitles.Add( new LeagueTitleData { titleId = 2 } );
		var seasons = Register<LeagueSeasonDataAsset>( "LeagueData/LeagueSeasonData" );

		var league = LeagueTestRomAsset.LoadLeagueDatas().Single();
		var loadedRanking = LeagueTestRomAsset.LoadRankingDatas( 4 ).Single();

		Assert.Equal( 3u, league.leagueId );
		// League and ranking data come back as copies down to the rewards, but season data comes
		// back as the registered list itself.
		Assert.NotSame( leagues.leagueLeagues[ 0 ], league );
		Assert.NotSame( ranking.rewards[ 0 ], loadedRanking.rewards[ 0 ] );
		Assert.Equal( 8u, loadedRanking.rewards[ 0 ].itemId );
		Assert.Equal( 2u, LeagueTestRomAsset.LoadTitleDatas().Single().titleId );
		Assert.Same( seasons.leagueSeasonDatas, LeagueTestRomAsset.LoadLeagueSeasonDatas() );
	}

	[Fact]
	public void MissingRomDataGivesNullOrThrows()
	{
		// With nothing registered, season and param data give null, while league data throws
		// NullReferenceException.
		Assert.Null( LeagueTestRomAsset.LoadLeagueSeasonDatas() );
		Assert.Null( LeagueTestRomAsset.LoadLeagueParamData() );
		Assert.Throws<NullReferenceException>( () => LeagueTestRomAsset.LoadLeagueDatas() );
	}
}
