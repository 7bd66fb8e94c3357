/*
 * Holds the settings for a league battle: start points, goal distance, turn-limit warnings, sound
 * effect names, item data and gimmick fields. Clone builds a copy by cloning each nested object
 * and array. Limit turns a turn count into a clock value, a limit test and the remaining turns,
 * all read from warningList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using GameBattle;

[Serializable]
public class LeagueParamData
{
	//先行優勢残り時間
	public int waitTurn = 1000;

	// ゴールまでの距離
	public int goalPoint = 15000;

	//リーグ開始時のサイズ
	public int[] startPointList = { 10000 , 5000 , 0 };

	// 制限情報
	public Limit limit = new Limit();

	[Serializable]
	public class Limit
	{
		[Serializable]
		public class Warning
		{
			public int turn;
			public float clock;

			public Warning Clone{ get{ return MemberwiseClone() as Warning; } }
		}

		// 警告の発生するターンと秒数。秒数は小数指定できるの で、たとえば3.1秒など中途半端な時間を指定できる。
		public int countDown = 5;

		// 残り5ターンから秒の減りが始まる。20ターン~15ターンは0.1秒減り、14~10は0.11秒減り… 指定例：20,0.1,15,0.11,10,0.12,5,0.13,4,0.14,3,0.15,2,0.16,1,0.17,0,タイムオーバー
		public Warning[] warningList = new Warning[0];

		//newつかわないでねー
		public Limit(){}

		public Limit Clone{
			get{
				var obj = this.MemberwiseClone() as Limit;
				obj.warningList = new Warning[ warningList.Length ];
				for( var i = warningList.Length -1 ; i >= 0 ; i-- ){
					obj.warningList[i] = warningList[i].Clone;
				}
				return obj;
			}
		}

		/// <summary>
		/// Converts turn into the turns left before the last entry's turn. It then walks back from
		/// the end while each entry's turn is at least that value, keeping the clock of the last
		/// entry reached. With turns 5, 10, 20 and clocks 0.1, 0.2, 0.3, turn 12 leaves 8 turns.
		/// The walk takes 0.3, then 0.2, then stops at the entry for turn 5, giving 0.2. An empty
		/// list gives -1.
		/// </summary>
		public float GetTimer( int turn ){
			var length = warningList.Length;
			if( length == 0 ) return -1;
			turn = warningList[length-1].turn - turn;
			float result = -1;
			for( var i = length - 1 ; i >= 0 ; i-- ){
				if( warningList[i].turn < turn ) break;
				result = warningList[i].clock;
			}
			return result;
		}

		/// <summary>
		/// True once turn passes the last entry's turn. An empty list never limits.
		/// </summary>
		public bool isTurnLimit( int turn )
		{
			var length = warningList.Length;
			if ( length == 0 )
			{
				return false;
			}
			return warningList[length - 1].turn < turn;
		}

		public int GetWarningClock()
		{
			if( warningList.Length == 0 ) return 0;
			// UIの都合上切り上げ
			return Mathf.CeilToInt( warningList[ 0 ].clock );
		}

		//残り時間ターンを取得
		public int GetLastTurn( int turn ){
			var length = warningList.Length;
			if( length == 0 ) return 0;
			// Goes negative once turn passes the last entry's turn.
			return warningList[length-1].turn - turn;
		}

		public int GetWarningTurn()
		{
			if ( warningList.Length == 0 ) return 0;
			return warningList[ 0 ].turn;
		}
	}

	// 秒数が代わった時に鳴らすSEの割り当て
	public Sound sound = new Sound();

	[Serializable]
	public class Sound
	{
		public string SpeedMeterGoalSE_Chara = string.Empty;
		public string SpeedMeterGoalSE_Enemy = string.Empty;
		public string SpeedMeterGoalSE_Item = string.Empty;
		public string RemainDownSE_From = string.Empty;
		public string RemainDownSE_To = string.Empty;

		public string GetGoalSE( bool isPlayer )
		{
			return isPlayer ? SpeedMeterGoalSE_Chara : SpeedMeterGoalSE_Enemy;
		}

		public Sound Clone{ get{ return MemberwiseClone() as Sound; } }
	}

	public int alertClock = 10;
	public int alertLife = 10000;

	public BattleItemLeagueData itemData = new BattleItemLeagueData();

	//ルールの設定
	public List<Gimmick.Variable>	itemFields	= new List<Gimmick.Variable>();

	// 初期値を読み込んだ人が勝手に調整しちゃだめ～
	public LeagueParamData(){}

	/// <summary>
	/// Starts from a shallow copy, then replaces limit, sound, itemData, each itemFields entry and
	/// startPointList with copies, so the clone shares none of them with the original.
	/// </summary>
	public LeagueParamData Clone()
	{
		var clone = ( LeagueParamData )this.MemberwiseClone();

		clone.limit = limit.Clone;
		clone.sound	= sound.Clone;

		clone.itemData = itemData.Clone;

		clone.itemFields = new List<Gimmick.Variable>();
		foreach ( var v in itemFields ) {
			clone.itemFields.Add( v.Clone );
		}

		clone.startPointList = new int[ startPointList.Length ];
		for ( int i = startPointList.Length - 1; 0 <= i; --i ) {
			clone.startPointList[i] = startPointList[ i ];
		}
		return clone;
	}

	/// <summary>
	/// Yields each effect id once, in the order first seen across all fields and their waves. For
	/// example, ids 7, 3, 7 yield 7 then 3. Each enumeration rebuilds the list of seen ids.
	/// </summary>
	public IEnumerable<int> GetGimmickIds() {
		List<int> ids = new List<int>();

		foreach( var v in itemFields ) {
			foreach( var w in v.waves ) {
				int id = GameUtility.GetGimmickEffectId( w.map.folderId , w.map.effectId );

				if ( ids.Contains( id ) ) {
					continue;
				}
				ids.Add( id );
				yield return id;
			}
		}
	}
}
