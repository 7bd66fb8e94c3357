/*
 * Holds the league battle item settings and turns them into the item list and probability lookups.
 * LeagueItemInfo keeps base item entries plus extra items, probabilities and gimmick types, all
 * switched on by bit masks. LeagueItemAsset keeps one info for Japan and one for global, and names
 * its files by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GameBattle;

[Serializable]
public class LeagueItemInfo : CloneObject<LeagueItemInfo>
{
	public uint seasonId;
	public int regionId;

	// TsvBinaryConverter でサポートしてない型だから、とりあえず現状使われていない可能性の高いとこを0埋めしてこれで取り込んであとは気をつけよう
	public ulong exMask;
	public UInt32 exGimmickMask;

	public List<BattleItemLeagueData.Info> itemDatas = new List<BattleItemLeagueData.Info>();
	public int[] exProbs = new int[0];
	public int[] exGimmickProbs = new int[0];

	public BattleItemLeagueData.Info[] exItems = new[] { new BattleItemLeagueData.Info() };

	/// <summary>
	/// Converts every itemDatas entry, then appends exItems only when exMask is nonzero and
	/// exEmitCount is positive. For example, 4 entries and 2 ex items give a buffer and a final
	/// size of 6. With exEmitCount 0 the buffer holds exactly the 4 entries.
	/// </summary>
	public BetterList<BattleItemLeagueData.Item> GetItemList( int exEmitCount )
	{
		BetterList<BattleItemLeagueData.Item> list = new BetterList<BattleItemLeagueData.Item>();
		bool exItemsUsed = exMask != 0 && 0 < exEmitCount;

		list.size = itemDatas.Count;
		list.buffer = new BattleItemLeagueData.Item[ list.size + ( exItemsUsed ? exItems.Length : 0 ) ];
		for ( int i = list.size - 1; 0 <= i; --i ) {
			list[ i ] = itemDatas[ i ].Convert();
		}
		if ( exItemsUsed ) {
			for ( int i = 0, iNum = exItems.Length; i < iNum; ++i ) {
				BattleItemLeagueData.Item item;
				// Each appended ex item is set to ExRandom and has its emitCount capped at
				// exEmitCount, so a count of 3 with exEmitCount 2 becomes 2.
				list[ list.size++ ] = item = exItems[ i ].Convert(); // これは上書きしちゃダメだよ
				item.info.potionType = BattleItemManager.PotionType.ExRandom;
				item.emitCount = Mathf.Min( item.emitCount, exEmitCount );
			}
		}
		return list;
	}

	/// <summary>
	/// Indexes exProbs by the enum value and returns 0 when the array is shorter than that index.
	/// </summary>
	public int GetProbability( BattleItemLeagueData.RandomExType type )
	{
		int index = ( int )type;
		return ( index < exProbs.Length ) ? exProbs[ index ] : 0;
	}

	/// <summary>
	/// Yields the index of every set bit, from low to high, so a mask of 5 yields types 0 and 2.
	/// The mask is read when enumeration starts.
	/// </summary>
	public IEnumerable<Gimmick.Type> GetGimmickTypeList()
	{
		UInt32 mask = this.exGimmickMask;
		for ( int i = 0; mask != 0; mask >>= 1, ++i ) {
			if ( ( mask & 1 ) != 0 ) {
				yield return ( Gimmick.Type )i;
			}
		}
	}

	public int GetProbability( Gimmick.Type type )
	{
		int index = ( int )type;
		return ( index < exGimmickProbs.Length ) ? exGimmickProbs[ index ] : 0;
	}

	public override void DeepCopy( LeagueItemInfo clone )
	{
		// Gives the clone its own itemDatas list filled with each entry's Clone, so adding to or
		// removing from one list leaves the other unchanged.
		clone.itemDatas = new List<BattleItemLeagueData.Info>();
		foreach ( BattleItemLeagueData.Info itemData in this.itemDatas ) {
			clone.itemDatas.Add( itemData.Clone );
		}

		CloneArrayStruct( this.exProbs, ref clone.exProbs );
		CloneArrayStruct( this.exGimmickProbs, ref clone.exGimmickProbs );
		CloneArray( clone.exItems, ref clone.exItems );
	}

	/// <summary>
	/// Tests one exMask bit per RandomExType name, starting at bit 0. For example, exMask 6 yields
	/// types 1 and 2 when the enum has at least three names.
	/// </summary>
	public BattleItemLeagueData.RandomExType[] GetExTypes()
	{
		List<BattleItemLeagueData.RandomExType> list = new List<BattleItemLeagueData.RandomExType>();
		for ( int i = 0, iNum = Enum.GetNames( typeof( BattleItemLeagueData.RandomExType ) ).Length; i < iNum; ++i ) {
			if ( ( ( long )this.exMask & ( 1 << i ) ) == 0 ) {
				continue;
			}

			list.Add( ( BattleItemLeagueData.RandomExType )i );
		}
		return list.ToArray();
	}
}

public class LeagueItemAsset : ScriptableObject
{
	public enum RegionId
	{
		Japan = 1,
		Global,

		MAX = Global,
	}

	public LeagueItemInfo info = new LeagueItemInfo();
	public LeagueItemInfo infoGlobal = new LeagueItemInfo();

	public static string GetFilePrefix()
	{
		return "LeagueItemData";
	}

	/// <summary>
	/// With id 3 this gives LeagueItemData_3.asset. GetName drops the extension, and GetAssetPath
	/// adds the asset directory in front.
	/// </summary>
	public static string GetFileName( UInt32 id )
	{
		return String.Format( "{0}_{1}.asset", GetFilePrefix(), id );
	}

	public static string GetName( UInt32 id )
	{
		return String.Format( "{0}_{1}", GetFilePrefix(), id );
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueItemData/";
	}

	public static string GetAssetPath( UInt32 id )
	{
		return String.Format( "{0}{1}_{2}.asset", GetAssetDir(), GetFilePrefix(), id );
	}

	public static string GetResourcesDir()
	{
		return "Assets/ImportAssets/LeagueDataBin/";
	}

	public static string GetResourcesPath()
	{
		return String.Format( "{0}{1}.bytes", GetResourcesDir(), GetFilePrefix() );
	}

	public static string GetAssetBundleDir()
	{
		return "LeagueDataBin/";
	}

	public static string GetAssetBundlePath()
	{
		return String.Format( "{0}{1}.bytes", GetAssetBundleDir(), GetFilePrefix() );
	}
}
